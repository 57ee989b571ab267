/*
 * Hands out colour values through static read-only properties and calls Color.FromArgb for a
 * colour only when a caller first asks for it. Each property owns one private nullable field
 * declared at the top, and the pair is tied together only by name. No property reads another
 * property's field, so colours share no state and can be read in any order. The class has no
 * setters and no static constructor. Its only change of state is a field going from empty to
 * filled on first read, and after that the field is never written again.
 */
using Velroren.AvocetVM.Portable.Media;

namespace Velroren.AvocetVM.UI
{
    /// <summary>
    /// Static palette of named colours, each built on first read and reused afterwards. Every
    /// getter follows the same pattern: a nullable backing field stays null until the first read,
    /// that read creates the colour with Color.FromArgb and stores it, and every later read returns
    /// the stored value. Nothing here takes a lock, so two threads reading the same colour for the
    /// first time may both run the creation step; each passes the same constants, so both store the
    /// same components. Every colour built here except Transparent passes 0xFF as its first argument. The remaining
    /// three arguments are the red, green and blue bytes, each between 0x00 and 0xFF (0 to 255).
    /// </summary>
    public static class NamedColors
    {
        /// <summary>
        /// Static fields without initializers start empty when the type is first used, which is
        /// what lets each getter tell an unbuilt colour from a built one. Each field is written
        /// only by the getter of the same name. Adding a colour therefore needs both a new field
        /// here and a new getter that follows the same check, build, store and return steps.
        /// </summary>
        private static Color? _aliceBlue;
        private static Color? _antiqueWhite;
        private static Color? _aqua;
        private static Color? _aquamarine;
        private static Color? _azure;
        private static Color? _beige;
        private static Color? _bisque;
        private static Color? _black;
        private static Color? _blanchedAlmond;
        private static Color? _blue;
        /// <summary>
        /// Sits between _blue and _blueViolet rather than in alphabetical order. The order has no
        /// effect, because no code walks these fields in sequence.
        /// </summary>
        private static Color? _shYellow;
        private static Color? _blueViolet;
        private static Color? _brown;
        private static Color? _burlyWood;
        private static Color? _cadetBlue;
        private static Color? _chartreuse;
        private static Color? _chocolate;
        private static Color? _coral;
        private static Color? _cornflowerBlue;
        private static Color? _cornsilk;
        private static Color? _crimson;
        private static Color? _cyan;
        private static Color? _darkBlue;
        private static Color? _darkCyan;
        private static Color? _darkGoldenrod;
        private static Color? _darkGray;
        private static Color? _darkGreen;
        private static Color? _darkKhaki;
        private static Color? _darkMagenta;
        private static Color? _darkOliveGreen;
        private static Color? _darkOrange;
        private static Color? _darkOrchid;
        private static Color? _darkRed;
        private static Color? _darkSalmon;
        private static Color? _darkSeaGreen;
        private static Color? _darkSlateBlue;
        private static Color? _darkSlateGray;
        private static Color? _darkTurquoise;
        private static Color? _darkViolet;
        private static Color? _deepPink;
        private static Color? _deepSkyBlue;
        private static Color? _dimGray;
        private static Color? _dodgerBlue;
        private static Color? _firebrick;
        private static Color? _floralWhite;
        private static Color? _forestGreen;
        private static Color? _fuchsia;
        private static Color? _gainsboro;
        private static Color? _ghostWhite;
        private static Color? _gold;
        private static Color? _goldenrod;
        private static Color? _gray;
        private static Color? _green;
        private static Color? _greenYellow;
        private static Color? _honeydew;
        private static Color? _hotPink;
        private static Color? _indianRed;
        private static Color? _indigo;
        private static Color? _ivory;
        private static Color? _khaki;
        private static Color? _lavender;
        private static Color? _lavenderBlush;
        private static Color? _lawnGreen;
        private static Color? _lemonChiffon;
        private static Color? _lightBlue;
        private static Color? _lightCoral;
        private static Color? _lightCyan;
        private static Color? _lightGoldenrodYellow;
        private static Color? _lightGray;
        private static Color? _lightGreen;
        private static Color? _lightPink;
        private static Color? _lightSalmon;
        private static Color? _lightSeaGreen;
        private static Color? _lightSkyBlue;
        private static Color? _lightSlateGray;
        private static Color? _lightSteelBlue;
        private static Color? _lightYellow;
        private static Color? _lime;
        private static Color? _limeGreen;
        private static Color? _linen;
        private static Color? _magenta;
        private static Color? _maroon;
        private static Color? _mediumAquamarine;
        private static Color? _mediumBlue;
        private static Color? _mediumOrchid;
        private static Color? _mediumPurple;
        private static Color? _mediumSeaGreen;
        private static Color? _mediumSlateBlue;
        private static Color? _mediumSpringGreen;
        private static Color? _mediumTurquoise;
        private static Color? _mediumVioletRed;
        private static Color? _midnightBlue;
        private static Color? _mintCream;
        private static Color? _mistyRose;
        private static Color? _moccasin;
        private static Color? _navajoWhite;
        private static Color? _navy;
        private static Color? _oldLace;
        private static Color? _olive;
        private static Color? _oliveDrab;
        private static Color? _orange;
        private static Color? _orangeRed;
        private static Color? _orchid;
        private static Color? _paleGoldenrod;
        private static Color? _paleGreen;
        private static Color? _paleTurquoise;
        private static Color? _paleVioletRed;
        private static Color? _papayaWhip;
        private static Color? _peachPuff;
        private static Color? _peru;
        private static Color? _pink;
        private static Color? _plum;
        private static Color? _powderBlue;
        private static Color? _purple;
        private static Color? _red;
        private static Color? _rosyBrown;
        private static Color? _royalBlue;
        private static Color? _saddleBrown;
        private static Color? _salmon;
        private static Color? _sandyBrown;
        private static Color? _seaGreen;
        private static Color? _seaShell;
        private static Color? _sienna;
        private static Color? _silver;
        private static Color? _skyBlue;
        private static Color? _slateBlue;
        private static Color? _slateGray;
        private static Color? _snow;
        private static Color? _springGreen;
        private static Color? _steelBlue;
        private static Color? _tan;
        private static Color? _teal;
        private static Color? _thistle;
        private static Color? _tomato;
        /// <summary>
        /// Backs the one colour whose alpha argument is not 0xFF.
        /// </summary>
        private static Color? _transparent;
        private static Color? _turquoise;
        private static Color? _violet;
        private static Color? _wheat;
        private static Color? _white;
        private static Color? _whiteSmoke;
        private static Color? _yellow;
        private static Color? _yellowGreen;

        /// <summary>
        /// Read path traced for this property: the first read finds _aliceBlue empty and calls
        /// FromArgb with alpha 255, red 240, green 248 and blue 255, then stores the result. Every
        /// later read skips the branch and returns the stored value, so FromArgb runs at most once
        /// per colour on a single thread.
        /// </summary>
        public static Color AliceBlue
        {
            get
            {
                // HasValue becomes true once the assignment below completes and never goes back,
                // because nothing in this class sets a field back to null.
                if (!_aliceBlue.HasValue)
                {
                    _aliceBlue = Color.FromArgb(0xFF, 0xF0, 0xF8, 0xFF);
                }
                // If FromArgb throws, the field stays empty, the exception goes to the caller and
                // the next read tries again. Otherwise the branch has filled the field, so Value
                // does not throw here.
                return _aliceBlue.Value;
            }
        }

