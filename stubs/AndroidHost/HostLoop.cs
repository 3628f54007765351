// Stands in for Android's main looper: one main thread, a queue of posted work, delayed timers and
// the SynchronizationContext that brings awaits back to the main thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace CalbeNex.Droid
{
    public class HostLoop : SynchronizationContext
    {
        class Timer { public long Due; public TimeSpan Interval; public Func<bool> Callback; }

        readonly object _gate = new object();
        readonly Queue<(SendOrPostCallback Work, object State)> _queue = new Queue<(SendOrPostCallback, object)>();
        readonly List<Timer> _timers = new List<Timer>();
        readonly Stopwatch _clock = Stopwatch.StartNew();
        int _operations;

        /// <summary>The thread that pumps the queue (the one that started or drives the host).</summary>
        public Thread MainThread { get; private set; } = Thread.CurrentThread;
        public bool IsInvokeRequired => Thread.CurrentThread != MainThread;
        /// <summary>Receives failures of posted work; on a phone they would end the app.</summary>
        public Action<Exception> Crashed { get; set; }
        /// <summary>Runs each time the queue is drained; returns true when it did something.</summary>
        public Func<bool> Drained { get; set; }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_gate) { _queue.Enqueue((d, state)); Monitor.PulseAll(_gate); }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (!IsInvokeRequired) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref _operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        public void BeginInvoke(Action action) => Post(_ => action(), null);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (_gate)
            {
                _timers.Add(new Timer { Due = _clock.ElapsedMilliseconds + (long)interval.TotalMilliseconds, Interval = interval, Callback = callback });
                Monitor.PulseAll(_gate);
            }
        }

        /// <summary>
        /// Runs posted work and due timers on the calling thread (which becomes the main thread) until
        /// nothing ran for <paramref name="quiet"/>. While async void work (event handlers, commands)
        /// is still under way and <paramref name="waitForOperations"/> says so, it waits on, up to
        /// <paramref name="busyLimit"/>.
        /// </summary>
        public void RunUntilIdle(TimeSpan quiet, TimeSpan busyLimit, Func<bool> waitForOperations)
        {
            var previous = Current;
            MainThread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            try
            {
                long start = _clock.ElapsedMilliseconds, last = start;
                while (true)
                {
                    if (RunOne() || (Drained != null && Drained()))
                    {
                        last = _clock.ElapsedMilliseconds;
                        continue;
                    }
                    long now = _clock.ElapsedMilliseconds;
                    bool busy = Volatile.Read(ref _operations) > 0 && now - start < busyLimit.TotalMilliseconds && waitForOperations();
                    if (now - last >= quiet.TotalMilliseconds && !busy)
                        return;
                    lock (_gate)
                    {
                        if (_queue.Count == 0)
                            Monitor.Wait(_gate, 10);
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        bool RunOne()
        {
            (SendOrPostCallback Work, object State) item = default;
            Timer timer = null;
            lock (_gate)
            {
                if (_queue.Count > 0)
                    item = _queue.Dequeue();
                else
                {
                    long now = _clock.ElapsedMilliseconds;
                    timer = _timers.Find(t => t.Due <= now);
                    if (timer == null)
                        return false;
                    _timers.Remove(timer);
                }
            }
            try
            {
                if (timer == null)
                    item.Work(item.State);
                else if (timer.Callback())
                    lock (_gate)
                    {
                        timer.Due = _clock.ElapsedMilliseconds + (long)timer.Interval.TotalMilliseconds;
                        _timers.Add(timer);
                    }
            }
            catch (Exception ex)
            {
                Crashed?.Invoke(ex);
            }
            return true;
        }
    }
}
