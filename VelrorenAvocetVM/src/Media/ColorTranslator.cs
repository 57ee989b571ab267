/*
 * Converts color names, hex strings and comma- or space-separated byte lists into Color values,
 * and turns a Color back into a name or hex string. A static constructor fills two lookup tables
 * from a fixed list of named colors, parsing each hex string through ToColor itself. FromName,
 * FromHtml and the ToColor extension all share one parser, which tries a case-insensitive name
 * first, then hex, then a decimal list. GetNameFromColor reads the reverse table and falls back to
 * an eight-digit hex string that ToColor can parse back.
 */
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Portable.Media;

namespace Velroren.AvocetVM.Media
{

    public static class ColorTranslator
    {
        /// <summary>
        /// Maps a lower-cased color name to its Color; keys come from CacheColor, so ToColor must
        /// lower-case its input before looking here.
        /// </summary>
        private static readonly Dictionary<string, Color> LowerColors = new Dictionary<string, Color>();
        /// <summary>
        /// Reverse map from Color to its mixed-case name, read by GetNameFromColor; lookups depend
        /// on how Color defines equality and hashing.
        /// </summary>
        private static readonly Dictionary<Color, string> NamedColors = new Dictionary<Color, string>();

        /// <summary>
        /// Fully transparent black with all four channels zero, built fresh on each get; ToColor
        /// returns it for null or empty input.
        /// </summary>
        public static Color Empty
        {
            get { return Color.FromArgb(0, 0, 0, 0); }
        }

