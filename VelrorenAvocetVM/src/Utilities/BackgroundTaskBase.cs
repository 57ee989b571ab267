/*
 * Base for background jobs that records which targets each message type goes to and whether the
 * run was cancelled. The constructor seeds the target table with defaults for every message type
 * BackgroundWorkerUtils reports, and SetMessageTargets overrides entries. CheckCancelRun polls the
 * attached BackgroundWorker so work loops can stop early.
 */
namespace Velroren.AvocetVM.Utilities
{
    using System.Collections.Generic;
    using System.ComponentModel;

    public class BackgroundTaskBase : IBackgroundWorker
    {
        private BackgroundWorker _worker;
        private bool _cancelled = false;
        /// <summary>
        /// Targets per message type; a type absent from this table reads back as
        /// MessageTargets.None.
        /// </summary>
        private Dictionary<MessageType, MessageTargets> _targetsLookup;

        public BackgroundTaskBase()
        {
            _targetsLookup = new Dictionary<MessageType, MessageTargets>();

            foreach (MessageType messageType in BackgroundWorkerUtils.GetMessageTypes())
            {
                _targetsLookup[messageType] = BackgroundWorkerUtils.GetDefaultMessageTargets(messageType);
            }
        }

        public BackgroundWorker Worker
        {
            get { return this._worker; }
            set { this._worker = value; }
        }

        public bool Cancelled
        {
            get {  return _cancelled; }
            set { _cancelled = true; } 
        }

        public void SetMessageTargets(MessageType messageType, MessageTargets messageTargets)
        {
            this._targetsLookup[messageType] = messageTargets;
        }

        public MessageTargets GetMessageTargets(MessageType messageType)
        {
            MessageTargets result;

            if (false == this._targetsLookup.TryGetValue(messageType, out result))
            {
                result = MessageTargets.None;
            }

            return result;
        }

        /// <summary>
        /// Call periodically from the work loop: a pending cancellation on the worker sets
        /// Cancelled. With no worker attached, only the existing flag is reported.
        /// </summary>
        public bool CheckCancelRun()
        {
            if (null != this.Worker && this.Worker.CancellationPending)
            {
                this.Cancelled = true;
            }

            return this.Cancelled;
        }
    }
}
