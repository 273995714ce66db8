/*
 * Awaits a task inside an async void method, so callers need not await it, and passes any
 * exception to the handler.
 */
using System.Threading.Tasks;

namespace sticker.CommandHelpers
{
    public static class TaskUtilities
    {
        public static async void FireAndForgetSafeAsync(this Task task, IErrorHandler handler = null)
        {
            try
            {
                await task;
            }
            catch (System.Exception ex)
            {
                // With a null handler, the exception is dropped.
                handler?.HandleError(ex);
            }
        }
    }
}
