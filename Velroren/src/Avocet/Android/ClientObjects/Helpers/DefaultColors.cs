/*
 * Text colours for editable and read-only controls, shared by the custom control base class and
 * the status extension methods.
 */
using Android.Graphics;

namespace Velroren.Avocet.Android.ClientObjects.Helpers
{
    /// <summary>
    /// Default colour class
    /// </summary>
    public static class DefaultColors
    {
        public static readonly Color DefaultForegroundColour = Color.DarkGray;
        public static readonly Color DefaultForegroundReadOnlyColour = Color.LightSlateGray;
    }
}
