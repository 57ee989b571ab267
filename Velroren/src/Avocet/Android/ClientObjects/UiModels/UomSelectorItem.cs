/*
 * Holds one unit-of-measure choice for a selector. The constructor fixes the conversion, its
 * adjusted scale and its display text from UnitConverterCache. ResolveConvertedValue later
 * computes the value in the target unit and stores it, and ConvertedValue returns it.
 */
using System;
using Android.Runtime;
using Velroren.AvocetVM.Calculation;

namespace Velroren.Avocet.Android.ClientObjects.UiModels
{
    public class UomSelectorItem : Java.Lang.Object
    {       
        private int? _scale;
        private UnitConversion _conversion;
        private string _uomText;
        private decimal? _convertedValue;

        public UomSelectorItem(UnitConversion conversion, int? baseScale)
        {   
            if (conversion == null)
            {
                throw new ArgumentNullException("conversion");
            }

            _conversion = conversion;
            // The scale is worked out once from the conversion and the caller's base scale, and
            // every later ResolveConvertedValue call reuses it.
            _scale = UnitConverterCache.GetAdjustedScale(_conversion, baseScale);
            _uomText = UnitConverterCache.GetDisplayText(_conversion.To.Id);
        }

        public string Uom
        {
            get { return _conversion.To.Id; }
        }

        public UnitConversion Conversion
        {
            get { return _conversion; }
        }

        public string UomText
        {
            get { return _uomText; }
        }

        /// <summary>
        /// ConvertedValue stays null until this is called, and each call overwrites the previous
        /// result.
        /// </summary>
        public void ResolveConvertedValue(decimal? value)
        {
            if (_conversion != null)
            {
                _convertedValue = UnitConverterCache.Convert(_conversion, value, _scale);
            }
        }

        public decimal? ConvertedValue
        {
            get { return _convertedValue; }
        }
       
        /// <summary>
        /// Returns the display text, so anything that renders the item through ToString shows the
        /// unit's display text.
        /// </summary>
        public override string ToString()
        {
            return UomText;
        }
    }
}
