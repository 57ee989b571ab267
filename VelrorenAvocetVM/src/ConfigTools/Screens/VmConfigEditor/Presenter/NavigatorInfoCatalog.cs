using System;
using System.Collections.Generic;
using System.Linq;

using Velroren.AvocetVM.Navigation;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ConfigTools.Screens.VmConfigEditor.Presenter
{
	public class NavigatorInfoCatalog
	{
		private Dictionary<string,NavigatorInfo> _navigatorLookup = new Dictionary<string, NavigatorInfo>();
		private List<NavigatorInfo> _navigatorInfos = new List<NavigatorInfo>();


		public NavigatorInfoCatalog()
		{
		}

		/// <summary>
		/// Load the catalog with the given navigator infos, sorted and indexed by their id.
		/// </summary>
		/// <param name="infos">List of infos the platform is returning</param>

		public void Load(IEnumerable<NavigatorInfo> infos)
		{
			_navigatorInfos = infos.ToList();
			_navigatorInfos.Sort(new NavigatorInfoComparer());

			_navigatorLookup.Clear();
			foreach (var item in _navigatorInfos)
			{
				_navigatorLookup[item.Id] = item;
			}
		}

		/// <summary>
		/// Get the list of infos loaded in the catalogue
		/// </summary>
		/// <value>List of infos</value>

		public IEnumerable<NavigatorInfo> NavigatorInfos
		{
			get
			{
				return _navigatorInfos;
			}
		}

		/// <summary>
		/// Get the info associated with a navigator given its id in the catalogue.
		/// </summary>
		/// <returns>The navigator info</returns>
		/// <param name="id">Identifier of the navigator</param>

		public NavigatorInfo GetNavigatorInfo(string id)
		{
			NavigatorInfo info = null;
			if (id != null)
			{
				_navigatorLookup.TryGetValue(id, out info);
			}
			return info;
		}

		/// <summary>
		/// Report if a given navigator is present in the catalogue or if it does not exist.
		/// </summary>
		/// <returns><c>true</c> if exists the specified id; otherwise, <c>false</c>.</returns>
		/// <param name="id">identifier of the navigator to look up</param>

		public bool Exists(string id)
		{
			var result = false;
			if (id != null)
			{
				result = _navigatorLookup.ContainsKey(id);
			}
			return result;
		}
	}
}
