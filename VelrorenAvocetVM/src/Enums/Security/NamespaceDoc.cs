namespace Velroren.AvocetVM.Enums.Security
{
    /// <summary>
    /// AvocetVM client and server objects dll
    /// 
    /// Velroren.AvocetVM.Enums.Security (security configuration constants)
    /// 
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
