/*
 * Converts loosely typed values, as read from database columns, XML text or strings, into the
 * nullable CLR types the rest of the code works with, and back into database parameter values.
 * Most readers first treat DBNull.Value and null alike as "no value". The generic converters pick
 * a path by the runtime type of the input, and the Safe variants wrap them to turn exceptions into
 * a caller-supplied default. String parsing uses ThreadUtils.CurrentCulture or the machine
 * culture, while the Xml methods use the culture-independent XmlConvert formats.
 */
namespace Velroren.AvocetVM.Utilities
{
	using Velroren.AvocetVM.ItemCore;
	using System;
	using System.Globalization;
	
	public static class TypeConvertUtils
	{
		/// <summary>
		/// Normalises a value by its application type code: DBNull becomes null, empty text for the
		/// string-like codes becomes null, and any unlisted code returns the value unchanged.
		/// </summary>
		public static object ToAvocetType(object value, string propAppDataType)
		{
			if (value is DBNull)
			{
				value = null;
			}
			else if (value != null)
			{
				switch (propAppDataType)
				{
					case "DATETIME":
						if (!(value is DateTime))
						{
							value = Convert.ToDateTime(value);
						}
						break;
					case "CODE":
					case "GUID":
					case "BLOB_ID":
					case "ITEM":
					case "TEXT":
					case "TYPE_REF":
					case "PROP_REF":
					case "PASSWORD":
						var temp = ToString(value);
						if (temp == string.Empty)
						{
							temp = null;
						}
						value = temp;
						break;
					case "BOOL":
						if (!(value is bool))
						{
							value = Convert.ToBoolean(value);
						}
						break;
					case "INT":
						// Ints and longs pass through untouched; anything else tries Int32 first
						// and widens to Int64 on overflow, so decimal 3000000000m comes back as
						// long 3000000000.
						if (!(value is int) && !(value is long))
						{
							try
							{
								value = Convert.ToInt32(value);
							}
							catch (OverflowException)
							{
								value = Convert.ToInt64(value);
							}
						}

						break;
					case "DURATION":
					case "NUMBER":
					case "CURRENCY":
					case "PERCENT":
						if (!(value is decimal))
						{
							value = Convert.ToDecimal(value);
						}

						break;
				}
			}

			return value;
		}

		/// <summary>
		/// Maps null to DBNull.Value for use as a parameter value; the string overload differs by
		/// mapping null to an empty string.
		/// </summary>
		public static object ToDbFriendly(this decimal? val)
		{
			return val == null ? DBNull.Value : (object)(val.Value);
		}

		public static object ToDbFriendly(this object val)
		{
			return val == null ? DBNull.Value : val;
		}

		public static object ToDbFriendly(this DateTime? val)
		{
			return val == null ? DBNull.Value : (object)(val.Value);
		}

		public static string ToDbFriendly(this string val)
		{
			return val == null ? string.Empty : val;
		}

		/// <summary>
		/// Unlike ToDbFriendly(string), an empty string here also becomes DBNull.Value.
		/// </summary>
		public static object ToDbValue(string val)
		{
			return string.IsNullOrEmpty(val) ? DBNull.Value : (object)val;
		}

