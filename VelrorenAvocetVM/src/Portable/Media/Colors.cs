using System.Linq;

namespace Velroren.AvocetVM.Portable.Media
{
    /// <summary>
    /// Some common web colors.
    /// CSS3 colors not included vs the PresentationCore version of Colors.
    /// </summary>
    public sealed class Colors
    {
        /// <summary>
        /// Only static members are used, so the constructor is private and the type is never
        /// created. Each property builds a new Color on every read from one 32-bit value laid out
        /// as 0xAARRGGBB. The top byte is alpha, followed by red, green and blue. For example, Red
        /// is 0xffff0000: alpha 255, red 255, green 0, blue 0. Gray is 0xff808080, which gives 128
        /// for each of red, green and blue. Every entry has alpha 0xff, so it is fully opaque,
        /// except Transparent. Transparent is 0x00FFFFFF: alpha 0 with white for the colour bytes,
        /// so any blending that weighs by alpha gives it no visible effect. Aqua and Cyan pass the
        /// same value, and so do Fuchsia and Magenta. Changing one name of such a pair leaves the
        /// other as it was. A new entry must keep the alpha byte first and spell out all eight hex
        /// digits. A six-digit literal such as 0xff0000 would put zero in the alpha byte and shift
        /// every channel down by one. The trailing u keeps the literal typed as uint. The entries
        /// are listed alphabetically by name.
        /// </summary>
        private Colors() { }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color AliceBlue                { get { return Color.FromUInt32(0xfff0f8ffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color AntiqueWhite             { get { return Color.FromUInt32(0xfffaebd7u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Aqua                     { get { return Color.FromUInt32(0xff00ffffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Aquamarine               { get { return Color.FromUInt32(0xff7fffd4u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Azure                    { get { return Color.FromUInt32(0xfff0ffffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Beige                    { get { return Color.FromUInt32(0xfff5f5dcu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Bisque                   { get { return Color.FromUInt32(0xffffe4c4u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Black                    { get { return Color.FromUInt32(0xff000000u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color BlanchedAlmond           { get { return Color.FromUInt32(0xffffebcdu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Blue                     { get { return Color.FromUInt32(0xff0000ffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color BlueViolet               { get { return Color.FromUInt32(0xff8a2be2u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Brown                    { get { return Color.FromUInt32(0xffa52a2au); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color BurlyWood                { get { return Color.FromUInt32(0xffdeb887u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color CadetBlue                { get { return Color.FromUInt32(0xff5f9ea0u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Chartreuse               { get { return Color.FromUInt32(0xff7fff00u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Chocolate                { get { return Color.FromUInt32(0xffd2691eu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Coral                    { get { return Color.FromUInt32(0xffff7f50u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color CornflowerBlue           { get { return Color.FromUInt32(0xff6495edu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Cornsilk                 { get { return Color.FromUInt32(0xfffff8dcu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Crimson                  { get { return Color.FromUInt32(0xffdc143cu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Cyan                     { get { return Color.FromUInt32(0xff00ffffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkBlue                 { get { return Color.FromUInt32(0xff00008bu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkCyan                 { get { return Color.FromUInt32(0xff008b8bu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkGoldenrod            { get { return Color.FromUInt32(0xffb8860bu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkGray                 { get { return Color.FromUInt32(0xffa9a9a9u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkGreen                { get { return Color.FromUInt32(0xff006400u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkKhaki                { get { return Color.FromUInt32(0xffbdb76bu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkMagenta              { get { return Color.FromUInt32(0xff8b008bu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkOliveGreen           { get { return Color.FromUInt32(0xff556b2fu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkOrange               { get { return Color.FromUInt32(0xffff8c00u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkOrchid               { get { return Color.FromUInt32(0xff9932ccu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkRed                  { get { return Color.FromUInt32(0xff8b0000u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkSalmon               { get { return Color.FromUInt32(0xffe9967au); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkSeaGreen             { get { return Color.FromUInt32(0xff8fbc8fu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkSlateBlue            { get { return Color.FromUInt32(0xff483d8bu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkSlateGray            { get { return Color.FromUInt32(0xff2f4f4fu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkTurquoise            { get { return Color.FromUInt32(0xff00ced1u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DarkViolet               { get { return Color.FromUInt32(0xff9400d3u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DeepPink                 { get { return Color.FromUInt32(0xffff1493u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DeepSkyBlue              { get { return Color.FromUInt32(0xff00bfffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DimGray                  { get { return Color.FromUInt32(0xff696969u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color DodgerBlue               { get { return Color.FromUInt32(0xff1e90ffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Firebrick                { get { return Color.FromUInt32(0xffb22222u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color FloralWhite              { get { return Color.FromUInt32(0xfffffaf0u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color ForestGreen              { get { return Color.FromUInt32(0xff228b22u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Fuchsia                  { get { return Color.FromUInt32(0xffff00ffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Gainsboro                { get { return Color.FromUInt32(0xffdcdcdcu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color GhostWhite               { get { return Color.FromUInt32(0xfff8f8ffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Gold                     { get { return Color.FromUInt32(0xffffd700u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Goldenrod                { get { return Color.FromUInt32(0xffdaa520u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Gray                     { get { return Color.FromUInt32(0xff808080u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Green                    { get { return Color.FromUInt32(0xff008000u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color GreenYellow              { get { return Color.FromUInt32(0xffadff2fu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Honeydew                 { get { return Color.FromUInt32(0xfff0fff0u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color HotPink                  { get { return Color.FromUInt32(0xffff69b4u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color IndianRed                { get { return Color.FromUInt32(0xffcd5c5cu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Indigo                   { get { return Color.FromUInt32(0xff4b0082u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Ivory                    { get { return Color.FromUInt32(0xfffffff0u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Khaki                    { get { return Color.FromUInt32(0xfff0e68cu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Lavender                 { get { return Color.FromUInt32(0xffe6e6fau); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LavenderBlush            { get { return Color.FromUInt32(0xfffff0f5u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LawnGreen                { get { return Color.FromUInt32(0xff7cfc00u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LemonChiffon             { get { return Color.FromUInt32(0xfffffacdu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightBlue                { get { return Color.FromUInt32(0xffadd8e6u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightCoral               { get { return Color.FromUInt32(0xfff08080u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightCyan                { get { return Color.FromUInt32(0xffe0ffffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightGoldenrodYellow     { get { return Color.FromUInt32(0xfffafad2u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightGray                { get { return Color.FromUInt32(0xffd3d3d3u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightGreen               { get { return Color.FromUInt32(0xff90ee90u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightPink                { get { return Color.FromUInt32(0xffffb6c1u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightSalmon              { get { return Color.FromUInt32(0xffffa07au); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightSeaGreen            { get { return Color.FromUInt32(0xff20b2aau); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightSkyBlue             { get { return Color.FromUInt32(0xff87cefau); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightSlateGray           { get { return Color.FromUInt32(0xff778899u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightSteelBlue           { get { return Color.FromUInt32(0xffb0c4deu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LightYellow              { get { return Color.FromUInt32(0xffffffe0u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Lime                     { get { return Color.FromUInt32(0xff00ff00u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color LimeGreen                { get { return Color.FromUInt32(0xff32cd32u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Linen                    { get { return Color.FromUInt32(0xfffaf0e6u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Magenta                  { get { return Color.FromUInt32(0xffff00ffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Maroon                   { get { return Color.FromUInt32(0xff800000u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MediumAquamarine         { get { return Color.FromUInt32(0xff66cdaau); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MediumBlue               { get { return Color.FromUInt32(0xff0000cdu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MediumOrchid             { get { return Color.FromUInt32(0xffba55d3u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MediumPurple             { get { return Color.FromUInt32(0xff9370dbu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MediumSeaGreen           { get { return Color.FromUInt32(0xff3cb371u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MediumSlateBlue          { get { return Color.FromUInt32(0xff7b68eeu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MediumSpringGreen        { get { return Color.FromUInt32(0xff00fa9au); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MediumTurquoise          { get { return Color.FromUInt32(0xff48d1ccu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MediumVioletRed          { get { return Color.FromUInt32(0xffc71585u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MidnightBlue             { get { return Color.FromUInt32(0xff191970u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MintCream                { get { return Color.FromUInt32(0xfff5fffau); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color MistyRose                { get { return Color.FromUInt32(0xffffe4e1u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Moccasin                 { get { return Color.FromUInt32(0xffffe4b5u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color NavajoWhite              { get { return Color.FromUInt32(0xffffdeadu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Navy                     { get { return Color.FromUInt32(0xff000080u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color OldLace                  { get { return Color.FromUInt32(0xfffdf5e6u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Olive                    { get { return Color.FromUInt32(0xff808000u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color OliveDrab                { get { return Color.FromUInt32(0xff6b8e23u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Orange                   { get { return Color.FromUInt32(0xffffa500u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color OrangeRed                { get { return Color.FromUInt32(0xffff4500u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Orchid                   { get { return Color.FromUInt32(0xffda70d6u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color PaleGoldenrod            { get { return Color.FromUInt32(0xffeee8aau); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color PaleGreen                { get { return Color.FromUInt32(0xff98fb98u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color PaleTurquoise            { get { return Color.FromUInt32(0xffafeeeeu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color PaleVioletRed            { get { return Color.FromUInt32(0xffdb7093u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color PapayaWhip               { get { return Color.FromUInt32(0xffffefd5u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color PeachPuff                { get { return Color.FromUInt32(0xffffdab9u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Peru                     { get { return Color.FromUInt32(0xffcd853fu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Pink                     { get { return Color.FromUInt32(0xffffc0cbu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Plum                     { get { return Color.FromUInt32(0xffdda0ddu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color PowderBlue               { get { return Color.FromUInt32(0xffb0e0e6u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Purple                   { get { return Color.FromUInt32(0xff800080u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Red                      { get { return Color.FromUInt32(0xffff0000u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color RosyBrown                { get { return Color.FromUInt32(0xffbc8f8fu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color RoyalBlue                { get { return Color.FromUInt32(0xff4169e1u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color SaddleBrown              { get { return Color.FromUInt32(0xff8b4513u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Salmon                   { get { return Color.FromUInt32(0xfffa8072u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color SandyBrown               { get { return Color.FromUInt32(0xfff4a460u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color SeaGreen                 { get { return Color.FromUInt32(0xff2e8b57u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color SeaShell                 { get { return Color.FromUInt32(0xfffff5eeu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Sienna                   { get { return Color.FromUInt32(0xffa0522du); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Silver                   { get { return Color.FromUInt32(0xffc0c0c0u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color SkyBlue                  { get { return Color.FromUInt32(0xff87ceebu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color SlateBlue                { get { return Color.FromUInt32(0xff6a5acdu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color SlateGray                { get { return Color.FromUInt32(0xff708090u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Snow                     { get { return Color.FromUInt32(0xfffffafau); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color SpringGreen              { get { return Color.FromUInt32(0xff00ff7fu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color SteelBlue                { get { return Color.FromUInt32(0xff4682b4u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Tan                      { get { return Color.FromUInt32(0xffd2b48cu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Teal                     { get { return Color.FromUInt32(0xff008080u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Thistle                  { get { return Color.FromUInt32(0xffd8bfd8u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Tomato                   { get { return Color.FromUInt32(0xffff6347u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Transparent              { get { return Color.FromUInt32(0x00FFFFFFu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Turquoise                { get { return Color.FromUInt32(0xff40e0d0u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Violet                   { get { return Color.FromUInt32(0xffee82eeu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Wheat                    { get { return Color.FromUInt32(0xfff5deb3u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color White                    { get { return Color.FromUInt32(0xffffffffu); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color WhiteSmoke               { get { return Color.FromUInt32(0xfff5f5f5u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color Yellow                   { get { return Color.FromUInt32(0xffffff00u); } }

        /// <summary>
        /// Color from bytes, mirrors the PresentationCore color class
        /// </summary>
        public static Color YellowGreen              { get { return Color.FromUInt32(0xff9acd32u); } }
    }
}
