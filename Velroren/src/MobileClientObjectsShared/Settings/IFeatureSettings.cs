/*
 * Contract for feature switches covering source type color display, whether reports are enabled,
 * and the report URL.
 */
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;

namespace MobileClientObjectsShared.Settings
{
    public interface IFeatureSettings
    {
        bool SetEnableSourceTypeColorDisplay();
        bool IsReportsEnable();
        string GetReportUrl();
        bool EnableSourceTypeColorDisplay { get; }
    }
}
