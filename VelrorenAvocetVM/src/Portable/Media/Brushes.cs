/*
 * Brush holds an opacity value, and SolidColorBrush adds one settable color.
 */
namespace Velroren.AvocetVM.Portable.Media
{
    public abstract class Brush
    {
        protected Brush()
        {
        }

        /// <summary>
        /// Defaults to 0, because no constructor assigns it.
        /// </summary>
        public double Opacity { get; set; }
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

    }
}
