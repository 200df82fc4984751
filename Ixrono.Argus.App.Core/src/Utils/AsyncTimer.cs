/*
 * Runs a callback over and over on a background task, waiting five minutes before the first run
 * and after each run, until this instance is cancelled or disposed. The timer is itself the
 * cancellation source whose token stops the waits and the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.Utils
{
    public sealed class AsyncTimer : CancellationTokenSource
    {
        private const int TimeoutMilliSeconds = 5 * 60 * 1000; // 5 minutes
        
        public AsyncTimer(Func<Task> callback)
        {
            Task.Run(async () =>
            {
                // A cancel during either wait ends the task through the exception Task.Delay
                // throws, not through the while check.
                await Task.Delay(TimeoutMilliSeconds,  this.Token);

                while (!IsCancellationRequested)
                {
                    try
                    {
                        await callback.Invoke();
                    }
                    catch (Exception)
                    {
                        // A failed run does not end the timer; the next run comes after the wait.
                    }

                    if (!IsCancellationRequested)
                    {
                        await Task.Delay(TimeoutMilliSeconds, this.Token).ConfigureAwait(false);
                    }
                }
            });
        }

        /// <summary>
        /// Only an explicit dispose cancels the token, which stops the loop before the base source
        /// is released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Cancel();
            }

            base.Dispose(disposing);
        }
    }
}
