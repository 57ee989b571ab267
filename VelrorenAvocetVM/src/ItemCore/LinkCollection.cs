using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Wintellect.PowerCollections;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// Collection for storing item links. The collection provides fast lookup by linktype and oppositeItemId 
	/// (e.g. all MasterBoreLink links associated with Zero Datum Log Header) and but also fast removal (or addition) by LinkId of links in the collection.
	/// </summary>
	/// <remarks>
	/// Links in the collection have something called a "referenceItemId", which is a link's FromId or ToId. OppositeItemId is used in conjuction with
	/// a LinkType to retrieve a subset of links associated with the reference item. OppositeItemId specifies the other item of the link 
	/// (i.e. for a MasterBoreLink, the opposite item would be a Borehole.)
	/// 
	/// LinkCollection represents the link portion of an items. When created by ToRelationalObject, LinkCollection.RefItemId is set to the value of the
	/// Item's ItemId (the ItemId shared by all links in the collection). Note this means that the collection is only for links 
	/// where the item is the RefItemId, either the FromId or the ToId. LinkCollection is enumerable, and enumerates a collections
	/// ItemLinks.
	/// 
	/// Links are retrieved by <see cref="LinkTypeDefPair.LinkType"/> and "OppositeItemId". OppositeItemId is the itemId of an item who is either linked FROM or linked TO the item.
	/// For example, given an item 123 who is "MasterBoreLink" linked FROM a borehole, the OppositeItemId of the link to be used to obtain the link would be "borehole". 
	/// The type MasterBoreLink takes type "borehole" for the ToType. Therefore, the OppositeItemId would be the borehole that is at the head of the ToId arrow on the link and would always have an itemtype of "borehole". 
	/// 
	/// Another example could be item 123 being linked to a disposition via "tubulars". In this case, the OppositeItemId would need to be the ItemId of disposition being linked to.
    /// </remarks>
    public class LinkCollection : IEnumerable<ItemLink>
	{
        private string _refItemId;
        /// <summary>
        /// Links grouped by (link type, opposite item id); each list is kept sorted by StartTime
        /// then EndTime.
        /// </summary>
        private Dictionary<Pair<string, string>, List<ItemLink>> _lookup = new Dictionary<Pair<string, string>, List<ItemLink>>();
        /// <summary>
        /// Links by LinkId; this is the set of record, used for Contains, enumeration and Remove.
        /// </summary>
        private Dictionary<string, ItemLink> _uniqueLookup = new Dictionary<string, ItemLink>();
		
		/// <summary>
		/// Initialize a LinkCollection. See LinkCollection class remarks.
		/// </summary>
        public LinkCollection()
        {
            _Initialize(null);
        }

        /// <summary>
        /// Initialize a LinkCollection to the specified refItemId.
        /// </summary>
        /// <param name="refItemId"></param>
        public LinkCollection(string refItemId)
        {
            _Initialize(refItemId);
        }

        private void _Initialize(string refItemId)
        {
            _SetRefItemIdCore(refItemId);
        }

		/// <summary>
		/// Identifies which ItemId is shared by _all_ ItemLinks in the collection (i.e. the ItemId of the ItemLink.FromId or ItemLink.ToId that the links in the collection all share).
		/// </summary>
		/// <remarks>
		/// <para>
		/// Items (BoreholeVM, for example) represent the "master version" of an item. A LinkCollection instance holds all of the linked version of an item. The "RefItemId" is the idem that the collection
		/// represents. That is, given a borehole in Houston, every link in its LinkCollection would have a RefItemId of "borehole".
		/// </para>
		/// <para>
		/// RefItemId is set when a LinkCollection is created (for new LinkCollection instances) or when it is related to an Item (for LinkCollection instances in extracted from an ItemVM).
		/// </para>
		/// <para>
		/// Once RefItemId has been set, later values are not taken over. Setting it again while the collection contains 1 or more ItemLinks is not allowed.
		/// </para>
		/// </remarks>
		/// <exception cref="VmLogicalException">Thrown if RefItemId is set again while items are present in the collection.</exception>
		public string RefItemId
		{
			[DebuggerStepThrough()]
			get { return _refItemId; }

            set
            {
                _SetRefItemIdCore(value);
            }
		}
        private void _SetRefItemIdCore(string refItemId)
        {
            // Setting is allowed while no id is held; a held id can only change while the
            // collection is empty, otherwise it throws.
            if (String.IsNullOrEmpty(_refItemId))
            {
                _refItemId = refItemId;
            }
            else if (_uniqueLookup.Count != 0)
            {
                // Once links are stored, their opposite ids were worked out from the current
                // RefItemId, so changing it would leave them under wrong keys.
                throw new VmLogicalException(String.Format("RefItemId has already been set for this LinkCollection.  Existing RefItemId: {0}.  New RefItemId: {1}.", _refItemId, refItemId));
            }
        }


        /// <summary>
        /// Clears the collection. Removes all items from collection. Is the same as calling Remove for every item in the collection.
        /// </summary>
        public void Clear()
        {
            _lookup.Clear();
            _uniqueLookup.Clear();
        }

        /// <summary>
        /// Find links by LinkType and OppositeItemId.
        /// </summary>
        /// <param name="linkType">LinkType of link to lookup.</param>
        /// <param name="oppositeItemId">OppositeItemId of link to lookup.</param>
        /// <param name="links">out list of links.</param>
        /// <returns></returns>
        public bool TryGetValue(string linkType, string oppositeItemId, out List<ItemLink> links)
        {
            return _lookup.TryGetValue(new Pair<string,string>(linkType, oppositeItemId), out links);
        }

        /// <summary>
        /// Gets an ItemLink by LinkId
        /// </summary>
        /// <param name="linkId">LinkId of link to lookup.</param>
        /// <returns>Returns ItemLink instance, or null if not found.</returns>
        public ItemLink this[string linkId]
        {
            get
            {
                ItemLink result;
                if (!_uniqueLookup.TryGetValue(linkId, out result))
                {
                    result = null;
                }

                return result;
            }
        }

        /// <summary>
        /// Test if a certain link instance is in the collection.
        /// </summary>
        /// <param name="link">Link to test.</param>
        /// <returns>true of link is in collection, false otherwise.</returns>
        public bool Contains(ItemLink link)
        {
            bool result = false;

            ItemLink mirrorLink;
            // A link is only contained when the exact instance is stored; another object with the
            // same LinkId returns false.
            if ((link != null) && (String.IsNullOrEmpty(link.LinkId) == false) && (_uniqueLookup.TryGetValue(link.LinkId, out mirrorLink)))
            {
                result = object.ReferenceEquals(link, mirrorLink);
            }

            return result;
        }

        /// <summary>
        /// Gets a sorted list of ItemLinks with specified a LinkType and OppositeItemId.
        /// </summary>
        /// <param name="linkType">LinkType of ItemLinks to get. i.e. If searching for "MasterBoreLink" this parameter would be "MasterBoreLink".
        ///                        If searching for ItemLinks of type "SnowStormLink", this parameter would be "SnowStormLink", etc.</param>
        /// <param name="oppositeItemId">OppositeItemId of ItemLinks to get. For a "MasterBoreLink" this would be a borehole Id. Alternatively,
        /// if ItemLink were of type "SnowStormLink" the OppositeItemId would be set to the item Id of the SnowStorm.</param>
        /// <returns>Sorted list of ItemLinks. Links are ordered by StartTime and EndTime. The links are sorted by ItemLink.StartTime first, then by ItemLink.EndTime if the ItemLinks have the same StartTime.</returns>
        public List<ItemLink> this[string linkType, string oppositeItemId]
        {
            get
            {
                List<ItemLink> result;
                if (!_lookup.TryGetValue(new Pair<string, string>(linkType, oppositeItemId), out result))
                {
                    // A missing key returns a fresh empty list, so adding to it does not change
                    // the collection; a found list is the live stored one.
                    result = new List<ItemLink>();
                }

                return result;
            }
        }

        private string _GetOppositeItemId(ItemLink link)
        {
            string result = null;

            // Links cannot be filed without a RefItemId, so Add and Remove throw until it is set.
            if (_refItemId == null)
            {
                throw new VmLogicalException("RefItemId should be set.");
            }

            // Any link whose FromId is not the RefItemId is treated as pointing to it, so its
            // FromId becomes the opposite id, e.g. From "A" To "B" with RefItemId "B" gives "A".
            if (link.FromId == _refItemId)
            {
                result = link.ToId;
            }
            else
            {
                result = link.FromId;
            }

            return result;
        }

        /// <summary>
        /// Add an ItemLink to the collection.
        /// </summary>
        /// <param name="link">The link to add.</param>
        public void Add(ItemLink link)
        {
            string otherItemId = _GetOppositeItemId(link);

            // Adding a LinkId again first removes the earlier instance from both lookups.
            if (_uniqueLookup.ContainsKey(link.LinkId))
            {
                Remove(link.LinkId);
            }
            _uniqueLookup[link.LinkId] = link;

            List<ItemLink> links;
            var linkKey = new Pair<string, string>(link.LinkType, otherItemId);
            if (!_lookup.TryGetValue(linkKey, out links))
            {
                links = new List<ItemLink>();
                links.Add(link);
                _lookup[linkKey] = links;
            }
            else
            {
                links.Add(link);

                // The whole list is re-sorted on each add; List.Sort is not stable, so links with
                // equal start and end times may change order.
                links.Sort(_CompareLinkDates);
            }
        }

        private static int _CompareLinkDates(ItemLink x, ItemLink y)
        {
            int result = DateTime.Compare(x.StartTime, y.StartTime);
            if (result == 0)
            {
                result = DateTime.Compare(x.EndTime, y.EndTime);
            }

            return result;
        }

        /// <summary>
        /// Removes link with specified LinkId
        /// </summary>
        /// <param name="linkId"></param>
        public bool Remove(string linkId)
        {
            bool result = false;
            ItemLink link;

            if (_uniqueLookup.TryGetValue(linkId, out link))
            {
                // The opposite id is recomputed with the current RefItemId, which cannot have
                // changed while links are held.
                _uniqueLookup.Remove(linkId);
                
                string otherItemId = _GetOppositeItemId(link);
                var linkKey = new Pair<string, string>(link.LinkType, otherItemId);
                List<ItemLink> links;
                if (_lookup.TryGetValue(linkKey, out links))
                {
                    links.Remove(link);
                    if (links.Count == 0)
                    {
                        _lookup.Remove(linkKey);
                    }
                }
                result = true;
            }

            return result;
        }

        public LinkCollection DeepClone()
        {
            LinkCollection newLink = new LinkCollection();
            // The lists in the copy's _lookup hold the same clone objects as its _uniqueLookup.
            newLink._refItemId = this._refItemId == null ? null : string.Copy(this._refItemId);
            newLink._uniqueLookup = null;
            if (this._uniqueLookup != null)
            {
                Dictionary<string, ItemLink> copy = new Dictionary<string, ItemLink>();
                foreach (KeyValuePair<string, ItemLink> pair in this._uniqueLookup)
                {
                    copy.Add(pair.Key, pair.Value.Clone());
                }
                newLink._uniqueLookup = copy;
            }

            newLink._lookup = null;
            if (this._lookup != null)
            {
                Dictionary<Pair<string, string>, List<ItemLink>> copy = new Dictionary<Pair<string, string>, List<ItemLink>>();
                foreach (KeyValuePair<Pair<string, string>, List<ItemLink>> pair in this._lookup)
                {
                    List<ItemLink> lst = new List<ItemLink>();
                    foreach (ItemLink link in pair.Value)
                    {
                        ItemLink clone;
                        if (newLink._uniqueLookup == null || !newLink._uniqueLookup.TryGetValue(link.LinkId, out clone))
                        {
                            clone = link.Clone();
                        }
                        lst.Add(clone);
                    }
                    copy.Add(pair.Key, lst);
                }
                newLink._lookup = copy;
            }

            return newLink;
        }

		#region IEnumerable<ItemLink> Members

        public IEnumerator<ItemLink> GetEnumerator()
        {
            // Enumeration follows the dictionary, not the time order kept in the grouped lists.
            return _uniqueLookup.Values.GetEnumerator();
        }

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _uniqueLookup.Values.GetEnumerator();
		}

		#endregion
    }
}
