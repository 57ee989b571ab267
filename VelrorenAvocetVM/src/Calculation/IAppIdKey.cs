/*
 * Key contract exposing only an application id.
 */
namespace Velroren.AvocetVM.Calculation
{
    internal interface IAppIdKey
    {
        string AppId { get; }
    }
}
