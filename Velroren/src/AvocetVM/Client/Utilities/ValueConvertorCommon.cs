/*
 * Binding converters for input controls. Most of them hand out one lazily created shared instance
 * through a static Converter property, and InputBindingValueConverter picks among those instances
 * by a ControlMap's PropertyType and resolved UI style. Code lists map keys to display text
 * through ListBoxEntry collections passed as the converter parameter. Durations are seconds shown
 * as colon-separated hours, minutes and seconds. EnumMappingConverter builds a name-based lookup
 * between two enum types on first use and throws when it is misconfigured or meets an unknown
 * value, while the code lookups return unmatched values unchanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using Velroren.AvocetVM.Client.Mobile.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Config;
using ResMgr = Velroren.AvocetVM.Client.Resources.ResMgr;

namespace Velroren.AvocetVM.Client.Utilities
{
	public class CodeToTextConverter : IValueConverter
	{
		static CodeToTextConverter _converter;
		public static CodeToTextConverter Converter
		{
			get
			{
				// Created on first read and reused after. The class has no instance fields, so one
				// shared instance serves every binding.
				if (_converter == null)
				{
					_converter = new CodeToTextConverter();
				}
				return _converter;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				// The parameter must be the entry list; with any other parameter the value passes
				// through unchanged.
				IEnumerable<ListBoxEntry> entries = parameter as IEnumerable<ListBoxEntry>;
				if (entries != null && !string.IsNullOrEmpty(value.ToString()))
				{
					// Keys are compared with the value's ToString, so a numeric code 5 matches key
					// "5"; when keys repeat, the first match wins.
					ListBoxEntry entry = entries.FirstOrDefault(e => e.Key == value.ToString());
					if (entry != null)
					{
						return entry.Text;
					}
				}
			}
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				// Unlike Convert, this is a direct cast, so a parameter of another non-null type
				// throws InvalidCastException instead of passing the value through.
				IEnumerable<ListBoxEntry> entries = (IEnumerable<ListBoxEntry>)parameter;
				if (entries != null && !string.IsNullOrEmpty(value.ToString()))
				{
					// Reverse lookup is by display Text, so when two entries share a text the
					// first one's key is returned.
					ListBoxEntry entry = entries.FirstOrDefault(e => e.Text == value.ToString());
					if (entry != null)
					{
						return entry.Key;
					}
				}
			}
			return value;
		}
	}

	public class CodeToDecimalConverter : IValueConverter
	{
		static CodeToDecimalConverter _converter;
		public static CodeToDecimalConverter Converter
		{
			get
			{
				if (_converter == null)
				{
					_converter = new CodeToDecimalConverter();
				}
				return _converter;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				IEnumerable<ListBoxEntry> entries = parameter as IEnumerable<ListBoxEntry>;
				if (entries != null && !string.IsNullOrEmpty(value.ToString()))
				{
					ListBoxEntry foundEntry = null;
					foreach (ListBoxEntry entry in entries)
					{
						// A plain ToString match is tried first for each entry.
						string input = value.ToString();
						if (entry.Key == input)
						{
							foundEntry = entry;
							break;
						}
						else if (value is decimal)
						{
							decimal nValue = (decimal)value;
							// For a decimal value, the key is also checked against three
							// current-culture forms. Under an English culture, 1234m gives
							// "1234.00", "1,234" and "1,234.00", so a key "1,234" matches.
							if (entry.Key.IsOneOf(nValue.ToString("F"), nValue.ToString("n0"), nValue.ToString("n2")))
							{
								foundEntry = entry;
								break;
							}
						}
					}

					if (foundEntry != null)
					{
						return foundEntry.Text;
					}
				}
			}
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				IEnumerable<ListBoxEntry> entries = (IEnumerable<ListBoxEntry>)parameter;
				if (entries != null && !string.IsNullOrEmpty(value.ToString()))
				{
					ListBoxEntry entry = entries.FirstOrDefault(e => e.Text == value.ToString());
					if (entry != null)
					{
						// The matched key goes back as a nullable decimal, so the source receives
						// a number rather than the key text.
						return TypeConvertUtils.ToNullableDecimal(entry.Key);
					}
				}
			}
			return value;
		}
	}

	public class DateShortConverter : IValueConverter
	{
		static DateShortConverter _converter;
		public static DateShortConverter Converter
		{
			get
			{
				if (_converter == null)
				{
					_converter = new DateShortConverter();
				}
				return _converter;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Returned as is for null, so a missing date shows as blank.
			string needToConvertTypeInEF = "";

			if (value == null)
			{
				return needToConvertTypeInEF;
			}

			// Only an exact DateTime is formatted, using the application's configured default date
			// format; anything else, such as a string, is shown through its own ToString.
			if (typeof(DateTime) == value.GetType())
			{
				needToConvertTypeInEF = ((DateTime)value).ToString(ConfigCache.GetDefaultDateFormat(DataConfig.AppId));
			}
			else
			{
				needToConvertTypeInEF = value.ToString();
			}

			return needToConvertTypeInEF;
		}


		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Parsing is left to TypeConvertUtils.ToNullableDateTime; when it yields no value, the
			// bound property receives null.
			DateTime? DateTime = TypeConvertUtils.ToNullableDateTime(value);
            if (DateTime.HasValue)
            {
                return DateTime.Value;

            }
            else
            {
                return null;

            }
		}
	}

	public class DurationToTextConverter : IValueConverter
	{
		const char _timeSeparator = ':';

		/// <summary>
		/// When true the directions swap: Convert parses text into seconds and ConvertBack formats,
		/// so a source holding text can be bound.
		/// </summary>
		bool _isReversed;
		public DurationToTextConverter()
		{
		}
		/// <summary>
		/// Applying the style at once makes the hours mask and the seconds flag match it from the
		/// start.
		/// </summary>
		public DurationToTextConverter(bool isReversed, UIStyle uiStyle = Velroren.AvocetVM.UI.UIStyle.Undefined)
		{
			_isReversed = isReversed;
			_SetUIStyle(uiStyle);
		}

		public bool IsReversed
		{
			get { return _isReversed; }
			set { _isReversed = value; }
		}
		UIStyle? _uiStyle;
		public UIStyle? UIStyle
		{
			get { return _uiStyle; }
			set
			{
				_SetUIStyle(value);
			}
		}

		/// <summary>
		/// Only HourMin hides the seconds; each style set decides it afresh.
		/// </summary>
		void _SetUIStyle(UIStyle? uiStyle)
		{
			_uiStyle = uiStyle;
			_noSec = uiStyle == Velroren.AvocetVM.UI.UIStyle.HourMin;
			UIStyle? style = _uiStyle;
			if (style.HasValue)
			{
				// HourMin and HourMinSec pad hours to two digits, and any other style or none pads
				// to three. A mask only sets a minimum width, so 125 hours still shows as "125".
				switch (style.Value)
				{
					case Velroren.AvocetVM.UI.UIStyle.HourMin:
						_hoursMask = "00";
						break;
					case Velroren.AvocetVM.UI.UIStyle.HourMinSec:
						_hoursMask = "00";
						break;
					default:
						_hoursMask = "000";
						break;
				}
			}
			else
			{
				_hoursMask = "000";
			}
		}
		/// <summary>
		/// These starting values are what the parameterless constructor leaves in place, since it
		/// never calls _SetUIStyle: three-digit hours, with seconds shown.
		/// </summary>
		string _hoursMask = "000";
		bool _noSec;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (_isReversed)
			{
				return _ConvertToDuration(value, targetType, parameter, culture);
			}
			else
			{
				return _ConvertToText(value, targetType, parameter, culture);
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (_isReversed)
			{
				return _ConvertToText(value, targetType, parameter, culture);
			}
			else
			{
				return _ConvertToDuration(value, targetType, parameter, culture);
			}
		}

		private object _ConvertToText(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ConvertToText(TypeConvertUtils.ToNullableDecimal(value));
		}

		public string ConvertToText( decimal? value)
		{
			string result = null; ;

			if (value.HasValue)
			{
				decimal d = value.Value;
				string hhms = _hoursMask;
				string mms = "00";
				string sss = "00";

				// Example: 3725 seconds is 1 hour with 125 left, then 2 minutes with 5 left. That
				// gives "001:02:05" with the default mask, or "01:02" under HourMin.
				if (d > 3599) // one hour
				{
					decimal hh = MathUtils.Floor(d / 3600);
					hhms = hh.ToString(_hoursMask);
					d -= 3600 * hh;
				}
				if (d > 59) // one minute
				{
					decimal m = MathUtils.Floor(d / 60);
					mms = m.ToString("00");
					d -= m * 60;
				}
				// Under a minute, hours and minutes keep their starting text, which reads as zero.
				// Any fraction left in the seconds is rounded by the "00" format.
				sss = d.ToString("00");
				if (_noSec)
				{
					result = hhms + _timeSeparator + mms;
				}
				else
				{
					result = hhms + _timeSeparator + mms + _timeSeparator + sss;
				}
			}
			// Null input gives an empty string, not null.
			result = result ?? string.Empty;

			return result;
		}


		public object _ConvertToDuration(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ConvertToDuration(TypeConvertUtils.ToString(value));
		}

		public decimal? ConvertToDuration(string text)
		{
			decimal? result = null;
			if (!string.IsNullOrEmpty(text))
			{
				// The first part is always hours, the second minutes and the third seconds, so
				// "1:30" gives 1*3600 + 30*60 = 5400.
				var timeparts = text.Split(_timeSeparator);
				decimal val = 0;
				// Seconds are read first, then minutes, then hours, and a part that fails to parse
				// stops the reading but keeps what was already summed. So "1:x:10" yields 10: the
				// seconds are added, the minutes throw, and the hours are never reached.
				try
				{
					if (timeparts.Length > 2 && timeparts[2].Length > 0)
					{
						val += decimal.Parse(timeparts[2], System.Globalization.NumberStyles.Any);
					}
					if (timeparts.Length > 1 && timeparts[1].Length > 0 )
					{
						decimal d = decimal.Parse(timeparts[1], System.Globalization.NumberStyles.Any);
						// Zero or negative minutes and hours are skipped, while seconds are added
						// whatever their sign.
						if (d > 0)
						{
							val += d * 60;
						}
					}
					if (timeparts.Length > 0 && timeparts[0].Length > 0)
					{
						decimal d = decimal.Parse(timeparts[0], System.Globalization.NumberStyles.Any);
						if (d > 0)
						{
							val += d * 3600;
						}
					}
				}
				catch (Exception)
				{
				}
				// Any non-empty text gives a number, even when nothing parsed; null comes only
				// from null or empty text.
				result = val;
			}
			return result;
		}


	}

	/// <summary>
	/// One override pair: FromEnumValue is parsed in the source enum and ToEnumValue in the target
	/// enum.
	/// </summary>
	public class EnumMapping
	{
		public string FromEnumValue { get; set; }

		public string ToEnumValue { get; set; }
	}

	/// <summary>
	/// Converts between an enum type and value to another enum type and value.
	/// </summary>
	public class EnumMappingConverter : IValueConverter
	{

		/// <summary>
		/// The full type name of the source enum type.
		/// </summary>
		public string FromEnum { get; set; }

		/// <summary>
		/// The full type name of the target enum type.
		/// </summary>
		public string ToEnum { get; set; }

		/// <summary>
		/// The fallback value for which no value can properly be converted to.
		/// </summary>
		public string FallbackToEnumValue { get; set; }

		/// <summary>
		/// Collection of values that we want mapped not in the order in which they are enumerated (or having the same name
		/// so that the direct conversion wouldn't work since the source and target enum types are different.
		/// </summary>
		public List<EnumMapping> MappingOverrides { get; set; }

		public EnumMappingConverter()
		{
			FallbackToEnumValue = string.Empty;
			MappingOverrides = new List<EnumMapping>();
		}

		/// <summary>
		/// Built on the first Convert and reused after, so later changes to FromEnum, ToEnum,
		/// FallbackToEnumValue or MappingOverrides have no effect.
		/// </summary>
		Dictionary<Enum, Enum> _mappings;
		Type _toEnumType;
		void ComputeMappings()
		{
			if (_mappings != null)
			{
				return;
			}

			if (string.IsNullOrWhiteSpace(FromEnum))
			{
				throw new InvalidOperationException("FromEnum not specified on EnumMappingConverter");
			}
			if (string.IsNullOrWhiteSpace(ToEnum))
			{
				throw new InvalidOperationException("ToEnum not specified on EnumMappingConverter");
			}
			if (string.IsNullOrWhiteSpace(FallbackToEnumValue))
			{
				throw new InvalidOperationException("FallbackToEnumValue not specified on EnumMappingConverter");
			}

			// throwOnError is true and ignoreCase is false, so a name that does not resolve throws
			// on the first Convert. Types outside the calling assembly and the core library need
			// the assembly-qualified name.
			Type fromEnumType = Type.GetType(FromEnum, true, false);
			_toEnumType = Type.GetType(ToEnum, true, false);

			string[] fromEnumTypeNames = Enum.GetNames(fromEnumType).Cast<string>().ToArray();
			Enum[] fromEnumTypeValues = Enum.GetValues(fromEnumType).Cast<Enum>().ToArray();

			string[] toEnumTypeNames = Enum.GetNames(_toEnumType).Cast<string>().ToArray();
			Enum[] toEnumTypeValues = Enum.GetValues(_toEnumType).Cast<Enum>().ToArray();

			// Zip pairs names and values by position, which holds because GetNames and GetValues
			// list members in the same order.
			Dictionary<string, Enum> toInfo =
				toEnumTypeNames
				.Zip(toEnumTypeValues, (name, value) => new KeyValuePair<string, Enum>(name, value))
				.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

			Enum defaultEnumValue = (Enum)Enum.Parse(_toEnumType, FallbackToEnumValue);

			_mappings = new Dictionary<Enum, Enum>();

			// Each source member maps to the target member of the same name, or else to the
			// fallback. Source A, B against target A, C with fallback C gives A to A and B to C.
			for (int i = 0; i < fromEnumTypeNames.Length; i++)
			{
				string fromEnumTypeName = fromEnumTypeNames[i];
				Enum fromEnumTypeValue = fromEnumTypeValues[i];

				Enum toEnumTypeValue = defaultEnumValue;
				if (toInfo.ContainsKey(fromEnumTypeName))
				{
					toEnumTypeValue = toInfo[fromEnumTypeName];
				}

				_mappings.Add(fromEnumTypeValue, toEnumTypeValue);
			}

			// Overrides run last, so they win over name matches; a numeric string can also add a
			// source value that is not a named member.
			foreach (EnumMapping mapping in MappingOverrides)
			{
				Enum fromEnumTypeValue = (Enum)Enum.Parse(fromEnumType, mapping.FromEnumValue);
				Enum toEnumTypeValue = (Enum)Enum.Parse(_toEnumType, mapping.ToEnumValue);

				if (_mappings.ContainsKey(fromEnumTypeValue))
				{
					_mappings[fromEnumTypeValue] = toEnumTypeValue;
				}
				else
				{
					_mappings.Add(fromEnumTypeValue, toEnumTypeValue);
				}
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			ComputeMappings();

			// targetType must be exactly the resolved target enum type; a nullable form of it is
			// rejected.
			if (targetType != _toEnumType)
			{
				throw new ArgumentException("Converter is not specified to convert to the target type.", "targetType");
			}

			// A non-enum value throws InvalidCastException here, and null fails at the dictionary
			// lookup.
			Enum enumValue = (Enum)value;

			if (_mappings.ContainsKey(enumValue))
			{
				return System.Convert.ChangeType(_mappings[enumValue], _toEnumType);
			}
			else
			{
				// Enum keys compare by type as well as number, so a value of any enum type other
				// than FromEnum ends up here.
				throw new UnhandledEnumException(value);
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Mapping runs one way only, so this converter cannot back a two-way binding.
			throw new NotSupportedException();
		}
	}

	public class InputBindingValueConverter
	{
		public static IValueConverter GetInputBindingValueConverter(ControlMap map)
		{
			IValueConverter converter = null;
			// Property types not listed here, and DATETIME when the configured date-time type is
			// not "UTC", return null.
			switch (map.PropertyType)
			{
				case "DATETIME":
					if (ConfigCache.GetDateTimeType(DataConfig.AppId) == "UTC")
					{
						converter = UTCToLocalDateTimeConverter.Converter;
					}
					break;
				case "TEXT":
				case "PASSWORD":
					converter = PassThroughConverter.Converter;
					break;
				case "DURATION":
					// Durations reach the control as nullable decimals and return to the source as
					// nullable ints.
					converter = NullableIntToNullableDecimalConverter.Converter;
					break;
				case "NUMBER":
				case "CURRENCY":
				case "PERCENT":
					// Text-box styles get string conversion; any other style gets decimals. For
					// INT in a non-text style, ConvertBack returns an int.
					if (map.UiStyleResolved == UIStyle.TextBox)
					{
						converter = NullableDecimalToStringConverter.Converter;
					}
					else
					{
						converter = NullableDecimalPassThroughConverter.Converter;
					}
					break;
				case "INT":
					if (map.UiStyleResolved == UIStyle.TextBox)
					{
						converter = NullableDecimalToStringConverter.Converter;
					}
					else
					{
						converter = NullableIntToNullableDecimalConverter.Converter;
					}
					break;
				case "CODE":
					converter = CodeToTextConverter.Converter;
					break;
			}
			return converter;
		}
	}

	public class NullableDecimalPassThroughConverter : IValueConverter
	{
		public NullableDecimalPassThroughConverter()
		{
		}
		static NullableDecimalPassThroughConverter _converter;
		public static NullableDecimalPassThroughConverter Converter
		{
			get
			{
				if (_converter == null)
				{
					_converter = new NullableDecimalPassThroughConverter();
				}
				return _converter;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Both directions yield a nullable decimal, so control and source exchange the same
			// type.
			return TypeConvertUtils.ToNullableDecimalSafe(value, null);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return TypeConvertUtils.ToNullableDecimalSafe(value, null);
		}
	}
	public class NullableDecimalToStringConverter : IValueConverter
	{
		public NullableDecimalToStringConverter()
		{
		}
		static NullableDecimalToStringConverter _converter;
		public static NullableDecimalToStringConverter Converter
		{
			get
			{
				if (_converter == null)
				{
					_converter = new NullableDecimalToStringConverter();
				}
				return _converter;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{

			// The as-cast yields a value only for a boxed decimal, so an int, double or string
			// shows as empty. "F" uses the current culture's decimal count, which in an English
			// culture turns 12.5 into "12.50".
			decimal? valDecimal = value as decimal?;
			string valString = string.Empty;
			if (valDecimal.HasValue)
			{
				valString = valDecimal.Value.ToString("F");
			}
			return valString;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return TypeConvertUtils.ToNullableDecimalSafe(value, null);
		}
	}

	public class NullableIntToNullableDecimalConverter : IValueConverter
	{
		public NullableIntToNullableDecimalConverter()
		{
		}
		static NullableIntToNullableDecimalConverter _converter;
		public static NullableIntToNullableDecimalConverter Converter
		{
			get
			{
				if (_converter == null)
				{
					_converter = new NullableIntToNullableDecimalConverter();
				}
				return _converter;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return TypeConvertUtils.ToNullableDecimalSafe(value, null);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Going back to the source, the value becomes a nullable int, not a decimal.
			return TypeConvertUtils.ToNullableIntSafe(value, null);
		}
	}
}
