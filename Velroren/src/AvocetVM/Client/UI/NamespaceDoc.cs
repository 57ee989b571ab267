/*
 * Declares an empty internal class inside the client UI namespace.
 */
namespace Velroren.AvocetVM.Client.UI
{
	class NamespaceDoc
	{
	}
}
