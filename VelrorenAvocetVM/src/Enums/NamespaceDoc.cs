namespace Velroren.AvocetVM.Enums
{
    /// <summary>
    /// Velroren.AvocetVM.Enums (shared constant values)
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
