using System.Collections.Concurrent;
using System.Linq;
using SQLite;

namespace SharedInterfacesShared.Utilities.Cache
{
    /// <summary>
    /// this method ensures thoat always only one connection to db is used at a time. 
    /// Database should not be opened multi times at the same time durig the app life.
    /// If only one connection is created, then any lock works from SQLie side. 
    /// Normally we would expect that database connection is opened only once during app lifetime.
    /// But gthat is not the case asl sdab. IN DAtabase methods, we startup our database in restclasses everytiem methods are run.
    /// THrefore we need locks in software side also
    /// </summary>
    public class SqliteConnectionManager
    {
        private static readonly object padlock = new object();

        private static ConcurrentDictionary<string, SQLiteConnection> _connections =
            new ConcurrentDictionary<string, SQLiteConnection>();

        /// <summary>
        /// Returns the connection cached under key. databasePath and databasePassword are used only
        /// the first time a key is seen, so a later call with the same key but another path still
        /// gets the first connection.
        /// </summary>
        public static SQLiteConnection GetConnection(string key, string databasePath, string databasePassword)
        {
            SQLiteConnection conn = null;
            if (_connections.TryGetValue(key, out conn))
                return conn;

            //lock connection creation
            lock (padlock)
            {
                // Checked again inside the lock because another thread may have added the key
                // after the unlocked check. Without this, two connections could be opened for one
                // key.
                if (_connections.TryGetValue(key, out conn))
                    return conn;

                conn = new SQLiteConnection(
                    new SQLiteConnectionString(
                        databasePath,
                        SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache,
                        true,
                        databasePassword,
                        db =>
                        {
                            // added to turn off memory security manually
                            // memory security is cleaning deletebale items from memory when deleted which causes major slowness in sqlite db here
                            db.Execute("PRAGMA cipher_memory_security = OFF;");
                        }));
                _connections[key] = conn;

                return conn;
            }
        }

        /// <summary>
        /// Closes and disposes every cached connection and empties the cache. Callers still holding
        /// one of these connections now hold a disposed object. The next GetConnection call opens a
        /// new connection.
        /// </summary>
        public static void CloseConnections()
        {
            lock (padlock)
            {
                foreach (var connection in _connections)
                {
                    if (connection.Value == null)
                        continue;

                    connection.Value.Close();
                    connection.Value.Dispose();
                }

                _connections.Clear();
            }
        }
    }
}
