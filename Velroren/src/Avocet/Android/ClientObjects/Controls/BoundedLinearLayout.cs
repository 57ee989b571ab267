using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using Velroren.Avocet.Android.ClientObjects;
using Velroren.Avocet.Android.ClientObjects.Helpers;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    /// <summary>
    /// Linear layout bounded by a defined width.  This is to create standard layout for certain widgets, where the cell does not grow to the max width
    /// of all the holding views
    /// </summary>
    public class BoundedLinearLayout : LinearLayout //actual layout item in the markup (XML) file defining the layout
    {
        /// <summary>
        /// Gets or sets the maximum width.
        /// </summary>
        /// <value>
        /// The maximum width.
        /// </value>
        public int MaxWidth { 
            get
            {
                return _maxWidth;
            }
            set
            {
                _maxWidth = value;
            }
        }
        /// <summary>
        /// int.MaxValue means no bound. A zero or negative value also leaves the width unbounded.
        /// </summary>
        private int _maxWidth = int.MaxValue;

        //constructor if we are creating the instance programatically everything necessary in one call
        public BoundedLinearLayout(Context _context) : base(_context) { }

        public BoundedLinearLayout(Context _context, IAttributeSet _attrs) : base(_context, _attrs)
        {
            Init(_context, _attrs);
        }

        public BoundedLinearLayout(Context _context, IAttributeSet _attrs, int _defStyle)
            : base(_context, _attrs, _defStyle)
        {
            Init(_context, _attrs);
        }

        private void Init(Context context, IAttributeSet attrs)
        {
            TypedArray ta = context.ObtainStyledAttributes(attrs, Resource.Styleable.BoundedLinearLayout);
            // The TypedArray is not recycled here.
            _maxWidth = ta.GetDimensionPixelSize(Resource.Styleable.BoundedLinearLayout_MaxWidth, int.MaxValue);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int _width = MeasureSpec.GetSize(widthMeasureSpec);
            // Only a bound narrower than the parent's offer is applied, and the parent's spec mode
            // is kept. For example, an offer of 800 with MaxWidth 300 measures at 300.
            if (_maxWidth > 0 && _maxWidth < _width)
            {
                //create a new one against desired value
                MeasureSpecMode _specMode = MeasureSpec.GetMode(widthMeasureSpec);
                widthMeasureSpec = MeasureSpec.MakeMeasureSpec(MaxWidth, _specMode);
            }

            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

        }
    }
}
