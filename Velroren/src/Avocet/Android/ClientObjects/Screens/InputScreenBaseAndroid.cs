/*
 * Base Android input screen that registers controls by name, looks them up for the controller's
 * control maps, and applies formatting, visibility and enabled state to the matching views.
 * AddControl and AddGroupLabelControl fill name-keyed dictionaries in which the first entry for a
 * name wins, and every later step finds its views through those dictionaries. FormatControls posts
 * one formatting action per control map to the UI thread and blocks until all of them have
 * signalled, while visibility and enabled changes are posted without waiting. Disabling input
 * disables every mapped control, and ending an edit first flushes the last focused editable.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Velroren.Avocet.Android.ClientObjects.UI;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM.Client.Mobile.Controls;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Config.MobileFeatures;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Views;
using MobileClientObjectsShared.Helpers;
using TinyIoC;

namespace Velroren.Avocet.Android.ClientObjects.Screens
{
    [Activity(Label = "ScreenTest")]
    public abstract class InputScreenBaseAndroid : ScreenBaseAndroid, ILayoutForm, IInputControlContainer
    {
        #region fields
        private LinearLayout _mainLayout;

        private InputControlManagerAndroid _inputControlManager;
        private ControlMapManager _controlMapManager;
        private bool _screenConfigApplied;

        protected InputFormBaseCore _core = new InputFormBaseCore();
        private ControlFactoryAndroid _controlFactory = new ControlFactoryAndroid();
        /// <summary>
        /// Keyed by control name; holds the first control registered under each name.
        /// </summary>
        private Dictionary<string, IInputControl> _controlsByName = new Dictionary<string, IInputControl>();
        private Dictionary<string, ILabelControl> _groupLabelControlsByName = new Dictionary<string, ILabelControl>();
        /// <summary>
        /// Stored as the base formatter over View so that GetControlFormatter can cast it to any
        /// type argument, getting null when the type does not match.
        /// </summary>
        protected ControlFormatterBase<View> _controlFormatter = new ControlFormatterAndroid();
        private HashSet<View> _keyDownControls = new HashSet<View>();

        #endregion

        protected InputScreenBaseAndroid(Context context, string screenId, IScreenController controller)
            : base(context, screenId, controller)
        {
        }
        

        public virtual IEnumerable<ControlMapManager> ControlMapManagers
        {
            // Maps each ordered data context to its manager. The whole chain yields null when
            // there is no controller, and the explicit cast throws if the controller is not an
            // IControlMapManagerContainer.
            get { return Controller?.OrderedDataContexts.Select(((IControlMapManagerContainer)Controller).GetControlMapManager); }
        }

        public ControlMapManager GetControlMapManager(int dataContext)
        {
            // The cast is applied before ?., so a controller that is not a container throws
            // instead of returning null.
            return ((IControlMapManagerContainer)Controller)?.GetControlMapManager(dataContext);
        }

        

        public override IInputControlManager InputControlManager
        {
            get { return GetInputControlManager(0); }
        }

        public IInputControlManager GetInputControlManager(int dataContext)
        {
            return _EnsureInputControlManager(dataContext);
        }

        private IInputControlManager _EnsureInputControlManager(int dataContext)
        {
            // Only one manager is ever created: it is built with the dataContext of the first
            // call, and later calls return that same instance whatever context they pass.
            if (_inputControlManager == null)
            {
                _inputControlManager = new InputControlManagerAndroid(_context, dataContext, this, Controller);
            }
            return _inputControlManager;
        }

        public void CreateMissingControls(int dataContext)
        {
            LayoutFormUtilsAndroid.CreateMissingControls(_context, this, Controller.ControlMapManager, _controlFactory);
        }

        public void ApplyLabelText(ILayoutMap layoutMap)
        {
            var controlFormatter = GetControlFormatter<View>();
            _core.ApplyLabelText(controlFormatter, Controller, layoutMap, this);
        }

        public void SetControlValue<T>(IInputControlValue<T> control, T value)
        {
            (Context as Activity).RunOnUiThread(() =>
            {
                // Posted to the UI thread because setting Value on a custom control also copies
                // the value into its Android editor view.
                control.Value = value;
            });
        }


        public void AddControl(IInputControl control)
        {
            AddControl(0, control);
        }

        public void AddControl(int dataContext, IInputControl control)
        {           
            // All data contexts share one name dictionary, so only the control's name decides
            // where it is stored.
            _LoadNamedControl(control);
        }

        public void AddGroupLabelControl(int dataContext, ILabelControl control)
        {
            if (control != null)
            {
                var groupLabelName = control.Key;

                // Keeps the first label under a key; a duplicate key is ignored rather than
                // throwing.
                if (!_groupLabelControlsByName.ContainsKey(groupLabelName))
                {
                    _groupLabelControlsByName.Add(groupLabelName, control);
                }
            }
        }

        private void _LoadNamedControl(IInputControl control)
        {
            // Null controls, unnamed controls and duplicate names are all skipped, so registering
            // the same control again never throws.
            if (control != null && !string.IsNullOrEmpty(control.Name) && !_controlsByName.ContainsKey(control.Name))
            {
                _controlsByName.Add(control.Name, control);
            }
        }

        public IInputControl GetControlByName(int dataContext, string controlName)
        {
            return _GetControlByName(controlName);
        }

        public ILabelControl GetGroupLabelControlByName(int dataContext, string controlName)
        {
            ILabelControl control = null;

            // A null or empty name returns null without touching the dictionary, where a null key
            // would throw.
            if (!string.IsNullOrEmpty(controlName))
            {
                _groupLabelControlsByName.TryGetValue(controlName, out control);
            }

            return control;
        }

        private IInputControl _GetControlByName(string controlName)
        {
            IInputControl control = null;

            if (!string.IsNullOrEmpty(controlName))
            {
                _controlsByName.TryGetValue(controlName, out control);
            }

            return control;
        }

        public void LayoutScreen(ILayoutMap layoutMap, IControlMapManagerContainer cmmContainer)
        {
            layoutMap.Layout(_context, this, cmmContainer);
        }

        public Java.Lang.Object GetForm()
        {
            return this;
        }

        public Java.Lang.Object GetLayoutContainer(int dataContext)
        {
            return this;
        }

        public void FormatControls(int dataContext)
        {
            var controlMapManager = GetControlMapManager(dataContext);
            var inputControlManager = GetInputControlManager(dataContext);

            // One count per control map. Each UI-thread action signals in its finally block, so
            // Wait returns only after every map has been handled, even when a formatter throws.
            // With no maps the event starts set and Wait returns at once.
            var counterEvent = new CountdownEvent(controlMapManager.ControlMaps.Count());

            foreach (var map in controlMapManager.ControlMaps)
            {
                // Views are looked up on the calling thread and captured by the UI action; a
                // missing control, or one that is not a View, becomes null.
                View input = GetControlByName(dataContext, map.InputControl) as View;
                View display = GetControlByName(dataContext, map.DisplayControl) as View;

                (Context as Activity).RunOnUiThread(() =>
                {
                    try
                    {

                        // Only maps whose property type is ITEM, compared without regard to case,
                        // pass an item id to the formatter; every other map passes null.
                        if (!string.IsNullOrEmpty(map.PropertyType) && map.PropertyType.Equals("ITEM", StringComparison.InvariantCultureIgnoreCase))
                        {
                            var ss = TinyIoCContainer.Current.Resolve<ISettingsService>();
                            var appfeatures = MobileFeatures.Get(ss.LastApplicationId.Key);

                            // When ItemRefUseDefault is set, the last selected route id from
                            // settings is used; otherwise the controller's current item id is
                            // used.
                            var itemselection = appfeatures.ItemRefUseDefault
                                                ? ss.LastSelectedRouteId
                                                : _controller.Item.ItemId;

                            _controlFormatter.Format(map,
                                input as View,
                                null,                             
                                display as View,
                                inputControlManager,
                                itemselection);
                        }
                        else
                        {
                            _controlFormatter.Format(map,
                                input as View,                                                          
                                null,
                                display as View,
                                inputControlManager,                              
                                null);
                        }

                    }
                    finally
                    {
                        counterEvent.Signal();
                    }
                });

                // Runs on the calling thread while the formatting above may still be queued;
                // _SetControlVisible posts its own UI change.
                ApplyVisibility(map);
            }
            // Blocks the calling thread until every posted formatting action has signalled.
            counterEvent.Wait();
        }

        public ControlFormatterBase<T> GetControlFormatter<T>()
        {
            return _controlFormatter as ControlFormatterBase<T>;
        }

        public void ApplyVisibility(ControlMapManager mapManager)
        {
            foreach (var map in mapManager.ControlMaps)
            {
                ApplyVisibility(map);
            }
        }

        public void ApplyVisibility(ControlMap map)
        {
            // Reference maps take their visibility from the reference input control and other maps
            // from the data input control; either way only the input control's visibility is
            // changed.
            if (map.IsReference)
            {
                _SetControlVisible(map.InputControl, map.IsControlVisible(ControlTypesEnum.ReferenceInputControl));
            }
            else
            {
                _SetControlVisible(map.InputControl, map.IsControlVisible(ControlTypesEnum.DataInputControl));
                
            }          
        }

        public void _SetControlVisible(string controlName, bool visible)
        {
            ViewStates visibility = visible ? ViewStates.Visible : ViewStates.Gone;
           
            View control = _GetControlByName(controlName) as View;
            // Skips the UI post when the control is missing or already in the wanted state. A
            // hidden control is set to Gone, so it takes no layout space.
            if (control != null && control.Visibility != visibility)
            {
                (Context as Activity).RunOnUiThread(() =>
                {
                   control.Visibility = visibility;
                });
            }
        }


        public void ApplyEnabledInfo(ControlMap map, EnabledInfo enabledInfo)
        {
            if (map == null) return;

            // The input view is looked up on the calling thread; the same variable is then reused
            // inside the UI action to hold the display view.
            View control = GetControlByName(map.DataContext, map.InputControl) as View;

            (Context as Activity).RunOnUiThread(() =>
            {
                if (control != null)
                {
                    _controlFormatter.SetControlEnabledStatus(control, enabledInfo.IsInputEnabled);
                }

                control = GetControlByName(map.DataContext, map.DisplayControl) as View;

                if (control != null)
                {
                    _controlFormatter.SetControlEnabledStatus(control, enabledInfo.IsDisplayEnabled);
                }
            });
        }

        protected void DisableControl(ControlMap map)
        {
            if (map == null) return;


            (Context as Activity).RunOnUiThread(() =>
            {
                // Both lookups here run inside the UI action, and both views are disabled whatever
                // their current state.
                var control = GetControlByName(map.DataContext, map.InputControl) as View;

                if (control != null)
                {
                    _controlFormatter.SetControlEnabledStatus(control, false);
                }

                control = GetControlByName(map.DataContext, map.DisplayControl) as View;

                if (control != null)
                {
                    _controlFormatter.SetControlEnabledStatus(control, false);
                }
            });
        }

        protected override void OnDisableInputInternal(object sender, OnDisableInputArgs e)
        {
            // Base handling runs first, then every map in every data context is disabled, each
            // through its own UI post.
            base.OnDisableInputInternal(sender, e);

            foreach (var mapManagers in ControlMapManagers)
            {
                foreach (var map in mapManagers.ControlMaps)
                {
                    DisableControl(map);
                }
            }
        }

        public override void OnEndEditInternal(object sender, OnEndEditArgs e)
        {
            // The last focused editable is ended before base handling, so its pending editor text
            // is committed first.
            if (EndEditableManager.LastFocusedItem != null)
            {                
                EndEditableManager.LastFocusedItem.EndEdit();                
            }
            base.OnEndEditInternal(sender, e);
        }
    }
}
