/*
 * Throttle runs its action (Execute) with the latest Parameter once the timeout (ms, default 300) has
 * passed since Start was last called: a call within that time starts the timer again, so earlier
 * values are dropped. The action runs on the thread that called Start when it has a
 * SynchronizationContext (the main thread), else on the timer's thread. Dispose stops it.
 */
using System;
using PianoCompanion.Engine.Services;
using Zendelix.Services;
using Zendelix.Dto;
using Zendelix.Engine;
using System.Threading;
using Zendelix.Util;

namespace PianoCompanion.Engine
{
    public sealed class Throttle<T> 
    {
        private System.Timers.Timer _timer;
        private Action<T> _action;
        private ManualResetEvent _flag;
        private SynchronizationContext _context;
        private T _parameter;

        public Throttle(Action<T> action, double timeout = 300)
        {
            _action = action;
            _timer = new System.Timers.Timer(timeout) { AutoReset = false };
            _timer.Elapsed += HandleElapsed;
        }

        public Throttle(TimeSpan timeout) : this(null, timeout.TotalMilliseconds)
        {
        }

        public Action<T> Execute { get { return _action; } set { _action = value; } }

        public T Parameter { set { _parameter = value; Start(); } }

        private void HandleElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            var context = Interlocked.Exchange(ref _context, null);
            SendOrPostCallback run = state =>
            {
                _action?.Invoke(_parameter);
                context?.OperationCompleted();
            };
            if (context != null)
                context.Post(run, null);
            else
                run(null);
        }

        /// <summary>(Re)starts the timer; the context it runs the action on counts it as a pending operation meanwhile.</summary>
        public void Start()
        {
            _timer.Stop();
            if (_context == null && (_context = SynchronizationContext.Current) != null)
                _context.OperationStarted();
            _timer.Start();
        }

        public void Dispose()
        {
            _action = null;
            _timer.Dispose();
            Interlocked.Exchange(ref _context, null)?.OperationCompleted();
        }
    }
}
