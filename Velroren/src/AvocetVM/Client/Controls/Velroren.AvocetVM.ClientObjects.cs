/*
 * Holds small data and event types that client controls bind to: ListRow, a six-column row that
 * raises a change notice for each column set; chart points with observable collections; event
 * argument carriers; axis cache holders; and a holder for history grid handlers. Values reach a
 * ListRow through its constructors or by column index through SetValue, where columns 1 to 5 are
 * converted to nullable doubles. The chart collections report adds and removes themselves, but
 * some point setters raise no notice. Rebind lets a caller send listeners a Reset after changing
 * points in place.
 */
namespace Velroren.AvocetVM.Client.Controls
{
    using System;
    using System.ComponentModel;
    using Velroren.AvocetVM.Utilities;
    using System.Text;

    /// <summary>
    /// Column0 takes any object, and Column1 to Column5 are nullable doubles. Each setter raises
    /// PropertyChanged every time, even when the value is unchanged.
    /// </summary>
    public class ListRow : INotifyPropertyChanged
    {
        private object column0;
        private Nullable<double> column1;
        private Nullable<double> column2;
        private Nullable<double> column3;
        private Nullable<double> column4;
        private Nullable<double> column5;
        /// <summary>
        /// Arguments map in order to Column0 through Column5, so date is Column0 and volume is
        /// Column5. The setters run before any handler can subscribe, so construction raises no
        /// events.
        /// </summary>
        public ListRow(object date, Nullable<double> open, Nullable<double> high, Nullable<double> low, Nullable<double> close, Nullable<double> volume)
        {
            this.Column0 = date;
            this.Column1 = open;
            this.Column2 = high;
            this.Column3 = low;
            this.Column4 = close;
            this.Column5 = volume;
        }
        /// <summary>
        /// The unset Column1 to Column5 stay null.
        /// </summary>
        public ListRow(object date)
        {
            this.Column0 = date;
        }
        /// <summary>
        /// Column2 to Column5 stay null.
        /// </summary>
        public ListRow(object date, Nullable<double> open)
        {
            this.Column0 = date;
            this.Column1 = open;
        }
        public object Column0
        {
            get { return this.column0; }
            set
            {
                this.column0 = value;
                this.RaisePropertyChanged("Column0");
            }
        }
        public Nullable<double> Column1
        {
            get { return this.column1; }
            set
            {
                this.column1 = value;
                this.RaisePropertyChanged("Column1");
            }
        }
        public Nullable<double> Column2
        {
            get { return this.column2; }
            set
            {
                this.column2 = value;
                this.RaisePropertyChanged("Column2");
            }
        }
        public Nullable<double> Column3
        {
            get { return this.column3; }
            set
            {
                this.column3 = value;
                this.RaisePropertyChanged("Column3");
            }
        }
        public Nullable<double> Column4
        {
            get { return this.column4; }
            set
            {
                this.column4 = value;
                this.RaisePropertyChanged("Column4");
            }
        }
        public Nullable<double> Column5
        {
            get { return this.column5; }
            set
            {
                this.column5 = value;
                this.RaisePropertyChanged("Column5");
            }
        }
        /// <summary>
        /// Column 0 stores the object as given, and columns 1 to 5 pass it through ToNullableDouble
        /// first. An index outside 0 to 5 reaches the default branch and is ignored, so SetValue(7,
        /// x) changes nothing and raises no event.
        /// </summary>
        public void SetValue(int columnIndex, object value)
        {
            switch (columnIndex)
            {
                case 0:
                    this.Column0 = value;
                    break;
                case 1:
                    this.Column1 = value.ToNullableDouble();
                    break;
                case 2:
                    this.Column2 = value.ToNullableDouble();
                    break;
                case 3:
                    this.Column3 = value.ToNullableDouble();
                    break;
                case 4:
                    this.Column4 = value.ToNullableDouble();
                    break;
                case 5:
                    this.Column5 = value.ToNullableDouble();
                    break;
                default:
                    break;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is checked for null first because raising an event with no subscribers would
        /// throw.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// An empty Nullable&lt;double&gt; gives "" from ToString, so unset columns are left out.
        /// The parts are joined with no separator: Column0 "d" with Column1 2.5 and the rest null
        /// gives "Column0 : dColumn1 : 2.5".
        /// </summary>
        public override string ToString()
        {
            StringBuilder toStringBuilder = new StringBuilder();
            toStringBuilder.AppendFormat("{0}", String.IsNullOrEmpty(this.Column0.ToString()) ? "" : "Column0 : " + this.Column0.ToString());
            toStringBuilder.AppendFormat("{0}", String.IsNullOrEmpty(this.Column1.ToString()) ? "" : "Column1 : " + this.Column1.ToString());
            toStringBuilder.AppendFormat("{0}", String.IsNullOrEmpty(this.Column2.ToString()) ? "" : "Column2 : " + this.Column2.ToString());
            toStringBuilder.AppendFormat("{0}", String.IsNullOrEmpty(this.Column3.ToString()) ? "" : "Column3 : " + this.Column3.ToString());
            toStringBuilder.AppendFormat("{0}", String.IsNullOrEmpty(this.Column4.ToString()) ? "" : "Column4 : " + this.Column4.ToString());
            toStringBuilder.AppendFormat("{0}", String.IsNullOrEmpty(this.Column5.ToString()) ? "" : "Column5 : " + this.Column5.ToString());
            return toStringBuilder.ToString();
        }
    }
}
namespace Velroren.AvocetVM.Client.Controls
{
    using System;

