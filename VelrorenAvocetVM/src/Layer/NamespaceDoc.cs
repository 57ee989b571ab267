namespace Velroren.AvocetVM.Layer
{
    /// <summary>
    /// AvocetVM client and server objects dll
    /// 
    /// Velroren.AvocetVM.Layer ('Layers' of data stored in Properties in Live Tables)
    /// 
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
