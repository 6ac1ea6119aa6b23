// Stand-in for Android's main looper: plain replacement so the app's own code runs here.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace quabeTro.Stubs
{
    /// <summary>The one UI thread: runs posted work in order, is the SynchronizationContext of
    /// the code it runs (so awaits come back here), and counts async void operations in flight.</summary>
    internal sealed class UiThread : SynchronizationContext
    {
        readonly object _lock = new object();
        readonly Queue<(Action action, bool background)> _queue = new Queue<(Action, bool)>();
        readonly Thread _thread;
        readonly Action<Exception> _onError;
        readonly Action _afterWork;
        bool _stopped;
        bool _busy;
        int _foregroundQueued;
        int _operations;
        long _lastWork = Environment.TickCount64;

        public UiThread(Action<Exception> onError, Action afterWork)
        {
            _onError = onError;
            _afterWork = afterWork;
            _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>Async void methods and lambdas started on this thread and not yet finished.</summary>
        public int Operations => Volatile.Read(ref _operations);

        /// <summary>Background work (timers, animation ticks) does not keep the thread from being idle.</summary>
        public void Post(Action action, bool background = false)
        {
            lock (_lock)
            {
                if (_stopped)
                    return;
                _queue.Enqueue((action, background));
                if (!background)
                    _foregroundQueued++;
                Monitor.Pulse(_lock);
            }
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; }, Timeout.InfiniteTimeSpan);

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs func on the UI thread and waits for its result.</summary>
        public T Invoke<T>(Func<T> func, TimeSpan timeout)
        {
            if (IsCurrent)
                return func();
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { tcs.SetResult(func()); }
                catch (Exception e) { tcs.SetException(e); }
            });
            if (!tcs.Task.Wait(timeout))
                throw new TimeoutException("The UI thread is busy.");
            return tcs.Task.GetAwaiter().GetResult();
        }

        /// <summary>No foreground work queued or running, and none for quietMs.</summary>
        public bool IsIdle(int quietMs)
        {
            lock (_lock)
                return _foregroundQueued == 0 && !_busy && Environment.TickCount64 - _lastWork >= quietMs;
        }

        public void Stop()
        {
            lock (_lock)
            {
                _stopped = true;
                _queue.Clear();
                Monitor.Pulse(_lock);
            }
        }

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                (Action action, bool background) item;
                lock (_lock)
                {
                    while (_queue.Count == 0 && !_stopped)
                        Monitor.Wait(_lock);
                    if (_stopped)
                        return;
                    item = _queue.Dequeue();
                    if (!item.background)
                    {
                        _foregroundQueued--;
                        _busy = true;
                    }
                }
                try { item.action(); }
                catch (Exception e) { _onError(e); }
                try { _afterWork(); }
                catch (Exception e) { _onError(e); }
                if (!item.background)
                {
                    lock (_lock)
                    {
                        _busy = false;
                        _lastWork = Environment.TickCount64;
                    }
                }
            }
        }
    }
}
