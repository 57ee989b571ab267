/*
 * Names the two kinds of background process a factory can report.
 */
namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    public enum BackgroundProcessTypes
    {
        ValidationProcess,
        StopDataProcess
    }
}
