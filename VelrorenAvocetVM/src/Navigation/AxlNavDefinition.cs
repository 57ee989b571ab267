/*
 * Holds one saved AXL navigation entry: an id, a query text and grid display options, all exposed
 * as data contract members. Setters pass through the base class's SetValue, while the two-argument
 * constructor writes the fields directly. The query getter does not echo the stored text; it
 * returns AxlParserUtils.GetFirstAxlQuery applied to it, so a value read back can differ from the
 * one set.
 */
using Newtonsoft.Json;
using Velroren.AvocetVM.Axl;
using Velroren.AvocetVM.Utilities;
using System;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Navigation
{
    [Serializable]
    [DataContract]
    public class AxlNavDefinition : NotifyAndErrorsBase
    {
        private GridStyleOptions gridOptions;
        /// <summary>
        /// The string.Empty defaults apply only when a constructor runs. DataContractSerializer
        /// creates instances without running field initializers, so members absent from the data
        /// stay null.
        /// </summary>
        private string axlQuery = string.Empty;
        private string axlNavId = string.Empty;

        public AxlNavDefinition()
        {
            
        }

        public AxlNavDefinition(string axlNavId, string axlQuery)
        {
            this.axlNavId = axlNavId;
            this.axlQuery = axlQuery;
        }

        /// <summary>
        /// primary key in itemmap table
        /// </summary>
        [DataMember]
        public string AxlNavId
        {
            get
            {
                return axlNavId;
            }
            set
            {
                SetValue(ref axlNavId, value, "AxlNavId");
            }
        }

        /// <summary>
        /// custom axl query saved into the itemmap
        /// </summary>
        [DataMember]
        public string AxlQuery 
        { 
            get 
            {
                return AxlParserUtils.GetFirstAxlQuery(axlQuery);
            } 
            set 
            {
                SetValue(ref axlQuery, value, "AxlQuery");
            } 
        }


        /// <summary>
        /// a serializable bag to hold read/write grid options.
        /// </summary>
        [DataMember]
        public GridStyleOptions GridOptions
        {
            get { return gridOptions; }
            set { SetValue(ref gridOptions, value, "GridOptions"); }
        }
    }
}