		/// <summary>
		/// Only bool values and text that bool.TryParse accepts ("true", "False") produce a result;
		/// other types such as the integer 1 yield null.
		/// </summary>
		public static bool? ToNullableBool(this object val)
		{
			bool? ret = null;

			if ((val != DBNull.Value) && (val != null))
			{
				if (val is bool)
				{
					ret = (bool)val;
				}
				else
				{
					if (val is string)
					{
						var strVal = val as string;
						if (!string.IsNullOrEmpty(strVal))
						{
							try
							{
								bool boolVal;
								if (bool.TryParse(strVal, out boolVal))
								{
									ret = boolVal;
								}
							}
							catch (Exception)
							{
								ret = null;
							}
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns defaultValue whenever ToNullableInt throws, for example an OverflowException
		/// from decimal 3000000000m.
		/// </summary>
		public static int? ToNullableIntSafe(object o, int? defaultValue)
		{
			try
			{
				if (o is double)
				{
					double temp = (double)o;
				}
				else if (o is float)
				{
					float temp = (float)o;
				}

				return ToNullableInt(o);
			}
			catch
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// The decimal and double branches round with Convert.ToInt32's banker's rounding (2.5
		/// gives 2, 3.5 gives 4) and throw on overflow; only the final fallback branch catches and
		/// returns null.
		/// </summary>
		public static int? ToNullableInt(object val)
		{
			int? ret = null;

			if ((val != DBNull.Value) && (val != null))
			{
				if (val is int)
				{
					ret = val as int?;
				}
				else if (val is decimal)
				{
					ret = Convert.ToInt32((decimal)val);
				}
				else if (val is long)
				{
					ret = Convert.ToInt32((long)val);
				}
				else if (val is double)
				{
					ret = Convert.ToInt32((double)val);
				}
				else if (val is string)
				{
					int temp = 0;
					string strVal = val as string;
					// NumberStyles.Any allows group separators and currency symbols, so "1,234"
					// parses to 1234 under a culture whose group separator is a comma.
					if (!string.IsNullOrEmpty(strVal) && int.TryParse(strVal, NumberStyles.Any, ThreadUtils.CurrentCulture, out temp))
					{
						ret = temp;
					}
				}
				else
				{
					try
					{
						ret = Convert.ToInt32(val);
					}
					catch (Exception)
					{
						ret = null;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// The provider defaults to ThreadUtils.CurrentCulture; input types not listed, such as
		/// float or short, give null.
		/// </summary>
		public static double? ToNullableDouble(this object val, IFormatProvider iFormatProvider = null)
		{
			double? ret = null;

			if ((val != DBNull.Value) && (val != null))
			{
				if (val is double)
				{
					ret = (double)val;
				}
				else if (val is decimal)
				{
					ret = Convert.ToDouble((decimal)val);
				}
				else if (val is long)
				{
					ret = Convert.ToDouble((long)val);
				}
				else if (val is int)
				{
					ret = Convert.ToDouble((int)val);
				}
				else if (val is string && !string.IsNullOrEmpty(val as string))
				{
					var strVal = val as string;
					double doubleVal;
					var numberStyles = NumberStyles.Any;
					var provider = iFormatProvider ?? ThreadUtils.CurrentCulture;
					if (double.TryParse(strVal, numberStyles, provider, out doubleVal))
					{
						ret = doubleVal;
					}
				}
			}

			return ret;
		}

		public static decimal? ToNullableDecimal(this object val)
		{
			return _ToNullableDecimal(val);
		}

		public static decimal? ToNullableDecimalSafe(object val, decimal? defaultValue)
		{
			return ToNullableDecimalSafe(val, defaultValue, false);
		}

		public static decimal? ToNullableDecimalSafe(object val, decimal? defaultValue, bool limitRange)
		{
			decimal? retval;
			try
			{
				if (val is double)
				{
					double doubleVal = (double)val;
					// Doubles whose magnitude is below 1e-28, decimal's smallest nonzero step,
					// come back as exactly 0.
					if (doubleVal > -1e-28 && doubleVal < 1e-28)
					{
						return 0m;
					}

					// With limitRange, out-of-range doubles are clamped: 1e30 returns
					// decimal.MaxValue. Without it the cast in _ToNullableDecimal throws and the
					// caller gets defaultValue; NaN fails both comparisons and also ends in
					// defaultValue.
					if (limitRange)
					{
						if (doubleVal < Convert.ToDouble(decimal.MinValue))
						{
							return decimal.MinValue;
						}

						if (doubleVal > Convert.ToDouble(decimal.MaxValue))
						{
							return decimal.MaxValue;
						}
					}
				}
				else if (val is float)
				{
					float temp = (float)val;
				}

				retval = _ToNullableDecimal(val);
			}
			catch
			{
				retval = defaultValue;
			}

			return retval;
		}

		/// <summary>
		/// Widens each numeric type to decimal; a double cast can throw OverflowException, which
		/// only the Safe variant catches. Unlisted types return null.
		/// </summary>
		private static decimal? _ToNullableDecimal(object o)
		{
			decimal? ret = null;

			if ((o != DBNull.Value) && (o != null))
			{
				if (o is decimal)
				{
					ret = o as decimal?;
				}
				else if (o is long)
				{
					ret = (long)o;
				}
				else if (o is short)
				{
					ret = (int)((short)o);
				}
				else if (o is int)
				{
					ret = (int)o;
				}
				else if (o is double)
				{
					ret = (decimal)((double)o);
				}
				else if (o is float)
				{
					ret = (decimal)((float)o);
				}
				else if (o is byte)
				{
					ret = (int)((byte)o);
				}
				else if (o is sbyte)
				{
					ret = (int)((sbyte)o);
				}
				else if (o is ushort)
				{
					ret = (int)((ushort)o);
				}
				else if (o is ulong)
				{
					ret = (decimal)((ulong)o);
				}
				else if (o is uint)
				{
					ret = (uint)o;
				}
				else if (o is string)
				{
					ret = _ToNullableDecimalFromString(o as string);
				}
				else if (o is DatedObject)
				{
					DatedObject dateObject = o as DatedObject;
					// A DatedObject is converted through the text of its Value, so it is parsed
					// with the current culture.
					if (dateObject != null && dateObject.Value != null)
					{
						ret = _ToNullableDecimalFromString(dateObject.Value.ToString());
					}
				}
			}

			return ret;
		}

		private static decimal? _ToNullableDecimalFromString(string temp)
		{
			decimal? ret = null;
			if (!string.IsNullOrWhiteSpace(temp))
			{
				try
				{
					decimal decimalVal = 0m;
					// Text that fails to parse yields null rather than an exception.
					if (decimal.TryParse(temp, NumberStyles.Any, ThreadUtils.CurrentCulture, out decimalVal))
					{
						ret = decimalVal;
					}
				}
				catch (Exception)
				{
					ret = null;
				}
			}

			return ret;
		}

		public static decimal? ToNullableDecimalFromXml(string val)
		{
			decimal? ret = null;
			if (!string.IsNullOrEmpty(val))
			{
				{
					// XmlConvert accepts only the invariant form, so "1.5" parses but "1,5" throws
					// FormatException.
					ret = System.Xml.XmlConvert.ToDecimal(val);
				}
			}

			return ret;
		}

		public static string ToDecimalStringForXml(this decimal? value)
		{
			string result = null;
			if (value != null)
			{
				result = System.Xml.XmlConvert.ToString(value.Value);
			}

			return result;
		}

		/// <summary>
		/// Reads the object with the current culture and writes it invariantly, so "1,5" under a
		/// comma-decimal culture becomes "1.5".
		/// </summary>
		public static string ToDecimalStringForXml(this object o)
		{
			string result = null;
			decimal? value = ToNullableDecimal(o);

			if (value != null)
			{
				result = System.Xml.XmlConvert.ToString(value.Value);
			}

			return result;
		}

		/// <summary>
		/// DBNull and null both give null; other values use their own ToString.
		/// </summary>
		public static string ToString(object val)
		{
			string ret = null;

			if ((val != DBNull.Value) && (val != null))
			{
				if (val is string)
				{
					ret = val as string;
				}
				else
				{
					ret = val.ToString();
				}
			}

			return ret;
		}

		/// <summary>
		/// A DateTime is converted with the standard implicit conversion, taking the local offset
		/// unless its Kind is Utc. Null and types other than DateTime, DateTimeOffset or string
		/// give null.
		/// </summary>
		public static DateTimeOffset? ToNullableDateTimeOffSet(object o, string format = "")
		{
			DateTimeOffset? ret = null;

			if (o == DBNull.Value) return null;

			if (o is DateTime || o is DateTimeOffset)
			{
				ret = o is DateTime ? (DateTimeOffset)(DateTime)o : (DateTimeOffset)o;
			}

			string temp = o as string;
			if (!string.IsNullOrWhiteSpace(temp))
			{
				try
				{
					DateTimeOffset resultTime = new DateTimeOffset();
					if (string.IsNullOrWhiteSpace(format))
					{
						DateTimeOffset.TryParse(temp, out resultTime);
					}
					else if (!string.IsNullOrWhiteSpace(format))
					{
						// An explicit format is parsed with a fresh DateTimeFormatInfo,
						// independent of the thread culture.
						DateTimeOffset.TryParseExact(temp, format, new DateTimeFormatInfo(), DateTimeStyles.None, out resultTime);
					}

					ret = resultTime;
				}
				catch
				{
					ret = null;
				}
			}

			return ret;
		}

		public static DateTime? ToNullableDateTime(this object o)
		{
			return _ToNullableDateTime(o);
		}

		/// <summary>
		/// A null input falls through every branch and returns null; strings are parsed with the
		/// current culture.
		/// </summary>
		public static DateTime? _ToNullableDateTime(object o)
		{
			DateTime? ret = null;
			if (o != DBNull.Value)
			{
				if (o is DateTime)
				{
					ret = o as DateTime?;
				}
				else if (o is string && !string.IsNullOrEmpty(o as string))
				{
					try
					{
						DateTime temp;
						if (DateTime.TryParse(o as string, out temp))
						{
							ret = temp;
						}
					}
					catch
					{
						ret = null;
					}
				}
			}

			return ret;
		}

		public static DateTime? ToNullableDateTimeFromXml(string val)
		{
			DateTime? ret = null;
			if (!string.IsNullOrEmpty(val))
			{
				{
					DateTime temp = DateTime.MinValue;
					// Unlike the other Xml readers, this uses DateTime.TryParse with the current
					// culture rather than XmlConvert.
					if (DateTime.TryParse(val, out temp))
					{
						ret = temp;
					}
					else
					{
						ret = null;
					}
				}
			}

			return ret;
		}

		public static bool? ToNullableBoolFromXml(this string val)
		{
			bool? ret = null;
			if (!string.IsNullOrEmpty(val))
			{
				// Lower-casing lets "TRUE" pass, since XmlConvert.ToBoolean accepts only "true",
				// "false", "1" and "0"; other text throws.
				ret = System.Xml.XmlConvert.ToBoolean(val.ToLower());
			}

			return ret;
		}

		public static int? ToNullableIntFromXml(this string val)
		{
			int? ret = null;
			if (!string.IsNullOrEmpty(val))
			{
				// The text is read as a decimal and then rounded by ToNullableInt, so "2.5" gives
				// 2 and "3.5" gives 4.
				ret = TypeConvertUtils.ToNullableInt(System.Xml.XmlConvert.ToDecimal(val));
			}

			return ret;
		}

		public static long? ToNullableLongFromXml(string val)
		{
			long? ret = null;
			if (!string.IsNullOrEmpty(val))
			{
				{
					ret = System.Xml.XmlConvert.ToInt64(val);
				}
			}

			return ret;
		}

		/// <summary>
		/// Parses with the current culture, then writes the XML Schema date-time text form.
		/// </summary>
		public static string ToDateTimeStringForXml(this object o)
		{
			string result = null;
			DateTime? value = _ToNullableDateTime(o);

			if (value != null)
			{
				result = System.Xml.XmlConvert.ToString(value.Value);
			}

			return result;
		}
	}
}
