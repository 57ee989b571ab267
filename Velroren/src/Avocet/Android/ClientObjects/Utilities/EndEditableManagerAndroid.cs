using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.UI;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Velroren.Avocet.Android.ClientObjects.Utilities
{
    /// <summary>
    /// Tracks the input controls under one parent layout and commits the edit of whichever one
    /// currently has focus.
    /// </summary>
    public class EndEditableManagerAndroid : IEndEditableManager, IDisposable, IEndEditable
    {
        private ViewGroup _parent;

        // Context, and the private constructor, are workarounds for the Android specific issues with manually calling Dispose if the class is derived from Object.
        //  These should not be directly instantiating EndEditableManagers anyway.
        private EndEditableManagerAndroid()
        {
        }

        private Context _context;
        private HashSet<IInputControl> _childControls = new HashSet<IInputControl>();
        /// <summary>
        /// These focus fields are recalculated on demand by _ResolveLastFocusedState; they are not
        /// updated by focus events.
        /// </summary>
        private IEndEditable _lastFocusedItem;
        private IInputControl _lastFocusedElement;
        private IInputControl _lastFocusedElementHint;

        /// <summary>
        /// Create an instance of the EndEditableManager for the given parent.
        /// </summary>
        public EndEditableManagerAndroid(Context context, ViewGroup parent)
        {
            _context = context;
            if (parent == null) throw new ArgumentNullException("parent");

            _parent = parent;
        }

        /// <summary>
        /// Reading this property re-resolves focus first, so its value can change between reads.
        /// </summary>
        public IEndEditable LastFocusedItem
        {
            get
            {
                _ResolveLastFocusedState();
                return _lastFocusedItem;
            }
        }

        /// <summary>
        /// Returns a copy, so callers can enumerate it while controls are added or cleared.
        /// </summary>
        public List<IInputControl> Items
        {
            get
            {
                return new List<IInputControl>(this._childControls);
            }
        }

        /// <summary>
        /// Unlike LastFocusedItem, this returns the value from the last resolve without
        /// recalculating it.
        /// </summary>
        public IInputControl LastFocusedElement
        {
            get { return _lastFocusedElement; }
        }

        public IInputControl LastFocusedElementHint
        {
            get
            {
                return _lastFocusedElementHint;
            }
            set
            {
                _lastFocusedElementHint = value;
            }
        }

        /// <summary>
        /// The hint is used only if it is a View that still has focus; otherwise the registered
        /// children are scanned, but only while the parent or one of its descendants has focus.
        /// </summary>
        private void _ResolveLastFocusedState()
        {
            IInputControl lastFocused = null;

            // If the hint is set, and it is focused, use it.
            if (_lastFocusedElementHint is View && ((View)_lastFocusedElementHint).IsFocused)
            {
                lastFocused = _lastFocusedElementHint;
            }
            else
            {
                // The hinted element was probably reset already (due to focus re-establishing elsewhere). 
                var p = _parent;

                // If the entire layout isn't focused, don't bother figuring out which item, still there is none (don't fall thru, since that would compare native objects)
                if (p != null && p.HasFocus)
                {
                    foreach (var item in _childControls)
                    {
                        if (item is View && ((View)item).IsFocused)
                        {
                            lastFocused = item;
                            // Only the single item that is focused can be first focused
                            break;
                        }
                    }
                }
            }

            _lastFocusedElement = lastFocused;
            // Stays null when the focused control does not implement IEndEditable, so EndEdit then
            // does nothing.
            _lastFocusedItem = _lastFocusedElement  as IEndEditable;
        }

        /// <summary>
        /// Ends the edit of the last focused element, if it is EndEditable.
        /// </summary>
        public void EndEdit()
        {
            _ResolveLastFocusedState();

            if (_lastFocusedItem != null)
            {
               _lastFocusedItem.EndEdit();
            }
        }

        /// <summary>
        /// Clears the items added to the collection of EndEditable controls.
        /// Typically used when a layout is refreshed and controls are re-created.
        /// </summary>
        public void ClearAll()
        {
            _childControls.Clear();
        }

        public void Add(IInputControl control)
        {
            if (control == null) return;
            if (!_childControls.Contains(control))
            {
                _childControls.Add(control);
            }
        }

        /// <summary>
        /// Only descendants that implement both IEndEditable and IInputControl are added. The
        /// HashSet ignores duplicates, but count still includes them.
        /// </summary>
        public int AddEndEditableElements(ViewGroup viewGroup)
        {
            int count = 0;

            foreach (var item in AndroidUtils.ChildrenOfTypeAnyType<IEndEditable>(viewGroup))
            {
                var ctrl = item as IInputControl;
                if (ctrl != null)
                {
                    _childControls.Add(ctrl);
                    count++;
                }
            }

            return count;
        }

        public void Dispose()
        {
            ClearAll();

            // After this, _childControls is null, so any later call to Add, Items or a focus
            // resolve would throw.
            if (_childControls != null)
            {
                _childControls.Clear();
                _childControls = null;
            }

            _lastFocusedElement = null;
            _parent = null;
            _lastFocusedElementHint = null;
        }
    }
}
