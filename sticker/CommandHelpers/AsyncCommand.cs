/*
 * Wraps async delegates as ICommand objects, untyped and typed by T. CanExecute combines a busy
 * flag with an optional predicate. ExecuteAsync sets the flag, awaits the delegate, clears the
 * flag, then tells listeners to recheck. The ICommand members that bindings call forward to these
 * methods and start ExecuteAsync without awaiting it, sending any failure to the error handler
 * given at construction.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;

namespace sticker.CommandHelpers
{
    public class AsyncCommand : IAsyncCommand
    {
        /// <summary>
        /// True only while the delegate is being awaited, which makes CanExecute false, so a second
        /// ExecuteAsync during that time skips the delegate.
        /// </summary>
        bool _isExecuting;
        readonly Func<Task> _execute;
        readonly Func<bool> _canExecute;
        readonly IErrorHandler _errorHandler;

        public event EventHandler CanExecuteChanged;

        public AsyncCommand(Func<Task> execute, Func<bool> canExecute = null, IErrorHandler errorHandler = null)
        {
            _execute = execute;
            _canExecute = canExecute;
            _errorHandler = errorHandler;
        }

        public bool CanExecute()
        {
            // With a null predicate only the busy flag counts, so an idle command can always
            // execute.
            return !_isExecuting && (_canExecute?.Invoke() ?? true);
        }

        public async Task ExecuteAsync()
        {
            if (CanExecute())
            {
                try
                {
                    _isExecuting = true;
                    await _execute();
                }
                finally
                {
                    // The finally clears the flag even when the delegate throws; the exception
                    // then leaves the method, and RaiseCanExecuteChanged below is not reached.
                    _isExecuting = false;
                }
            }

            // This runs even when CanExecute was false and the delegate was skipped.
            RaiseCanExecuteChanged();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        #region Explicit implementations
        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute();
        }

        void ICommand.Execute(object parameter)
        {
            // Not awaited: ExecuteAsync keeps running, and any exception goes to the handler, or
            // is dropped when none was given.
            ExecuteAsync().FireAndForgetSafeAsync(_errorHandler);
        }
        #endregion
    }

    public class AsyncCommand<T> : IAsyncCommand<T>
    {
        bool _isExecuting;
        readonly Func<T, Task> _execute;
        readonly Func<T, bool> _canExecute;
        readonly IErrorHandler _errorHandler;

        public event EventHandler CanExecuteChanged;

        public AsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, IErrorHandler errorHandler = null)
        {
            _execute = execute;
            _canExecute = canExecute;
            _errorHandler = errorHandler;
        }

        public bool CanExecute(T parameter)
        {
            return !_isExecuting && (_canExecute?.Invoke(parameter) ?? true);
        }

        public async Task ExecuteAsync(T parameter)
        {
            if (CanExecute(parameter))
            {
                try
                {
                    _isExecuting = true;
                    await _execute(parameter);
                }
                finally
                {
                    _isExecuting = false;
                }
            }

            RaiseCanExecuteChanged();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        #region Explicit implementations
        bool ICommand.CanExecute(object parameter)
        {
            // The cast throws when the parameter is not a T, or is null for a value-type T; in
            // Execute below, that throw happens before the error handler is attached.
            return CanExecute((T)parameter);
        }

        void ICommand.Execute(object parameter)
        {
            ExecuteAsync((T)parameter).FireAndForgetSafeAsync(_errorHandler);
        }
        #endregion
    }
}
