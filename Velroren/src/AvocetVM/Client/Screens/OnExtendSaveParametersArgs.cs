/*
 * Wraps a list of invoker parameters so a receiver can read it or swap in another list; the
 * constructor stores the list reference it is given and does not copy it.
 */
namespace Velroren.AvocetVM.Client.Screens
{
	using System;
	using System.Collections.Generic;
	using Velroren.AvocetVM.BusinessInvoker;

	public class OnExtendSaveParametersArgs : EventArgs
	{
		private List<InvokerParameter> invokerParams;

		public OnExtendSaveParametersArgs(List<InvokerParameter> invokerParams)
		{
			this.invokerParams = invokerParams;
		}

		public List<InvokerParameter> InvokerParams
		{
			get { return invokerParams; }
			set { invokerParams = value; }
		}
	}
}
