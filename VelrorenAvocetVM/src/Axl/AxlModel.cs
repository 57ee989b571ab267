using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Velroren.AvocetVM.Axl
{
    /// <summary>
    /// Model with Axl datum used for binding and export
    /// </summary>
    public class AxlModel : INotifyPropertyChanged
    {
        /// <summary>
        /// AXL
        /// </summary>
        public string Axl { get { return string.Empty; } }

        /// <summary>
        /// Chunks that make up the Axl and map to inspect/pad/button
        /// </summary>
        public ObservableCollection<ChunkModel> Chunks { get { return _chunks; } }
        /// <summary>
        /// The collection is created once and is exposed only through a getter, so bindings
        /// attached to Chunks keep working. Contents change in place and raise the collection's own
        /// change events rather than PropertyChanged.
        /// </summary>
        private ObservableCollection<ChunkModel> _chunks = new ObservableCollection<ChunkModel>();

        /// <summary>
        /// NotifyPropertyChanged
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "") { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        
        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
