/*
 * Key contract exposing an application id together with a culture.
 */
namespace Velroren.AvocetVM.Calculation
{
    internal interface IAppIdCultureKey
    {
        string AppId { get; }
        string Culture { get; }
    }
}
