using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// Represents a unit of measure. Input and output of unit converter
    /// must use this object.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UnitOfMeasure
    {
        #region Member variables

        /// <summary>
        /// Conversion to base unit and back both go through A, B, C and D, whatever the conversion
        /// type.
        /// </summary>
        private string _id;
        private string _name;
        private string _dimensionClass;
        private string _baseUomId;
        private string _catalogName;
        private string _unitSystem;
        private UnitOfMeasureConversionType _conversionType;
        private DateTime _start;
        private DateTime _end;

        // uom values
        // measureUomValue = (_a + _b * measureBaseUomValue) / (_c + _d * measureBaseUomValue)
        // measureBaseUomValue = (_a - _c * measureUomValue) / (_d * measureUomValue - _b)
        private decimal _a;
        private decimal _b;
        private decimal _c;
        private decimal _d;
        #endregion

        #region Properties

        /// <summary>
        /// The id of UOM, unique within a catalogue
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Name of the unit, not necessarily unique
        /// must be unique within a catalogue.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// The id of the dimension class the unit belongs to.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public string DimensionClass
        {
            get
            {
                return _dimensionClass;
            }
            set
            {
                _dimensionClass = value;
            }
        }

        /// <summary>
        /// The uom id of the base unit, 
        /// NOTE: must have the base unit in the object. Base unit has
        /// _baseUomId == _id.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public string BaseUomId
        {
            get
            {
                return _baseUomId;
            }
            set
            {
                _baseUomId = value;
            }
        }

        /// <summary>
        /// The id of the catalogue the unit belongs to.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public string CatalogName
        {
            get
            {
                return _catalogName;
            }
            set
            {
                _catalogName = value;
            }
        }

        /// <summary>
        /// Deprecated. (still used in generating english unit name, and aliases).
        /// Must specify the unit system for the unit.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public string UnitSystem
        {
            get
            {
                return _unitSystem;
            }
            set
            {
                _unitSystem = value;
            }
        }

        /// <summary>
        /// The conversion type as defined in UnitOfMeasureConversionType
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public UnitOfMeasureConversionType ConversionType
        {
            get { return _conversionType; }
            set { _conversionType = value; }
        }

        /// <summary>
        /// The start of the validity date of the unit
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public DateTime Start
        {
            get { return _start; }
            set { _start = value; }
        }

        /// <summary>
        /// The end of the validity date of the unit
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public DateTime End
        {
            get { return _end; }
            set { _end = value; }
        }

        // parameters for generic conversion
        [XmlAttribute]
        [DataMember]
        public decimal A
        {
            get { return _a; }
            set { _a = value; }
        }

        [XmlAttribute]
        [DataMember]
        public decimal B
        {
            get { return _b; }
            set { _b = value; }
        }

        [XmlAttribute]
        [DataMember]
        public decimal C
        {
            get { return _c; }
            set { _c = value; }
        }

        [XmlAttribute]
        [DataMember]
        public decimal D
        {
            get { return _d; }
            set { _d = value; }
        }

        /// <summary>
        /// A unit is its own base when both ids match, including when both are null.
        /// </summary>
        [XmlIgnore]
        public bool IsBaseUnit
        {
            get
            {
                return _baseUomId == _id;
            }
        }

        /// <summary>
        /// Factor of multiplication from base unit
        /// </summary>
        [XmlIgnore]
        public decimal Factor
        {
            // For factor units the factor is kept in B, with A = 0, C = 1, D = 0, so value = B *
            // base; a factor of 1000 maps 2 base units to 2000.
            get
            {
                if (_conversionType == UnitOfMeasureConversionType.Factor)
                {
                    return _b;
                }
                else
                {
                    throw new UnitOfMeasureException("Incorrect conversion type." + _conversionType.ToString());
                }
            }
        }

        /// <summary>
        /// Numerator
        /// </summary>
        [XmlIgnore]
        public decimal Numerator
        {
            // For fraction units value = B * base / C; B = 1 and C = 3 map 6 base units to 2.
            get
            {
                if (_conversionType == UnitOfMeasureConversionType.Fraction)
                {
                    return _b;
                }
                else
                {
                    throw new UnitOfMeasureException("Incorrect conversion type." + _conversionType.ToString());
                }
            }
        }

        /// <summary>
        /// Denominator
        /// </summary>
        [XmlIgnore]
        public decimal Denominator
        {
            get
            {
                if (_conversionType == UnitOfMeasureConversionType.Fraction)
                {
                    return _c;
                }
                else
                {
                    throw new UnitOfMeasureException("Incorrect conversion type." + _conversionType.ToString());
                }
            }
        }
        #endregion

        #region Constructors

        public UnitOfMeasure() { }

        /// <summary>
        /// Create a UOM object from xml.
        /// </summary>
        /// <param name="reader"></param>
        public UnitOfMeasure(XmlReader reader)
        {
            // Missing date or coefficient attributes give null, and casting null to DateTime or
            // decimal throws, so every one of these attributes must be present.
            _id = reader.GetAttribute("SYSTEM_UOM_UOM_ID");
            _name = reader.GetAttribute("SYSTEM_UOM_NAME");
            _catalogName = reader.GetAttribute("SYSTEM_UOM_CATALOG_NAME");
            _unitSystem = reader.GetAttribute("SYSTEM_UOM_UNIT_SYSTEM");
            _dimensionClass = reader.GetAttribute("SYSTEM_UOM_DIMENSION_CLASS");
            _baseUomId = reader.GetAttribute("SYSTEM_UOM_BASE_UOM_ID");
            _start = (DateTime)TypeConvertUtils.ToNullableDateTime(reader.GetAttribute("SYSTEM_UOM_START_DATETIME"));
            _end = (DateTime)TypeConvertUtils.ToNullableDateTime(reader.GetAttribute("SYSTEM_UOM_END_DATETIME"));
            _a = (decimal)TypeConvertUtils.ToNullableDecimalFromXml(reader.GetAttribute("SYSTEM_UOM_A"));
            _b = (decimal)TypeConvertUtils.ToNullableDecimalFromXml(reader.GetAttribute("SYSTEM_UOM_B"));
            _c = (decimal)TypeConvertUtils.ToNullableDecimalFromXml(reader.GetAttribute("SYSTEM_UOM_C"));
            _d = (decimal)TypeConvertUtils.ToNullableDecimalFromXml(reader.GetAttribute("SYSTEM_UOM_D"));

            // The conversion type is worked out from the coefficients: A = 0, D = 0, C = 1 is a
            // plain factor; A = 0, D = 0 with another C is a fraction; anything else uses the full
            // formula.
            if (_a == 0 && _d == 0 && _c == 1)
            {
                _conversionType = UnitOfMeasureConversionType.Factor;
            }
            else if (_a == 0 && _d == 0)
            {
                _conversionType = UnitOfMeasureConversionType.Fraction;
            }
            else
            {
                _conversionType = UnitOfMeasureConversionType.Forumla;
            }
        }

        /// <summary>
        /// Create a UOM for formula conversion
        /// </summary>
        public UnitOfMeasure(
            string id,
            string name,
            string catalogName,
            string unitSystem,
            string dimensionClass,
            string baseUomId,
            DateTime start,
            DateTime end,
            decimal a,
            decimal b,
            decimal c,
            decimal d)
        {
            _id = id;
            _name = name;
            _catalogName = catalogName;
            _unitSystem = unitSystem;
            _dimensionClass = dimensionClass;
            _baseUomId = baseUomId;
            _start = start;
            _end = end;
            _a = a;
            _b = b;
            _c = c;
            _d = d;

            // This constructor always marks the unit as a formula, even when the coefficients
            // would fit factor or fraction.
            _conversionType = UnitOfMeasureConversionType.Forumla;
        }

        /// <summary>
        /// Create a UOM for factor type conversion
        /// </summary>
        public UnitOfMeasure(
            string id,
            string name,
            string catalogName,
            string unitSystem,
            string dimensionClass,
            string baseUomId,
            DateTime start,
            DateTime end,
            decimal factor)
        {
            _id = id;
            _name = name;
            _catalogName = catalogName;
            _unitSystem = unitSystem;
            _dimensionClass = dimensionClass;
            _baseUomId = baseUomId;
            _start = start;
            _end = end;

            // for factor conversion, use B as the holder of factor
            _a = 0;
            // Setting C = 1 keeps the generic formula equal to B * value.
            _b = factor;
            _c = 1;
            _d = 0;

            _conversionType = UnitOfMeasureConversionType.Factor;
        }

        /// <summary>
        /// Create a UOM for fraction type conversion
        /// </summary>
        public UnitOfMeasure(
            string id,
            string name,
            string catalogName,
            string unitSystem,
            string dimensionClass,
            string baseUomId,
            DateTime start,
            DateTime end,
            decimal numerator,
            decimal denominator)
        {
            _id = id;
            _name = name;
            _catalogName = catalogName;
            _unitSystem = unitSystem;
            _dimensionClass = dimensionClass;
            _baseUomId = baseUomId;
            _start = start;
            _end = end;

            // for fraction conversion, use B and C as the holders
            _a = 0;
            // With A = 0 and D = 0 the generic formula reduces to B * value / C, so C must not be
            // zero.
            _b = numerator;
            _c = denominator;
            _d = 0;

            _conversionType = UnitOfMeasureConversionType.Fraction;
        }
        #endregion

        #region Other public methods
        /// <summary>
        /// Comparison for sorting units by validity: start first, then end, then catalogue name.
        /// </summary>
        public static int OrderByDate(UnitOfMeasure x, UnitOfMeasure y)
        {
            int retVal = DateTime.Compare(x.Start, y.Start);

            if (retVal == 0)
            {
                retVal = DateTime.Compare(x.End, y.End);
            }

            if (retVal == 0)
            {
                retVal = string.Compare(x.CatalogName, y.CatalogName);
            }

            return retVal;
        }
        #endregion
    }

    /// <summary>
    /// A UnitConversion represents the conversion to be used.
    /// </summary>
    public class UnitConversion
    {
        /// <summary>
        /// Used only by serializers or reflection; code must give both units.
        /// </summary>
        private UnitConversion() { }

        public UnitConversion(UnitOfMeasure from, UnitOfMeasure to)
        {
            _from = from;
            _to = to;
        }

        /// <summary>
        /// UOM to convert from
        /// </summary>
        public UnitOfMeasure From
        {
            get { return _from; }
            set { _from = value; }
        }

        /// <summary>
        /// UOM to convert to
        /// </summary>
        public UnitOfMeasure To
        {
            get { return _to; }
            set { _to = value; }
        }

        private UnitOfMeasure _from;

        private UnitOfMeasure _to; 
    }

    public class UnitOfMeasureException : Exception
    {
        public UnitOfMeasureException(string message)
            : base(message)
        {
        }
    }
}