    /// <summary>
    /// The parameterless constructor is private, so both values must be supplied. Neither can
    /// change after construction.
    /// </summary>
    public class AfterControlValueChangedArgs : EventArgs
    {
        private object _control;
        private object _newValue;
        private AfterControlValueChangedArgs()
        { }
        public AfterControlValueChangedArgs(object control, object newValue)
        {
            this._control = control;
            this._newValue = newValue;
        }
        public object Control
        {
            get { return this._control; }
        }
        public object NewValue
        {
            get { return this._newValue; }
        }
    }
}
namespace Velroren.AvocetVM.Client.Controls
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Both properties are plain auto-properties with no change notice.
    /// </summary>
    public class AxisTagObject
    {
        public AxisTagObject()
        {
        }

        public string AxisName { get; set; }
        public bool AxisIsCustom { get; set; }
    }

    /// <summary>
    /// CachedData is not created here, so it stays null until a caller assigns a collection.
    /// </summary>
    public class CacheAxis<T>
    {
        public CacheAxis()
        {
        }

        public AxisTagObject AxisTag { get; set; }
        public ObservableCollection<T> CachedData { get; set; }
    }
}
namespace Velroren.AvocetVM.Client.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    public class CategorySeriesDataPointCollection : ObservableCollection<Controls.CategorySeriesDataPoint>
    {
        public CategorySeriesDataPointCollection() : base()
        { }

        /// <summary>
        /// Sends a Reset through CollectionChanged while the items stay as they are. It raises no
        /// PropertyChanged for Count or the indexer. Callers use it after changing points in place,
        /// such as a CategorySeriesDataPoint.Value, which reports nothing itself.
        /// </summary>
        public void Rebind()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
namespace Velroren.AvocetVM.Client.Controls
{
    using System.ComponentModel;


    /// <summary>
    /// Item is the category label, used by ToString. Value is the number that IChartValue exposes.
    /// SeriesName and DataColumn are plain auto-properties.
    /// </summary>
    public class CategorySeriesDataPoint : INotifyPropertyChanged, IChartValue
    {
        private object item;
        private decimal? value;

        public object Item
        {
            get
            {
                return item;
            }

            set
            {
                // On object, != compares references. A boxed value equal to the current one but
                // stored in a different box still counts as a change and raises the notice.
                if (item != value)
                {
                    item = value;
                    _RaisePropertyChanged("Item");
                }
            }
        }

        public decimal? Value
        {
            get { return value; }

            // A change here raises no PropertyChanged, so listeners can only learn of it through a
            // collection Reset such as Rebind.
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                }
            }
        }

        public string SeriesName
        {
            get;
            set;
        }

        public int DataColumn
        {
            get;
            set;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void _RaisePropertyChanged(string propertyName)
        {
            bool identifierIsNotReserved = true;
            if (this.PropertyChanged != null && identifierIsNotReserved)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override string ToString()
        {
            return item.ToString();
        }
    }

}
namespace Velroren.AvocetVM.Client.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Velroren.AvocetVM.Client.Utilities;

