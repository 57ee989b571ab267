using System;
using System.Linq;
using System.Text;

#if !XAMARIN
#endif


namespace Velroren.AvocetVM.Client.Screens.Connections.Charts
{
    [Serializable]
    public class GridRowViewModel : Velroren.AvocetVM.Utilities.ObservableObject
    {
        static readonly string _toStringFmt;

        public GridRowViewModel()
        {
        }

        public GridRowViewModel(DateTime date)
        {
            Date = date;
        }

        public DateTime Date { get; set; }

        float? v1;
        public float? Value1
        {
            get => v1;
            set { v1 = value; RaisePropertyChanged("Value1"); }
        }


        static GridRowViewModel()
        {
            var sb = new StringBuilder("{0} - (");
            for (int i = 1; i < 2; i++)
            {
                sb.Append('{');
                sb.Append(i);
                sb.Append("};");
            }
            sb.Length--;
            sb.Append(')');

            _toStringFmt = sb.ToString();
        }

        public override string ToString()
        {
            return string.Format(_toStringFmt, Date, v1);
        }
    }
}
