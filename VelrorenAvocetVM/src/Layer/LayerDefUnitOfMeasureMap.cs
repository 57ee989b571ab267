/*
 * Maps a property class, in a context and period, to a unit of measure over a time span, and flags
 * whether the mapping is the default. Instances are read from a data row or created empty for XML
 * serialization. Compare orders them by property class, then by UomId.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Layer
{
    public class LayerDefUnitOfMeasureMap
    {
        private DateTime _startTime;
        private DateTime _endTime;
        /// <summary>
        /// Starts as PROP_UOM_MAP unless set, and is left out of the XML by XmlIgnore.
        /// </summary>
        private string _eventType = "PROP_UOM_MAP";
        private string _period;
        private string _context;
        private string _propertyClass;
        private bool _isDefault;
        private string _uomId;
        private PropUomMapColRef _colRef;

        /// <summary>
        /// Parameterless constructor required by XmlSerializer; it leaves _colRef null.
        /// </summary>
        public LayerDefUnitOfMeasureMap()
        {
        }

        public LayerDefUnitOfMeasureMap( DataRow row )
        {
            // Column positions are resolved on the row's table, and each field below is then read
            // by position.
            _colRef = new PropUomMapColRef(row.Table, true);

            // If a conversion gives null, .Value throws InvalidOperationException, so both time
            // columns must hold a date.
            _startTime = TypeConvertUtils.ToNullableDateTime(row[(int)_colRef.start_datetime]).Value;
            _endTime = TypeConvertUtils.ToNullableDateTime(row[(int)_colRef.end_datetime]).Value;
            _period = TypeConvertUtils.ToString(row[(int) _colRef.period]);
            _context = TypeConvertUtils.ToString(row[(int) _colRef.context]);
            _propertyClass = TypeConvertUtils.ToString(row[(int) _colRef.property_class]);
            // A null flag reads as false.
            _isDefault = TypeConvertUtils.ToNullableBool( row[(int)_colRef.is_default] ).GetValueOrDefault();
            _uomId = TypeConvertUtils.ToString(row[(int) _colRef.uom_id]);
        }

        [System.Xml.Serialization.XmlAttribute]
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Period
        {
            get { return _period; }
            set { _period = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Context
        {
            get { return _context; }
            set { _context = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string PropertyClass
        {
            get { return _propertyClass; }
            set { _propertyClass = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string UomId
        {
            get { return _uomId; }
            set { _uomId = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }

        /// <summary>
        /// Fits the Comparison delegate shape for List.Sort. String.Compare is culture-sensitive
        /// and sorts null before any text; e.g. equal classes with UomIds "A" and "B" give a
        /// negative result. A null argument throws NullReferenceException.
        /// </summary>
        public static int Compare( LayerDefUnitOfMeasureMap x, LayerDefUnitOfMeasureMap y)
        {
            int result = String.Compare( x.PropertyClass, y.PropertyClass);
            if(result == 0)
            {
                result = String.Compare( x.UomId, y.UomId );
            }

            return result;
        }
    }
}
