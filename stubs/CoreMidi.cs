// Stands in for iOS CoreMidi: a client with no devices attached. The host's "midi B1 B2 B3"
// command delivers a packet to every input port, as if from a connected keyboard.
using System;
using System.Collections.Generic;

namespace CoreMidi
{
	public class MidiObject
	{
		public string Name { get; set; }
	}

	public class MidiEndpoint : MidiObject
	{
		public static MidiEndpoint VirtualDestination { get; } = new MidiEndpoint { Name = "virtual" };
		public bool IsOffline => false;
		public static MidiEndpoint FromSource (MidiEndpoint source) => source;
	}

	public class ObjectAddedOrRemovedEventArgs : EventArgs
	{
		public MidiEndpoint Child { get; set; }
	}

	public class IOErrorEventArgs : EventArgs
	{
	}

	public class MidiPacket
	{
		public MidiPacket (long timeStamp, byte[] bytes) { Bytes = bytes; }
		public byte[] Bytes { get; }
	}

	public class MidiPacketList
	{
		public MidiPacketList (MidiPacket[] packets) { }
	}

	public class MidiPacketsEventArgs : EventArgs
	{
		public MidiPacket[] Packets { get; set; }
	}

	public class MidiClient : IDisposable
	{
		public void Dispose () { }
		public MidiClient (string name) { }
		/// <summary>
		/// These events are declared but never raised in this stub, while a CoreMIDI client raises
		/// them as devices and endpoints come and go.
		/// </summary>
		public event EventHandler<ObjectAddedOrRemovedEventArgs> ObjectAdded;
		public event EventHandler<ObjectAddedOrRemovedEventArgs> ObjectRemoved;
		public event EventHandler<IOErrorEventArgs> IOError;
		public nint SourceCount => 0;
		public MidiEndpoint GetSource (nint index) => throw new ArgumentOutOfRangeException (nameof (index));
		public MidiPort CreateInputPort (string name) => MidiPort.Input (name);
		public MidiPort CreateOutputPort (string name) => new MidiPort ();
	}

	public class MidiPort : IDisposable
	{
		public void Dispose ()
		{
			lock (_inputs)
				_inputs.Remove (this);
		}
		static readonly List<MidiPort> _inputs = new List<MidiPort> ();
		public event EventHandler<MidiPacketsEventArgs> MessageReceived;

		internal static MidiPort Input (string name)
		{
			var port = new MidiPort ();
			lock (_inputs)
				_inputs.Add (port);
			return port;
		}

		internal static void Reset ()
		{
			lock (_inputs)
				_inputs.Clear ();
		}

		internal static void Deliver (byte[] bytes)
		{
			MidiPort[] ports;
			lock (_inputs)
				ports = _inputs.ToArray ();
			foreach (var port in ports)
				port.MessageReceived?.Invoke (port, new MidiPacketsEventArgs { Packets = new[] { new MidiPacket (0, bytes) } });
		}

		public void Connect (MidiEndpoint endpoint) { }
		public void Disconnect (MidiEndpoint endpoint) { }
		/// <summary>
		/// Sends nothing, whereas a CoreMIDI output port passes the packets on to the endpoint it
		/// is given.
		/// </summary>
		public void Send (MidiEndpoint endpoint, MidiPacketList packets) { }
	}
}
