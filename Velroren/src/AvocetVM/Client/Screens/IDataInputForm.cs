using System.Data;

namespace Velroren.AvocetVM.Client.Screens
{
    /// <summary>
    /// An input form whose data can be created, duplicated, deleted and saved.
    /// </summary>
    public interface IDataInputForm : IInputForm
    {
    	/// <summary>
    	/// Asynchronous save; use SaveDataSynchronous only where blocking the calling thread is
    	/// acceptable.
    	/// </summary>
    	void SaveData();

        /// <summary>
        /// Saves the data synchronous.
        /// This method will push the data to the server 
        /// what so ever. It is expected to be called
        /// only by the Avocet 9.0 binhandler or other
        /// external applications which can reuse the
        /// Android application through their respective
        /// libraries. If this is called on the UI thread
        /// then the app can immediately become unresponsive.
        /// Hence, unless it is explicitly done in the
        /// external applications, the user of the external
        /// applications may not have to block the UI thread.
        /// </summary>
        /// <returns><c>true</c>, if the data was saved successfully, <c>false</c> otherwise.</returns>
        bool SaveDataSynchronous();

        void NewData();

        void DeleteData();

        void DuplicateData();

        /// <summary>
        /// Each data context has its own current record, so the index chooses which one is
        /// returned.
        /// </summary>
        DataRow GetCurrentRecord(int dataContext);
    }
}
