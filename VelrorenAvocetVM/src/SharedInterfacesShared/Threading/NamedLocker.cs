using System.Collections.Concurrent;

namespace SharedInterfacesShared.Threading
{
    /// <summary>
    /// This class is used to manage named concurrent locks
    /// MSDN example could be useful to regulate maximum number of concurrent operations: http://msdn.microsoft.com/en-us/library/system.collections.concurrent.concurrentdictionary(v=vs.110).aspx
    /// </summary>
    public static class NamedLocker
    {
        private static readonly ConcurrentDictionary<string, object> _lockDictionary = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// Returns the same object for a name until RemoveLock is called for it, so callers can
        /// lock on the result. A name seen for the first time gets a new object.
        /// </summary>
        public static object GetLock(string lockName)
        {
            return _lockDictionary.GetOrAdd(lockName, (obj) => { return new object(); });
        }

        /// <summary>
        /// After removal, GetLock hands out a new object for this name, so a thread still holding
        /// the old one no longer excludes new callers. Removing an unknown name does nothing.
        /// </summary>
        public static void RemoveLock(string lockName)
        {
            object result;
            _lockDictionary.TryRemove(lockName, out result);
        }
    }
}