    /// <summary>
    /// Stores one delegate for each grid event, with no logic of its own. Whatever code raises
    /// those events reads the properties to find the handler to call, so any handler left null is
    /// one it has to skip.
    /// </summary>
    public class HistoryHostListener
    {
        private EventHandler<EventArgs> _initializeLayoutHandler;
        private EventHandler<BeforeRowsDeletedArgs> _beforeRowsDeletedHandler;
        private EventHandler<EventArgs> _afterRowsDeletedHandler;
        private EventHandler<AfterCurrentRecordChangedArgs> _afterCurrentRecordChanged;
        private EventHandler<EventArgs> _clickHandler;
        private EventHandler<EventArgs> _clearCacheHandler;

        public HistoryHostListener()
        { }

        public EventHandler<EventArgs> InitializeLayoutHandler
        {
            get { return _initializeLayoutHandler; }
            set { _initializeLayoutHandler = value; }
        }
        public EventHandler<BeforeRowsDeletedArgs> BeforeRowsDeletedHandler
        {
            get { return _beforeRowsDeletedHandler; }
            set { _beforeRowsDeletedHandler = value; }
        }
        public EventHandler<EventArgs> AfterRowsDeletedHandler
        {
            get { return _afterRowsDeletedHandler; }
            set { _afterRowsDeletedHandler = value; }
        }
        public EventHandler<AfterCurrentRecordChangedArgs> AfterCurrentRecordChanged
        {
            get { return _afterCurrentRecordChanged; }
            set { _afterCurrentRecordChanged = value; }
        }
        public EventHandler<EventArgs> ClickHandler
        {
            get { return _clickHandler; }
            set { _clickHandler = value; }
        }
        public EventHandler<EventArgs> ClearCacheHandler
        {
            get { return _clearCacheHandler; }
            set { _clearCacheHandler = value; }
        }

        /// <summary>
        /// Sets the layout, click, row-deletion and current-record handlers back to null.
        /// </summary>
        public void ClearHandlers()
        {
            this._initializeLayoutHandler = null;
            this._clickHandler = null;
            this._beforeRowsDeletedHandler = null;
            this._afterRowsDeletedHandler = null;
            this._afterCurrentRecordChanged = null;
        }
    }
}
namespace Velroren.AvocetVM.Client.Controls
{
    using System;

    /// <summary>
    /// PluginType is set once in the constructor. Success has a public setter, so a handler can
    /// change it after the args are created.
    /// </summary>
    public class ScreenPluginEventArgs : EventArgs
    {
        private readonly Type _pluginType;
        public Type PluginType
        {
            get { return _pluginType; }
        }
        public bool Success { get; set; }
        public ScreenPluginEventArgs(Type pluginType, bool success)
        {
            _pluginType = pluginType;
            Success = success;
        }
    }
}
namespace Velroren.AvocetVM.Client.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    public class XYSeriesDataPointCollection : ObservableCollection<Controls.XYSeriesDataPoint>
    {
        public XYSeriesDataPointCollection() : base()
        { }
        /// <summary>
        /// Copies the given points in order into the new collection; the constructor itself raises
        /// no CollectionChanged event.
        /// </summary>
        public XYSeriesDataPointCollection(IEnumerable<Controls.XYSeriesDataPoint> xySeriesDataPoints) : base(xySeriesDataPoints)
        { }

        /// <summary>
        /// Works the same way as CategorySeriesDataPointCollection.Rebind: a Reset with the items
        /// left as they are.
        /// </summary>
        public void Rebind()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
namespace Velroren.AvocetVM.Client.Controls
{
    using System.ComponentModel;

    /// <summary>
    /// Value is a read-only copy of YValue for IChartValue, so both always return the same number.
    /// </summary>
    public class XYSeriesDataPoint : IChartValue
    {
        private decimal? xValue;
        private decimal? yValue;

        public XYSeriesDataPoint()
        { }

        public decimal? Value
        {
            get
            { return YValue; }
        }

        public decimal? XValue
        {
            get { return xValue; }

            // A change to XValue raises no PropertyChanged, so only a collection Reset such as
            // Rebind tells listeners of it.
            set
            {
                if (this.xValue != value)
                {
                    this.xValue = value;
                }
            }
        }

        public decimal? YValue
        {
            get { return yValue; }

            set
            {
                // The lifted != on decimal? treats two nulls as equal, so setting null over null
                // raises nothing. Setting 3 over null does raise "YValue".
                if (this.yValue != value)
                {
                    this.yValue = value;
                    _RaisePropertyChanged("YValue");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void _RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
namespace Velroren.AvocetVM.Client.Controls
{
    internal class NamespaceDoc
    {
        public NamespaceDoc()
        {
        }
    }
}
