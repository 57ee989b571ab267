/*
 * Event arguments that wrap an InitializeScreenParams, which must not be null, and give a handler
 * an InitializeArguments slot to fill with an OnScreenInitializeArgs. The slot starts null and
 * stays null unless a handler assigns it.
 */
using System;

namespace Velroren.AvocetVM.Client.Screens
{
	public class OnGetInitializeArgumentsArgs : EventArgs
	{
        private InitializeScreenParams _initializeScreenParams;
        private OnScreenInitializeArgs _initializeArguments;

        private OnGetInitializeArgumentsArgs()
        {
		}

        public OnGetInitializeArgumentsArgs(InitializeScreenParams initializeScreenParams)
        {
			// Rejecting null here means the InitializeScreenParams getter can never return null on
			// a constructed instance.
			if (initializeScreenParams == null)
			{
				throw new ArgumentNullException("initializeScreenParams");
			}

            _initializeScreenParams = initializeScreenParams;
		}

		public InitializeScreenParams InitializeScreenParams
        {
            get
            {
                return _initializeScreenParams;
            }
        }

        public OnScreenInitializeArgs InitializeArguments
        {
            get
            {
                return _initializeArguments;
            }
            set
            {
                _initializeArguments = value;
            }
        }
	}
}
