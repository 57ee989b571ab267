/*
 * Routes every file and string storage call to one shared IStorageUtils instance, a SQLiteStorage
 * created on the first call through getStorage and reused afterwards; each public method only
 * forwards its arguments.
 */
using System;
using System.IO;

namespace Velroren.AvocetVM.Utilities
{
    public static class StorageUtils
    {
		private static IStorageUtils storage = null;


        private static IStorageUtils getStorage()
        {
            // Null only until the first call; after that every call shares the same instance.
            if (storage == null)
            {
                storage = new SQLiteStorage();
            }
            return storage;
        }


		public static bool FileExists(string path)
		{
			return getStorage().FileExists(path);
		}

		public static void DeleteFile(string path)
		{
			getStorage().DeleteFile(path);
		}

		public static long FileSize(string path)
		{
			return getStorage().FileSize(path);
		}

		public static void LoadFile(string path, Action<Stream> onLoad)
		{
			getStorage().LoadFile(path, onLoad);
		}

		public static void SaveFile(string path, Action<Stream> onSave)
		{
			getStorage().SaveFile(path, onSave);
		}

		public static string LoadString(string path)
		{
			return getStorage().LoadString(path);
		}

		public static void SaveString(string path, string value)
		{
			getStorage().SaveString(path, value);
		}
	}
}