        /// <summary>
        /// Red 250, green 235, blue 215: red is highest and blue lowest, with all three near the
        /// top of the 0 to 255 range.
        /// </summary>
        public static Color AntiqueWhite
        {
            get
            {
                if (!_antiqueWhite.HasValue)
                {
                    _antiqueWhite = Color.FromArgb(0xFF, 0xFA, 0xEB, 0xD7);
                }
                return _antiqueWhite.Value;
            }
        }

        /// <summary>
        /// Red 0, green 255, blue 255. Cyan passes the same four arguments but caches them in its
        /// own field, so building one does not build the other.
        /// </summary>
        public static Color Aqua
        {
            get
            {
                if (!_aqua.HasValue)
                {
                    _aqua = Color.FromArgb(0xFF, 0x00, 0xFF, 0xFF);
                }
                return _aqua.Value;
            }
        }

        /// <summary>
        /// Red 127, green 255, blue 212. Its red and green match Chartreuse, and only blue tells
        /// them apart.
        /// </summary>
        public static Color Aquamarine
        {
            get
            {
                if (!_aquamarine.HasValue)
                {
                    _aquamarine = Color.FromArgb(0xFF, 0x7F, 0xFF, 0xD4);
                }
                return _aquamarine.Value;
            }
        }

        /// <summary>
        /// Red 240, green 255, blue 255. It differs from AliceBlue only in green, 255 against 248.
        /// </summary>
        public static Color Azure
        {
            get
            {
                if (!_azure.HasValue)
                {
                    _azure = Color.FromArgb(0xFF, 0xF0, 0xFF, 0xFF);
                }
                return _azure.Value;
            }
        }

        /// <summary>
        /// Red 245, green 245, blue 220: red and green are equal and blue is 25 lower.
        /// </summary>
        public static Color Beige
        {
            get
            {
                if (!_beige.HasValue)
                {
                    _beige = Color.FromArgb(0xFF, 0xF5, 0xF5, 0xDC);
                }
                return _beige.Value;
            }
        }

        /// <summary>
        /// Red 255, green 228, blue 196. It shares red and green with MistyRose and Moccasin, which
        /// differ from it only in blue.
        /// </summary>
        public static Color Bisque
        {
            get
            {
                if (!_bisque.HasValue)
                {
                    _bisque = Color.FromArgb(0xFF, 0xFF, 0xE4, 0xC4);
                }
                return _bisque.Value;
            }
        }

        /// <summary>
        /// All three colour channels are 0 and alpha is 255, so it is fully opaque. Transparent
        /// differs in alpha, which is 0 there.
        /// </summary>
        public static Color Black
        {
            get
            {
                if (!_black.HasValue)
                {
                    _black = Color.FromArgb(0xFF, 0x00, 0x00, 0x00);
                }
                return _black.Value;
            }
        }

        /// <summary>
        /// Red 255, green 235, blue 205. Its green of 235 is the same as AntiqueWhite's.
        /// </summary>
        public static Color BlanchedAlmond
        {
            get
            {
                if (!_blanchedAlmond.HasValue)
                {
                    _blanchedAlmond = Color.FromArgb(0xFF, 0xFF, 0xEB, 0xCD);
                }
                return _blanchedAlmond.Value;
            }
        }

        /// <summary>
        /// Only blue is lit, at 255. Navy (128), DarkBlue (139) and MediumBlue (205) follow the
        /// same pattern with lower blue.
        /// </summary>
        public static Color Blue
        {
            get
            {
                if (!_blue.HasValue)
                {
                    _blue = Color.FromArgb(0xFF, 0x00, 0x00, 0xFF);
                }
                return _blue.Value;
            }
        }

        /// <summary>
        /// Red 255, green 255, blue 156. On the blue channel alone it falls between Yellow (blue 0)
        /// and LightYellow (blue 224), and the other two channels match both.
        /// </summary>
        public static Color ShYellow
        {
            get
            {
                if (!_shYellow.HasValue)
                {
                    _shYellow = Color.FromArgb(0xFF, 0xFF, 0xFF, 0x9C);
                }

                return _shYellow.Value;
            }
        }

        /// <summary>
        /// Red 138, green 43, blue 226: blue is well above red, and green is lowest.
        /// </summary>
        public static Color BlueViolet
        {
            get
            {
                if (!_blueViolet.HasValue)
                {
                    _blueViolet = Color.FromArgb(0xFF, 0x8A, 0x2B, 0xE2);
                }
                return _blueViolet.Value;
            }
        }

        /// <summary>
        /// Red 165, green 42, blue 42. Green and blue are equal, so it leans toward red alone.
        /// </summary>
        public static Color Brown
        {
            get
            {
                if (!_brown.HasValue)
                {
                    _brown = Color.FromArgb(0xFF, 0xA5, 0x2A, 0x2A);
                }
                return _brown.Value;
            }
        }

        /// <summary>
        /// Red 222, green 184, blue 135, each channel lower than the one before.
        /// </summary>
        public static Color BurlyWood
        {
            get
            {
                if (!_burlyWood.HasValue)
                {
                    _burlyWood = Color.FromArgb(0xFF, 0xDE, 0xB8, 0x87);
                }
                return _burlyWood.Value;
            }
        }

        /// <summary>
        /// Red 95, green 158, blue 160. Green and blue differ by only 2.
        /// </summary>
        public static Color CadetBlue
        {
            get
            {
                if (!_cadetBlue.HasValue)
                {
                    _cadetBlue = Color.FromArgb(0xFF, 0x5F, 0x9E, 0xA0);
                }
                return _cadetBlue.Value;
            }
        }

        /// <summary>
        /// Red 127, green 255, blue 0. It has the same red and green as Aquamarine, with blue 0
        /// instead of 212.
        /// </summary>
        public static Color Chartreuse
        {
            get
            {
                if (!_chartreuse.HasValue)
                {
                    _chartreuse = Color.FromArgb(0xFF, 0x7F, 0xFF, 0x00);
                }
                return _chartreuse.Value;
            }
        }

        /// <summary>
        /// Red 210, green 105, blue 30. Red matches Tan's 0xD2, and green matches the 0x69 used by
        /// DimGray.
        /// </summary>
        public static Color Chocolate
        {
            get
            {
                if (!_chocolate.HasValue)
                {
                    _chocolate = Color.FromArgb(0xFF, 0xD2, 0x69, 0x1E);
                }
                return _chocolate.Value;
            }
        }

        /// <summary>
        /// Red 255, green 127, blue 80. Its green of 127 also appears in Aquamarine and Chartreuse.
        /// </summary>
        public static Color Coral
        {
            get
            {
                if (!_coral.HasValue)
                {
                    _coral = Color.FromArgb(0xFF, 0xFF, 0x7F, 0x50);
                }
                return _coral.Value;
            }
        }

        /// <summary>
        /// Red 100, green 149, blue 237: blue leads, with red lowest.
        /// </summary>
        public static Color CornflowerBlue
        {
            get
            {
                if (!_cornflowerBlue.HasValue)
                {
                    _cornflowerBlue = Color.FromArgb(0xFF, 0x64, 0x95, 0xED);
                }
                return _cornflowerBlue.Value;
            }
        }

        /// <summary>
        /// Red 255, green 248, blue 220. Its green of 248 is shared with AliceBlue and GhostWhite.
        /// </summary>
        public static Color Cornsilk
        {
            get
            {
                if (!_cornsilk.HasValue)
                {
                    _cornsilk = Color.FromArgb(0xFF, 0xFF, 0xF8, 0xDC);
                }
                return _cornsilk.Value;
            }
        }

