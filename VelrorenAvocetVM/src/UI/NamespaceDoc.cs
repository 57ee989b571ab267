namespace Velroren.AvocetVM.UI
{
	/// <summary>NamespaceDoc is a class designed to provide intrinsic namespace API documentation</summary>
	/// <threadsafety static="true"/>
	class NamespaceDoc
	{
	}
}
