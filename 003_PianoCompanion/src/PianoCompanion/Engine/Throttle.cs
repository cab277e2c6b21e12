/*
 * Throttle runs an Action<T> with the latest Parameter once the timeout (ms, default 300) has passed
 * since the parameter was last set: earlier values within that time are dropped. Dispose stops it.
 */
using System;
using PianoCompanion.Engine.Services;
using Zendelix.Services;
using Zendelix.Dto;
using Zendelix.Engine;
using System.Threading;
using System.Threading.Tasks;
using Zendelix.Util;

namespace PianoCompanion.Engine
{
    public sealed class Throttle<T> 
    {
        private System.Timers.Timer _timer;
        private Action<T> _action;
        private ManualResetEvent _flag;

        private readonly double _timeout;
        private T _parameter;
        private int _calls;

        public Throttle(Action<T> action, double timeout = 300)
        {
            _action = action;
            _timeout = timeout;
        }

        public T Parameter { set { _parameter = value; Start(); } }

        private void HandleElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
        }

        public async void Start()
        {
            var call = Interlocked.Increment(ref _calls);
            await Task.Delay(TimeSpan.FromMilliseconds(_timeout));
            if (call == _calls && _action != null)
                _action(_parameter);
        }

        public void Dispose()
        {
            _action = null;
        }
    }
}
