/*
 * Turns layer-definition metadata held in DataTables, DataViews or an XElement into lists of
 * definition objects, and builds "layered" tables in which each non-key cell holds one value slot
 * per layer. GetLayerDefTypes filters the property, link and ref tables per type row.
 * GetTypeLookup feeds the GetFree* methods, which keep only rows whose type is not in the lookup.
 * _CreateLayeredValueTable records each column's plain type in ExtendedProperties.
 * AddToLayeredValueTable reads that type back and fills one slot per call, merging rows through a
 * caller-owned key lookup. Overlay and OverlayExplicit copy non-null cells from one row onto
 * another.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Utilities;
using DataColumn = System.Data.DataColumn;

namespace Velroren.AvocetVM.Layer
{
    using Data;
    using Data.ColRef;
    using System.Xml.Linq;
    using Calculation;

    /// <summary>
    /// Holds unit-of-measure settings for one property class as strings, written by XmlSerializer
    /// as XML attributes rather than child elements; GetLayerDefTypeUoms builds them from table
    /// rows.
    /// </summary>
    public class LayerDefTypeUom
    {
        [System.Xml.Serialization.XmlAttribute]
        public string PropertyClass { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string Uom { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string Length { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string Decimals { get; set; }

        /// <summary>
        /// Orders by PropertyClass with culture-sensitive string.Compare, where a null class sorts
        /// before any non-null one; a null x or y throws NullReferenceException. The signature fits
        /// a Comparison&lt;LayerDefTypeUom&gt; delegate, for example for List.Sort.
        /// </summary>
        public static int Compare(LayerDefTypeUom x, LayerDefTypeUom y)
        {
            return string.Compare(x.PropertyClass, y.PropertyClass);
        }
    }

    public class AppIdAndLayer
    {
        public string AppId { get; set; }
        public string LayerName { get; set; }

        /// <summary>
        /// Outside code can only create instances through the two-argument constructor.
        /// </summary>
        private AppIdAndLayer()
        {
        }

        public AppIdAndLayer(string appId, string layerName)
        {
            AppId = appId;
            LayerName = layerName;
        }

        /// <summary>
        /// Builds the display text, so AppId "app1" with LayerName "base" gives "app1 (base)"; a
        /// null part is concatenated as empty text.
        /// </summary>
        public override string ToString()
        {
            return AppId + " (" + LayerName + ")";
        }

        /// <summary>
        /// Walks every application that ConfigCache reports and adds one entry per layer, in the
        /// order GetOrderedLayers returns them; an application with no layer info adds nothing.
        /// Each entry's string is the key's own ToString text, and the list is handed back
        /// read-only.
        /// </summary>
        public static ReadOnlyCollectionWrapper<KeyValuePair<AppIdAndLayer, string>> GetList()
        {
            List<KeyValuePair<AppIdAndLayer, string>> stringList = new List<KeyValuePair<AppIdAndLayer, string>>();
            foreach (StringPair pair in ConfigCache.GetApplicationsList())
            {
                LayerInfo layerInfo = ConfigCache.GetLayerInfo(pair.Key);
                if (layerInfo != null)
                {
                    foreach (MetaDataLayer layer in layerInfo.GetOrderedLayers())
                    {
                        AppIdAndLayer key = new AppIdAndLayer(pair.Key, layer.Name);
                        stringList.Add(new KeyValuePair<AppIdAndLayer, string>(key, key.ToString()));
                    }
                }
            }
            return new ReadOnlyCollectionWrapper<KeyValuePair<AppIdAndLayer, string>>(stringList);
        }
    }

    public class LayerUtils
    {
        #region GetLayerDef_

        /// <summary>
        /// Makes one resource per table row, in row order. Each cell is read with "as string", so a
        /// DBNull or non-string cell becomes null instead of throwing.
        /// </summary>
        public static List<LayerDefResource> GetLayerDefResources(System.Data.DataTable table)
        {
            var list = new List<LayerDefResource>();

            var colRef = new ResourceListLayerColRef(table, false);

            foreach (System.Data.DataRow row in table.Rows)
            {
                var resource = new LayerDefResource();

                resource.Culture = row[colRef.culture] as string;
                resource.Id = row[colRef.id] as string;
                resource.ShortLabel = row[colRef.short_label] as string;
                resource.MobileLabel = row[colRef.mobile_label] as string;
                resource.Hidden = row[colRef.hidden] as string;

                list.Add(resource);
            }

            return list;
        }

        /// <summary>
        /// Reads the text columns with "as string" and passes Length and Decimals through
        /// ToDecimalStringForXml. The result is sorted by PropertyClass with LINQ OrderBy, which is
        /// stable, so rows with equal classes keep their table order.
        /// </summary>
        public static List<LayerDefTypeUom> GetLayerDefTypeUoms(System.Data.DataTable table)
        {
            var colRef = new TypeUomColRef(table, false);
            var list = new List<LayerDefTypeUom>();

            foreach (DataRow row in table.Rows)
            {
                list.Add(new LayerDefTypeUom
                {
                    PropertyClass = row[colRef.property_class] as string,
                    Uom = row[colRef.uom] as string,
                    Length = row[colRef.length].ToDecimalStringForXml(),
                    Decimals = row[colRef.decimals].ToDecimalStringForXml(),
                });
            }

            return list.OrderBy(def => def.PropertyClass).ToList();
        }

        /// <summary>
        /// For each type row, copies the type's columns and then collects its properties, links and
        /// refs. It does this by opening a filtered DataView on each of the three child tables,
        /// matching that table's type column against the type name. Three views are created per
        /// type, so cost grows with types times child rows.
        /// </summary>
        public static List<LayerDefType> GetLayerDefTypes(System.Data.DataTable typeTable, System.Data.DataTable propertyTable, System.Data.DataTable linkTable, System.Data.DataTable refTable)
        {
            var list = new List<LayerDefType>();

            var typeColRef = new TypeLayerColRef(typeTable, true);

            foreach (System.Data.DataRow row in typeTable.Rows)
            {
                var type_ = new LayerDefType();

                type_.Type = TypeConvertUtils.ToString(row[typeColRef.type]);
                type_.TypeClass = TypeConvertUtils.ToString(row[typeColRef.type_class]);
                type_.LabelId = TypeConvertUtils.ToString(row[typeColRef.label_id]);
                type_.ChangeInterval = TypeConvertUtils.ToString(row[typeColRef.change_interval]);
                type_.Hidden = TypeConvertUtils.ToString(row[typeColRef.hidden]);
                type_.BaseType = TypeConvertUtils.ToString(row[typeColRef.base_type]);
                type_.CodeListType = TypeConvertUtils.ToString(row[typeColRef.code_list_type]);
                type_.IsQuickLink = TypeConvertUtils.ToString(row[typeColRef.is_quick_link]);
                type_.PropertyTableName = TypeConvertUtils.ToString(row[typeColRef.prop_tbl_name]);

                // Doubles single quotes so the name stays inside the RowFilter string literal; for
                // example a'b becomes 'a''b'. A null type becomes empty, so the filters match
                // child rows whose type column is an empty string.
                string filterType = (type_.Type ?? string.Empty).Replace("'", "''");

                //  properties
                var matchPropertyView = new DataView(propertyTable,
                    "TYPE_PROPERTY_LAYER_TYPE='" + filterType + "'"
                    , string.Empty, DataViewRowState.CurrentRows);
                // CurrentRows takes added, modified and unchanged rows but leaves out deleted
                // ones, and the empty sort string keeps the table order. The filter compares
                // values with the child table's CaseSensitive setting.
                type_.TypeProperties = GetLayerDefTypeProperties(matchPropertyView);

                //  links
                var matchLinkView = new DataView(linkTable,
                    "TYPE_LINK_LAYER_TYPE='" + filterType + "'"
                    , string.Empty, DataViewRowState.CurrentRows);
                type_.TypeLinks = GetLayerDefTypeLinks(matchLinkView);

                //  refs
                var matchRefView = new DataView(refTable,
                    "TYPE_REF_LAYER_TYPE='" + filterType + "'"
                    , string.Empty, DataViewRowState.CurrentRows);
                type_.TypeRefs = GetLayerDefTypeRefs(matchRefView);

                list.Add(type_);
            }

            return list;
        }

        /// <summary>
        /// Builds a set of type names as a dictionary that maps each name to itself. A repeated
        /// name just overwrites its own entry. A null or non-string type cell gives a null key, and
        /// the indexer throws ArgumentNullException.
        /// </summary>
        public static Dictionary<string, string> GetTypeLookup(System.Data.DataTable typeTable)
        {
            var lookup = new Dictionary<string, string>();

            var typeColRef = new TypeLayerColRef(typeTable, true);

            foreach (DataRow row_ in typeTable.Rows)
            {
                string t = row_[typeColRef.type] as string;

                lookup[t] = t;
            }

            return lookup;
        }

        /// <summary>
        /// Groups uom rows by catalog name, with each catalog keyed by uom Id in a
        /// SortedDictionary. A later row with the same Id in the same catalog replaces the earlier
        /// one, and each catalog's Uoms come out in Id order. Catalogs themselves are added in
        /// dictionary enumeration order, not sorted by name.
        /// </summary>
        public static List<LayerDefUnitOfMeasureCatalog> GetLayerDefUnitOfMeasureCatalogs(XElement table)
        {
            var list = new List<LayerDefUnitOfMeasureCatalog>();

            var xmlReader = new XmlCompressedReader(table);

            var catalogUomLookup = new Dictionary<string, SortedDictionary<string, UnitOfMeasure>>();

            while (xmlReader.Read())
            {
                // A null catalog name would make ContainsKey throw ArgumentNullException.
                string catalogName = xmlReader.GetAttribute("SYSTEM_UOM_CATALOG_NAME");
                if (!catalogUomLookup.ContainsKey(catalogName))
                    catalogUomLookup[catalogName] = new SortedDictionary<string, UnitOfMeasure>();

                // The unit is built from the reader at its current row, so it must be created
                // before the next Read call.
                UnitOfMeasure uom = new UnitOfMeasure(xmlReader);

                // override previous version of Uom in the catalog
                catalogUomLookup[catalogName][uom.Id] = uom;
            }

            foreach (var catalogName in catalogUomLookup.Keys)
            {
                var catalog = new LayerDefUnitOfMeasureCatalog();
                catalog.CatalogName = catalogName;
                catalog.Uoms.AddRange(catalogUomLookup[catalogName].Values);

                list.Add(catalog);
            }

            return list;
        }

        /// <summary>
        /// Returns the property rows whose type is not a key of typeLookup, normally the result of
        /// GetTypeLookup, so these rows belong to no known type. The dictionary match is ordinal
        /// and case-sensitive, while the DataView filter in GetLayerDefTypes follows the table's
        /// CaseSensitive setting. A null type cell makes ContainsKey throw.
        /// </summary>
        public static List<LayerDefTypeProperty> GetFreeTypeProperties(Dictionary<string, string> typeLookup, DataTable propertyTable)
        {
            var propertyColRef = new TypePropertyLayerColRef(propertyTable, true);

            var list = new List<LayerDefTypeProperty>();
            foreach (DataRow row_ in propertyTable.Rows)
            {
                string type = row_[propertyColRef.type] as string;

                if (!typeLookup.ContainsKey(type))
                {
                    LayerDefTypeProperty typeProperty = _LayerDefTypePropertyFromRowCore(propertyColRef, row_);
                    list.Add(typeProperty);
                }
            }

            return list;
        }

        /// <summary>
        /// Same selection as GetFreeTypeProperties, applied to link rows and built with
        /// _LayerDefTypeLinkFromRowCore.
        /// </summary>
        public static List<LayerDefTypeLink> GetFreeTypeLinks(Dictionary<string, string> typeLookup, DataTable linkTable)
        {
            var linkColRef = new TypeLinkLayerColRef(linkTable, true);

            var list = new List<LayerDefTypeLink>();
            foreach (DataRow row in linkTable.Rows)
            {
                string type = row[linkColRef.type] as string;

                if (!typeLookup.ContainsKey(type))
                {
                    var typeLink = _LayerDefTypeLinkFromRowCore(linkColRef, row);
                    list.Add(typeLink);
                }
            }

            return list;
        }

        /// <summary>
        /// Same selection as GetFreeTypeProperties, applied to ref rows and built with
        /// _LayerDefTypeRefFromRowCore.
        /// </summary>
        public static List<LayerDefTypeRef> GetFreeTypeRefs(Dictionary<string, string> typeLookup, DataTable refTable)
        {
            var refColRef = new TypeRefLayerColRef(refTable, true);

            var list = new List<LayerDefTypeRef>();
            foreach (DataRow row in refTable.Rows)
            {
                string type = row[refColRef.type] as string;

                if (!typeLookup.ContainsKey(type))
                {
                    var typeRef = _LayerDefTypeRefFromRowCore(refColRef, row);
                    list.Add(typeRef);
                }
            }

            return list;
        }

        /// <summary>
        /// Builds the column reference from the view's underlying table, so column positions come
        /// from that table. Rows are read in the view's filter and sort order.
        /// </summary>
        public static List<LayerDefTypeRef> GetLayerDefTypeRefs(DataView view)
        {
            var list = new List<LayerDefTypeRef>();

            var refColRef = new TypeRefLayerColRef(view.Table, true);

            foreach (DataRowView rowView in view)
            {
                DataRow row = rowView.Row;
                var typeRef = _LayerDefTypeRefFromRowCore(refColRef, row);
                list.Add(typeRef);
            }

            return list;
        }

        /// <summary>
        /// Converts cells with Object.ToString, so a DBNull cell becomes an empty string. A null
        /// object in a cell would throw here.
        /// </summary>
        private static LayerDefTypeRef _LayerDefTypeRefFromRowCore(TypeRefLayerColRef colRef, DataRow row)
        {
            var type_ = new LayerDefTypeRef();

            type_.Type = row[colRef.type].ToString();
            type_.PropertyName = row[colRef.property_name].ToString();
            type_.ValidType = row[colRef.valid_type].ToString();
            type_.Hidden = row[colRef.hidden].ToString();

            return type_;
        }

        /// <summary>
        /// Returns the view's rows as links in view order; GetLayerDefTypes calls it with the rows
        /// filtered for one type.
        /// </summary>
        public static List<LayerDefTypeLink> GetLayerDefTypeLinks(DataView view)
        {
            var list = new List<LayerDefTypeLink>();

            var linkColRef = new TypeLinkLayerColRef(view.Table, true);

            foreach (DataRowView rowView in view)
            {
                DataRow row = rowView.Row;
                var typeLink = _LayerDefTypeLinkFromRowCore(linkColRef, row);
                list.Add(typeLink);
            }

            return list;
        }

        /// <summary>
        /// Copies every link column through TypeConvertUtils.ToString; GetLayerDefTypeLinks and
        /// GetFreeTypeLinks both build their links here.
        /// </summary>
        private static LayerDefTypeLink _LayerDefTypeLinkFromRowCore(TypeLinkLayerColRef colRef, DataRow row)
        {
            var type_ = new LayerDefTypeLink();

            type_.Type = TypeConvertUtils.ToString(row[colRef.type]);
            type_.FromType = TypeConvertUtils.ToString(row[colRef.from_type]);
            type_.FromTypeClass = TypeConvertUtils.ToString(row[colRef.from_type_class]);
            type_.FromCardinality = TypeConvertUtils.ToString(row[colRef.from_cardinality]);
            type_.ToType = TypeConvertUtils.ToString(row[colRef.to_type]);
            type_.ToTypeClass = TypeConvertUtils.ToString(row[colRef.to_type_class]);
            type_.ToCardinality = TypeConvertUtils.ToString(row[colRef.to_cardinality]);
            type_.CollType = TypeConvertUtils.ToString(row[colRef.coll_type]);
            type_.CollTypeClass = TypeConvertUtils.ToString(row[colRef.coll_type_class]);
            type_.System = TypeConvertUtils.ToString(row[colRef.system]);
            type_.Mandatory = TypeConvertUtils.ToString(row[colRef.mandatory]);
            type_.RelationEditClass = TypeConvertUtils.ToString(row[colRef.relation_edit_class]);
            type_.Hidden = TypeConvertUtils.ToString(row[colRef.hidden]);

            return type_;
        }

        /// <summary>
        /// Returns the view's rows as properties in view order; column positions come from the
        /// view's underlying table.
        /// </summary>
        public static List<LayerDefTypeProperty> GetLayerDefTypeProperties(System.Data.DataView view)
        {
            var list = new List<LayerDefTypeProperty>();

            var propertyColRef = new TypePropertyLayerColRef(view.Table, true);

            foreach (DataRowView rowView in view)
            {
                DataRow row = rowView.Row;
                var type_ = _LayerDefTypePropertyFromRowCore(propertyColRef, row);
                list.Add(type_);
            }

            return list;
        }

        /// <summary>
        /// Builds one property from a row. All columns go through TypeConvertUtils.ToString except
        /// Length and Decimals, which use ToDecimalStringForXml, the same conversion as in
        /// GetLayerDefTypeUoms. Both the per-type and the free property paths use it.
        /// </summary>
        private static LayerDefTypeProperty _LayerDefTypePropertyFromRowCore(TypePropertyLayerColRef colRef, DataRow row)
        {
            var type_ = new LayerDefTypeProperty();

            type_.Type = TypeConvertUtils.ToString(row[colRef.type]);
            type_.PropertyName = TypeConvertUtils.ToString(row[colRef.property_name]);
            type_.PropGrp = TypeConvertUtils.ToString(row[colRef.prop_grp]);
            type_.PropGrpPrnt = TypeConvertUtils.ToString(row[colRef.prop_grp_prnt]);
            type_.LabelId = TypeConvertUtils.ToString(row[colRef.label_id]);
            type_.ColumnName = TypeConvertUtils.ToString(row[colRef.column_name]);
            type_.PropertyType = TypeConvertUtils.ToString(row[colRef.property_type]);
            type_.PropertyClass = TypeConvertUtils.ToString(row[colRef.property_class]);
            type_.Unicode = TypeConvertUtils.ToString(row[colRef.unicode]);
            type_.CodeList = TypeConvertUtils.ToString(row[colRef.code_list]);
            type_.CodeListFltr = TypeConvertUtils.ToString(row[colRef.code_list_fltr]);
            type_.CodeListLvl = TypeConvertUtils.ToString(row[colRef.code_list_lvl]);
            type_.AllowMultiEdit = TypeConvertUtils.ToString(row[colRef.allow_multi_edit]);
            type_.ParentClProp = TypeConvertUtils.ToString(row[colRef.parent_cl_prop]);
            type_.PropertyUnique = TypeConvertUtils.ToString(row[colRef.prop_unique]);
            type_.ValueFilter = TypeConvertUtils.ToString(row[colRef.value_filter]);
            type_.UiEditClass = TypeConvertUtils.ToString(row[colRef.ui_edit_class]);
            type_.SortOrder = TypeConvertUtils.ToString(row[colRef.sort_order]);
            type_.Mandatory = TypeConvertUtils.ToString(row[colRef.mandatory]);
            type_.Hidden = TypeConvertUtils.ToString(row[colRef.hidden]);
            type_.IsKey = TypeConvertUtils.ToString(row[colRef.is_key]);
            type_.Length = row[colRef.length].ToDecimalStringForXml();
            type_.Decimals = row[colRef.decimals].ToDecimalStringForXml();
            type_.Uom = TypeConvertUtils.ToString(row[colRef.uom]);
            type_.ChangeInterval = TypeConvertUtils.ToString(row[colRef.change_interval]);
            type_.DefaultValue = TypeConvertUtils.ToString(row[colRef.default_value]);
            type_.DefAccumFunc = TypeConvertUtils.ToString(row[colRef.def_accum_func]);

            return type_;
        }

        /// <summary>
        /// Reads the text columns with "as string" (DBNull becomes null), Val1 to Val10 with
        /// ToDecimalStringForXml and Date1 to Date5 with ToDateTimeStringForXml. Rows are kept in
        /// table order.
        /// </summary>
        public static List<LayerDefCodeList> GetLayerDefCodeLists(System.Data.DataTable table)
        {
            var list = new List<LayerDefCodeList>();

            CodeListLayerColRef colRef = new CodeListLayerColRef(table);

            foreach (System.Data.DataRow row in table.Rows)
            {
                var cl = new LayerDefCodeList();

                cl.ListType = row[colRef.list_type] as string;
                cl.Culture = row[colRef.culture] as string;
                cl.Code = row[colRef.code] as string;
                cl.CodeText = row[colRef.code_text] as string;
                cl.Parent = row[colRef.parent] as string;
                cl.LegacyCode = row[colRef.legacy_code] as string;
                cl.Hidden = row[colRef.hidden] as string;
                cl.Val1 = row[colRef.val1].ToDecimalStringForXml();
                cl.Val2 = row[colRef.val2].ToDecimalStringForXml();
                cl.Val3 = row[colRef.val3].ToDecimalStringForXml();
                cl.Val4 = row[colRef.val4].ToDecimalStringForXml();
                cl.Val5 = row[colRef.val5].ToDecimalStringForXml();
                cl.Val6 = row[colRef.val6].ToDecimalStringForXml();
                cl.Val7 = row[colRef.val7].ToDecimalStringForXml();
                cl.Val8 = row[colRef.val8].ToDecimalStringForXml();
                cl.Val9 = row[colRef.val9].ToDecimalStringForXml();
                cl.Val10 = row[colRef.val10].ToDecimalStringForXml();
                cl.Date1 = row[colRef.date1].ToDateTimeStringForXml();
                cl.Date2 = row[colRef.date2].ToDateTimeStringForXml();
                cl.Date3 = row[colRef.date3].ToDateTimeStringForXml();
                cl.Date4 = row[colRef.date4].ToDateTimeStringForXml();
                cl.Date5 = row[colRef.date5].ToDateTimeStringForXml();
                cl.Char1 = row[colRef.char1] as string;
                cl.Char2 = row[colRef.char2] as string;
                cl.Char3 = row[colRef.char3] as string;
                cl.Char4 = row[colRef.char4] as string;
                cl.Char5 = row[colRef.char5] as string;

                list.Add(cl);
            }

            return list;
        }
        #endregion

        /// <summary>
        /// Both rows are indexed by ordinal, so they must share a column layout. A column is copied
        /// only if it is in copyIndices, not in ignoreIndices, and non-null in over, so a null in
        /// over never clears a value in under. under is changed in place and also returned.
        /// Example: copy {0,1,2} with ignore {1} and over[2] null copies only column 0.
        /// </summary>
        public static DataRow OverlayExplicit(DataRow under, DataRow over, ICollection<int> ignoreIndices, ICollection<int> copyIndices)
        {
            foreach (int i in copyIndices)
            {
                if (ignoreIndices.Contains(i))
                    continue;
                if (over.IsNull(i))
                    continue;

                under[i] = over[i];
            }
            return under;
        }
        /// <summary>
        /// Same rule as OverlayExplicit, but the columns come from each container's column
        /// references; references with IsValid false are skipped as well. A column listed by more
        /// than one container is written again with the same value.
        /// </summary>
        public static DataRow Overlay(DataRow under, DataRow over, ICollection<DbColRefContainer> colRefContainers, ICollection<int> ignoreIndices)
        {
            foreach (DbColRefContainer container in colRefContainers)
            {
                var colRefs = container.GetColumnReferences();
                foreach (DbColRef colRef in colRefs)
                {
                    if (ignoreIndices.Contains(colRef))
                        continue;
                    if (!colRef.IsValid || over.IsNull(colRef))
                        continue;

                    under[colRef] = over[colRef];
                }
            }
            return under;
        }

        /// <summary>
        /// ExtendedProperties key that records the plain type each layered column stands for;
        /// _CreateLayeredValueTable sets it and _GetResolvedColumnTypes reads it.
        /// </summary>
        private static readonly string _OriginalType = "OriginalType";

        /// <summary>
        /// Passes no key columns, so every column is turned into a layered column.
        /// </summary>
        public static DataTable CreateLayeredValueTable(DataTable table)
        {
            return _CreateLayeredValueTable(table, new int[0]);
        }

        /// <param name="table">The table to create the layered table from.</param>
        /// <param name="keyIndices">Which columns should not be layered.</param>
        public static DataTable CreateLayeredValueTable(DataTable table, int[] keyIndices)
        {
            return _CreateLayeredValueTable(table, keyIndices);
        }

        /// <summary>
        /// Makes an empty table with the same name and column names; no rows are copied. Key
        /// columns are cloned unchanged. String columns become LayeredString, decimal, long and
        /// double columns become LayeredDecimal recorded as decimal, and DateTime columns become
        /// LayeredDateTime. Any other non-key type, such as int or bool, throws
        /// NotImplementedException.
        /// </summary>
        private static DataTable _CreateLayeredValueTable(DataTable table, int[] keyIndices)
        {
            var newTable = new DataTable(table.TableName);

            foreach (DataColumn col in table.Columns)
            {
                if (Array.IndexOf(keyIndices, col.Ordinal) != -1)
                {
                    newTable.Columns.Add(col.DataColumnClone());
                }
                else if (col.DataType == typeof(string))
                {
                    var newCol = newTable.Columns.Add(col.ColumnName, typeof(LayeredString));
                    newCol.ExtendedProperties[_OriginalType] = typeof(string);
                }
                else if (col.DataType == typeof(decimal) || col.DataType == typeof(long) || col.DataType == typeof(double))
                {
                    var newCol = newTable.Columns.Add(col.ColumnName, typeof(LayeredDecimal));
                    newCol.ExtendedProperties[_OriginalType] = typeof(decimal);
                }
                else if (col.DataType == typeof(DateTime))
                {
                    var newCol = newTable.Columns.Add(col.ColumnName, typeof(LayeredDateTime));
                    newCol.ExtendedProperties[_OriginalType] = typeof(DateTime);
                }
                else
                    throw new NotImplementedException("This DataType is not supported.");
            }
            return newTable;
        }

        /// <summary>
        /// Merges each given row into layerTable at slot valueIndex. When the same rowLookup is
        /// passed to several calls with different valueIndex values, rows with equal keys end up as
        /// one layered row. A repeated key index makes keyIndexLookup.Add throw ArgumentException.
        /// </summary>
        public static void AddToLayeredValueTable(List<DataRow> rows, DataTable layerTable, int[] keyIndices, Dictionary<string, DataRow> rowLookup, int layerCount, int valueIndex)
        {
            var keyIndexLookup = new Dictionary<int, int>();
            foreach (int key in keyIndices)
                keyIndexLookup.Add(key, key);

            Type[] columnTypes = _GetResolvedColumnTypes(layerTable, keyIndexLookup);

            foreach (DataRow row in rows)
                _AddToLayeredValueTableCore(layerTable, keyIndices, keyIndexLookup, rowLookup, layerCount, valueIndex, columnTypes, row);
        }

        /// <summary>
        /// Same as the list overload, but takes every row of inputTable in table order.
        /// </summary>
        public static void AddToLayeredValueTable(DataTable inputTable, DataTable layerTable, int[] keyIndices, Dictionary<string, DataRow> rowLookup, int layerCount, int valueIndex)
        {
            var keyIndexLookup = new Dictionary<int, int>();
            foreach (int key in keyIndices)
                keyIndexLookup.Add(key, key);

            Type[] columnTypes = _GetResolvedColumnTypes(layerTable, keyIndexLookup);

            foreach (DataRow row in inputTable.Rows)
                _AddToLayeredValueTableCore(layerTable, keyIndices, keyIndexLookup, rowLookup, layerCount, valueIndex, columnTypes, row);
        }

        /// <summary>
        /// Key columns keep their own DataType; all other columns use the recorded original type. A
        /// non-key column without that property gets null, which the core method then rejects with
        /// NotImplementedException.
        /// </summary>
        private static Type[] _GetResolvedColumnTypes(DataTable layerTable, Dictionary<int, int> keyIndexLookup)
        {
            var columnTypes = new Type[layerTable.Columns.Count];
            for (int i = 0; i < layerTable.Columns.Count; i++)
            {
                if (keyIndexLookup.ContainsKey(i))
                    columnTypes[i] = layerTable.Columns[i].DataType;
                else
                    columnTypes[i] = layerTable.Columns[i].ExtendedProperties[_OriginalType] as Type;
            }
            return columnTypes;
        }

        /// <summary>
        /// Joins the row's current values in the key columns into a lookup key. Input cells are
        /// read by the same ordinals as layerTable, so the input must have the column order of the
        /// table that layerTable was made from. A known key has its key cells rewritten and its
        /// slot set. An unknown key gets a new row whose layered objects each have layerCount
        /// slots.
        /// </summary>
        private static void _AddToLayeredValueTableCore(DataTable layerTable, int[] keyIndices, Dictionary<int, int> keyIndexLookup, Dictionary<string, DataRow> rowLookup, int layerCount, int valueIndex, Type[] columnTypes, DataRow row)
        {
            string keyString = row.GetKey(DataRowVersion.Current, keyIndices);
            DataRow newRow;
            if (rowLookup.TryGetValue(keyString, out newRow))
            {
                for (int i = 0; i < columnTypes.Length; i++)
                {
                    if (keyIndexLookup.ContainsKey(i))
                        newRow[i] = row[i];
                    else
                    {
                        var colType = columnTypes[i];
                        // For strings and dates, "as" turns DBNull into null and that null is
                        // written into the slot. Decimal columns instead leave the slot unchanged
                        // on DBNull.
                        if (colType == typeof(string))
                            (newRow[i] as LayeredString)[valueIndex] = row[i] as string;
                        else if (colType == typeof(decimal))
                        {
                            // A decimal column in the layered table may have been built from a
                            // decimal, long or double source column, so the incoming cell is tried
                            // as decimal, then as long, then as double; a DBNull cell leaves the slot
                            // unchanged.
                            decimal? importValue = row[i] as decimal?;
                            if (importValue != null)
                                (newRow[i] as LayeredDecimal)[valueIndex] = importValue;
                            else
                            {
                                long? importLong = row[i] as long?;
                                if (importLong != null)
                                    (newRow[i] as LayeredDecimal)[valueIndex] = Convert.ToDecimal(importLong);
                                else if (row[i] is double)
                                    (newRow[i] as LayeredDecimal)[valueIndex] = Convert.ToDecimal((double)row[i]);
                            }
                        }
                        else if (colType == typeof(DateTime))
                            (newRow[i] as LayeredDateTime)[valueIndex] = row[i] as DateTime?;
                        else
                            throw new NotImplementedException("This DataType is not supported.");
                    }
                }
            }
            else
            {
                newRow = layerTable.NewRow();
                for (int i = 0; i < columnTypes.Length; i++)
                {
                    if (keyIndexLookup.ContainsKey(i))
                        newRow[i] = row[i];
                    else
                    {
                        var colType = columnTypes[i];
                        if (colType == typeof(string))
                        {
                            var layeredStr = new LayeredString(layerCount);
                            layeredStr[valueIndex] = row[i] as string;
                            newRow[i] = layeredStr;
                        }
                        else if (colType == typeof(decimal))
                        {
                            // A fresh object with layerCount slots; only valueIndex is set, using
                            // the same decimal, long, then double fallback as for an existing row.
                            // For example, layerCount 3 and valueIndex 1 fill slot 1 and leave
                            // slots 0 and 2 as the object sets them.
                            var layeredDec = new LayeredDecimal(layerCount);
                            decimal? importValue = row[i] as decimal?;
                            if (importValue != null)
                                layeredDec[valueIndex] = importValue;
                            else
                            {
                                long? importLong = row[i] as long?;
                                if (importLong != null)
                                    layeredDec[valueIndex] = Convert.ToDecimal(importLong);
                                else if (row[i] is double)
                                    layeredDec[valueIndex] = Convert.ToDecimal((double)row[i]);
                            }
                            newRow[i] = layeredDec;
                        }
                        else if (colType == typeof(DateTime))
                        {
                            var layeredDate = new LayeredDateTime(layerCount);
                            layeredDate[valueIndex] = row[i] as DateTime?;
                            newRow[i] = layeredDate;
                        }
                        else
                            throw new NotImplementedException("This DataType is not supported.");
                    }
                }

                // Registering the row in rowLookup lets later calls with another valueIndex find
                // it. The key was just missed by TryGetValue, so Add cannot hit a duplicate.
                layerTable.Rows.Add(newRow);
                rowLookup.Add(keyString, newRow);
            }
        }
    }

    /// <summary>
    /// Const fields are copied into calling assemblies at compile time, so changing these values
    /// needs those callers rebuilt.
    /// </summary>
    public class LayerEnums
    {
        public const string VersionType = "LAYER_NAME";
        public const string ApplicationLayerName = "AVM";
    }
}
