/*
 * Runs a callback repeatedly at a fixed interval through Device.StartTimer until Stop is called.
 * Stop cancels the current run's token source and swaps in a fresh one, so the same timer can be
 * started again afterwards.
 */
using System;
using System.Threading;
using Xamarin.Forms;

namespace eRedbook
{
    public class CancellableTimer
    {
        private readonly TimeSpan timespan;
        private readonly Action callback;
        private CancellationTokenSource cancellationTokenSource;

        public CancellableTimer(TimeSpan timespan, Action callback)
        {
            this.timespan = timespan;
            this.callback = callback;
            this.cancellationTokenSource = new CancellationTokenSource();
        }

        public void Start()
        {
            // The tick lambda captures this local instead of the field. After Stop swaps the
            // field, ticks from this run keep checking the old, cancelled source and end. A later
            // Start captures the new source.
            var cts = cancellationTokenSource; // safe copy
            Device.StartTimer(timespan,
                () =>
                {
                    // Returning false tells Device.StartTimer not to reschedule. Returning true
                    // keeps the tick repeating every timespan.
                    if (cts.IsCancellationRequested) return false;
                    callback.Invoke();
                    return true;
                });
        }

        public void Stop()
        {
            // The exchange is atomic and returns the previous source, so the cancelled source is
            // exactly the one the running tick captured.
            Interlocked.Exchange(
                ref cancellationTokenSource, new CancellationTokenSource())
                .Cancel();
        }
    }


}
