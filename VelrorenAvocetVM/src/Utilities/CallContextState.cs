using System.Collections.Generic;
using System;

namespace Velroren.AvocetVM.Utilities
{

    /// <summary>
    /// This is a base class for storing state between calls within a certain call
    /// context. State is allocated and freed using the syntax of
    ///  System.Runtime.Remoting.Messaging.CallContext
    /// </summary>
    [Serializable]
    public class CallContextState
    {
        /// <summary>
        /// Unlike CallContextInternal, each instance owns its store, so state is scoped to the
        /// object, not the thread.
        /// </summary>
        Dictionary<string, object> datastore;

        public CallContextState()
        {
            datastore = new Dictionary<string, object>();
        }

        public void FreeNamedDataSlot(string name)
        {
            if (name != null)
            {
                // Removing an absent name does nothing.
                datastore.Remove(name);
            }
        }

        public object GetData(string name)
        {
            object data;
            // A missing key returns null, indistinguishable from a stored null.
            if (!datastore.TryGetValue(name, out data))
            {
                data = null;
            }

            return data;
        }

        public void SetData(string name, object data)
        {
            datastore[name] = data;
        }
    }
}