        /// <summary>
        /// Runs once before first use; each CacheColor call adds to both tables, and Dictionary.Add
        /// throws on a repeated name or color, which would fail type initialization and make every
        /// member unusable.
        /// </summary>
        static ColorTranslator()
        {
            CacheColor("Empty", "#00000000");
            CacheColor("AliceBlue", "#FFF0F8FF");
            CacheColor("AntiqueWhite", "#FFFAEBD7");
            CacheColor("Aqua", "#FF00FFFF");
            CacheColor("Aquamarine", "#FF7FFFD4");
            CacheColor("Azure", "#FFF0FFFF");
            CacheColor("Beige", "#FFF5F5DC");
            CacheColor("Bisque", "#FFFFE4C4");
            CacheColor("Black", "#FF000000");
            CacheColor("BlanchedAlmond", "#FFFFEBCD");
            CacheColor("Blue", "#FF0000FF");
            CacheColor("BlueViolet", "#FF8A2BE2");
            CacheColor("Brown", "#FFA52A2A");
            CacheColor("BurlyWood", "#FFDEB887");
            CacheColor("CadetBlue", "#FF5F9EA0");
            CacheColor("Chartreuse", "#FF7FFF00");
            CacheColor("Chocolate", "#FFD2691E");
            CacheColor("Coral", "#FFFF7F50");
            CacheColor("CornflowerBlue", "#FF6495ED");
            CacheColor("Cornsilk", "#FFFFF8DC");
            CacheColor("Crimson", "#FFDC143C");
            CacheColor("DarkBlue", "#FF00008B");
            CacheColor("DarkCyan", "#FF008B8B");
            CacheColor("DarkGoldenrod", "#FFB8860B");
            CacheColor("DarkGray", "#FFA9A9A9");
            CacheColor("DarkGreen", "#FF006400");
            CacheColor("DarkKhaki", "#FFBDB76B");
            CacheColor("DarkMagenta", "#FF8B008B");
            CacheColor("DarkOliveGreen", "#FF556B2F");
            CacheColor("DarkOrange", "#FFFF8C00");
            CacheColor("DarkOrchid", "#FF9932CC");
            CacheColor("DarkRed", "#FF8B0000");
            CacheColor("DarkSalmon", "#FFE9967A");
            CacheColor("DarkSeaGreen", "#FF8FBC8F");
            CacheColor("DarkSlateBlue", "#FF483D8B");
            CacheColor("DarkSlateGray", "#FF2F4F4F");
            CacheColor("DarkTurquoise", "#FF00CED1");
            CacheColor("DarkViolet", "#FF9400D3");
            CacheColor("DeepPink", "#FFFF1493");
            CacheColor("DeepSkyBlue", "#FF00BFFF");
            CacheColor("DimGray", "#FF696969");
            CacheColor("DodgerBlue", "#FF1E90FF");
            CacheColor("Firebrick", "#FFB22222");
            CacheColor("FloralWhite", "#FFFFFAF0");
            CacheColor("ForestGreen", "#FF228B22");
            CacheColor("Gainsboro", "#FFDCDCDC");
            CacheColor("GhostWhite", "#FFF8F8FF");
            CacheColor("Gold", "#FFFFD700");
            CacheColor("Goldenrod", "#FFDAA520");
            CacheColor("Gray", "#FF808080");
            CacheColor("Green", "#FF008000");
            CacheColor("GreenYellow", "#FFADFF2F");
            CacheColor("Honeydew", "#FFF0FFF0");
            CacheColor("HotPink", "#FFFF69B4");
            CacheColor("IndianRed", "#FFCD5C5C");
            CacheColor("Indigo", "#FF4B0082");
            CacheColor("Ivory", "#FFFFFFF0");
            CacheColor("Khaki", "#FFF0E68C");
            CacheColor("Lavender", "#FFE6E6FA");
            CacheColor("LavenderBlush", "#FFFFF0F5");
            CacheColor("LawnGreen", "#FF7CFC00");
            CacheColor("LemonChiffon", "#FFFFFACD");
            CacheColor("LightBlue", "#FFADD8E6");
            CacheColor("LightCoral", "#FFF08080");
            CacheColor("LightCyan", "#FFE0FFFF");
            CacheColor("LightGoldenrodYellow", "#FFFAFAD2");
            CacheColor("LightGray", "#FFD3D3D3");
            CacheColor("LightGreen", "#FF90EE90");
            CacheColor("LightPink", "#FFFFB6C1");
            CacheColor("LightSalmon", "#FFFFA07A");
            CacheColor("LightSeaGreen", "#FF20B2AA");
            CacheColor("LightSkyBlue", "#FF87CEFA");
            CacheColor("LightSlateGray", "#FF778899");
            CacheColor("LightSteelBlue", "#FFB0C4DE");
            CacheColor("LightYellow", "#FFFFFFE0");
            CacheColor("Lime", "#FF00FF00");
            CacheColor("LimeGreen", "#FF32CD32");
            CacheColor("Linen", "#FFFAF0E6");
            CacheColor("Magenta", "#FFFF00FF");
            CacheColor("Maroon", "#FF800000");
            CacheColor("MediumAquamarine", "#FF66CDAA");
            CacheColor("MediumBlue", "#FF0000CD");
            CacheColor("MediumOrchid", "#FFBA55D3");
            CacheColor("MediumPurple", "#FF9370DB");
            CacheColor("MediumSeaGreen", "#FF3CB371");
            CacheColor("MediumSlateBlue", "#FF7B68EE");
            CacheColor("MediumSpringGreen", "#FF00FA9A");
            CacheColor("MediumTurquoise", "#FF48D1CC");
            CacheColor("MediumVioletRed", "#FFC71585");
            CacheColor("MidnightBlue", "#FF191970");
            CacheColor("MintCream", "#FFF5FFFA");
            CacheColor("MistyRose", "#FFFFE4E1");
            CacheColor("Moccasin", "#FFFFE4B5");
            CacheColor("NavajoWhite", "#FFFFDEAD");
            CacheColor("Navy", "#FF000080");
            CacheColor("OldLace", "#FFFDF5E6");
            CacheColor("Olive", "#FF808000");
            CacheColor("OliveDrab", "#FF6B8E23");
            CacheColor("Orange", "#FFFFA500");
            CacheColor("OrangeRed", "#FFFF4500");
            CacheColor("Orchid", "#FFDA70D6");
            CacheColor("PaleGoldenrod", "#FFEEE8AA");
            CacheColor("PaleGreen", "#FF98FB98");
            CacheColor("PaleTurquoise", "#FFAFEEEE");
            CacheColor("PaleVioletRed", "#FFDB7093");
            CacheColor("PapayaWhip", "#FFFFEFD5");
            CacheColor("PeachPuff", "#FFFFDAB9");
            CacheColor("Peru", "#FFCD853F");
            CacheColor("Pink", "#FFFFC0CB");
            CacheColor("Plum", "#FFDDA0DD");
            CacheColor("PowderBlue", "#FFB0E0E6");
            CacheColor("Purple", "#FF800080");
            CacheColor("Red", "#FFFF0000");
            CacheColor("RosyBrown", "#FFBC8F8F");
            CacheColor("RoyalBlue", "#FF4169E1");
            CacheColor("SaddleBrown", "#FF8B4513");
            CacheColor("Salmon", "#FFFA8072");
            CacheColor("SandyBrown", "#FFF4A460");
            CacheColor("SeaGreen", "#FF2E8B57");
            CacheColor("SeaShell", "#FFFFF5EE");
            CacheColor("Sienna", "#FFA0522D");
            CacheColor("Silver", "#FFC0C0C0");
            CacheColor("SkyBlue", "#FF87CEEB");
            CacheColor("SlateBlue", "#FF6A5ACD");
            CacheColor("SlateGray", "#FF708090");
            CacheColor("Snow", "#FFFFFAFA");
            CacheColor("SpringGreen", "#FF00FF7F");
            CacheColor("SteelBlue", "#FF4682B4");
            CacheColor("Tan", "#FFD2B48C");
            CacheColor("Teal", "#FF008080");
            CacheColor("Thistle", "#FFD8BFD8");
            CacheColor("Tomato", "#FFFF6347");
            CacheColor("Transparent", "#00FFFFFF");
            CacheColor("Turquoise", "#FF40E0D0");
            CacheColor("Violet", "#FFEE82EE");
            CacheColor("Wheat", "#FFF5DEB3");
            CacheColor("White", "#FFFFFFFF");
            CacheColor("WhiteSmoke", "#FFF5F5F5");
            CacheColor("Yellow", "#FFFFFF00");
            CacheColor("YellowGreen", "#FF9ACD32");
        }

