using System;
using System.Collections.Specialized;

namespace PianoCompanion.Controls
{
    /// <summary>An event the staff page reported: its name and its arguments.</summary>
    public sealed class TriggeredEventArgs : EventArgs
    {
        public string EventName { get; private set; }

        public string arguments;

        /// <summary>Reads the "event" and "arguments" entries the web view's bridge passes.</summary>
        public static TriggeredEventArgs CreateEvent(StringDictionary values)
        {
            return new TriggeredEventArgs { EventName = values["event"], arguments = values["arguments"] ?? "" };
        }
    }
}
