/*
 * Filter options; IsApplied is true when any of its four enabled flags is set, whatever the
 * LastUpdatedDays or Proximity values are.
 */
namespace MobileClientObjectsShared.FilterMechanism
{
    public class FilterInfo
    {
        public static int LastUpdateDaysDefault = 2;

        public bool Incomplete { get; set; }
        public bool Warning { get; set; }
        /// <summary>
        /// Copied from LastUpdateDaysDefault when each instance is created, so later changes to the
        /// static reach only instances made afterwards.
        /// </summary>
        public int LastUpdatedDays { get; set; } = LastUpdateDaysDefault;

        public bool IsApplied { get => Incomplete || Warning || LastUpdatedDaysEnabled || ProximityEnabled; }

        public bool LastUpdatedDaysEnabled { get; set; }

        // Proximity Radius
        public bool ProximityEnabled { get; set; }
        public float Proximity { get; set; }
    }
}
