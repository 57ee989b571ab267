using System; 
using System.Collections.Generic; 
using System.Collections.ObjectModel;
using System.Linq; 
using System.Xml.Linq; 
using Velroren.AvocetVM.BusinessInvoker; 
using Velroren.AvocetVM.Data; 
using Velroren.AvocetVM.ItemCore; 
using Velroren.AvocetVM.ItemCore.JoinDefs; 
using Velroren.AvocetVM.Navigation; 
using Velroren.AvocetVM.Security; 
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Enums.Downtime;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Registry of every type the data contract serializer may meet where a member is declared as
    /// object or as a collection of objects. NameValuePair reaches it through its GetKnownTypes
    /// method.
    /// </summary>
    public static class KnownTypesProvider
    {
        /// <summary>
        /// A runtime type missing from this list cannot be serialized inside an object-typed member
        /// such as NameValuePair.Value. Each closed generic form and each array form is its own
        /// entry, so listing T does not cover T[] or List&lt;T&gt;.
        /// </summary>
        public static Type[] GetKnownTypes()
        {
            // Two types with the same data contract name cannot both be registered. List<T> and
            // T[] share one collection contract, so only one of the two forms appears here for
            // each element type. Check for such a clash before adding a collection type.
            var list = new List<Type>(new[]
            {
                typeof(sbyte), typeof(sbyte[]), 
                typeof(bool), typeof(bool[]), 
                typeof(DateTime), typeof(DateTime[]),  
                typeof(decimal), typeof(decimal[]), 
                typeof(double), typeof(double[]), 
                typeof(float), typeof(float[]), 
                typeof(int), typeof(int[]), 
                typeof(long), typeof(long[]), 
                typeof(short), typeof(short[]), 
                typeof(byte), typeof(byte[]), 
                typeof(uint), typeof(uint[]),
                typeof(ulong), typeof(ulong[]), 
                typeof(ushort), typeof(ushort[]), 
                typeof(string), typeof(List<string>),
                typeof(Version), typeof(Version[]),

                typeof(SerializableDictionary<string, object>),
                typeof(SerializableDictionary<string, string[]>),
                typeof(SerializableDictionary<string, decimal[]>),
                typeof(SerializableDictionary<string, string>),
                typeof(SerializableDictionary<string, byte[]>),
                typeof(SerializableDictionary<string, XElement>),
                typeof(SerializableDictionary<string, SerializableDictionary<string, string[]>>),
                typeof(SerializableDictionary<string, SerializableDictionary<string, XElement>>),
                // Revision History
                typeof(SerializableDictionary<DateTime, Item>),

                typeof(Dictionary<string, XElement>),
                typeof(Dictionary<string, object>),
                typeof(List<object>),
                typeof(List<XElement>),
                typeof(XElement),
                typeof(List<XDocument>),
                typeof(XDocument),

                typeof(InvokerContext), 
                typeof(List<InvokerParameter>),
                typeof(InvokerParameter),
                typeof(InvokerReturn),
                typeof(List<InvokerReturn>),
                typeof(InvokerObject),

                
                typeof(ClientTypeEnum), 
                typeof(FilterEntry), 
                typeof(Dictionary<string, List<FilterEntry>>), 
                typeof(FilterEntry[]),
                typeof(SerializationTypeEnum), 

                typeof(CodeListRequest), 
                typeof(List<CodeListRequest>),
                typeof(Item), 
                typeof(List<Item>), 
                typeof(ItemLink), 
                typeof(ItemLinkChain), 
                typeof(ItemLinkChainLinkType),
                typeof(List<ItemLink>), 
                typeof(ItemProperty), 
                typeof(DatedObject), 
                typeof(List<DatedObject>), 
                typeof(ItemSelection), 
                typeof(List<ItemSelection>), 
                typeof(Dictionary<string, List<ItemSelection>>),

                typeof(TransactionJoinDefBase), 
                typeof(TransactionJoinDefBase[]),

                typeof(ColumnHeaderDefinition), 
                typeof(GridStyleOptions), 
                typeof(List<GridStyleOptions>),
                typeof(ItemNavSplitDef), 
                typeof(List<ItemNavSplitDef>), 
                typeof(ItemNavSplitTableSpec), 
                typeof(List<ItemNavSplitTableSpec>), 
                typeof(ItemNavDefinition), 
                typeof(List<ItemNavDefinition>), 
                typeof(ItemNavLinkProp), 
                typeof(ItemNavLinkProp[]), 
                typeof(ItemNavProp), 
                typeof(ItemNavProp[]),
                typeof(ItemNavPropertyProp), 
                typeof(ItemNavPropertyProp[]), 
                typeof(NavigationRelation), 
                typeof(List<NavigationRelation>), 
                typeof(SortDefinition),
                typeof(SubTypeDefinition), 
                typeof(List<SubTypeDefinition>),
                typeof(VmAuthHeader), 
                typeof(ExceptionTransport), 
                typeof(ListBoxEntry), 
                typeof(List<ListBoxEntry>),
                typeof(NameValuePair), 
                typeof(List<NameValuePair>), 
                typeof(StringPair), 
                typeof(StringPair[]), 
                typeof(NavigatorHeader), 
                typeof(List<NavigatorHeader>), 
                typeof(NotifyAndErrorsBase), 
                typeof(ErrorInfo), 
                typeof(List<ErrorInfo>), 
                typeof(Dictionary<string, List<ErrorInfo>>), 
                typeof(ReadOnlyDictionary<string, decimal>),
                typeof(DowntimeCalculationPriority), 
                typeof(NamedSqlString), 
                typeof(ContextMenuDef), 
                typeof(TransactionDataGridDef),
                typeof(List<TransactionDataGridDef>),
                typeof(GraphDefinition), 
                typeof(GraphColumnInfo), 
                typeof(ExtendedGraphColumnInfo), 
                typeof(TimeSeriesGraphInfo), 
                typeof(List<GraphColumnInfo>),
                typeof(List<ExtendedGraphColumnInfo>), 
                typeof(GraphMarkerType), 
                typeof(GraphPlotType), 
                typeof(GraphScaleAlign), 
                typeof(GraphScaleType), 
                typeof(GraphDefinition.GraphNullStyle), 
                typeof(LogicalDateFormat), 
                typeof(ControlMap), 
                typeof(List<ControlMap>), 
                typeof(ControlTypesEnum), 
                typeof(Dictionary<ControlTypesEnum, bool>), 
                typeof(ParentChildRelationInfo), 
                typeof(List<ParentChildRelationInfo>), 
                typeof(ProductionTestDataMapping),
                typeof(List<MappingGroupDef>),
                typeof(MappingGroupDef),
                typeof(MapDef),
                //product templates
                typeof(ProductionTestOverrideMapping),
                typeof(MapDefOverride),
                                                                                 
                // Security service
                typeof(List<LicenseInfo>),
               
            });
            // Each call builds a new list and returns a new array, so callers may change the
            // result without affecting one another.
            return list.ToArray();
        }
    }

}
