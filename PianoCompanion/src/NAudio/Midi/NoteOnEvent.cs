/*
 * Specializes a note event as a note-on that can be linked to a matching note-off through
 * linkedEvent. A new note number or channel is copied to the linked event so the pair stays
 * consistent. Setting the note length moves the linked event to this event's time plus that
 * length. The static fields give semitone offsets of the natural note letters across three
 * octaves, plus a rest marker.
 */
namespace NAudio.Midi
{
    /// <summary>
    /// Represents a Note On Event
    /// If velocity is set to 0, note on will be transmitted, which is actually
    /// in the MIDI 1.0 spec a note off event, with release velocity 64
    /// </summary>
    public sealed class NoteOnEvent : NoteEvent
    {
			/// <summary>
			/// Each row is 12 semitones above the one before, so c0 = 0, c = 12, c1 = 24 and c2 =
			/// 36.
			/// </summary>
			public static int c0 = 0;
			public static int d0 = 2;
			public static int e0 = 4;
			public static int f0 = 5;
			public static int g0 = 7;
			public static int a0 = 9;
			public static int b0 = 11;

			public static int c = 12;
			public static int d = 14;
			public static int e = 16;
			public static int f = 17;
			public static int g = 19;
			public static int a = 21;
			public static int b = 23;

			public static int c1 = 24;
			public static int d1 = 26;
			public static int e1 = 28;
			public static int f1 = 29;
			public static int g1 = 31;
			public static int a1 = 33;
			public static int b1 = 35;

			public static int c2 = 36;

			/// <summary>
			/// Minus one lies outside the 0 to 127 note range, so it can never collide with a real
			/// pitch.
			/// </summary>
			public static int rest = -1;

        /// <summary>
        /// Creates a note-on event with its linked note-off event duration ticks later
        /// </summary>
        public NoteOnEvent(long absoluteTime, int channel, int noteNumber, int velocity, int duration)
            : base(absoluteTime, channel, MidiCommandCode.NoteOn, noteNumber, velocity)
        {
            this.linkedEvent = new NoteEvent(absoluteTime, channel, MidiCommandCode.NoteOff, noteNumber, 0);
            NoteLength = duration;
        }

        /// <summary>
        /// Gets the linked note off event
        /// </summary>
        public NoteEvent OffEvent
        {
            get { return (NoteEvent)linkedEvent; }
        }

        /// <summary>
        /// Overrides the base class note number setting
        /// </summary>
        public sealed override int NoteNumber {
            set 
        	  {
                // The base setter validates first, so an out-of-range value throws before the
                // linked event is touched.
                base.NoteNumber = value;
                if (linkedEvent != null)
                {
                    ((NoteEvent)linkedEvent).NoteNumber = value;
                }
            }
        }

        /// <summary>
        /// Overrides the base class channel setting
        /// </summary>
        public sealed override int Channel {
            set 
        	{
                // The base setter enforces 1 to 16 first, so the linked event only ever receives a
                // valid channel.
                base.Channel = value;
                if (linkedEvent != null)
                {
                    ((NoteEvent)linkedEvent).Channel = value;
                }
            }
        }

        /// <summary>
        /// The note length
        /// </summary>
        public int NoteLength
        {
            set 
            {
                // The length is measured from the current AbsoluteTime, so set the start time
                // first; for example, a start of 480 with length 240 moves the off event to 720.
                // Without a linked event the value is not stored.
                if (linkedEvent != null)
                {
                    ((NoteEvent)linkedEvent).AbsoluteTime = AbsoluteTime + value;
                }
            }
        }
    }
}