        /// <summary>
        /// Parses the hex through ToColor, which finds no name key starting with # and so falls
        /// through to the eight-digit hex branch.
        /// </summary>
        private static void CacheColor(string name, string hex)
        {
            var color = ToColor(hex);
            // Lower-casing the key makes later name lookups case-insensitive, since ToColor
            // lower-cases its input the same way.
            LowerColors.Add(name.ToLower(), color);
            NamedColors.Add(color, name);
        }

        /// <summary>
        /// Uses the same parser as FromHtml and ToColor, so a hex or numeric string passed as a
        /// name is accepted too.
        /// </summary>
        public static Color FromName(string name)
        {
            return ToColor(name);
        }

        public static string GetNameFromColor(Color color)
        {
            if (NamedColors.ContainsKey(color))
            {
                return NamedColors[color];
            }
            else
            {
                // The fallback is lower-case hex in A, R, G, B order, two digits each; for A=255,
                // R=16, G=32, B=48 it yields #ff102030, which ToColor parses back to the same
                // channels.
                return string.Format("#{0:x2}{1:x2}{2:x2}{3:x2}", color.A, color.R, color.G, color.B);
            }
        }

        public static Color FromHtml(string color)
        {
            return ToColor(color);
        }

        /// <summary>
        /// Extension on string; tries, in order, a cached name, six or eight hex digits, then three
        /// or four decimal numbers split on commas or spaces, and returns Colors.Red if none
        /// applies.
        /// </summary>
        public static Color ToColor(this string value)
        {
            if (string.IsNullOrEmpty(value)) return Empty;

            // ToLower uses the current culture, and the lower-cased copy serves only the name
            // lookup.
            var lower = value.ToLower();
            if (LowerColors.ContainsKey(lower))
            {
                return LowerColors[lower];
            }
            // Only one leading # is removed; the rest of parsing keeps the original case, which
            // byte.Parse accepts for hex digits.
            if (value[0] == '#') value = value.Remove(0, 1);
            int count = value.Length;
            // A six-digit string such as 100200 is read as hex, never as decimal, while a
            // six-character non-hex string such as 10,0,0 skips this block and goes on to the
            // decimal split.
            if (count == 6 || count == 8)
            {
                if (IsHexColor(value))
                {
                    // Eight digits are read as AARRGGBB; for example 80FF0000 gives A=128, R=255,
                    // G=0, B=0.
                    if (count == 8)
                    {
                        return Color.FromArgb(
                            byte.Parse(value.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
                            byte.Parse(value.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                            byte.Parse(value.Substring(4, 2), System.Globalization.NumberStyles.HexNumber),
                            byte.Parse(value.Substring(6, 2), System.Globalization.NumberStyles.HexNumber));

                    }
                    else if (count == 6)
                    {
                        // Six digits are RRGGBB with alpha forced to 255, fully opaque.
                        return Color.FromArgb(255,
                            byte.Parse(value.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
                            byte.Parse(value.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                            byte.Parse(value.Substring(4, 2), System.Globalization.NumberStyles.HexNumber));
                    }
                }
            }

            // RemoveEmptyEntries lets mixed separators such as "255, 0, 0" yield exactly three
            // parts.
            string[] values = value.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // Four numbers are taken as A, R, G, B in decimal; byte.Parse throws FormatException
            // for a non-number and OverflowException for a value outside 0 to 255, such as 300.
            if (values.Length == 4)
            {
                return Color.FromArgb(byte.Parse(values[0]), byte.Parse(values[1]), byte.Parse(values[2]),byte.Parse(values[3]));
            }
            else if (values.Length == 3)
            {
                // Three numbers give an opaque color; for example 10,20,30 becomes A=255, R=10,
                // G=20, B=30.
                return Color.FromArgb(255, byte.Parse(values[0]), byte.Parse(values[1]), byte.Parse(values[2]));
            }
            else
            {
                // Any other part count, including a lone # that leaves nothing to split, returns
                // Colors.Red instead of throwing.
                return Colors.Red;
            }
        }

        /// <summary>
        /// True only when every character passes StringExtensions.IsHexDigit; ToColor calls it only
        /// for strings of six or eight characters.
        /// </summary>
        private static bool IsHexColor(string value)
        {
            if (value == null) return false;
            foreach (var item in value.ToCharArray())
            {
                if (!Velroren.AvocetVM.Portable.StringExtensions.IsHexDigit(item)) return false;
            }
            return true;
        }
    }
}