        /// <summary>
        /// Red 220, green 20, blue 60. Its green of 20 is the same as DeepPink's.
        /// </summary>
        public static Color Crimson
        {
            get
            {
                if (!_crimson.HasValue)
                {
                    _crimson = Color.FromArgb(0xFF, 0xDC, 0x14, 0x3C);
                }
                return _crimson.Value;
            }
        }

        /// <summary>
        /// Red 0, green 255, blue 255, the same arguments as Aqua. Reading Cyan fills only _cyan
        /// and leaves _aqua empty until Aqua is read.
        /// </summary>
        public static Color Cyan
        {
            get
            {
                if (!_cyan.HasValue)
                {
                    _cyan = Color.FromArgb(0xFF, 0x00, 0xFF, 0xFF);
                }
                return _cyan.Value;
            }
        }

        /// <summary>
        /// Blue 139 with red and green 0. The value 139 (0x8B) recurs as the single dark level in
        /// DarkCyan, DarkMagenta and DarkRed.
        /// </summary>
        public static Color DarkBlue
        {
            get
            {
                if (!_darkBlue.HasValue)
                {
                    _darkBlue = Color.FromArgb(0xFF, 0x00, 0x00, 0x8B);
                }
                return _darkBlue.Value;
            }
        }

        /// <summary>
        /// Red 0, green 139, blue 139: Cyan's pattern with 139 in place of 255.
        /// </summary>
        public static Color DarkCyan
        {
            get
            {
                if (!_darkCyan.HasValue)
                {
                    _darkCyan = Color.FromArgb(0xFF, 0x00, 0x8B, 0x8B);
                }
                return _darkCyan.Value;
            }
        }

        /// <summary>
        /// Red 184, green 134, blue 11. Blue is close to 0.
        /// </summary>
        public static Color DarkGoldenrod
        {
            get
            {
                if (!_darkGoldenrod.HasValue)
                {
                    _darkGoldenrod = Color.FromArgb(0xFF, 0xB8, 0x86, 0x0B);
                }
                return _darkGoldenrod.Value;
            }
        }

        /// <summary>
        /// All three channels are 169, above Gray's 128, so by these numbers it is the lighter of
        /// the two. Equal channels give a neutral grey at any level.
        /// </summary>
        public static Color DarkGray
        {
            get
            {
                if (!_darkGray.HasValue)
                {
                    _darkGray = Color.FromArgb(0xFF, 0xA9, 0xA9, 0xA9);
                }
                return _darkGray.Value;
            }
        }

        /// <summary>
        /// Red 0, green 100, blue 0. Its green sits below Green's 128 and Lime's 255.
        /// </summary>
        public static Color DarkGreen
        {
            get
            {
                if (!_darkGreen.HasValue)
                {
                    _darkGreen = Color.FromArgb(0xFF, 0x00, 0x64, 0x00);
                }
                return _darkGreen.Value;
            }
        }

        /// <summary>
        /// Red 189, green 183, blue 107. Red and green are close, and blue is much lower.
        /// </summary>
        public static Color DarkKhaki
        {
            get
            {
                if (!_darkKhaki.HasValue)
                {
                    _darkKhaki = Color.FromArgb(0xFF, 0xBD, 0xB7, 0x6B);
                }
                return _darkKhaki.Value;
            }
        }

        /// <summary>
        /// Red 139, green 0, blue 139: Magenta's pattern at the 139 level.
        /// </summary>
        public static Color DarkMagenta
        {
            get
            {
                if (!_darkMagenta.HasValue)
                {
                    _darkMagenta = Color.FromArgb(0xFF, 0x8B, 0x00, 0x8B);
                }
                return _darkMagenta.Value;
            }
        }

        /// <summary>
        /// Red 85, green 107, blue 47. Green leads, but all three channels stay low.
        /// </summary>
        public static Color DarkOliveGreen
        {
            get
            {
                if (!_darkOliveGreen.HasValue)
                {
                    _darkOliveGreen = Color.FromArgb(0xFF, 0x55, 0x6B, 0x2F);
                }
                return _darkOliveGreen.Value;
            }
        }

        /// <summary>
        /// Red 255, green 140, blue 0. On the green channel it falls between OrangeRed (69) and
        /// Orange (165), which share its red and blue.
        /// </summary>
        public static Color DarkOrange
        {
            get
            {
                if (!_darkOrange.HasValue)
                {
                    _darkOrange = Color.FromArgb(0xFF, 0xFF, 0x8C, 0x00);
                }
                return _darkOrange.Value;
            }
        }

        /// <summary>
        /// Red 153, green 50, blue 204: blue leads, with green lowest.
        /// </summary>
        public static Color DarkOrchid
        {
            get
            {
                if (!_darkOrchid.HasValue)
                {
                    _darkOrchid = Color.FromArgb(0xFF, 0x99, 0x32, 0xCC);
                }
                return _darkOrchid.Value;
            }
        }

        /// <summary>
        /// Red 139, green 0, blue 0. On the red channel it falls between Maroon (128) and Red
        /// (255).
        /// </summary>
        public static Color DarkRed
        {
            get
            {
                if (!_darkRed.HasValue)
                {
                    _darkRed = Color.FromArgb(0xFF, 0x8B, 0x00, 0x00);
                }
                return _darkRed.Value;
            }
        }

        /// <summary>
        /// Red 233, green 150, blue 122. Its blue of 122 matches LightSalmon's.
        /// </summary>
        public static Color DarkSalmon
        {
            get
            {
                if (!_darkSalmon.HasValue)
                {
                    _darkSalmon = Color.FromArgb(0xFF, 0xE9, 0x96, 0x7A);
                }
                return _darkSalmon.Value;
            }
        }

        /// <summary>
        /// Red 143, green 188, blue 143. Red and blue are equal, and green is 45 higher.
        /// </summary>
        public static Color DarkSeaGreen
        {
            get
            {
                if (!_darkSeaGreen.HasValue)
                {
                    _darkSeaGreen = Color.FromArgb(0xFF, 0x8F, 0xBC, 0x8F);
                }
                return _darkSeaGreen.Value;
            }
        }

        /// <summary>
        /// Red 72, green 61, blue 139. Blue is the 139 level seen in the other dark colours.
        /// </summary>
        public static Color DarkSlateBlue
        {
            get
            {
                if (!_darkSlateBlue.HasValue)
                {
                    _darkSlateBlue = Color.FromArgb(0xFF, 0x48, 0x3D, 0x8B);
                }
                return _darkSlateBlue.Value;
            }
        }

        /// <summary>
        /// Red 47, green 79, blue 79. Green and blue are equal, and red is 32 lower.
        /// </summary>
        public static Color DarkSlateGray
        {
            get
            {
                if (!_darkSlateGray.HasValue)
                {
                    _darkSlateGray = Color.FromArgb(0xFF, 0x2F, 0x4F, 0x4F);
                }
                return _darkSlateGray.Value;
            }
        }

        /// <summary>
        /// Red 0, green 206, blue 209. Green and blue are nearly equal, and red is off.
        /// </summary>
        public static Color DarkTurquoise
        {
            get
            {
                if (!_darkTurquoise.HasValue)
                {
                    _darkTurquoise = Color.FromArgb(0xFF, 0x00, 0xCE, 0xD1);
                }
                return _darkTurquoise.Value;
            }
        }

        /// <summary>
        /// Red 148, green 0, blue 211. Green is off, and blue leads.
        /// </summary>
        public static Color DarkViolet
        {
            get
            {
                if (!_darkViolet.HasValue)
                {
                    _darkViolet = Color.FromArgb(0xFF, 0x94, 0x00, 0xD3);
                }
                return _darkViolet.Value;
            }
        }

