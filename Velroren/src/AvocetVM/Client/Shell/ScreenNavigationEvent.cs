/*
 * Navigation event that names a tree node and can also carry a source configuration element and a
 * list of filter entries. The public constructor sets only the node id, while FromTreeNode reaches
 * the protected three-argument constructor.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Velroren.AvocetVM.Data;

namespace Velroren.AvocetVM.Client.Shell
{
	public class ScreenNavigationEvent : StandardShellEvent
	{
		public string TreeNodeId { get; private set; }
		public XElement SourceConfiguration { get; private set; }
		public List<FilterEntry> FilterCollection { get; private set; }

		public ScreenNavigationEvent(string treeNodeId)
			: base()
		{
			// A null node id is stored as an empty string; the three-argument constructor does the
			// same.
			this.TreeNodeId = treeNodeId ?? string.Empty;
		}

		protected ScreenNavigationEvent(string treeNodeId, XElement sourceConfiguration, List<FilterEntry> filterCollection) : base()
		{
			TreeNodeId = treeNodeId ?? string.Empty;
			SourceConfiguration = sourceConfiguration;
			FilterCollection = filterCollection;
		}

		public static ScreenNavigationEvent FromTreeNode(string treeNodeId, XElement sourceConfiguration, List<FilterEntry> filterCollection)
		{
			return new ScreenNavigationEvent(treeNodeId, sourceConfiguration, filterCollection);
		}
	}
}
