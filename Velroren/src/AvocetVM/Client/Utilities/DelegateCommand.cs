/*
 * Wraps an action and an optional predicate as an ICommand, so Execute passes its parameter to the
 * action and CanExecute passes it to the predicate.
 */
using System;
using System.Windows.Input;

namespace Velroren.AvocetVM.Client.Utilities
{
	public class DelegateCommand : ICommand
	{
		readonly Predicate<object> _canExecute;
		readonly Action<object> _execute;

		public event EventHandler CanExecuteChanged;

		public DelegateCommand(Action<object> execute) : this(execute, null)
		{
		}

		public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
		{
			_execute = execute;
			_canExecute = canExecute;
		}

		public bool CanExecute(object parameter)
		{
			// With no predicate, the command always reports that it can run.
			return _canExecute == null ? true : _canExecute(parameter);
		}

		public void Execute(object parameter)
		{
			_execute(parameter);
		}

		public void RaiseCanExecuteChanged()
		{
			// Listeners check CanExecute again only when the owner calls this method.
			if (CanExecuteChanged != null)
				CanExecuteChanged(this, EventArgs.Empty);
		}
	}
}
