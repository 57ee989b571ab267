/*
 * Adapts four optional delegates to the IToolbarListener interface so a caller can handle toolbar
 * events with lambdas instead of implementing the interface. Each interface method forwards its
 * sender and arguments unchanged to the matching delegate, and when that delegate is null the
 * event is ignored. The delegates can be swapped at any time through the properties, and each call
 * reads the field at the moment it runs.
 */
using System;

namespace Velroren.AvocetVM.Client.UI
{
    public class ToolbarListenerProxy : IToolbarListener
    {
        #region private variables
        private Action<object, OnToolbarButtonClickArgs> _onToolbarButtonClickHandler;
        private Action<object, OnToolbarMenuClickArgs> _onToolbarMenuClickHandler;
        /// <summary>
        /// The args object is passed through as-is, so a Cancel value set by this handler is
        /// visible afterward to whoever called BeforeToolbarControlChange with it.
        /// </summary>
        private Action<object, BeforeToolbarControlChangeArgs> _beforeToolbarControlChangeHandler;
        private Action<object, AfterToolbarControlChangeArgs> _afterToolbarControlChangeHandler;
        #endregion

        #region public properties
        public Action<object, OnToolbarButtonClickArgs> OnToolbarButtonClickHandler
        {
            get { return _onToolbarButtonClickHandler; }
            set { _onToolbarButtonClickHandler = value; }
        }
        
        public Action<object, OnToolbarMenuClickArgs> OnToolbarMenuClickHandler
        {
            get { return _onToolbarMenuClickHandler; }
            set { _onToolbarMenuClickHandler = value; }
        }

        public Action<object, BeforeToolbarControlChangeArgs> BeforeToolbarControlChangeHandler
        {
            get { return _beforeToolbarControlChangeHandler; }
            set { _beforeToolbarControlChangeHandler = value; }
        }

        public Action<object, AfterToolbarControlChangeArgs> AfterToolbarControlChangeHandler
        {
            get { return _afterToolbarControlChangeHandler; }
            set { _afterToolbarControlChangeHandler = value; }
        }
        #endregion

        #region IToolbarListener implementation
        public void OnToolbarButtonClick(object sender, OnToolbarButtonClickArgs e)
        {
            // The null check turns an unset handler into a no-op instead of a
            // NullReferenceException; the same pattern repeats in the three methods below.
            if (_onToolbarButtonClickHandler != null)
            {
                _onToolbarButtonClickHandler(sender, e);
            }
        }

        public void OnToolbarMenuClick(object sender, OnToolbarMenuClickArgs e)
        {
            if (_onToolbarMenuClickHandler != null)
            {
                _onToolbarMenuClickHandler(sender, e);
            }
        }

        public void BeforeToolbarControlChange(object sender, BeforeToolbarControlChangeArgs e)
        {
            if (_beforeToolbarControlChangeHandler != null)
            {
                _beforeToolbarControlChangeHandler(sender, e);
            }
        }

        public void AfterToolbarControlChange(object sender, AfterToolbarControlChangeArgs e)
        {
            if (_afterToolbarControlChangeHandler != null)
            {
                _afterToolbarControlChangeHandler(sender, e);
            }

        }

        #endregion

    }
}
