/*
 * Throttle pairs an Action<T> with a System.Timers timer, a handler for its Elapsed event and a
 * ManualResetEvent flag. The constructor takes the action and a timeout that defaults to 300, and
 * Start and Dispose drive the timer.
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

        public Throttle(Action<T> action, double timeout = 300)
        {
        }

        private void HandleElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
        }

        public void Start()
        {
        }

        public void Dispose()
        {
        }
    }
}
