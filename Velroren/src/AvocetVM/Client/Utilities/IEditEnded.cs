/*
 * Lets an object raise an event carrying EditEndedArgs when an edit ends.
 */
using System;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Utilities
{
    public interface IEditEnded
    {
        event EventHandler<EditEndedArgs> EditEnded;
    }
}
