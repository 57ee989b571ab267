namespace Velroren.AvocetVM.Client.Utilities
{
  using System;
  using System.Windows.Input;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// A generic command whose sole purpose is to relay its functionality to other
  /// objects by invoking delegates. The default return value for the CanExecute
  /// method is 'true'.
  /// </summary>
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:File name should match first type name", Justification="Pulled from internet code sample.")]
  public class RelayCommand<T> : ICommand
  {
    /// <summary>
    /// Required. The constructor rejects null.
    /// </summary>
    private readonly Action<T> _execute;

    /// <summary>
    /// May be null, meaning the command can always execute.
    /// </summary>
    private readonly Predicate<T> _canExecute;

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommand"/> class.
    /// </summary>
    /// <param name="execute">The execute.</param>
    public RelayCommand(Action<T> execute): this(execute, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommand"/> class.
    /// </summary>
    /// <param name="execute">The execute.</param>
    /// <param name="canExecute">The can execute.</param>
    /// <exception cref="ArgumentNullException">Throws exception if execute is null.</exception>
    public RelayCommand(Action<T> execute, Predicate<T> canExecute)
    {
      if (execute == null)
      {
        throw new ArgumentNullException("execute");
      }

      this._execute = execute;
      this._canExecute = canExecute;
    }


    #region EventHandlers
    /// <summary>
    /// A private backing event lets FireCanExecuteChanged raise it, which the public accessor-based
    /// event cannot do directly.
    /// </summary>
    private event EventHandler _canExecuteChanged;

    /// <summary>
    /// Raises the CanExecuteChanged.
    /// </summary>
    public void FireCanExecuteChanged()
    {
      if (this._canExecuteChanged != null)
      {
        // Handlers run synchronously on the calling thread.
        this._canExecuteChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Defines the method that determines whether the command can execute in its current state.
    /// </summary>
    /// <param name="parameter">The parameter passed to the can execute predicate.</param>
    /// <returns>True if there is no predicate; otherwise the predicate's result.</returns>
    public bool CanExecute(object parameter)
    {
      // The parameter is cast to T. A wrong type throws, and so does null when T is a value type.
      return this._canExecute == null || this._canExecute((T)parameter);
    }

    /// <summary>
    /// Occurs when the CanExecute method should be queried again.
    /// </summary>
    public event EventHandler CanExecuteChanged
    {
      add
      {
        this._canExecuteChanged += value;
      }

      remove
      {
        this._canExecuteChanged -= value;
      }
    }

    /// <summary>
    /// Executes the command.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    public void Execute(object parameter)
    {
      // The same cast rule applies as in CanExecute.
      this._execute((T)parameter);
    }
    #endregion
  }


  /// <summary>
  /// Parameterless variant. Any parameter passed through ICommand is ignored.
  /// </summary>
  public class RelayCommand : ICommand
  {
    private readonly Action _execute;

    private readonly Func<bool> _canExecute;

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommand"/> class.
    /// </summary>
    /// <param name="execute">The execute.</param>
    public RelayCommand(Action execute)
      : this(execute, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommand"/> class.
    /// </summary>
    /// <param name="execute">The execute.</param>
    /// <param name="canExecute">The can execute.</param>
    /// <exception cref="ArgumentNullException">Throws exception if execute is null.</exception>
    public RelayCommand(Action execute, Func<bool> canExecute)
    {
      if (execute == null)
      {
        throw new ArgumentNullException("execute");
      }

      this._execute = execute;
      this._canExecute = canExecute;
    }

    /// <summary>
    /// Defines the method that determines whether the command can execute in its current state.
    /// </summary>
    /// <param name="parameter">This parameter will always be ignored.</param>
    /// <returns>True if there is no predicate; otherwise the predicate's result.</returns>
    public bool CanExecute(object parameter)
    {
      // No predicate means the command is always executable.
      return this._canExecute == null || this._canExecute();
    }

    /// <summary>
    /// Occurs when the CanExecute method should be queried again.
    /// </summary>
    public event EventHandler CanExecuteChanged;

    /// <summary>
    /// The sender argument is ignored. Handlers always receive this command as the sender.
    /// </summary>
    public void RaiseCanExecuteChanged( Object sender, EventArgs args )
    {
        if (this.CanExecuteChanged != null)
        {
            this.CanExecuteChanged(this, args);
        }
    }

    /// <summary>
    /// Executes the command.
    /// </summary>
    public void Execute()
    {
      // Direct-call convenience. It skips CanExecute just as Execute(object) does.
      this._execute();
    }

    /// <summary>
    /// Executes the command.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    public void Execute(object parameter)
    {
      // The parameter is ignored, and the action runs without checking CanExecute.
      this._execute();
    }
  }
}