        /// <summary>
        /// Red 255, green 20, blue 147. Red is full, and green is near 0.
        /// </summary>
        public static Color DeepPink
        {
            get
            {
                if (!_deepPink.HasValue)
                {
                    _deepPink = Color.FromArgb(0xFF, 0xFF, 0x14, 0x93);
                }
                return _deepPink.Value;
            }
        }

        /// <summary>
        /// Red 0, green 191, blue 255. Blue is full, and red is off.
        /// </summary>
        public static Color DeepSkyBlue
        {
            get
            {
                if (!_deepSkyBlue.HasValue)
                {
                    _deepSkyBlue = Color.FromArgb(0xFF, 0x00, 0xBF, 0xFF);
                }
                return _deepSkyBlue.Value;
            }
        }

        /// <summary>
        /// All three channels are 105, the darkest of the equal-channel greys here apart from
        /// Black.
        /// </summary>
        public static Color DimGray
        {
            get
            {
                if (!_dimGray.HasValue)
                {
                    _dimGray = Color.FromArgb(0xFF, 0x69, 0x69, 0x69);
                }
                return _dimGray.Value;
            }
        }

        /// <summary>
        /// Red 30, green 144, blue 255. Blue is full, and red is low.
        /// </summary>
        public static Color DodgerBlue
        {
            get
            {
                if (!_dodgerBlue.HasValue)
                {
                    _dodgerBlue = Color.FromArgb(0xFF, 0x1E, 0x90, 0xFF);
                }
                return _dodgerBlue.Value;
            }
        }

        /// <summary>
        /// Red 178, green 34, blue 34. Green and blue are both 34, the value ForestGreen uses for
        /// red and blue.
        /// </summary>
        public static Color Firebrick
        {
            get
            {
                if (!_firebrick.HasValue)
                {
                    _firebrick = Color.FromArgb(0xFF, 0xB2, 0x22, 0x22);
                }
                return _firebrick.Value;
            }
        }

        /// <summary>
        /// Red 255, green 250, blue 240, with each channel a little lower than the one before.
        /// </summary>
        public static Color FloralWhite
        {
            get
            {
                if (!_floralWhite.HasValue)
                {
                    _floralWhite = Color.FromArgb(0xFF, 0xFF, 0xFA, 0xF0);
                }
                return _floralWhite.Value;
            }
        }

        /// <summary>
        /// Red 34, green 139, blue 34. Green is at the 139 level, and red and blue are equal.
        /// </summary>
        public static Color ForestGreen
        {
            get
            {
                if (!_forestGreen.HasValue)
                {
                    _forestGreen = Color.FromArgb(0xFF, 0x22, 0x8B, 0x22);
                }
                return _forestGreen.Value;
            }
        }

        /// <summary>
        /// Red 255, green 0, blue 255, the same arguments Magenta passes. Each keeps its own field.
        /// </summary>
        public static Color Fuchsia
        {
            get
            {
                if (!_fuchsia.HasValue)
                {
                    _fuchsia = Color.FromArgb(0xFF, 0xFF, 0x00, 0xFF);
                }
                return _fuchsia.Value;
            }
        }

        /// <summary>
        /// All three channels are 220, between LightGray (211) and WhiteSmoke (245).
        /// </summary>
        public static Color Gainsboro
        {
            get
            {
                if (!_gainsboro.HasValue)
                {
                    _gainsboro = Color.FromArgb(0xFF, 0xDC, 0xDC, 0xDC);
                }
                return _gainsboro.Value;
            }
        }

        /// <summary>
        /// Red 248, green 248, blue 255. Red and green are equal, and blue is full.
        /// </summary>
        public static Color GhostWhite
        {
            get
            {
                if (!_ghostWhite.HasValue)
                {
                    _ghostWhite = Color.FromArgb(0xFF, 0xF8, 0xF8, 0xFF);
                }
                return _ghostWhite.Value;
            }
        }

        /// <summary>
        /// Red 255, green 215, blue 0. Blue is off, as in Orange and Yellow.
        /// </summary>
        public static Color Gold
        {
            get
            {
                if (!_gold.HasValue)
                {
                    _gold = Color.FromArgb(0xFF, 0xFF, 0xD7, 0x00);
                }
                return _gold.Value;
            }
        }

        /// <summary>
        /// Red 218, green 165, blue 32. Its green of 165 matches Orange's.
        /// </summary>
        public static Color Goldenrod
        {
            get
            {
                if (!_goldenrod.HasValue)
                {
                    _goldenrod = Color.FromArgb(0xFF, 0xDA, 0xA5, 0x20);
                }
                return _goldenrod.Value;
            }
        }

        /// <summary>
        /// All three channels are 128. The same 128 (0x80) is the single lit channel in Maroon,
        /// Green and Navy.
        /// </summary>
        public static Color Gray
        {
            get
            {
                if (!_gray.HasValue)
                {
                    _gray = Color.FromArgb(0xFF, 0x80, 0x80, 0x80);
                }
                return _gray.Value;
            }
        }

        /// <summary>
        /// Red 0, green 128, blue 0. The property whose green channel is at full 255 is Lime, not
        /// this one.
        /// </summary>
        public static Color Green
        {
            get
            {
                if (!_green.HasValue)
                {
                    _green = Color.FromArgb(0xFF, 0x00, 0x80, 0x00);
                }
                return _green.Value;
            }
        }

        /// <summary>
        /// Red 173, green 255, blue 47. Green is full.
        /// </summary>
        public static Color GreenYellow
        {
            get
            {
                if (!_greenYellow.HasValue)
                {
                    _greenYellow = Color.FromArgb(0xFF, 0xAD, 0xFF, 0x2F);
                }
                return _greenYellow.Value;
            }
        }

        /// <summary>
        /// Red 240, green 255, blue 240. Red and blue are equal, and green is full.
        /// </summary>
        public static Color Honeydew
        {
            get
            {
                if (!_honeydew.HasValue)
                {
                    _honeydew = Color.FromArgb(0xFF, 0xF0, 0xFF, 0xF0);
                }
                return _honeydew.Value;
            }
        }

        /// <summary>
        /// Red 255, green 105, blue 180. Red is full, and green is lowest.
        /// </summary>
        public static Color HotPink
        {
            get
            {
                if (!_hotPink.HasValue)
                {
                    _hotPink = Color.FromArgb(0xFF, 0xFF, 0x69, 0xB4);
                }
                return _hotPink.Value;
            }
        }

        /// <summary>
        /// Red 205, green 92, blue 92. Green and blue are equal.
        /// </summary>
        public static Color IndianRed
        {
            get
            {
                if (!_indianRed.HasValue)
                {
                    _indianRed = Color.FromArgb(0xFF, 0xCD, 0x5C, 0x5C);
                }
                return _indianRed.Value;
            }
        }

        /// <summary>
        /// Red 75, green 0, blue 130. Green is off.
        /// </summary>
        public static Color Indigo
        {
            get
            {
                if (!_indigo.HasValue)
                {
                    _indigo = Color.FromArgb(0xFF, 0x4B, 0x00, 0x82);
                }
                return _indigo.Value;
            }
        }

        /// <summary>
        /// Red 255, green 255, blue 240. Only blue is below full.
        /// </summary>
        public static Color Ivory
        {
            get
            {
                if (!_ivory.HasValue)
                {
                    _ivory = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xF0);
                }
                return _ivory.Value;
            }
        }

        /// <summary>
        /// Red 240, green 230, blue 140. Blue is well below the other two.
        /// </summary>
        public static Color Khaki
        {
            get
            {
                if (!_khaki.HasValue)
                {
                    _khaki = Color.FromArgb(0xFF, 0xF0, 0xE6, 0x8C);
                }
                return _khaki.Value;
            }
        }

