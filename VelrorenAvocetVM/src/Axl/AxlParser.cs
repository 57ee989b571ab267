/*
 * Parses an AXL text into chunk models and turns them into an ItemNavDefinition. The constructor
 * does all the work: it clears earlier filters, tokenizes the text and then builds the definition.
 * Chunk 0 becomes the primary item. Each later pair of chunks (a link type, then the item type it
 * reaches) becomes one or two link entries. Filter expressions collect into FilterEntries and
 * FilterItemIds. Dotted column names are parked in _transactions by linked-item index and merged
 * into the definition at the end. Options are written onto objects by reflected property paths,
 * and a static helper reflows SQL text for display.
 */
using Newtonsoft.Json;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Navigation;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Velroren.AvocetVM.Axl
{
    /// <summary>
    /// Each instance parses exactly one AXL string. The results are read afterwards through NavDef,
    /// FilterEntries, FilterItemIds and AxlModel.
    /// </summary>
    public class AxlParser
    {
        private string _axl;
        private ItemNavDefinition _navDef;
        private List<FilterEntry> _filterEntries;
        /// <summary>
        /// The outer list is indexed by a chunk's LinkedItemIndex plus one, so a chunk with index
        /// -1 lands in slot 0. Each inner pair holds the filter value and the chunk's item type.
        /// </summary>
        private List<List<KeyValuePair<string, string>>> _filterItemIds;

        /// <summary>
        /// Caches each reflected type's property lookup the first time SetValueToPropertyPath meets
        /// that type. Keys are matched against upper-cased option path segments.
        /// </summary>
        private Dictionary<Type, Dictionary<string, PropertyInfo>> _typeProps = new Dictionary<Type, Dictionary<string, PropertyInfo>>();

        /// <summary>
        /// Outer key is a chunk's LinkedItemIndex: -1 means the primary item, any other value is
        /// used directly as an index into NavDef.LinkItems. Inner key is the type prefix of a
        /// dotted column name, mapped to the properties collected for it.
        /// </summary>
        private Dictionary<int, Dictionary<string, List<ItemNavPropertyProp>>> _transactions = new Dictionary<int, Dictionary<string, List<ItemNavPropertyProp>>>();

        public AxlParser(string axl)
        {
            _axl = axl;
            // A text that yields no chunk at all cannot describe a navigation, so construction
            // fails rather than leaving NavDef unset.
            if (!PrepareNavDefinition()) { throw new AxlSyntaxErrorException(); }
        }

        public string Axl { get { return _axl; } }

        /// <summary>
        /// ProcessChunks assigns this during construction, so any value set earlier is replaced.
        /// </summary>
        public ItemNavDefinition NavDef
        {
            get { return _navDef; }
            set { _navDef = value; }
        }

        public List<FilterEntry> FilterEntries
        {
            // Created on first read, so this getter never returns null and callers may add to it
            // directly.
            get
            {
                if (_filterEntries == null)
                {
                    _filterEntries = new List<FilterEntry>();
                }

                return _filterEntries;
            }
        }

        public List<List<KeyValuePair<string, string>>> FilterItemIds
        {
            // Also created on first read; ProcessFilters pads it with empty inner lists before
            // indexing.
            get
            {
                if (_filterItemIds == null)
                {
                    _filterItemIds = new List<List<KeyValuePair<string, string>>>();
                }
                return _filterItemIds;
            }
        }

        /// <summary>
        /// Rebuilt as a new model every time PrepareNavDefinition runs.
        /// </summary>
        public AxlModel AxlModel { get; set; }

        private bool PrepareNavDefinition()
        {
            // Filters are emptied before tokenizing so that results from an earlier parse do not
            // mix with this one.
            Clear();

            AxlModel = new AxlModel();

            GetChunks(AxlModel);

            // An empty chunk list means GetChunks found nothing to parse; the constructor turns
            // this false into an exception.
            if (AxlModel.Chunks.Count == 0)
            {
                return false;
            }

            ProcessChunks(AxlModel);

            return true;
        }

        /// <summary>
        /// Builds a one-type definition showing only the NAME column, sorted ascending. Its header
        /// text comes from the resource key "TYPE." plus the type. For a type "X" the type column
        /// is named "X_TYPE" and PrimaryItem.Types holds only "X".
        /// </summary>
        public static ItemNavDefinition GetNameOnlyNavDef(string itemType)
        {
            var itemDef = ItemTypeDefCache.GetItemDef(itemType);
            var propDef = ItemTypeDefCache.GetPropertyDefs(itemType);

            ItemNavDefinition navDef = new ItemNavDefinition
            {
                ItemNavId = itemDef.Type,
                ItemNavName = itemDef.Label,
                NavigationType = itemDef.Type,
                NavigationClass = "BASE",
            };
            navDef.PrimaryItem = new ItemNavProp(new List<string> { itemDef.Type }, true, false);
            navDef.PrimaryItem.TypeColumnName = itemDef.Type + "_TYPE";
            navDef.PrimaryItemProperties = new List<ItemNavPropertyProp>
            {
                new ItemNavPropertyProp(itemType, "NAME", "NAME", ResMgr.GetString("TYPE." + itemType),
                    "asc", false, true, null, false, null)
            };

            return navDef;
        }

        /// <summary>
        /// Chunk 0 is the root. Odd indices are link types and the chunk after each is the item
        /// reached through that link. For chunks [A, L1, B, L2, C], pass i=1 joins A to B through
        /// L1 and pass i=3 joins B to C through L2. A root of "*" with at least three chunks reads
        /// chunk 1 as a domain and chunk 2 as the starting type; the loop below still walks those
        /// chunks as an ordinary pair.
        /// </summary>
        private void ProcessChunks(AxlModel model)
        {
            if (model.Chunks[0].ItemType == "*" && model.Chunks.Count > 2)
            {
                // In the wildcard case the primary types are not known up front. They are gathered
                // from the domain's link definitions that touch fromType.
                NavDef = new ItemNavDefinition();
                NavDef.NavigationClass = "BASE";
                var domain = model.Chunks[1].ItemType;
                var fromType = model.Chunks[2].ItemType;
                SerializableDictionary<LinkTypeHashKey, ItemLinkDef> links = null;
                // If the domain has no link definitions, Types stays empty.
                var hasLinks = ItemTypeDefCache.TryGetItemLinkDefs(domain, out links);
                NavDef.ItemNavId = fromType;
                NavDef.ItemNavName = fromType;
                NavDef.PrimaryItem = new ItemNavProp(new List<string>(), true, false);
                NavDef.PrimaryItemProperties = new List<ItemNavPropertyProp>()
                {
                    new ItemNavPropertyProp("DOMAIN_BASE", "NAME", "NAME",ResMgr.GetString("TYPE." + fromType),
                        "asc", false, true, null, false, null)
                };
                if (hasLinks && links != null)
                foreach (var link in links.Values)
                {
                    // Each link that has fromType on one end contributes the type at its other
                    // end. A link with fromType on both ends contributes only its ToType, because
                    // the else branch is skipped.
                    if (fromType == link.FromType)
                    {
                        NavDef.PrimaryItem.Types.Add(link.ToType);
                    }
                    else if (fromType == link.ToType)
                    {
                        NavDef.PrimaryItem.Types.Add(link.FromType);
                    }
                }
            }
            else
            {
                // Reached for any non-wildcard root and also for a "*" root with fewer than three
                // chunks; in that case "*" itself is passed as the item type.
                NavDef = GetNameOnlyNavDef(model.Chunks[0].ItemType);
            }

            // Root options are applied before root columns, so options can set up the primary item
            // before column flags such as ShowId are written onto it.
            ProcessTypeProperties(model.Chunks[0].Options, NavDef);
            ProcessItemProperties(model.Chunks[0], NavDef.PrimaryItemProperties, NavDef.PrimaryItem);

            var prevChunk = model.Chunks[0];
            // Every chunk runs through ProcessFilters exactly once: chunk 0 here, each link chunk
            // at the top of its pass, and each following item chunk inside the same pass.
            ProcessFilters(model.Chunks[0]);
            for (var i = 1; i < model.Chunks.Count; i += 2)
            {
                var chunk = model.Chunks[i];
                var existingType = prevChunk.ItemType;
                var linkType = chunk.ItemType;
                ProcessFilters(chunk);
                ChunkModel nextChunk = null;
                // When the link chunk is the last chunk (an even total count), nextChunk stays
                // null. Only the final else branch below handles that case.
                if (i < model.Chunks.Count - 1)
                {
                    nextChunk = model.Chunks[i + 1];
                    ProcessFilters(nextChunk);
                }

                SerializableDictionary<LinkTypeHashKey, ItemLinkDef> links;
                // A link type with cached definitions takes the first definition whose ends fit
                // the existing and new types, in either direction. "*" on either side fits
                // anything.
                if (ItemTypeDefCache.TryGetItemLinkDefs(linkType, out links))
                {
                        // This is rebuilt for every definition tried. If none matches, the one
                        // built for the last definition is kept without its column types being
                        // set. It stays null only when no definition was iterated or no next chunk
                        // exists.
                        ItemNavLinkProp linkProp = null;
                        foreach (var link in links.Values)
                        {
                            if (i < model.Chunks.Count - 1)
                            {
                                var newType = nextChunk.ItemType;
                                linkProp = CreateNavLinkProp(linkType, existingType, newType);
                                // Reverse direction: the link points from the new type to the
                                // existing one. For existing DOC, new FOLDER and a link
                                // From=FOLDER To=DOC, the result is ToColumnType DOC and
                                // FromColumnType FOLDER.
                                if ((link.ToType == existingType || existingType == "*")
                                    && (link.FromType == newType || newType == "*"))
                                {
                                    if (existingType != "*")
                                    {
                                        linkProp.ToColumnType = existingType;
                                    }
                                    else
                                    {
                                        // With a "*" existing side, the first primary type stands
                                        // in for the where and to sides. This reads
                                        // PrimaryItem.Types[0], so it needs at least one primary
                                        // type.
                                        linkProp.SelectType = newType;
                                        linkProp.WhereType = NavDef.PrimaryItem.Types[0];
                                        linkProp.ToColumnType = NavDef.PrimaryItem.Types[0];
                                    }
                                    if (newType == "*")
                                    {
                                        linkProp.FromColumnType = "ANY";
                                    }
                                    else
                                    {
                                        linkProp.FromColumnType = newType;
                                    }
                                    break;
                                }

                                // Forward direction: the existing type is the link's FromType and
                                // the new type is its ToType. It is only tried when the reverse
                                // test above did not match this definition.
                                if ((link.FromType == existingType || existingType == "*")
                                    && (link.ToType == newType || newType == "*"))
                                {
                                    if (existingType != "*")
                                    {
                                        linkProp.FromColumnType = existingType;
                                    }
                                    else
                                    {
                                        linkProp.FromColumnType = NavDef.PrimaryItem.Types[0];
                                        linkProp.WhereType = NavDef.PrimaryItem.Types[0];
                                        linkProp.ToColumnType = NavDef.PrimaryItem.Types[0];
                                    }
                                    if (newType == "*")
                                    {
                                        linkProp.ToColumnType = "ANY";
                                    }
                                    else
                                    {
                                        linkProp.ToColumnType = newType;
                                    }
                                    break;
                                }
                            }
                        }

                        if (linkProp != null)
                        {
                            // The first link entry starts the chain. Every later one is marked to
                            // join onto the entry before it, unless its chunk is attached to the
                            // root.
                            if (NavDef.LinkItems == null)
                            {
                                NavDef.LinkItems = new List<ItemNavLinkProp>();
                            }
                            else if (NavDef.LinkItems.Count > 0)
                            {
                                linkProp.LinkToPreviousLinkEntry = true;
                            }

                            if (
                                chunk.AttachedToRoot
                                ==
                                true)
                            {
                                linkProp.LinkToPreviousLinkEntry = false;
                            }
                            // Options are applied before the entry is added and before its columns
                            // are processed, so column handling sees the option values.
                            ProcessTypeProperties(chunk.Options, linkProp);
                            NavDef.LinkItems.Add(linkProp);
                            if (chunk.Columns != null && chunk.Columns.Count > 0)
                            {
                                linkProp.LinkNavPropertyProps = new List<ItemNavPropertyProp>();
                                ProcessItemProperties(chunk, linkProp.LinkNavPropertyProps, null, linkProp);
                            }

                            // nextChunk cannot be null here, because linkProp is only ever
                            // assigned inside the branch that requires a following chunk.
                            if (nextChunk.Columns != null && nextChunk.Columns.Count > 0)
                            {
                                linkProp.ItemNavPropertyProps = new List<ItemNavPropertyProp>();
                                ProcessItemProperties(nextChunk, linkProp.ItemNavPropertyProps, null, linkProp);
                            }
                        }
                    
                }
                else if (i < model.Chunks.Count - 1)
                {
                    // With no cached link definitions, two generic connection entries are added
                    // for the pair. The first ties the existing type to the link's To side and the
                    // second to its From side. Both select the new type.
                    var newType = nextChunk.ItemType;
                    var linkProp = CreateNavLinkPropConn(linkType, newType, existingType);
                    // Built with the same arguments as linkProp, so it gets its own NAME column
                    // entry, which is cleared below.
                    var tempLinkProp = CreateNavLinkPropConn(linkType, newType, existingType);
                    linkProp.ToColumnType = existingType;
                    linkProp.IncludeId = false;
                    linkProp.IncludeType = false;
                    if (chunk.Columns != null && chunk.Columns.Count > 0)
                    {
                        linkProp.LinkNavPropertyProps = new List<ItemNavPropertyProp>();
                        ProcessItemProperties(chunk, linkProp.LinkNavPropertyProps, null, linkProp);
                    }

                    if (nextChunk.Columns != null && nextChunk.Columns.Count > 0)
                    {
                        // This replaces the list from CreateNavLinkPropConn, so the default NAME
                        // column is dropped whenever the next chunk lists its own columns.
                        linkProp.ItemNavPropertyProps = new List<ItemNavPropertyProp>();
                        ProcessItemProperties(nextChunk, linkProp.ItemNavPropertyProps, null, linkProp);
                    }



                    // The second entry carries no item columns of its own; only the first entry
                    // holds the selected columns.
                    tempLinkProp.FromColumnType = existingType;
                    tempLinkProp.IncludeId = false;
                    tempLinkProp.IncludeType = false;
                    tempLinkProp.ItemNavPropertyProps.Clear();

                    if (NavDef.LinkItems == null)
                    {
                        NavDef.LinkItems = new List<ItemNavLinkProp>();
                    }

                    NavDef.LinkItems.Add(linkProp);
                    NavDef.LinkItems.Add(tempLinkProp);

                }
                else
                {
                    // A trailing link chunk with no item after it: the existing type is passed as
                    // the selected side and no left type is given, so no NAME column is added.
                    var linkProp = CreateNavLinkPropConn(linkType, existingType);
                    if (chunk.Columns != null && chunk.Columns.Count > 0)
                    {
                        linkProp.LinkNavPropertyProps = new List<ItemNavPropertyProp>();
                        ProcessItemProperties(chunk, linkProp.LinkNavPropertyProps, null, linkProp);
                    }

                    if (nextChunk != null && nextChunk.Columns != null && nextChunk.Columns.Count > 0)
                    {
                        linkProp.ItemNavPropertyProps = new List<ItemNavPropertyProp>();
                        ProcessItemProperties(nextChunk, linkProp.ItemNavPropertyProps, null, linkProp);
                    }


                    if (NavDef.LinkItems == null)
                    {
                        NavDef.LinkItems = new List<ItemNavLinkProp>();
                    }

                    NavDef.LinkItems.Add(linkProp);
                }

                // Becomes null after a trailing link chunk, but that only happens on the last pass
                // of the loop.
                prevChunk = nextChunk;
            }

            // Merges the dotted columns gathered in _transactions. Each prefix type is looked up
            // and sorted by its TypeClass: TRANSACTION types become one ItemNavTrans each, ITEM
            // and LINK columns join the matching property lists, and other classes are ignored.
            if (_transactions.Count > 0)
            {
                NavDef.PrimaryItemTrans = new List<ItemNavTrans>();
                foreach (var t in _transactions.Keys)
                {
                    List<ItemNavTrans> nts = new List<ItemNavTrans>();
                    List<ItemNavPropertyProp> itemProps = new List<ItemNavPropertyProp>();
                    List<ItemNavPropertyProp> linkProps = new List<ItemNavPropertyProp>();
                    foreach (var d in _transactions[t])
                    {
                        var itemDef = ItemTypeDefCache.GetItemDef(d.Key);
                        if (itemDef.TypeClass == "TRANSACTION")
                        {
                            nts.Add(new ItemNavTrans { ItemNavTransProps = d.Value });
                        }
                        else if (itemDef.TypeClass == "ITEM")
                        {
                            itemProps.AddRange(d.Value);
                        }
                        else if (itemDef.TypeClass == "LINK")
                        {
                            linkProps.AddRange(d.Value);
                        }
                    }
                    // Key -1 fills the primary item. Here only TRANSACTION and ITEM groups are
                    // used, and nts replaces the list created above.
                    if (t == -1)
                    {
                        NavDef.PrimaryItemTrans = nts;

                        if (itemProps.Count > 0)
                        {
                            if (NavDef.PrimaryItemProperties == null)
                            {
                                NavDef.PrimaryItemProperties = new List<ItemNavPropertyProp>(itemProps);
                            }
                            else
                            {
                                NavDef.PrimaryItemProperties.AddRange(itemProps);
                            }
                        }
                    }
                    else
                    {
                        // Any other key indexes LinkItems directly, so it must be within the
                        // number of link entries already added.
                        NavDef.LinkItems[t].ItemTrans = nts;

                        if (itemProps.Count > 0)
                        {
                            if (NavDef.LinkItems[t].ItemNavPropertyProps == null)
                            {
                                NavDef.LinkItems[t].ItemNavPropertyProps = new List<ItemNavPropertyProp>(itemProps);
                            }
                            else
                            {
                                NavDef.LinkItems[t].ItemNavPropertyProps.AddRange(itemProps);
                            }
                        }

                        if (linkProps.Count > 0)
                        {
                            if (NavDef.LinkItems[t].LinkNavPropertyProps == null)
                            {
                                NavDef.LinkItems[t].LinkNavPropertyProps = new List<ItemNavPropertyProp>(linkProps);
                            }
                            else
                            {
                                NavDef.LinkItems[t].LinkNavPropertyProps.AddRange(linkProps);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leading calls that return no chunk are skipped until the first real chunk appears; empty
        /// input leaves Chunks empty. Each later chunk gets LinkedItemIndex chunkCount/2. So chunks
        /// 1 and 2 get 0, and chunks 3 and 4 get 1, which puts each link chunk and its target item
        /// under the same index.
        /// </summary>
        private void GetChunks(AxlModel model)
        {
            int index = 0;
            ChunkModel chunk = null;
            while (chunk == null)
            {
                if (!AxlParserUtils.GetNextChunk(Axl, ref index, ref chunk))
                {
                    return;
                }
            }

            model.Chunks.Add(chunk);

            ChunkModel temp = null;
            int chunkCount = 0;
            while (AxlParserUtils.GetNextChunk(Axl, ref index, ref temp))
            {
                if (temp != null)
                {
                    temp.LinkedItemIndex = chunkCount / 2;
                    model.Chunks.Add(temp);
                    chunkCount++;
                }
                // Reset so each call hands GetNextChunk a fresh slot. A pass that yields null
                // neither adds a chunk nor advances chunkCount.
                temp = null;
            }
        }

        private void Clear()
        {
            // Both getters create their lists on demand, so these checks always see a list to
            // clear.
            if (FilterItemIds != null)
                FilterItemIds.Clear();

            if (FilterEntries != null)
                FilterEntries.Clear();
        }

        /// <summary>
        /// Expressions on ID or ITEM_ID become item-id filters. Every other expression becomes a
        /// FilterEntry joined with And. An operator outside the six listed keeps the default Equal.
        /// </summary>
        private void ProcessFilters(ChunkModel chunk)
        {
            if (chunk.Expressions != null && chunk.Expressions.Count > 0)
            {
                foreach (var expr in chunk.Expressions)
                {

                    if (expr.PropertyType == "ITEM_ID" || expr.PropertyType == "ID")
                    {
                        // Pads the outer list with empty lists until slot index+1 exists. For
                        // LinkedItemIndex 1, slots 0 to 2 are ensured and the value goes into slot
                        // 2.
                        var index = chunk.LinkedItemIndex;
                        while (FilterItemIds.Count <= index + 1)
                            FilterItemIds.Add(new List<KeyValuePair<string, string>>());

                        FilterItemIds[index + 1].Add(new KeyValuePair<string, string>(expr.Value, chunk.ItemType));
                    }
                    else
                    {
                        if (FilterEntries == null)
                        {
                            _filterEntries = new List<FilterEntry>();
                        }

                        SQLOperator SQLOp = SQLOperator.Equal;
                        switch (expr.Operator.Trim())
                        {
                            case "=": { SQLOp = SQLOperator.Equal; break; }
                            case "!=": { SQLOp = SQLOperator.NotEqual; break; }
                            case "<": { SQLOp = SQLOperator.LessThan; break; }
                            case ">": { SQLOp = SQLOperator.GreaterThan; break; }
                            case "<=": { SQLOp = SQLOperator.LessThanOrEqual; break; }
                            case ">=": { SQLOp = SQLOperator.GreaterThanOrEqual; break; }
                        }
                        if (expr.PropertyType.Contains("."))
                        {
                            if (expr.PropertyType.Contains("."))
                            {
                                // The first dotted part names the type and the last names the
                                // column; middle parts are ignored. For "DOC.TITLE" on a chunk
                                // with LinkedItemIndex 1, the alias becomes "DOC1". An index of -1
                                // gives the bare "DOC".
                                var parts = expr.PropertyType.Split('.');
                                FilterEntries.Add(new FilterEntry
                                {             
                                    ItemType = parts[0],
                                    Column = parts[parts.Length - 1],
                                    TableAlias = parts[0] + (chunk.LinkedItemIndex > -1 ? chunk.LinkedItemIndex.ToString() : ""),
                                    Operator = SQLOp,
                                    LogicalOperator = SQLLogicalOperator.And,
                                    Value = expr.Value,
                                });
                            }
                        }
                        else
                        {
                            // An undotted property filters on the chunk's own type, with "*"
                            // written as "ANY", and gets no table alias.
                            FilterEntries.Add(new FilterEntry
                            {
                                Column = expr.PropertyType,
                                ItemType = (chunk.ItemType == "*" ? "ANY" : chunk.ItemType),
                                Operator = SQLOp,
                                LogicalOperator = SQLLogicalOperator.And,
                                Value = expr.Value,
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a link entry that selects the right-hand type and restricts by the left-hand
        /// type, with "*" written as "ANY". For a right type "DOC" the id columns are "DOC_ITEM_ID"
        /// and "DOC_ITEM_TYPE". ProcessChunks passes the existing type on the left and the new type
        /// on the right.
        /// </summary>
        private static ItemNavLinkProp CreateNavLinkProp(string linkType, string leftType, string rightType)
        {
			var lt = leftType == "*" ? "ANY" : leftType;
            var rt = rightType == "*" ? "ANY" : rightType;
            return new ItemNavLinkProp
            {
                LinkType = linkType,
                IncludeType = false,
                ShowType = false,
                SelectType = rt,
                WhereType = lt,
                IncludeId = false,
                RestrictToLinkedItems = false,
                LinkToPreviousLinkEntry = false,
                ColumnName = string.Format("{0}_ITEM_ID", rt),
                ColumnNameType = string.Format("{0}_ITEM_TYPE", rt),
                ItemNavPropertyProps = new List<ItemNavPropertyProp>(),
            };
        }

        /// <summary>
        /// Builds a connection entry whose from, to and where sides are all "ANY", selecting and
        /// connecting through the right type. A non-empty left type adds a visible NAME column for
        /// the right type, for example column "DOC_NAME" when the right type is "DOC".
        /// </summary>
        private static ItemNavLinkProp CreateNavLinkPropConn(string linkType, string rightType, string leftType = null)
        {
            var rt = rightType == "*" ? "ANY" : rightType;
            var linkProp = new ItemNavLinkProp
            {
                LinkType = linkType,
                FromColumnType = "ANY",
                ToColumnType = "ANY",
                WhereType = "ANY",
                SelectType = rt,
                ConnColumnType = rt,
                LinkToPreviousLinkEntry = false,
                RestrictToLinkedItems = false,
                LinkNavPropertyProps = new List<ItemNavPropertyProp>(),
                ItemNavPropertyProps = new List<ItemNavPropertyProp>()
            };
            if (!string.IsNullOrEmpty(leftType))
            {
                linkProp.ItemNavPropertyProps.Add(new ItemNavPropertyProp
                {
                    Type = rt,
                    Name = "NAME",
                    ColumnName = rt + "_NAME",
                    ColumnHeader = ResMgr.GetString("TYPE." + rt),
                    Visible = true
                });
            }

            return linkProp;
        }

        /// <summary>
        /// Applies each option as a property path on obj, in list order. A null list or target does
        /// nothing.
        /// </summary>
        private void ProcessTypeProperties(IList<OptionModel> options, Object obj)
        {
            if (options != null && obj != null)
            {
                foreach (var option in options)
                {
                    SetValueToPropertyPath(obj, option);
                }
            }
        }

        /// <summary>
        /// A column named exactly "ID" only raises the id flag on whichever target was passed; with
        /// neither target it has no effect. Other names are split on '.'. "X.COL" goes to the
        /// _transactions list for this chunk's LinkedItemIndex under prefix X instead of the given
        /// list. A name with * or ? is expanded to every property of the type that fits the mask.
        /// </summary>
        private void ProcessItemProperties(ChunkModel chunk, List<ItemNavPropertyProp> properties, ItemNavProp itemNavProp = null, ItemNavLinkProp itemNavLinkProp = null)
        {
            var itemType = chunk.ItemType == "*" ? "ANY" : chunk.ItemType;
            if (chunk.Columns != null)
            {
                foreach (var column in chunk.Columns)
                {
                    string itemTypeLocal = null;
                    if (column.ColumnName == "ID")
                    {
                        if (itemNavProp != null)
                        {
                            itemNavProp.ShowId = true;
                        }

                        if (itemNavLinkProp != null)
                        {
                            itemNavLinkProp.IncludeId = true;
                        }
                    }
                    else
                    {
                        string localColumName = null;
                        var pieces = column.ColumnName.Split('.');
                        localColumName = pieces[pieces.Length - 1];
                        var localProps = properties;
                        if (pieces.Length > 1)
                        {
                            itemTypeLocal = pieces[0];
                            // Uses the first dotted part as the type, so the property lands in a
                            // list merged later by ProcessChunks rather than in the list passed
                            // in.
                            localProps = EnsureTransactionDict(chunk.LinkedItemIndex, pieces[0]);
                        }
                        else
                        {
                            itemTypeLocal = itemType;
                        }

                        if (localColumName.Contains("*") || localColumName.Contains("?"))
                        {
                            var mask = localColumName;
                            var propsDefinition = ItemTypeDefCache.GetPropertyDefs(itemTypeLocal, true);
                            foreach (string propName in propsDefinition.Keys)
                            {
                                if (AxlParserUtils.FitsMask(propName, mask))
                                {
                                    AddProperty(itemTypeLocal, localProps, propName, column.Options);
                                }
                            }
                        }
                        else
                        {
                            AddProperty(itemTypeLocal, localProps, localColumName, column.Options);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the nested dictionary and list on first use. It returns the stored list itself,
        /// so additions made through it stay in _transactions.
        /// </summary>
        private List<ItemNavPropertyProp> EnsureTransactionDict(int index, string transType)
        {
            if (!_transactions.ContainsKey(index))
            {
                _transactions[index] = new Dictionary<string, List<ItemNavPropertyProp>>();
            }
            if (!_transactions[index].ContainsKey(transType))
            {
                _transactions[index][transType] = new List<ItemNavPropertyProp>();
            }

            return _transactions[index][transType];
        }

        /// <summary>
        /// Reuses an entry with the same Name and Type, making it visible again, or creates one.
        /// NAME columns get their header from the resource key "TYPE." plus the type. Options are
        /// applied next, then AddIfNotExists stores a new entry; a reused entry is already in the
        /// list and is not added twice.
        /// </summary>
        private void AddProperty(string itemType, List<ItemNavPropertyProp> properties, string columnName, IList<OptionModel> options)
        {
            ItemNavPropertyProp attr = null;
            foreach (var property in properties)
            {
                if (property.Name == columnName && property.Type == itemType)
                {
                    attr = property;
                    attr.Visible = true;
                    break;
                }
            }
            if (attr == null)
            {
                attr = new ItemNavPropertyProp
                {
                    Name = columnName,
                    Type = itemType,
                    Visible = true,
                };

                if (columnName == "NAME")
                {
                    attr.ColumnHeader = ResMgr.GetString("TYPE." + itemType);
                }
            }


            if (options != null)
            {
                foreach (var option in options)
                {
                    SetValueToPropertyPath(attr, option);
                }
            }

            AddIfNotExists(attr, properties);
        }

        /// <summary>
        /// Option names are upper-cased and split on '.'. Every segment but the last walks down
        /// through properties, creating a null intermediate with Activator.CreateInstance, which
        /// needs a parameterless constructor. The last segment receives the option value after
        /// Convert.ChangeType to its property type, for example "true" to bool. An unknown segment
        /// throws PropertyIsNotExistsException.
        /// </summary>
        private void SetValueToPropertyPath(Object obj, OptionModel model)
        {
            var path = model.Name.ToUpper().Split('.');
            var i = 0;
            Object currObj = obj;
            Type objType = currObj.GetType();
            if (!_typeProps.ContainsKey(objType))
            {
                _typeProps[objType] = AxlParserUtils.GetPropertyDictionary(objType);
            }

            while (currObj != null && i < path.Length - 1)
            {
                if (_typeProps[objType].ContainsKey(path[i]))
                {
                    var pi = _typeProps[objType][path[i]];
                    var pv = pi.GetValue(currObj);
                    if (pv == null)
                    {
                        pv = Activator.CreateInstance(pi.PropertyType);
                        pi.SetValue(currObj, pv, null);
                    }
                    currObj = pv;

                    // Continues with the runtime type of the value, which can be a subtype of the
                    // declared property type, and caches its property lookup too.
                    objType = currObj.GetType();
                    if (!_typeProps.ContainsKey(objType))
                    {
                        _typeProps[objType] = AxlParserUtils.GetPropertyDictionary(objType);
                    }
                }
                else
                {
                    throw new PropertyIsNotExistsException { PropertyName = path[i] };
                }

                i++;
            }

            var prop = path[path.Length - 1];
            if (_typeProps[objType].ContainsKey(prop))
            {
                var propElement = _typeProps[objType][prop];
                var convertedValue = Convert.ChangeType(model.Value, _typeProps[objType][prop].PropertyType);
                propElement.SetValue(currObj, convertedValue, null);
            }
            else
            {
                throw new PropertyIsNotExistsException { PropertyName = prop };
            }

        }

        /// <summary>
        /// Entries count as duplicates when both Name and Type match; the first one stored is kept.
        /// </summary>
        private void AddIfNotExists(ItemNavPropertyProp attr1, List<ItemNavPropertyProp> collection)
        {
            if (!collection.Where(x => x.Name == attr1.Name && x.Type == attr1.Type).Any())
                collection.Add(attr1);
        }

        /// <summary>
        /// Reflows SQL for display by splitting it on whitespace and commas. Clause keywords start
        /// new lines, indented by the current parenthesis depth. For "SELECT a,b FROM t" the result
        /// is "SELECT", then "\ta,", then "\tb", then "FROM t" on separate lines.
        /// </summary>
        public static string FormatSql(string sql)
        {
            string buff = string.Empty;
            string retVal = string.Empty;
            int brackets = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                char ch = sql[i];
                if (ch == ',')
                {
                    retVal = AddSpaceIfNeeded(retVal);
                    // The pending token and its comma are written, then a new line is indented one
                    // tab plus one per open parenthesis.
                    retVal += buff + "," + Environment.NewLine + "\t";
                    for (int t = 0; t < brackets; t++)
                        retVal += "\t";
                    buff = string.Empty;
                }
                else if (char.IsWhiteSpace(ch))
                {
                    // A non-empty retVal means an earlier character was already processed, so i-1
                    // is valid. Requiring a non-whitespace previous character means a run of
                    // spaces triggers the keyword check only once.
                    if (!string.IsNullOrEmpty(retVal) && !(char.IsWhiteSpace(sql[i - 1])) && !string.IsNullOrEmpty(buff))
                    {
                        string tmp = buff.ToUpper();
                        switch (tmp)
                        {
                            // Main clause keywords start on a new line at the current depth,
                            // before the keyword itself is appended below.
                            case "SELECT":
                            case "FROM":
                            case "WHERE":
                            case "GROUP":
                            case "HAVING":
                            case "ORDER":
                            case "COMPUTE":
                                retVal += Environment.NewLine;
                                for (int j = 0; j < brackets; j++)
                                    retVal += "\t";
                                break;
                            case "LEFT":
                            case "RIGHT":
                            case "FULL":
                            case "INNER":
                                retVal += Environment.NewLine + "\t";
                                for (int j = 0; j < brackets; j++)
                                    retVal += "\t";
                                break;
                            case "AND":
                            case "OR":
                            case "ON":
                                retVal += Environment.NewLine + "\t\t";
                                for (int j = 0; j < brackets; j++)
                                    retVal += "\t";
                                break;
                            case "IN":
                                retVal += Environment.NewLine + "\t\t\t";
                                for (int j = 0; j < brackets; j++)
                                    retVal += "\t";
                                break;
                        }
                    }
                    retVal = AddSpaceIfNeeded(retVal);
                    retVal += buff;

                    if (!string.IsNullOrEmpty(buff))
                    {
                        string tmp = buff.ToUpper();
                        // SELECT and BY also end their own line, so a column list after "SELECT"
                        // or "ORDER BY" starts indented on the next line.
                        if (tmp == "SELECT" || tmp == "BY")
                        {
                            retVal += Environment.NewLine + "\t";
                            for (int j = 0; j < brackets; j++)
                                retVal += "\t";
                        }
                    }
                    buff = string.Empty;
                }
                else
                {
                    buff += ch;
                }

                // Depth changes after the character is handled, so a parenthesis affects the
                // indentation of later lines only.
                if (ch == '(')
                    brackets++;

                if (ch == ')')
                    brackets--;

            }
            // Flushes the last token, which has no trailing whitespace or comma to write it out.
            retVal = AddSpaceIfNeeded(retVal);
            retVal += buff;
            return retVal;
        }

        /// <summary>
        /// Adds one space unless the text is empty or already ends in whitespace. Tokens are
        /// therefore separated by exactly one space, and none is added after a newline or tab.
        /// </summary>
        private static string AddSpaceIfNeeded(string retVal)
        {
            if (!string.IsNullOrEmpty(retVal) && !(char.IsWhiteSpace(retVal[retVal.Length - 1])))
            {
                retVal += " ";
            }
            return retVal;
        }
    }
}
