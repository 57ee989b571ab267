using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Client.Security;

#pragma warning disable 1591 // disables missing xml comment - suppress messages with regard to missing xml comment
namespace Velroren.AvocetVM.Client.Screens
{
  internal class NamespaceDoc
  {
  }
}
#pragma warning restore 1591 // disables missing xml comment - suppress messages with regard to missing xml comment
