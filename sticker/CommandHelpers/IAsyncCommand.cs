/*
 * Async command contracts, untyped and typed by T, that add an awaitable ExecuteAsync and a typed
 * CanExecute to ICommand, plus an error callback.
 */
using System.Windows.Input;
using System.Threading.Tasks;

namespace sticker.CommandHelpers
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();
        bool CanExecute();
    }

    public interface IAsyncCommand<T> : ICommand
    {
        Task ExecuteAsync(T parameter);
        bool CanExecute(T parameter);
    }

    public interface IErrorHandler
    {
        void HandleError(System.Exception ex);
    }
}
