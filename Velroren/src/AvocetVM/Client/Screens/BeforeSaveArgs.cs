/*
 * Event arguments holding two flags: HasErrors is fixed at construction, while DoSave has a
 * setter, so it is the only value a handler can change for the code that raised the event to read
 * back.
 */
using System;

namespace Velroren.AvocetVM.Client.Screens
{
    #region BeforeSaveArgs

    public class BeforeSaveArgs : EventArgs
    {
        private bool _doSave;
        private bool _hasErrors;

        private BeforeSaveArgs()
        {
        }

        public BeforeSaveArgs(bool hasErrors, bool doSave)
        {
            _hasErrors = hasErrors;
            _doSave = doSave;
        }

        public bool DoSave
        {
            get
            {
                return _doSave;
            }
            set
            {
                _doSave = value;
            }
        }

        public bool HasErrors
        {
            get
            {
                return _hasErrors;
            }
        }
    }

    #endregion
}
