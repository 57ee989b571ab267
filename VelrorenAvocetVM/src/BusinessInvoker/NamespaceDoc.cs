namespace Velroren.AvocetVM.BusinessInvoker 
{
    /// <summary>
    /// Dynamic BLL calls architecture which allow peforming calls to 
    /// core VMs who are extended without redo of any service stubbs, proxies and other 
    /// artifacts created in conventional service invocation.
    /// 
    /// This namespace contains the interfaces.
    /// 
    /// Called NamespaceDoc to convert to pure namespace summary
    /// per MSFT code comment guidelines.
    /// </summary>
    class NamespaceDoc{}
}
