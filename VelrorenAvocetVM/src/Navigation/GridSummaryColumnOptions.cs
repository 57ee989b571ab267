/*
 * Describes how one column of a grid summary row is computed and shown: the column name, summary
 * kind, display format, formula and text alignment, plus appearance values inherited from
 * ColumnAppearanceBase. The summary kind is kept as an enum but reaches XML and data contracts
 * through a string twin, so the serialized form carries the enum's ToString text. Clone builds a
 * new instance field by field, for callers that need to edit a copy without touching this one.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Navigation
{
    /// <summary>
    /// Column options for a grid summary row.
    /// </summary>
    [DataContract]
    [Serializable]
    public class GridSummaryColumnOptions : ColumnAppearanceBase, ICloneable
    {
        private string columnName;

        private SummaryType ultraSummaryType;

        private string displayFormat;

        private string formula;

        private string textHAlign;

        public GridSummaryColumnOptions()
        {
        }

        /// <summary>
        /// Excluded from XML. UltraSummaryTypeString carries this value instead, and both
        /// properties read and write the same field.
        /// </summary>
        [XmlIgnore]
        public SummaryType UltraSummaryType
        {
            get
            {
                return this.ultraSummaryType;
            }
            set
            {
                this.SetValueStruct<SummaryType>(ref this.ultraSummaryType, value, "UltraSummaryType");
            }
        }

        [XmlElement("UltraSummaryType")]
        [DataMember]
        public string UltraSummaryTypeString
        {
            get
            {
                return this.UltraSummaryType.ToString();
            }
            set
            {
                // Parsing ignores case, and Enum.Parse also accepts numeric strings. A null or
                // unknown name makes it throw, and any such exception is replaced by a
                // FormatException whose localized message names the bad value and this property.
                try
                {
                    this.UltraSummaryType = (SummaryType)System.Enum.Parse(typeof(SummaryType), value, true);
                }
                catch (System.Exception)
                {
                    throw new System.FormatException(ResMgr.GetStringFormat("Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "GridSummaryColumnOptions.UltraSummaryType"));
                }
            }
        }

        [DataMember]
        public string ColumnName
        {
            get
            {
                return this.columnName;
            }
            set
            {
                this.SetValue<string>(ref this.columnName, value, "ColumnName");
            }
        }

        [DataMember]
        public string DisplayFormat
        {
            get
            {
                return this.displayFormat;
            }
            set
            {
                this.SetValue<string>(ref this.displayFormat, value, "DisplayFormat");
            }
        }

        [DataMember]
        public string Formula
        {
            get
            {
                return this.formula;
            }
            set
            {
                this.SetValue<string>(ref this.formula, value, "Formula");
            }
        }

        [DataMember]
        public string TextHAlign
        {
            get
            {
                return this.textHAlign;
            }
            set
            {
                this.SetValue<string>(ref this.textHAlign, value, "TextHAlign");
            }
        }

        #region ICloneable Members

        public object Clone()
        {
            // Inside the object initializer the left-hand names refer to the new object and the
            // right-hand ones to this, so each line copies this instance's value across. Private
            // fields are set directly, bypassing SetValue. CellFont and ConditonalAppearances go
            // through their setters, with values from FontAppearance.Clone and
            // _CloneConditionalAppearances.
            return new GridSummaryColumnOptions
            {
                columnName = this.columnName,
                ultraSummaryType = this.ultraSummaryType,
                displayFormat = this.displayFormat,
                formula = this.formula,
                textHAlign = this.textHAlign,

                textColorName = textColorName,
                backgroundColorName = backgroundColorName,
                negativeTextColorName = negativeTextColorName,
                negativeBackgroundColorName = negativeBackgroundColorName,
                emptyBackgroundColorName = emptyBackgroundColorName,
                CellFont = FontAppearance.Clone(this.cellFont),

                ConditonalAppearances = this._CloneConditionalAppearances(),
            };
        }

        #endregion
    }
}
