/*
 * Receives toolbar button and menu clicks and the before and after notifications of a toolbar
 * control change, in sender and args form.
 */
using System;

namespace Velroren.AvocetVM.Client.UI
{
    public interface IToolbarListener
    {
        void OnToolbarButtonClick (Object sender, OnToolbarButtonClickArgs e);
        void OnToolbarMenuClick (Object sender, OnToolbarMenuClickArgs e);

        void BeforeToolbarControlChange (Object sender, BeforeToolbarControlChangeArgs e);
        void AfterToolbarControlChange(Object sender, AfterToolbarControlChangeArgs e);
    }
}
