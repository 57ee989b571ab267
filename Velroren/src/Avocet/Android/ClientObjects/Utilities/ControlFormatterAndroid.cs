/*
 * Applies per-type formatting to an input control already created for a ControlMap: length limits,
 * date cultures, code list entries and reference item lists. It also switches controls on or off.
 * Format is async void, so callers resume at its first await and never observe its completion or
 * any exception raised after that point. The SetPickerValues overloads marshal selector updates
 * onto the activity's UI thread and block the caller until that update has run. Reference items
 * come from a cache manager resolved from the TinyIoC container, with the lookup chosen by a
 * version feature check.
 */
using MobileClientObjectsShared.Versioning;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.Avocet.Android.ClientObjects.Controls;
using Velroren.AvocetVM.Client.Mobile.Screens;
using Velroren.AvocetVM.Client.UI;
using Android.Views;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Utilities;
using Android.App;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using TinyIoC;
using System;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace Velroren.Avocet.Android.ClientObjects.Utilities
{
    public class ControlFormatterAndroid : ControlFormatterBase<global::Android.Views.View>
    {
        public override async void Format(ControlMap map, global::Android.Views.View input, global::Android.Views.View label, global::Android.Views.View display, IInputControlManager inputControlManager, string refFromItemId = null)
        {
            // When ApplyInputFormat is false, the control is left exactly as it was created.
            if (map.ApplyInputFormat)
            {
                if (input == null)
                {
                    // A missing control is an error only when the map names one; a map with no
                    // InputControl name is skipped silently.
                    if (!string.IsNullOrEmpty(map.InputControl))
                        throw new ConfigurationException(string.Format("View {0} specified in controlMap not found on form", map.InputControl));

                    return;
                }
                                
                // Without a property definition, no type-specific formatting is applied.
                if (map.PropDef != null)
                {                
                    switch (map.PropertyType)
                    {                    
                        case "PERCENT":
                        case "NUMBER":
                        case "CURRENCY":
                        case "INT":
                            // Numeric types need no extra formatting here.
                            break;

                        case "DURATION":
                            var durationEditor = input as DurationEditor;
                            if (durationEditor != null)
                            {
                                if (map.Precision.HasValue)
                                {
                                    // Precision is used as the maximum number of characters the
                                    // duration editor accepts.
                                    durationEditor.MaxLength = map.Precision.Value;
                                }
                            }
                            break;

                        case "DATETIME":                          
                            var dateTimeEditor = input as DateTimeEditor;

                            if (dateTimeEditor != null)
                            {
                                // App-level date and time format overrides are combined with the
                                // map's UI style to pick the culture the editor formats with.
                                var dateFormatOverride = ConfigCache.GetDefaultDateFormatOverride(DataConfig.AppId);
                                var timeFormatOverride = ConfigCache.GetDefaultTimeFormatOverride(DataConfig.AppId);
                                var cultInfo = DateUtils.GetDateTimeFormatCultureInfo(map.UIStyle, dateFormatOverride, timeFormatOverride);
                                dateTimeEditor.Culture = cultInfo;
                            }                            
                            break;

                        case "CODE":
                            var selectorEditor = input as SelectorEditor;

                            if (selectorEditor != null)
                            {
                                // ConfigureAwait(false) lets the rest of Format continue off the
                                // captured context; nothing after this await touches the control.
                                await selectorEditor.SetCodeListEntries(map.CodeListResolved, map.CodeListRestriction).ConfigureAwait(false);
                            }
                            break;

                        case "TEXT":

                            // Only multiline text is formatted. It accepts line breaks and, when
                            // Precision is set, is capped at that many characters. Single-line
                            // text is left as it is.
                            if (map.UiStyleResolved == UIStyle.MultilineText)
                            {   
                                var textEditor = input as TextEditor;

                                if (textEditor != null)
                                {
                                    textEditor.AcceptsReturn = true;

                                    if (map.Precision.HasValue)
                                    {
                                        textEditor.MaxLength = map.Precision.Value;
                                    }                                
                                }                                
                            }                            
                            break;

                        case "ITEM":
                            var resolvedIput = input as ItemReferenceEditor;
                            if (resolvedIput != null)
                            {
                                // This await keeps the captured context, so the entries are set on
                                // the same thread Format started from.
                                var referenceItems = await _GetReferenceItemsAsync(map, refFromItemId);
                                resolvedIput.SetItemReferenceEntries(referenceItems);
                            }
                            break;

                    }
                }
            }
        }


        private async Task<IEnumerable<ReferenceItem>> _GetReferenceItemsAsync(ControlMap map, string refFromItemId = null)
        {
            // When the NAV_ITEMREF feature is compatible, items are looked up relative to
            // refFromItemId, which may be null. Otherwise the lookup filters only by type,
            // property and the map's reference filters.
            var featureIsEnabled = TinyIoCContainer.Current.Resolve<IVersionManager>().IsFeatureCompatible("NAV_ITEMREF");
            IEnumerable<ReferenceItem> result;

            // Both the cache manager and the version manager must be registered in the TinyIoC
            // container before this runs.
            var referenceItemCacheManager = TinyIoCContainer.Current.Resolve<IReferenceItemCacheManager>();
            if (featureIsEnabled)
            {
                 result = await referenceItemCacheManager.GetReferenceItemsForFromItemIdAsync(refFromItemId, map.Type, map.Property,
                map.ReferenceItemFilters);
            }
            else
            {
                result = await referenceItemCacheManager.GetFilteredReferenceItems(map.Type, map.Property,
               map.ReferenceItemFilters);
            }

            return result;
        }

        /// <summary>
        /// Only AvocetCustomControl views format their own label; other views are ignored.
        /// </summary>
        public override void FormatLabel(ControlMap map, global::Android.Views.View control)
        {
            (control as AvocetCustomControl)?.FormatLabel(map);
        }

        public override void SetControlEnabledStatus(global::Android.Views.View control, bool isEnabled)
        {
            _SetControlEnabledStatus(control, isEnabled);
        }

        private static void _SetControlEnabledStatus(global::Android.Views.View control, bool isEnabled)
        {
            // Controls that implement IControlState handle enabling themselves, and the view's own
            // Enabled flag is left untouched. Other views use Enabled directly.
            var stateControl = control as IControlState;

            if (stateControl != null)
            {
                stateControl.IsEnabled = isEnabled;

                return;
            }

            control.Enabled = isEnabled;
        }

        public void SetPickerValues(ControlMap map, ILayoutForm form, List<ListBoxEntry> entries)
        {
            // Passes a null selected value, so the selector's Value is set to null.
            SetPickerValues(map, form, entries, null);
        }

        public override void SetPickerValues(ControlMap map, ILayoutForm form, IEnumerable<KeyValuePair<object, string>> values, string value)
        {
            if (map != null && form != null)
            {
                // The event lets this thread wait for the UI-thread update. It is set even when
                // the control is not a selector, so the wait ends once the action has run.
                var signal = new ManualResetEvent(false);
                
                var activity = form as IScreen;
                // The activity comes from the screen's Context here, whereas the ListBoxEntry
                // overload casts the form itself to Activity.
                var activityContext = activity?.Context as global::Android.App.Activity;
                
                // Activity.RunOnUiThread runs the action at once when called on the UI thread, so
                // WaitOne then returns immediately instead of blocking.
                activityContext.RunOnUiThread(() =>
                {
                    var ctrl = form.GetControlByName(map.DataContext, map.InputControl);
                    if (ctrl is SelectorEditor)
                    {
                        var selectorEditor = ctrl as SelectorEditor;
                        // Each key is converted to a string with TypeConvertUtils.ToString and
                        // paired with its display text as a ListBoxEntry.
                        var listBoxEntries = values.Select(kvp => new ListBoxEntry(TypeConvertUtils.ToString(kvp.Key), kvp.Value)).ToList();
                        selectorEditor.Entries = listBoxEntries;
                        selectorEditor.Value = value;
                    }
                    signal.Set();
                });
                signal.WaitOne();
            }
        }

        public void SetPickerValues(ControlMap map, ILayoutForm form, List<ListBoxEntry> entries, string value)
        {
            if (map != null && form != null)
            {
                // Uses the same blocking hand-off as the overload above, but the entry list is
                // assigned as given, without conversion.
                var signal = new ManualResetEvent(false);
                (form as Activity).RunOnUiThread(() =>
                {
                    var ctrl = form.GetControlByName(map.DataContext, map.InputControl);
                    if (ctrl is SelectorEditor)
                    {
                        (ctrl as SelectorEditor).Entries = entries;
                        (ctrl as SelectorEditor).Value = value;
                    }
                    signal.Set();
                });
                signal.WaitOne();
            }
        }
    }
}
