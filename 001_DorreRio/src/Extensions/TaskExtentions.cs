/*
 * Awaits a task but gives up with a TimeoutException if it has not finished within the given time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DorreRio.Extensions
{
    public static class TaskExtentions
    {
        public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout)
        {
            using (var timeoutCancellationTokenSource = new CancellationTokenSource())
            {
                // Races the task against a cancellable delay; if the delay wins, the task is not
                // cancelled and keeps running.
                if (await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token)) == task)
                {
                    // Cancelling stops the pending delay, and awaiting the finished task returns
                    // its result or rethrows its exception.
                    timeoutCancellationTokenSource.Cancel();
                    return await task;
                }
                else
                {
                    throw new TimeoutException("The operation has timed out.");
                }
            }
        }
    }
}
