/*
 * Holds a SQL-based navigation definition: named SQL strings, code lists, and extended properties
 * for the table and for each column as pairs of strings. The pair lists are the serialized form.
 * The two ...AsList properties convert them into fresh StringPair lists on every read, and edits
 * to those copies do not flow back into the stored pairs.
 */
using Newtonsoft.Json;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Wintellect.PowerCollections;

namespace Velroren.AvocetVM.Navigation
{
    [DataContract]
    [Serializable]
    public class SqlNavDefinition : NotifyAndErrorsBase
    {
        List<NamedSqlString> sqlStrings;
        List<Pair<string, string>> tableExtendedProperties;
        List<string> codeLists;
        /// <summary>
        /// One inner list per column, each holding that column's string pairs.
        /// </summary>
        List<List<Pair<string, string>>> columnExtendedProperties;

        public SqlNavDefinition()
        {
        }

        [DataMember]
        public List<NamedSqlString> SqlStrings
        {
            get { return sqlStrings; }
            set { SetValue(ref sqlStrings, value, "SqlStrings"); }
        }

        [DataMember]
        public List<Pair<string, string>> TableExtendedProperties
        {
            get { return tableExtendedProperties; }
            set { SetValue(ref tableExtendedProperties, value, "TableExtendedProperties"); }
        }
        [DataMember]
        public List<string> CodeLists
        {
            get { return codeLists; }
            set { SetValue(ref codeLists, value, "CodeLists"); }
        }
        
        /// <summary>
        /// Not a DataMember, so data contract serialization skips it as well as XML serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<StringPair> TableExtendedPropertiesAsList
        {
            get
            {
                List<StringPair> propsAsList = new List<StringPair>();
                // Returns an empty list, never null, when there are no table properties. Each Pair
                // becomes a StringPair with First and Second kept in order.
                if ((tableExtendedProperties != null) && (tableExtendedProperties.Count > 0))
                {
                    foreach (Pair<string, string> prop in tableExtendedProperties)
                    {
                        propsAsList.Add(new StringPair(prop.First, prop.Second));
                    }
                }
                return propsAsList;
            }
        }

        [DataMember]
        public List<List<Pair<string, string>>> ColumnExtendedProperties
        {
            get { return columnExtendedProperties; }
            set { SetValue(ref columnExtendedProperties, value, "ColumnExtendedProperties"); }
        }  
        
        [System.Xml.Serialization.XmlIgnore]
        public List<StringPair[]> ColumnExtendedPropertiesAsList
        {
            get
            {
                List<StringPair[]> columnPropsAsList = new List<StringPair[]>();
                // Keeps column order and per-column pair order. For example, [[(a,1),(b,2)],[]]
                // yields two arrays, of lengths 2 and 0. A null inner list makes colProps.Count
                // throw NullReferenceException.
                if ((columnExtendedProperties != null) && (columnExtendedProperties.Count > 0))
                {
                    foreach (List<Pair<string, string>> colProps in columnExtendedProperties)
                    {
                        StringPair[] propsAsList = new StringPair[colProps.Count];
                        for(int i = 0; i < colProps.Count; i++)
                        {
                            Pair<string, string> prop = colProps[i];
                            propsAsList[i] = new StringPair(prop.First, prop.Second);
                        }
                        columnPropsAsList.Add(propsAsList);
                    }
                }
                return columnPropsAsList;
            }
        }
    }
}
