/*
 * Implements IStorageUtils on a SQLite database in the personal folder, keeping file contents as
 * byte arrays in one table and string values in another, each keyed by path. Every operation opens
 * its own connection and closes it before returning. A static lock serializes database work across
 * all instances in the process. The constructor creates both tables, and each method checks again
 * that the table it uses exists before querying; saves use insert-or-replace, so writing an
 * existing path overwrites its row.
 */
using System.IO;
using System.Linq;
using SQLite;
using System;

namespace Velroren.AvocetVM.Utilities
{
    public class SQLiteStorage : IStorageUtils
    {
        /// <summary>
        /// EnsureTableExists looks this table up in sqlite_master by the class name, so a rename
        /// changes which table is checked for.
        /// </summary>
        private class FilesTable
        {
            /// <summary>
            /// Key is the primary key, which Delete&lt;FilesTable&gt;(path) and InsertOrReplace
            /// both match on.
            /// </summary>
            [Column("Key"), PrimaryKey]
            public string Key { get; set; }
            [Column("Data")]
            public byte[] Data { get; set; }
        }

        private class StringsTable
        {
            [Column("Key"), PrimaryKey]
            public string Key { get; set; }
            [Column("Data")]
            public string Data { get; set; }
        }

        /// <summary>
        /// Static, so every SQLiteStorage instance shares one lock over the same database file.
        /// </summary>
        private static readonly object _semaphore = new object();
        private readonly string _database = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Constants.MobileLegacyCacheDB);

        public SQLiteStorage()
        {
            using (var connection = new SQLiteConnection(_database))
            {
                connection.BeginTransaction();
                connection.CreateTable<FilesTable>();
                connection.CreateTable<StringsTable>();
                connection.Commit();
            }
        }

        public bool FileExists(string path)
        {
            lock (_semaphore)
            {
                using (var connection = new SQLiteConnection(_database))
                {
                    EnsureTableExists<FilesTable>(connection);
                    return connection.Table<FilesTable>().Any(x => x.Key == path);
                }
            }
        }

        public void DeleteFile(string path)
        {
            lock (_semaphore)
            {
                using (var connection = new SQLiteConnection(_database))
                {
                    EnsureTableExists<FilesTable>(connection);
                    // Deletes by primary key; a path with no row deletes nothing and reports
                    // nothing.
                    connection.Delete<FilesTable>(path);
                }
            }
        }

        public long FileSize(string path)
        {
            lock (_semaphore)
            {
                using (var connection = new SQLiteConnection(_database))
                {
                    EnsureTableExists<FilesTable>(connection);

                    // Key is the primary key, so at most one row matches, and SingleOrDefault
                    // gives null for a missing path, which becomes -1.
                    var dataBase = connection.Table<FilesTable>().SingleOrDefault(x => x.Key == path);
                    if (dataBase != null)
                    {
                        return dataBase.Data.Length;
                    }
                    return -1;
                }
            }
        }

        public void LoadFile(string path, Action<Stream> onLoad)
        {
            lock (_semaphore)
            {
                using (var connection = new SQLiteConnection(_database))
                {
                    EnsureTableExists<FilesTable>(connection);
                    var dataBase = connection.Table<FilesTable>().SingleOrDefault(x => x.Key == path);
                    if (dataBase != null)
                    {
                        // onLoad reads a MemoryStream over the stored bytes while the lock is
                        // still held, so a slow callback delays every other storage call; a
                        // missing path never calls onLoad.
                        onLoad(new MemoryStream(dataBase.Data));
                    }
                }
            }
        }

        public void SaveFile(string path, Action<Stream> onSave)
        {
            using (var ms = new MemoryStream())
            {
                // onSave writes into memory before the lock is taken, and only the finished byte
                // array reaches the database; a callback that writes nothing stores an empty
                // array.
                onSave(ms);

                var dataBase = new FilesTable
                {
                    Key = path,
                    Data = ms.ToArray()
                };

                lock (_semaphore)
                {
                    using (var connection = new SQLiteConnection(_database))
                    {
                        EnsureTableExists<FilesTable>(connection);
                        connection.InsertOrReplace(dataBase);
                    }
                }
            }
        }

        public string LoadString(string path)
        {
            lock (_semaphore)
            {
                using (var connection = new SQLiteConnection(_database))
                {
                    EnsureTableExists<StringsTable>(connection);
                    var dataBase = connection.Table<StringsTable>().SingleOrDefault(x => x.Key == path);
                    if (dataBase != null)
                    {
                        return dataBase.Data;
                    }
                }
            }
            // A missing key gives an empty string, matching what the file-based LocalStorage
            // returns.
            return string.Empty;
        }

        public void SaveString(string path, string value)
        {
            lock (_semaphore)
            {
                using (var connection = new SQLiteConnection(_database))
                {
                    EnsureTableExists<StringsTable>(connection);
                    var dataBase = new StringsTable{ Key = path, Data = value };
                    connection.InsertOrReplace(dataBase);
                }
            }
        }

        private void EnsureTableExists<T>(SQLiteConnection connection)
        {
            // Asks sqlite_master for a table named after T; ExecuteScalar<string> gives null when
            // no row comes back, and only then is the table created inside a transaction.
            string name = connection.CreateCommand("SELECT name FROM sqlite_master WHERE type='table' AND name=?", typeof(T).Name).ExecuteScalar<string>();
            if (name == null)
            {        
                connection.BeginTransaction();
                connection.CreateTable<T>();
                connection.Commit();
            }
        }
    }
}
