/*
 * Plain record of a link type plus the type and id of the items at each end.
 */
namespace Velroren.AvocetVM.Scripting
{
	public class ScriptLink
	{
		public string LinkType { get; set; }
		public string ToItemType { get; set; }
		public string ToItemId { get; set; }
		public string FromItemType { get; set; }
		public string FromItemId { get; set; }
	}

}
