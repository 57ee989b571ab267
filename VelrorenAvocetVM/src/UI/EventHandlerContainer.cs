using System;
using System.Collections.Generic;
using System.Linq;

namespace Velroren.AvocetVM.UI
{
    /// <summary>
    /// Contains an easy way to register event handlers and then call into them directly
    /// </summary>
    public class EventHandlerContainer<TEventArgs> where TEventArgs : EventArgs
    {
        /// <summary>
        /// One handler per id; setting an id again replaces the earlier handler rather than adding
        /// to it.
        /// </summary>
        private Dictionary<string, IEventHandlerWrapper<TEventArgs>> _handlerLookup;
        public EventHandlerContainer()
        {
             _handlerLookup = new Dictionary<string, IEventHandlerWrapper<TEventArgs>>();
        }
        /// <summary>
        /// Removes all items from the container.
        /// </summary>
        public void Clear()
        {
            _handlerLookup.Clear();
        }

        public bool Exists(string id)
        {
            return _handlerLookup.ContainsKey(id);
        }

        /// <summary>
        /// Sets a new custom windows event handler for the specified id.
        /// </summary>
        /// <param name="id">The custom event handler identifier.</param>
        /// <param name="handlerWrapper">A wrapper around the event handler.</param>
        public void SetEventHandler(string id, IEventHandlerWrapper<TEventArgs> handlerWrapper)
        {
            // Null or empty ids are rejected here, so lookups by such ids in TryExecute can never
            // find a handler.
            if (string.IsNullOrEmpty(id))
                throw new ArgumentOutOfRangeException("id");
            // Indexer assignment overwrites any existing entry, and a null wrapper may be stored;
            // TryExecute treats that as not found.
            _handlerLookup[id] = handlerWrapper;
        }

        /// <summary>
        /// Tries to run the event handler based on an id and a set of event arguments.
        /// </summary>
        /// <param name="id">The event identifier</param>
        /// <param name="e">The event arguments to be passed to the event</param>
        public bool TryExecute(string id, TEventArgs e)
        {
            bool retVal = false;
            IEventHandlerWrapper<TEventArgs> handlerWrapper;
            // A null id makes the dictionary lookup throw ArgumentNullException, unlike
            // Exists-style checks that callers might expect to be lenient.
            var getHandlerOkay = _handlerLookup.TryGetValue(id, out handlerWrapper);
            if(getHandlerOkay && handlerWrapper != null)
            {
                // Args is stored on the wrapper even when Handler is null, so the wrapper keeps
                // the last arguments passed for its id.
                handlerWrapper.Args = e;
                if(handlerWrapper.Handler != null)
                {
                    // The container itself is passed as sender, not the object that raised the
                    // original event.
                    handlerWrapper.Handler(this, e);
                    retVal = true;
                }
            }
            // True only when a non-null handler actually ran; false for an unknown id, a null
            // wrapper or a null handler.
            return retVal;
        }
        
    }
}
