/*
 * Lets a form hold a settable list of name-value script pairs.
 */
using Velroren.AvocetVM.Utilities;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Client.Screens
{
    public interface IScriptableForm
    {
        List<NameValuePair> ScriptsFromDb { get; set; }
    }
}