        /// <summary>
        /// Red 230, green 230, blue 250. Red and green are equal, and blue is 20 higher.
        /// </summary>
        public static Color Lavender
        {
            get
            {
                if (!_lavender.HasValue)
                {
                    _lavender = Color.FromArgb(0xFF, 0xE6, 0xE6, 0xFA);
                }
                return _lavender.Value;
            }
        }

        /// <summary>
        /// Red 255, green 240, blue 245. Green is the lowest channel.
        /// </summary>
        public static Color LavenderBlush
        {
            get
            {
                if (!_lavenderBlush.HasValue)
                {
                    _lavenderBlush = Color.FromArgb(0xFF, 0xFF, 0xF0, 0xF5);
                }
                return _lavenderBlush.Value;
            }
        }

        /// <summary>
        /// Red 124, green 252, blue 0. It is close to Chartreuse (127, 255, 0) but a separate
        /// value.
        /// </summary>
        public static Color LawnGreen
        {
            get
            {
                if (!_lawnGreen.HasValue)
                {
                    _lawnGreen = Color.FromArgb(0xFF, 0x7C, 0xFC, 0x00);
                }
                return _lawnGreen.Value;
            }
        }

        /// <summary>
        /// Red 255, green 250, blue 205. Its red and green match FloralWhite's.
        /// </summary>
        public static Color LemonChiffon
        {
            get
            {
                if (!_lemonChiffon.HasValue)
                {
                    _lemonChiffon = Color.FromArgb(0xFF, 0xFF, 0xFA, 0xCD);
                }
                return _lemonChiffon.Value;
            }
        }

        /// <summary>
        /// Red 173, green 216, blue 230. Its red of 173 matches GreenYellow's.
        /// </summary>
        public static Color LightBlue
        {
            get
            {
                if (!_lightBlue.HasValue)
                {
                    _lightBlue = Color.FromArgb(0xFF, 0xAD, 0xD8, 0xE6);
                }
                return _lightBlue.Value;
            }
        }

        /// <summary>
        /// Red 240, green 128, blue 128. Green and blue sit at the 128 level.
        /// </summary>
        public static Color LightCoral
        {
            get
            {
                if (!_lightCoral.HasValue)
                {
                    _lightCoral = Color.FromArgb(0xFF, 0xF0, 0x80, 0x80);
                }
                return _lightCoral.Value;
            }
        }

        /// <summary>
        /// Red 224, green 255, blue 255: Cyan's pattern with red raised to 224.
        /// </summary>
        public static Color LightCyan
        {
            get
            {
                if (!_lightCyan.HasValue)
                {
                    _lightCyan = Color.FromArgb(0xFF, 0xE0, 0xFF, 0xFF);
                }
                return _lightCyan.Value;
            }
        }

        /// <summary>
        /// Red 250, green 250, blue 210. Red and green are equal.
        /// </summary>
        public static Color LightGoldenrodYellow
        {
            get
            {
                if (!_lightGoldenrodYellow.HasValue)
                {
                    _lightGoldenrodYellow = Color.FromArgb(0xFF, 0xFA, 0xFA, 0xD2);
                }
                return _lightGoldenrodYellow.Value;
            }
        }

        /// <summary>
        /// All three channels are 211, between Silver (192) and Gainsboro (220).
        /// </summary>
        public static Color LightGray
        {
            get
            {
                if (!_lightGray.HasValue)
                {
                    _lightGray = Color.FromArgb(0xFF, 0xD3, 0xD3, 0xD3);
                }
                return _lightGray.Value;
            }
        }

        /// <summary>
        /// Red 144, green 238, blue 144. Red and blue are equal.
        /// </summary>
        public static Color LightGreen
        {
            get
            {
                if (!_lightGreen.HasValue)
                {
                    _lightGreen = Color.FromArgb(0xFF, 0x90, 0xEE, 0x90);
                }
                return _lightGreen.Value;
            }
        }

        /// <summary>
        /// Red 255, green 182, blue 193. Green and blue are each 10 below Pink's 192 and 203.
        /// </summary>
        public static Color LightPink
        {
            get
            {
                if (!_lightPink.HasValue)
                {
                    _lightPink = Color.FromArgb(0xFF, 0xFF, 0xB6, 0xC1);
                }
                return _lightPink.Value;
            }
        }

        /// <summary>
        /// Red 255, green 160, blue 122. Its blue matches DarkSalmon's 122.
        /// </summary>
        public static Color LightSalmon
        {
            get
            {
                if (!_lightSalmon.HasValue)
                {
                    _lightSalmon = Color.FromArgb(0xFF, 0xFF, 0xA0, 0x7A);
                }
                return _lightSalmon.Value;
            }
        }

        /// <summary>
        /// Red 32, green 178, blue 170. Green and blue are close, and red is low.
        /// </summary>
        public static Color LightSeaGreen
        {
            get
            {
                if (!_lightSeaGreen.HasValue)
                {
                    _lightSeaGreen = Color.FromArgb(0xFF, 0x20, 0xB2, 0xAA);
                }
                return _lightSeaGreen.Value;
            }
        }

        /// <summary>
        /// Red 135, green 206, blue 250. It shares red and green with SkyBlue, with blue 250
        /// against 235.
        /// </summary>
        public static Color LightSkyBlue
        {
            get
            {
                if (!_lightSkyBlue.HasValue)
                {
                    _lightSkyBlue = Color.FromArgb(0xFF, 0x87, 0xCE, 0xFA);
                }
                return _lightSkyBlue.Value;
            }
        }

        /// <summary>
        /// Red 119, green 136, blue 153, each channel 17 above the one before.
        /// </summary>
        public static Color LightSlateGray
        {
            get
            {
                if (!_lightSlateGray.HasValue)
                {
                    _lightSlateGray = Color.FromArgb(0xFF, 0x77, 0x88, 0x99);
                }
                return _lightSlateGray.Value;
            }
        }

        /// <summary>
        /// Red 176, green 196, blue 222. Its red of 176 matches PowderBlue's.
        /// </summary>
        public static Color LightSteelBlue
        {
            get
            {
                if (!_lightSteelBlue.HasValue)
                {
                    _lightSteelBlue = Color.FromArgb(0xFF, 0xB0, 0xC4, 0xDE);
                }
                return _lightSteelBlue.Value;
            }
        }

