/*
 * Adds a timeout to any Task<TResult> by racing it against a cancellable delay.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QCPRClassroom.Extensions
{
    public static class TaskExtensions
    {
        public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout)
        {
            using (var timeoutCancellationTokenSource = new CancellationTokenSource())
            {
                var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
                if (completedTask == task)
                {
                    // Cancelling releases the pending delay. On timeout the original task is not
                    // cancelled and keeps running; only the awaiting caller gets TimeoutException.
                    timeoutCancellationTokenSource.Cancel();
                    return await task;  // Very important in order to propagate exceptions
                }
                throw new TimeoutException("The operation has timed out.");
            }
        }
    }
}
