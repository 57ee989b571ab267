/*
 * Sets each control map's LabelText and LabelTextFull from its label style. The public overloads
 * choose which maps to process and whether layout-control label settings overwrite the map's
 * first; all go through _ResolveLabelTextCore, which picks a text source per style, falls back to
 * AltLabelText on empty text, then calls ResolveLabelTextFull to add a unit suffix.
 */
using Velroren.AvocetVM.ItemCore;
using System;
using System.Data;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.UI
{
    public class LabelTextResolver
    {
        /// <summary>
        /// Visits only maps whose id matches a layout control; controls without a map are skipped,
        /// and the layout control is passed on so its label settings take effect.
        /// </summary>
        public void ResolveLabelText(ILayoutMap layoutMap, ControlMapManager mapManager, LabelTextResolverData data)
        {
            if (layoutMap != null && mapManager != null)
            {
                foreach (ILayoutControl lCnt in layoutMap.Controls)
                {
                    ControlMap cMap = mapManager[lCnt.Id];
                    if (cMap != null)
                    {
                        _ResolveLabelTextCore(cMap, data, lCnt);
                    }
                }
            }
        }
        /// <summary>
        /// Resolves every map with no layout overrides, so each keeps its own label settings.
        /// </summary>
        public void ResolveLabelText(ControlMapManager mapManager, LabelTextResolverData data)
        {
            if (mapManager != null)
            {
                foreach (ControlMap cMap in mapManager.ControlMaps)
                {                    
                    _ResolveLabelTextCore(cMap, data, null);
                }
            }
        }

        public void ResolveLabelText(ControlMap map, LabelTextResolverData data)
        {
            // There is no null check here: the core reads map.LabelStyle, so a null map throws.
            _ResolveLabelTextCore(map, data, null);
        }

        private static void _ResolveLabelTextCore(ControlMap map, LabelTextResolverData data, ILayoutControl layoutControl)        
        {
            // Layout values overwrite the map's fields for good and before the switch, so a layout
            // labelStyle decides the branch taken; unset layout values leave the map's values in
            // place.
            if (map != null && layoutControl != null)
            {
                if (layoutControl.LabelStyle.HasValue)
                {
                    map.LabelStyle = layoutControl.LabelStyle.Value;
                }
                if (layoutControl.LabelConfig != null)
                {
                    map.LabelConfig = layoutControl.LabelConfig;
                }
                if (layoutControl.LabelTypeName != null)
                {
                    map.LabelTypeName = layoutControl.LabelTypeName;
                }
                if (layoutControl.LabelPropertyName != null)
                {
                    map.LabelPropertyName = layoutControl.LabelPropertyName;
                }
            }
            string labelText = string.Empty;
            switch (map.LabelStyle)
            {
                // Joins an item property value with the definition label, e.g. "Well A" and
                // "Depth" give "Well A Depth". Without data the text stays empty and AltLabelText
                // is used, but a missing item value gives " Depth", which is not empty, so there
                // is no fallback.
                case ControlMapLabelStyle.ItemPropertyTypeProperty:
                    string labelValue = string.Empty;
                    string description = string.Empty;
                    if (data != null)
                    {
                        if (data.GetItemByMapId != null && data.GetAsOf != null)
                        {
                            Item item = data.GetItemByMapId(map.Id);
                            DateTime? asOf = data.GetAsOf();
                            if (item != null && asOf != null)
                            {
                                labelValue = item.GetPropertyString(map.LabelConfig, (DateTime)asOf);
                            }
                        }
                        if (map.PropDef != null)
                        {
                            description = _ModifyLabelText(map.PropDef.Label, map.UiContext);
                        }
                        labelText = labelValue + " " + description;
                    }
                    break;
                case ControlMapLabelStyle.Resource:
                    string text = ResMgr.GetString(map.LabelConfig, map.AltLabelText);
                    // When the resource lookup gives nothing, the LabelConfig key itself is shown.
                    if (string.IsNullOrEmpty(text))
                    {
                        text = map.LabelConfig;
                    }
                    labelText = _ModifyLabelText(text, map.UiContext);
                    break;
                case ControlMapLabelStyle.CodeListTypeProperty:
                    string code = string.Empty;
                    // LabelConfig must read list.code with at least one dot, e.g. "UNITS.FT"
                    // selects code FT in list UNITS; with no dot, codeItems[1] throws, and
                    // segments after the second are ignored.
                    string[] codeItems = map.LabelConfig.Split('.');
                    // Single quotes in the code are doubled so the RowFilter string literal stays
                    // intact; only the first matching row's CODE_TEXT is used, and with no match
                    // the code part stays empty.
                    DataView dv = new DataView(CodeListCache.GetCodeList(codeItems[0]), "CODE='" + codeItems[1].Replace("'", "''") + "'", string.Empty, DataViewRowState.CurrentRows);
                    if (dv.Count > 0)
                    {
                        code = dv[0]["CODE_TEXT"] as string;
                    }
                    string codeDesc = string.Empty;
                    if (map.PropDef != null)
                    {
                        codeDesc = _ModifyLabelText(map.PropDef.Label, map.UiContext);
                    }
                    labelText = code + " " + codeDesc;
                    break;
                case ControlMapLabelStyle.TypeProperty:
                    if (map.PropDef != null)
                    {
                        labelText = _ModifyLabelText(map.PropDef.Label, map.UiContext);
                    }
                    break;
                case ControlMapLabelStyle.LabelTypeProperty:
                    if (map.LabelPropDef != null)
                    {
                        labelText = _ModifyLabelText(map.LabelPropDef.Label, map.UiContext);
                    }
                    break;
                case ControlMapLabelStyle.Default:
                    if (map.PropDef != null)
                    {
                        labelText = _ModifyLabelText(map.PropDef.Label, map.UiContext);
                    }
                    else
                    {
                        // Unlike the Resource branch, an empty resource result leaves the text
                        // empty rather than showing the key, and the resource text is not escaped
                        // for WinForms.
                        string resLabel = ResMgr.GetString(map.LabelConfig, map.AltLabelText);
                        if (!string.IsNullOrEmpty(resLabel))
                        {
                            labelText = resLabel;
                        }
                    }
                    break;
                case ControlMapLabelStyle.AsIs:
                    break;
                default:
                    throw new Exception(string.Format("Unhandled labelStyle: {0}.", map.LabelStyle));
            }
            if (string.IsNullOrEmpty(labelText))
            {
                labelText = map.AltLabelText;
            }
            ResolveLabelTextFull(map, labelText, map.ScreenUomResolved);
            map.LabelText = labelText;
        }

        /// <summary>
        /// WinForms treats "&amp;" as a mnemonic marker, so it is doubled to show literally, e.g.
        /// "R&amp;D" becomes "R&amp;&amp;D"; other contexts get the text unchanged.
        /// </summary>
        private static string _ModifyLabelText(string labelText, UiContext uiContext)
        {
            string modifiedLabel = labelText;
            switch (uiContext)
            {
                case UiContext.WinForms:
                    modifiedLabel = labelText.Replace("&", "&&");
                    break;
            }
            return modifiedLabel;
        }

        /// <summary>
        /// Adds the screen unit's display text in brackets, e.g. "Depth" with unit text ft gives
        /// "Depth [ft]". No suffix is added when the unit is empty, for DURATION properties unless
        /// shown as numeric, or for the percentage-as-checkbox style.
        /// </summary>
        public static void ResolveLabelTextFull(ControlMap map, string labelText, string screenUomResolved)
        {
            string labelTextFull = labelText;
            if(!string.IsNullOrEmpty(screenUomResolved))
            {
                if(map.PropertyType != "DURATION" || map.UiStyleResolved == UIStyle.DurationAsNumeric)
                {
                    if(map.UiStyleResolved != UIStyle.PercentageAsCheckbox)
                    {
                        labelTextFull = labelText + " [" + UnitConverterCache.GetDisplayText(screenUomResolved, screenUomResolved) + "]";
                    }
                }
            }
            map.LabelTextFull = labelTextFull;
        }
    }

    public class LabelTextResolverData
    {
        public Func<DateTime?> GetAsOf { get; set; }
        public Func<string, Item> GetItemByMapId { get; set; }
    }
}
