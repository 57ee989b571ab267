/*
 * String helpers: a copying Clone, a hex digit test, and culture-specific case conversion that
 * rejects null arguments.
 */
using System;
using System.Globalization;

namespace Velroren.AvocetVM.Portable
{
	public static class StringExtensions
	{
		/// <summary>
		/// Builds a new string from the characters, giving a separate instance with equal content.
		/// </summary>
		public static string Clone(this string str)
		{
			return new string(str.ToCharArray());
		}

		/// <summary>
		/// Accepts 0-9, A-F and a-f; for example 'b' passes both later checks, 'G' fails the &lt;
		/// 'a' check and 'g' fails the last.
		/// </summary>
		public static bool IsHexDigit(char character)
		{
			if (character >= '0' && character <= '9' || character >= 'A' && character <= 'F')
				return true;

			if (character < 'a')
				return false;

			return character <= 'f';
		}

		public static string ToUpper(this string value, CultureInfo culture)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}
			return culture.TextInfo.ToUpper(value);
		}

		public static string ToLower(this string value, CultureInfo culture)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}
			return culture.TextInfo.ToLower(value);
		}
	}
}
