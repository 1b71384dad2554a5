// Stand-in for the phone's main (UI) thread and its message queue (Android's Looper/Handler):
// one thread runs queued work and due timers in order; other threads post to it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace PhoneHost
{
    internal sealed class MainLoop
    {
        private readonly object _lock = new object();
        private readonly Queue<Action> _queue = new Queue<Action>();
        private readonly List<LoopTimer> _timers = new List<LoopTimer>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private Thread _thread = Thread.CurrentThread;
        private bool _quit;

        public MainLoop()
        {
            Context = new LoopSynchronizationContext(this);
        }

        public SynchronizationContext Context { get; }

        public bool IsMainThread => Thread.CurrentThread == _thread;

        public bool HasQuit
        {
            get { lock (_lock) return _quit; }
        }

        public void Post(Action action)
        {
            lock (_lock)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>
        /// Runs callback every interval on this loop while it returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (_lock)
            {
                _timers.Add(new LoopTimer { Due = _clock.Elapsed + interval, Interval = interval, Callback = callback });
                Monitor.PulseAll(_lock);
            }
        }

        public void Quit()
        {
            lock (_lock)
            {
                _quit = true;
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>
        /// Runs action on the calling thread as the main thread, with the loop's context.
        /// </summary>
        public void RunOnThisThread(Action action)
        {
            var previous = SynchronizationContext.Current;
            _thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(Context);
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Pumps the queue on the calling thread until condition holds (true), or the loop quits
        /// or the timeout passes (false). Exceptions from queued work end the pump, as a crash.
        /// </summary>
        private static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(50);

        public bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            var result = false;
            RunOnThisThread(() =>
            {
                var deadline = timeout == Timeout.InfiniteTimeSpan ? TimeSpan.MaxValue : _clock.Elapsed + timeout;
                while (!(result = condition()))
                {
                    // The condition is looked at again at least every PollInterval, since work off
                    // the main thread can make it true without queueing anything here.
                    var poll = _clock.Elapsed + PollInterval;
                    var next = TakeNext(poll < deadline ? poll : deadline);
                    if (next != null)
                    {
                        next();
                    }
                    else if (_quit || _clock.Elapsed >= deadline)
                    {
                        return;
                    }
                }
            });
            return result;
        }

        private Action TakeNext(TimeSpan deadline)
        {
            lock (_lock)
            {
                while (true)
                {
                    if (_quit) return null;
                    // Queued work always runs ahead of a timer that is already due. Android's
                    // message queue orders both by due time, so there an earlier-due timer runs
                    // first.
                    if (_queue.Count > 0) return _queue.Dequeue();
                    var now = _clock.Elapsed;
                    LoopTimer first = null;
                    foreach (var timer in _timers)
                    {
                        if (first == null || timer.Due < first.Due) first = timer;
                    }
                    if (first != null && first.Due <= now)
                    {
                        _timers.Remove(first);
                        return () => RunTimer(first);
                    }
                    if (now >= deadline) return null;
                    var wake = first == null || first.Due > deadline ? deadline : first.Due;
                    var wait = wake - now;
                    Monitor.Wait(_lock, wait > TimeSpan.FromMilliseconds(int.MaxValue) ? Timeout.InfiniteTimeSpan : wait);
                }
            }
        }

        private void RunTimer(LoopTimer timer)
        {
            if (!timer.Callback()) return;
            lock (_lock)
            {
                timer.Due = _clock.Elapsed + timer.Interval;
                _timers.Add(timer);
            }
        }

        private sealed class LoopTimer
        {
            public TimeSpan Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
        }

        private sealed class LoopSynchronizationContext : SynchronizationContext
        {
            private readonly MainLoop _loop;

            public LoopSynchronizationContext(MainLoop loop)
            {
                _loop = loop;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _loop.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_loop.IsMainThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    _loop.Post(() =>
                    {
                        try { d(state); }
                        catch (Exception e) { error = e; }
                        finally { done.Set(); }
                    });
                    done.Wait();
                    if (error != null) throw error;
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
