/*
 * Helpers for oil and gas screens. They build a fixed list of inch-fraction picker entries and
 * push it into a form's picker, and they collect the TANK property definitions whose names contain
 * SEAL_POINT_ followed by digits.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.ItemCore;
using System.Text.RegularExpressions;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;

namespace Velroren.AvocetVM.OGStandard.Client.Utilities
{
    public static class OGStandardUtils
    {
        /// <summary>
        /// Populates the picker with the fraction entries
        /// </summary>
        public static void AddFractionEntries<T>(ILayoutForm layoutForm, ControlMap map, ControlFormatterBase<T> formatter)
        {
            // With no control map, the picker is left unchanged.
            if (null != map)
            {
                formatter.SetPickerValues(map, layoutForm, GetFractionEntries());
            }
        }

        public static List<KeyValuePair<object, string>> GetFractionEntries()
        {
            // Each key is the fraction's denominator as a decimal and its label the displayed
            // size. For example, key 8 shows as 1/8", and key 1 shows as a whole inch.
            List<KeyValuePair<object, string>> pairs = new List<KeyValuePair<object, string>>();
            pairs.Add(new KeyValuePair<object, string>(1M, "1\""));
            pairs.Add(new KeyValuePair<object, string>(2M, "1/2\""));
            pairs.Add(new KeyValuePair<object, string>(4M, "1/4\""));
            pairs.Add(new KeyValuePair<object, string>(8M, "1/8\""));
            pairs.Add(new KeyValuePair<object, string>(16M, "1/16\""));
            pairs.Add(new KeyValuePair<object, string>(32M, "1/32\""));
            pairs.Add(new KeyValuePair<object, string>(64M, "1/64\""));
            pairs.Add(new KeyValuePair<object, string>(128M, "1/128\""));
            return pairs;
        }

        public static List<ItemPropertyDef> GetTankSealPointPropertyDefs()
        {
            List<ItemPropertyDef> sealPointDefs = new List<ItemPropertyDef>();
            // The result keeps the order of this ordered list.
            List<ItemPropertyDef> tankDefs = ItemTypeDefCache.GetPropertyDefsOrdered("TANK");

            // IsMatch is not anchored, so a name matches if the pattern appears anywhere in it.
            // For example, SEAL_POINT_3 and X_SEAL_POINT_12_B both match, while SEAL_POINT_ alone
            // does not.
            Regex sealPointPattern = new Regex("SEAL_POINT_[0-9]+", RegexOptions.Compiled);
            foreach (ItemPropertyDef def in tankDefs)
            {
                if (sealPointPattern.IsMatch(def.Name))
                {
                    sealPointDefs.Add(def);
                }
            }

            return sealPointDefs;
        }
    }
}
