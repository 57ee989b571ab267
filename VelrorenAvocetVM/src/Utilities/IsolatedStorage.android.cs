/*
 * Implements IStorageUtils over the isolated storage store for the application, treating each path
 * as a file inside that store. Every method opens the store afresh and disposes it before
 * returning, so no store handle is kept between calls. Loading and saving pass an open stream to a
 * callback from the caller, which must finish its reads or writes before returning, because the
 * stream is disposed right after. The two string methods throw NotImplementedException.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace Velroren.AvocetVM.Utilities
{
    public class IsolatedStorage : IStorageUtils
    {

        public bool FileExists(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                return store.FileExists(path);
            }
        }

        /// <summary>
        /// The existence check opens and disposes its own store first, so a missing path returns
        /// without ever calling the store's DeleteFile.
        /// </summary>
        public void DeleteFile(string path)
        {
            if (FileExists(path))
            {
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    store.DeleteFile(path);
                }
            }
        }

        public long FileSize(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // The size is read from the file at that path inside the isolated store. It
                // returns -1 when no such file exists.
                if (store.FileExists(path))
                {
                    using (IsolatedStorageFileStream stream = store.OpenFile(path, FileMode.Open, FileAccess.Read))
                    {
                        return stream.Length;
                    }
                }
                else
                {
                    return -1;
                }
            }
        }

        public void LoadFile(string path, Action<Stream> onLoad)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // A missing file returns without calling onLoad, and since the method returns
                // nothing, that skipped callback is the caller's only sign that nothing loaded.
                if (!store.FileExists(path))
                {
                    return;
                }
                else
                {
                    using (IsolatedStorageFileStream stream = store.OpenFile(path, FileMode.Open, FileAccess.Read))
                    {
                        onLoad(stream);
                    }
                }
            }
        }

        public void SaveFile(string path, Action<Stream> onSave)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Any existing file is removed before opening with FileMode.Create, so the stored
                // content afterwards is exactly what onSave writes.
                if (store.FileExists(path))
                {
                    store.DeleteFile(path);
                }
                using (IsolatedStorageFileStream stream = store.OpenFile(path, FileMode.Create, FileAccess.Write))
                {
                    onSave(stream);
                }
            }
        }
        /// <summary>
        /// This class keeps no string values, unlike the other IStorageUtils implementations here,
        /// so a caller that uses string storage through it gets this exception.
        /// </summary>
        public string LoadString(string path)
        {
            throw new NotImplementedException("The LoadString function was not implemented for the IsolatedStorage Util");
        }

        public void SaveString(string path, string value)
        {
            throw new NotImplementedException("The SaveString function was not implemented for the IsolatedStorage Util");
        }
    }
}
