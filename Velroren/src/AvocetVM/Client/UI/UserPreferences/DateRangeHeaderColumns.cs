/*
 * Supplies localized header labels for the five columns of a date range settings grid. Each getter
 * passes ResMgr a resource key together with an English default string.
 */
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Client.UI.UserPreferences
{
    public class DateRangeHeaderColumns
    {
        public string ChangeIntervalTypeLabel
        {
            get
            {
                // The lookup runs on every read rather than once, so each label reflects whatever
                // ResMgr returns at the moment it is read.
                return ResMgr.GetString("DateRangeSettingsScreen.ChangeIntervalType", "Change Interval");
            }
        }

        public string StartOffsetLabel
        {
            get
            {
                return ResMgr.GetString("DateRangeSettingsScreen.StartOffset", "Start Offset");
            }
        }

        public string StartIntervalLabel
        {
            get
            {
                return ResMgr.GetString("DateRangeSettingsScreen.StartInterval", "Start Interval");
            }
        }

        public string EndOffsetLabel
        {
            get
            {
                return ResMgr.GetString("DateRangeSettingsScreen.EndOffset", "End OffSet");
            }
        }

        public string EndIntervalLabel
        {
            get
            {
                return ResMgr.GetString("DateRangeSettingsScreen.EndInterval", "End Interval");
            }
        }
    }
}
