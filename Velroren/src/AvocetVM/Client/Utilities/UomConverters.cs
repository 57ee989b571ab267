/*
 * Binding converters that move numbers between a stored unit of measure and the unit shown on
 * screen, using the ControlMap they are built with. Going out, each value becomes a nullable
 * decimal. It is rescaled from Uom to ScreenUomResolved only when the map has a
 * ScreenUnitConversion, and the text variant then applies the property's format mask. Coming back,
 * the value is converted from the screen unit to the storage unit, and a failed conversion raises
 * BadInputException. The result's G29 text is then checked against the property definition's
 * Length and Decimals before it is returned.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using Velroren.AvocetVM.Client.Mobile.Utilities;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Client.Mobile;
using AvoResourceMgr = Velroren.AvocetVM.Client.Resources.ResMgr;

namespace Velroren.AvocetVM.Client.Utilities
{
	public class UomNumericConverter : IValueConverter
	{
		ControlMap _map;

		/// <summary>
		/// Private, so outside code can only build the converter with a map.
		/// </summary>
		UomNumericConverter()
		{
		}

		public UomNumericConverter(ControlMap map)
		{
			_map = map;
		}
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			decimal? input = TypeConvertUtils.ToNullableDecimal(value);
			if (input.HasValue && _map != null && _map.ScreenUnitConversion != null)
			{
                // The display direction passes ScreenScale, while ConvertBack passes Scale, so
                // each direction gets its own scale argument.
                input = UnitConverterCache.Convert(_map.Uom, _map.ScreenUomResolved, input.Value, _map.ScreenScale);
			}
			return input;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			decimal? input = TypeConvertUtils.ToNullableDecimal(value);
			if (input.HasValue && _map != null && _map.ScreenUnitConversion != null)
			{
                input = UnitConverterCache.Convert(_map.ScreenUomResolved, _map.Uom, input.Value, _map.Scale);
				// A null from the cache means the conversion failed. The message quotes the value
				// as entered on screen, not a converted one.
				if (!input.HasValue)
				{
					throw new BadInputException(AvoResourceMgr.GetStringFormat("Error.UomConversionFailed", "Conversion failed for value \"{0}\" from display UOM \"{1}\" to storage UOM \"{2}\".", TypeConvertUtils.ToNullableDecimal(value), _map.ScreenUomResolved, _map.Uom));
				}

				if (_map.PropDef != null)
				{
					// G29 drops trailing zeros, so 12.500 is measured as "12.5".
					string inputString = input.Value.ToString("G29");
					// One extra character is allowed for the decimal point. With Length 5 and
					// Decimals 2, "123.45" has six characters and passes, while "1234.56" has
					// seven and throws. With Decimals 0 no point is expected, so the text may not
					// exceed Length itself. A minus sign counts as a character too.
					if (inputString.Length > _map.PropDef.Length + 1 || (_map.PropDef.Decimals == 0 && inputString.Length > _map.PropDef.Length))
					{
						throw new BadInputException(AvoResourceMgr.GetStringFormat("Error.DeciamlValueOutOfLimits",
							"The {0} for {1} is out of bounds of limits ({2},{3})", input,
							_map.PropDef.Label,
							_map.PropDef.Length, _map.PropDef.Decimals));
					}
				}
			}
			return input;
		}
	}

	public class UomNumericToTextConverter : IValueConverter
	{
		ControlMap _map;
		string _mask;

		UomNumericToTextConverter()
		{
		}

		public UomNumericToTextConverter(ControlMap map)
		{
			_map = map;
			// The map is dereferenced here, so it cannot be null at construction. The mask is read
			// once, and later changes to the map's format are not seen.
			ItemPropertyDef propDef = map.FormatPropDefResolved;
			if (propDef != null && propDef.IsMaskNeeded)
			{
				_mask = propDef.FormatMask;
			}
		}
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Starts empty, so an input with no decimal value is shown as blank text rather than
			// null.
			string result = "";

			decimal? input = TypeConvertUtils.ToNullableDecimal(value);
			if (input.HasValue && _map != null && _map.ScreenUnitConversion != null)
			{
                input = UnitConverterCache.Convert(_map.Uom, _map.ScreenUomResolved, input.Value, _map.ScreenScale);
			}
			if (input.HasValue)
			{
				// For PERCENT the number is re-derived from the original value through
				// UomPercentConverter, which replaces the unit-converted result from above.
				if (_map.PropertyType == "PERCENT")
				{
					input = TypeConvertUtils.ToNullableDecimal(UomPercentConverter.Converter.Convert(value, targetType, parameter, culture));
				}
				if (!string.IsNullOrEmpty(_mask))
				{
					// The mask is a .NET numeric format string applied with the current culture; a
					// mask of "0.00" shows 3.456 as "3.46".
					result = input.Value.ToString(_mask);
				}
				else
				{
					result = TypeConvertUtils.ToString(input) ?? string.Empty;
				}
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Like the numeric converter, this gives back a decimal in the storage unit, not text,
			// even though Convert produced a string.
			decimal? input = TypeConvertUtils.ToNullableDecimal(value);
			if (input.HasValue && _map != null && _map.ScreenUnitConversion != null)
			{
                input = UnitConverterCache.Convert(_map.ScreenUomResolved, _map.Uom, input.Value, _map.Scale);
				if (!input.HasValue)
				{
					throw new BadInputException(AvoResourceMgr.GetStringFormat("Error.UomConversionFailed", "Conversion failed for value \"{0}\" from display UOM \"{1}\" to storage UOM \"{2}\".", TypeConvertUtils.ToNullableDecimal(value), _map.ScreenUomResolved, _map.Uom));
				}
				if (_map.PropDef != null)
				{
					// As in the numeric converter, G29 drops trailing zeros, so 12.500 gives
					// "12.5" and its four characters are measured against the length.
					string inputString = input.Value.ToString("G29");
					if (inputString.Length > _map.PropDef.Length + 1 || (_map.PropDef.Decimals == 0 && inputString.Length > _map.PropDef.Length))
					{
						throw new BadInputException(AvoResourceMgr.GetStringFormat("Error.DeciamlValueOutOfLimits",
							"The {0} for {1} is out of bounds of limits ({2},{3})", input,
							_map.PropDef.Label,
							_map.PropDef.Length, _map.PropDef.Decimals));
					}
				}

			}
			return input;
		}
	}
}