        /// <summary>
        /// Red 255, green 255, blue 224. Only blue is below full.
        /// </summary>
        public static Color LightYellow
        {
            get
            {
                if (!_lightYellow.HasValue)
                {
                    _lightYellow = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xE0);
                }
                return _lightYellow.Value;
            }
        }

        /// <summary>
        /// Red 0, green 255, blue 0. It is the only property here with green alone at 255.
        /// </summary>
        public static Color Lime
        {
            get
            {
                if (!_lime.HasValue)
                {
                    _lime = Color.FromArgb(0xFF, 0x00, 0xFF, 0x00);
                }
                return _lime.Value;
            }
        }

        /// <summary>
        /// Red 50, green 205, blue 50. Red and blue are equal.
        /// </summary>
        public static Color LimeGreen
        {
            get
            {
                if (!_limeGreen.HasValue)
                {
                    _limeGreen = Color.FromArgb(0xFF, 0x32, 0xCD, 0x32);
                }
                return _limeGreen.Value;
            }
        }

        /// <summary>
        /// Red 250, green 240, blue 230, each channel 10 below the one before.
        /// </summary>
        public static Color Linen
        {
            get
            {
                if (!_linen.HasValue)
                {
                    _linen = Color.FromArgb(0xFF, 0xFA, 0xF0, 0xE6);
                }
                return _linen.Value;
            }
        }

        /// <summary>
        /// Red 255, green 0, blue 255, matching Fuchsia's arguments. Reading one leaves the other's
        /// field empty.
        /// </summary>
        public static Color Magenta
        {
            get
            {
                if (!_magenta.HasValue)
                {
                    _magenta = Color.FromArgb(0xFF, 0xFF, 0x00, 0xFF);
                }
                return _magenta.Value;
            }
        }

        /// <summary>
        /// Red 128, green 0, blue 0. Only red is lit, at the 128 level.
        /// </summary>
        public static Color Maroon
        {
            get
            {
                if (!_maroon.HasValue)
                {
                    _maroon = Color.FromArgb(0xFF, 0x80, 0x00, 0x00);
                }
                return _maroon.Value;
            }
        }

        /// <summary>
        /// Red 102, green 205, blue 170. Green leads.
        /// </summary>
        public static Color MediumAquamarine
        {
            get
            {
                if (!_mediumAquamarine.HasValue)
                {
                    _mediumAquamarine = Color.FromArgb(0xFF, 0x66, 0xCD, 0xAA);
                }
                return _mediumAquamarine.Value;
            }
        }

        /// <summary>
        /// Red 0, green 0, blue 205. Only blue is lit, below Blue's 255.
        /// </summary>
        public static Color MediumBlue
        {
            get
            {
                if (!_mediumBlue.HasValue)
                {
                    _mediumBlue = Color.FromArgb(0xFF, 0x00, 0x00, 0xCD);
                }
                return _mediumBlue.Value;
            }
        }

        /// <summary>
        /// Red 186, green 85, blue 211. Blue leads, with green lowest.
        /// </summary>
        public static Color MediumOrchid
        {
            get
            {
                if (!_mediumOrchid.HasValue)
                {
                    _mediumOrchid = Color.FromArgb(0xFF, 0xBA, 0x55, 0xD3);
                }
                return _mediumOrchid.Value;
            }
        }

        /// <summary>
        /// Red 147, green 112, blue 219. Blue leads.
        /// </summary>
        public static Color MediumPurple
        {
            get
            {
                if (!_mediumPurple.HasValue)
                {
                    _mediumPurple = Color.FromArgb(0xFF, 0x93, 0x70, 0xDB);
                }
                return _mediumPurple.Value;
            }
        }

        /// <summary>
        /// Red 60, green 179, blue 113. Green leads.
        /// </summary>
        public static Color MediumSeaGreen
        {
            get
            {
                if (!_mediumSeaGreen.HasValue)
                {
                    _mediumSeaGreen = Color.FromArgb(0xFF, 0x3C, 0xB3, 0x71);
                }
                return _mediumSeaGreen.Value;
            }
        }

        /// <summary>
        /// Red 123, green 104, blue 238, each channel above SlateBlue's.
        /// </summary>
        public static Color MediumSlateBlue
        {
            get
            {
                if (!_mediumSlateBlue.HasValue)
                {
                    _mediumSlateBlue = Color.FromArgb(0xFF, 0x7B, 0x68, 0xEE);
                }
                return _mediumSlateBlue.Value;
            }
        }

        /// <summary>
        /// Red 0, green 250, blue 154. Red is off.
        /// </summary>
        public static Color MediumSpringGreen
        {
            get
            {
                if (!_mediumSpringGreen.HasValue)
                {
                    _mediumSpringGreen = Color.FromArgb(0xFF, 0x00, 0xFA, 0x9A);
                }
                return _mediumSpringGreen.Value;
            }
        }

        /// <summary>
        /// Red 72, green 209, blue 204. Green and blue are close.
        /// </summary>
        public static Color MediumTurquoise
        {
            get
            {
                if (!_mediumTurquoise.HasValue)
                {
                    _mediumTurquoise = Color.FromArgb(0xFF, 0x48, 0xD1, 0xCC);
                }
                return _mediumTurquoise.Value;
            }
        }

        /// <summary>
        /// Red 199, green 21, blue 133. Green is near 0.
        /// </summary>
        public static Color MediumVioletRed
        {
            get
            {
                if (!_mediumVioletRed.HasValue)
                {
                    _mediumVioletRed = Color.FromArgb(0xFF, 0xC7, 0x15, 0x85);
                }
                return _mediumVioletRed.Value;
            }
        }

        /// <summary>
        /// Red 25, green 25, blue 112. Red and green are equal and low.
        /// </summary>
        public static Color MidnightBlue
        {
            get
            {
                if (!_midnightBlue.HasValue)
                {
                    _midnightBlue = Color.FromArgb(0xFF, 0x19, 0x19, 0x70);
                }
                return _midnightBlue.Value;
            }
        }

        /// <summary>
        /// Red 245, green 255, blue 250. Green is full.
        /// </summary>
        public static Color MintCream
        {
            get
            {
                if (!_mintCream.HasValue)
                {
                    _mintCream = Color.FromArgb(0xFF, 0xF5, 0xFF, 0xFA);
                }
                return _mintCream.Value;
            }
        }

        /// <summary>
        /// Red 255, green 228, blue 225. Green and blue differ by 3.
        /// </summary>
        public static Color MistyRose
        {
            get
            {
                if (!_mistyRose.HasValue)
                {
                    _mistyRose = Color.FromArgb(0xFF, 0xFF, 0xE4, 0xE1);
                }
                return _mistyRose.Value;
            }
        }

        /// <summary>
        /// Red 255, green 228, blue 181. Its red and green are the same as Bisque's.
        /// </summary>
        public static Color Moccasin
        {
            get
            {
                if (!_moccasin.HasValue)
                {
                    _moccasin = Color.FromArgb(0xFF, 0xFF, 0xE4, 0xB5);
                }
                return _moccasin.Value;
            }
        }

        /// <summary>
        /// Red 255, green 222, blue 173. Each channel is lower than the one before.
        /// </summary>
        public static Color NavajoWhite
        {
            get
            {
                if (!_navajoWhite.HasValue)
                {
                    _navajoWhite = Color.FromArgb(0xFF, 0xFF, 0xDE, 0xAD);
                }
                return _navajoWhite.Value;
            }
        }

        /// <summary>
        /// Red 0, green 0, blue 128. Blue is at the 128 level.
        /// </summary>
        public static Color Navy
        {
            get
            {
                if (!_navy.HasValue)
                {
                    _navy = Color.FromArgb(0xFF, 0x00, 0x00, 0x80);
                }
                return _navy.Value;
            }
        }

        /// <summary>
        /// Red 253, green 245, blue 230. Each channel is lower than the one before.
        /// </summary>
        public static Color OldLace
        {
            get
            {
                if (!_oldLace.HasValue)
                {
                    _oldLace = Color.FromArgb(0xFF, 0xFD, 0xF5, 0xE6);
                }
                return _oldLace.Value;
            }
        }

        /// <summary>
        /// Red 128, green 128, blue 0. Red and green are equal, and blue is off.
        /// </summary>
        public static Color Olive
        {
            get
            {
                if (!_olive.HasValue)
                {
                    _olive = Color.FromArgb(0xFF, 0x80, 0x80, 0x00);
                }
                return _olive.Value;
            }
        }

        /// <summary>
        /// Red 107, green 142, blue 35. Green leads.
        /// </summary>
        public static Color OliveDrab
        {
            get
            {
                if (!_oliveDrab.HasValue)
                {
                    _oliveDrab = Color.FromArgb(0xFF, 0x6B, 0x8E, 0x23);
                }
                return _oliveDrab.Value;
            }
        }

        /// <summary>
        /// Red 255, green 165, blue 0. Green is the only channel that changes across this,
        /// DarkOrange and OrangeRed.
        /// </summary>
        public static Color Orange
        {
            get
            {
                if (!_orange.HasValue)
                {
                    _orange = Color.FromArgb(0xFF, 0xFF, 0xA5, 0x00);
                }
                return _orange.Value;
            }
        }

        /// <summary>
        /// Red 255, green 69, blue 0. Its green of 69 is the lowest of the three orange entries.
        /// </summary>
        public static Color OrangeRed
        {
            get
            {
                if (!_orangeRed.HasValue)
                {
                    _orangeRed = Color.FromArgb(0xFF, 0xFF, 0x45, 0x00);
                }
                return _orangeRed.Value;
            }
        }

        /// <summary>
        /// Red 218, green 112, blue 214. Red and blue are close.
        /// </summary>
        public static Color Orchid
        {
            get
            {
                if (!_orchid.HasValue)
                {
                    _orchid = Color.FromArgb(0xFF, 0xDA, 0x70, 0xD6);
                }
                return _orchid.Value;
            }
        }

        /// <summary>
        /// Red 238, green 232, blue 170. Blue is well below the other two.
        /// </summary>
        public static Color PaleGoldenrod
        {
            get
            {
                if (!_paleGoldenrod.HasValue)
                {
                    _paleGoldenrod = Color.FromArgb(0xFF, 0xEE, 0xE8, 0xAA);
                }
                return _paleGoldenrod.Value;
            }
        }

        /// <summary>
        /// Red 152, green 251, blue 152. Red and blue are equal.
        /// </summary>
        public static Color PaleGreen
        {
            get
            {
                if (!_paleGreen.HasValue)
                {
                    _paleGreen = Color.FromArgb(0xFF, 0x98, 0xFB, 0x98);
                }
                return _paleGreen.Value;
            }
        }

        /// <summary>
        /// Red 175, green 238, blue 238. Green and blue are equal.
        /// </summary>
        public static Color PaleTurquoise
        {
            get
            {
                if (!_paleTurquoise.HasValue)
                {
                    _paleTurquoise = Color.FromArgb(0xFF, 0xAF, 0xEE, 0xEE);
                }
                return _paleTurquoise.Value;
            }
        }

        /// <summary>
        /// Red 219, green 112, blue 147. Red leads.
        /// </summary>
        public static Color PaleVioletRed
        {
            get
            {
                if (!_paleVioletRed.HasValue)
                {
                    _paleVioletRed = Color.FromArgb(0xFF, 0xDB, 0x70, 0x93);
                }
                return _paleVioletRed.Value;
            }
        }

        /// <summary>
        /// Red 255, green 239, blue 213. Each channel is lower than the one before.
        /// </summary>
        public static Color PapayaWhip
        {
            get
            {
                if (!_papayaWhip.HasValue)
                {
                    _papayaWhip = Color.FromArgb(0xFF, 0xFF, 0xEF, 0xD5);
                }
                return _papayaWhip.Value;
            }
        }

        /// <summary>
        /// Red 255, green 218, blue 185. Each channel is lower than the one before.
        /// </summary>
        public static Color PeachPuff
        {
            get
            {
                if (!_peachPuff.HasValue)
                {
                    _peachPuff = Color.FromArgb(0xFF, 0xFF, 0xDA, 0xB9);
                }
                return _peachPuff.Value;
            }
        }

        /// <summary>
        /// Red 205, green 133, blue 63. The channels drop by roughly 70 at each step.
        /// </summary>
        public static Color Peru
        {
            get
            {
                if (!_peru.HasValue)
                {
                    _peru = Color.FromArgb(0xFF, 0xCD, 0x85, 0x3F);
                }
                return _peru.Value;
            }
        }

        /// <summary>
        /// Red 255, green 192, blue 203. Blue sits slightly above green.
        /// </summary>
        public static Color Pink
        {
            get
            {
                if (!_pink.HasValue)
                {
                    _pink = Color.FromArgb(0xFF, 0xFF, 0xC0, 0xCB);
                }
                return _pink.Value;
            }
        }

        /// <summary>
        /// Red 221, green 160, blue 221. Red and blue are equal.
        /// </summary>
        public static Color Plum
        {
            get
            {
                if (!_plum.HasValue)
                {
                    _plum = Color.FromArgb(0xFF, 0xDD, 0xA0, 0xDD);
                }
                return _plum.Value;
            }
        }

        /// <summary>
        /// Red 176, green 224, blue 230. Green and blue are close.
        /// </summary>
        public static Color PowderBlue
        {
            get
            {
                if (!_powderBlue.HasValue)
                {
                    _powderBlue = Color.FromArgb(0xFF, 0xB0, 0xE0, 0xE6);
                }
                return _powderBlue.Value;
            }
        }

        /// <summary>
        /// Red 128, green 0, blue 128. Red and blue are equal at the 128 level.
        /// </summary>
        public static Color Purple
        {
            get
            {
                if (!_purple.HasValue)
                {
                    _purple = Color.FromArgb(0xFF, 0x80, 0x00, 0x80);
                }
                return _purple.Value;
            }
        }

        /// <summary>
        /// Red 255, green 0, blue 0. Only red is lit, at full strength.
        /// </summary>
        public static Color Red
        {
            get
            {
                if (!_red.HasValue)
                {
                    _red = Color.FromArgb(0xFF, 0xFF, 0x00, 0x00);
                }
                return _red.Value;
            }
        }

        /// <summary>
        /// Red 188, green 143, blue 143. Green and blue are equal.
        /// </summary>
        public static Color RosyBrown
        {
            get
            {
                if (!_rosyBrown.HasValue)
                {
                    _rosyBrown = Color.FromArgb(0xFF, 0xBC, 0x8F, 0x8F);
                }
                return _rosyBrown.Value;
            }
        }

        /// <summary>
        /// Red 65, green 105, blue 225. Blue leads.
        /// </summary>
        public static Color RoyalBlue
        {
            get
            {
                if (!_royalBlue.HasValue)
                {
                    _royalBlue = Color.FromArgb(0xFF, 0x41, 0x69, 0xE1);
                }
                return _royalBlue.Value;
            }
        }

        /// <summary>
        /// Red 139, green 69, blue 19. Red is at the 139 level.
        /// </summary>
        public static Color SaddleBrown
        {
            get
            {
                if (!_saddleBrown.HasValue)
                {
                    _saddleBrown = Color.FromArgb(0xFF, 0x8B, 0x45, 0x13);
                }
                return _saddleBrown.Value;
            }
        }

        /// <summary>
        /// Red 250, green 128, blue 114. Red leads.
        /// </summary>
        public static Color Salmon
        {
            get
            {
                if (!_salmon.HasValue)
                {
                    _salmon = Color.FromArgb(0xFF, 0xFA, 0x80, 0x72);
                }
                return _salmon.Value;
            }
        }

        /// <summary>
        /// Red 244, green 164, blue 96. Each channel is lower than the one before.
        /// </summary>
        public static Color SandyBrown
        {
            get
            {
                if (!_sandyBrown.HasValue)
                {
                    _sandyBrown = Color.FromArgb(0xFF, 0xF4, 0xA4, 0x60);
                }
                return _sandyBrown.Value;
            }
        }

        /// <summary>
        /// Red 46, green 139, blue 87. Green is at the 139 level.
        /// </summary>
        public static Color SeaGreen
        {
            get
            {
                if (!_seaGreen.HasValue)
                {
                    _seaGreen = Color.FromArgb(0xFF, 0x2E, 0x8B, 0x57);
                }
                return _seaGreen.Value;
            }
        }

        /// <summary>
        /// Red 255, green 245, blue 238. Each channel is lower than the one before.
        /// </summary>
        public static Color SeaShell
        {
            get
            {
                if (!_seaShell.HasValue)
                {
                    _seaShell = Color.FromArgb(0xFF, 0xFF, 0xF5, 0xEE);
                }
                return _seaShell.Value;
            }
        }

        /// <summary>
        /// Red 160, green 82, blue 45. Each channel is lower than the one before.
        /// </summary>
        public static Color Sienna
        {
            get
            {
                if (!_sienna.HasValue)
                {
                    _sienna = Color.FromArgb(0xFF, 0xA0, 0x52, 0x2D);
                }
                return _sienna.Value;
            }
        }

        /// <summary>
        /// All three channels are 192, between DarkGray (169) and LightGray (211).
        /// </summary>
        public static Color Silver
        {
            get
            {
                if (!_silver.HasValue)
                {
                    _silver = Color.FromArgb(0xFF, 0xC0, 0xC0, 0xC0);
                }
                return _silver.Value;
            }
        }

        /// <summary>
        /// Red 135, green 206, blue 235. It shares red and green with LightSkyBlue.
        /// </summary>
        public static Color SkyBlue
        {
            get
            {
                if (!_skyBlue.HasValue)
                {
                    _skyBlue = Color.FromArgb(0xFF, 0x87, 0xCE, 0xEB);
                }
                return _skyBlue.Value;
            }
        }

        /// <summary>
        /// Red 106, green 90, blue 205. Blue leads.
        /// </summary>
        public static Color SlateBlue
        {
            get
            {
                if (!_slateBlue.HasValue)
                {
                    _slateBlue = Color.FromArgb(0xFF, 0x6A, 0x5A, 0xCD);
                }
                return _slateBlue.Value;
            }
        }

        /// <summary>
        /// Red 112, green 128, blue 144, with the channels 16 apart.
        /// </summary>
        public static Color SlateGray
        {
            get
            {
                if (!_slateGray.HasValue)
                {
                    _slateGray = Color.FromArgb(0xFF, 0x70, 0x80, 0x90);
                }
                return _slateGray.Value;
            }
        }

        /// <summary>
        /// Red 255, green 250, blue 250. Green and blue are equal.
        /// </summary>
        public static Color Snow
        {
            get
            {
                if (!_snow.HasValue)
                {
                    _snow = Color.FromArgb(0xFF, 0xFF, 0xFA, 0xFA);
                }
                return _snow.Value;
            }
        }

        /// <summary>
        /// Red 0, green 255, blue 127. Green is full, and red is off.
        /// </summary>
        public static Color SpringGreen
        {
            get
            {
                if (!_springGreen.HasValue)
                {
                    _springGreen = Color.FromArgb(0xFF, 0x00, 0xFF, 0x7F);
                }
                return _springGreen.Value;
            }
        }

        /// <summary>
        /// Red 70, green 130, blue 180. Each channel is higher than the one before.
        /// </summary>
        public static Color SteelBlue
        {
            get
            {
                if (!_steelBlue.HasValue)
                {
                    _steelBlue = Color.FromArgb(0xFF, 0x46, 0x82, 0xB4);
                }
                return _steelBlue.Value;
            }
        }

        /// <summary>
        /// Red 210, green 180, blue 140. Each channel is lower than the one before.
        /// </summary>
        public static Color Tan
        {
            get
            {
                if (!_tan.HasValue)
                {
                    _tan = Color.FromArgb(0xFF, 0xD2, 0xB4, 0x8C);
                }
                return _tan.Value;
            }
        }

        /// <summary>
        /// Red 0, green 128, blue 128. Green and blue are equal.
        /// </summary>
        public static Color Teal
        {
            get
            {
                if (!_teal.HasValue)
                {
                    _teal = Color.FromArgb(0xFF, 0x00, 0x80, 0x80);
                }
                return _teal.Value;
            }
        }

        /// <summary>
        /// Red 216, green 191, blue 216. Red and blue are equal.
        /// </summary>
        public static Color Thistle
        {
            get
            {
                if (!_thistle.HasValue)
                {
                    _thistle = Color.FromArgb(0xFF, 0xD8, 0xBF, 0xD8);
                }
                return _thistle.Value;
            }
        }

        /// <summary>
        /// Red 255, green 99, blue 71. Red is full.
        /// </summary>
        public static Color Tomato
        {
            get
            {
                if (!_tomato.HasValue)
                {
                    _tomato = Color.FromArgb(0xFF, 0xFF, 0x63, 0x47);
                }
                return _tomato.Value;
            }
        }

        /// <summary>
        /// Alpha 0, with red, green and blue all 255, the same colour channels as White. Only the
        /// first argument to FromArgb tells the two apart.
        /// </summary>
        public static Color Transparent
        {
            get
            {
                if (!_transparent.HasValue)
                {
                    _transparent = Color.FromArgb(0x00, 0xFF, 0xFF, 0xFF);
                }
                return _transparent.Value;
            }
        }

        /// <summary>
        /// Red 64, green 224, blue 208. Red is low.
        /// </summary>
        public static Color Turquoise
        {
            get
            {
                if (!_turquoise.HasValue)
                {
                    _turquoise = Color.FromArgb(0xFF, 0x40, 0xE0, 0xD0);
                }
                return _turquoise.Value;
            }
        }

        /// <summary>
        /// Red 238, green 130, blue 238. Red and blue are equal.
        /// </summary>
        public static Color Violet
        {
            get
            {
                if (!_violet.HasValue)
                {
                    _violet = Color.FromArgb(0xFF, 0xEE, 0x82, 0xEE);
                }
                return _violet.Value;
            }
        }

        /// <summary>
        /// Red 245, green 222, blue 179. Each channel is lower than the one before.
        /// </summary>
        public static Color Wheat
        {
            get
            {
                if (!_wheat.HasValue)
                {
                    _wheat = Color.FromArgb(0xFF, 0xF5, 0xDE, 0xB3);
                }
                return _wheat.Value;
            }
        }

        /// <summary>
        /// All four arguments are 255: fully opaque, with every colour channel at maximum.
        /// </summary>
        public static Color White
        {
            get
            {
                if (!_white.HasValue)
                {
                    _white = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
                }
                return _white.Value;
            }
        }

        /// <summary>
        /// All three channels are 245, the lightest grey here below White.
        /// </summary>
        public static Color WhiteSmoke
        {
            get
            {
                if (!_whiteSmoke.HasValue)
                {
                    _whiteSmoke = Color.FromArgb(0xFF, 0xF5, 0xF5, 0xF5);
                }
                return _whiteSmoke.Value;
            }
        }

        /// <summary>
        /// Red 255, green 255, blue 0. Blue is off.
        /// </summary>
        public static Color Yellow
        {
            get
            {
                if (!_yellow.HasValue)
                {
                    _yellow = Color.FromArgb(0xFF, 0xFF, 0xFF, 0x00);
                }
                return _yellow.Value;
            }
        }

        /// <summary>
        /// Red 154, green 205, blue 50. Green leads.
        /// </summary>
        public static Color YellowGreen
        {
            get
            {
                if (!_yellowGreen.HasValue)
                {
                    _yellowGreen = Color.FromArgb(0xFF, 0x9A, 0xCD, 0x32);
                }
                return _yellowGreen.Value;
            }
        }
    }
}
