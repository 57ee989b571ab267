namespace Velroren.AvocetVM.Client.Utilities
{
	/// <summary>
	/// Declaring namespace.
	/// </summary>
	internal class NamespaceDoc {}
}
