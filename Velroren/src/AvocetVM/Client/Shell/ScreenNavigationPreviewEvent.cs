using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;
using Velroren.AvocetVM.Data;

namespace Velroren.AvocetVM.Client.Shell {
    /// <summary>
    /// Event raised from the shell main view model to enable the shell to cancel the navigation programmatically
    /// </summary>
    public class ScreenNavigationPreviewEvent : ScreenNavigationEvent {

        /// <summary>
        /// Enables the shell to cancel the navigation.  For example to abort navigation when the user clicks cancel in a
        /// prompt or dialog.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// constructor is private - use <see cref="FromBaseEvent"/>
        /// </summary>
        private ScreenNavigationPreviewEvent(ScreenNavigationEvent baseEvent) 
            : base(baseEvent.TreeNodeId, 
                   baseEvent.SourceConfiguration == null ? null : new XElement(baseEvent.SourceConfiguration),
                   (baseEvent.FilterCollection == null ? null : new List<FilterEntry>(baseEvent.FilterCollection))) { }

        /// <summary>
        /// Factory method to wrap a <see cref="ScreenNavigationEvent"/> as a <see cref="ScreenNavigationPreviewEvent"/> 
        /// </summary>
        public static ScreenNavigationPreviewEvent FromBaseEvent(ScreenNavigationEvent baseEvent) {
            // The base event's configuration element and filter list are copied, so handlers
            // working on the preview see their own copies and changes to them do not reach the
            // original event; the tree node id is passed through as is.
            return new ScreenNavigationPreviewEvent(baseEvent){Cancel = false}; //initially wraps the base event, Cancel is always false
        }
    }
}
