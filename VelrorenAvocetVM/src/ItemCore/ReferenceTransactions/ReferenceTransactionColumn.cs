/*
 * Describes one column of a reference transaction for display: its id, caption and line colour.
 * The colour itself is excluded from XML and travels only through LineColorName, which writes the
 * colour's string form and parses a name back when read.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Portable.Media;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore.ReferenceTransactions
{
    [Serializable]
    public class ReferenceTransactionColumn
    {
        [XmlAttribute]
        [DataMember]
        public string Id { get; set; }

        [XmlAttribute]
        [DataMember]
        public string DisplayName { get; set; }

        [XmlIgnore]
        public Color LineColor { get; set; }

        [XmlAttribute]
        [DataMember]
        public string LineColorName
        {
            get
            {
                return this.LineColor.ToString();
            }
            set
            {
                this.LineColor = value.GetColorFromName();
            }
        }
    }
}
