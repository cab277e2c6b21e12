/*
 * Connects the app to the online CoreMIDI sources and turns incoming note messages into
 * NoteChanged events. Construction creates a MIDI client with one input port and one output port,
 * then connects the sources already present. Sources that appear or disappear later are followed
 * through client events, and _sources holds the connected names. Any failure during setup goes to
 * Workspace.ReportError instead of being thrown. Reinit tears everything down and builds it again.
 * SendPacket needs a completed setup because it writes through the output port.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Zendelix.Services;
using CoreMidi;
using Foundation;
using System.Runtime.CompilerServices;

namespace PianoCompanion.Helper
{
	public sealed class MidiKeyboardService
	{
		#region Fields

		private MidiClient client;
		private MidiPort inputPort;
		private MidiPort outputPort;
		/// <summary>
		/// Localisation manager.
		/// </summary>
		private ILocalization _localization;
		private Workspace _workspace;

		private List<string> _sources;

		/// <summary>
		/// Occurs when note changed.
		/// </summary>
		public event EventHandler<NoteChangedEventArgs> NoteChanged;

		/// <summary>
		/// Raises the <see cref="NoteChanged"/> event.
		/// </summary>
		/// <param name="e">The <see cref="NoteChangedEventArgs"/> instance containing the event data.</param>
		public void OnNoteChanged(NoteChangedEventArgs e)
		{
			// Copying the delegate first means a handler removed on another thread between the
			// check and the call cannot cause a NullReferenceException.
			var handler = NoteChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion

		#region Constructor
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MidiKeyboardService(ILocalization localization, Workspace workspace)
		{
			_localization = localization;
			_workspace = workspace;
			SafeInit();
		}
		#endregion

		#region Methods

		private void SafeInit()
		{
			try
			{
				Init();
			}
			catch(Exception ex)
			{
				_workspace.ReportError(ex);   
			}
		}

		/// <summary>
		/// Close must run first, because Init builds nothing while client is still set.
		/// </summary>
		public void Reinit()
		{
			Close();
			SafeInit();
		}

		/// <summary>
		/// Ports are disposed before the client that created them. Each field is nulled so the next
		/// Init sees client as null and rebuilds.
		/// </summary>
		public void Close()
		{
			if (inputPort != null)
			{
				inputPort.Dispose();
				inputPort = null;
			}
			if (outputPort != null)
			{
				outputPort.Dispose();
				outputPort = null;
			}
			if (client != null)
			{
				client.Dispose();                
				client = null;
			}
		}

		/// <summary>
		/// Initializes MIDI instance and connects ports.
		/// </summary>
		private void Init()
		{
			if (client == null)
			{
				_sources = new List<string>();

				// create client
				client = new MidiClient("Piano Companion Client");
				client.ObjectAdded += OnObjectAdded;
				client.ObjectRemoved += OnObjectRemoved;
				client.IOError += OnIOError;
				// create input and output ports
				inputPort = client.CreateInputPort("Piano Companion In Port");
				inputPort.MessageReceived += OnMessageReceived;
				outputPort = client.CreateOutputPort("Piano Companion Out Port");

				ConnectExistingDevices();
			}
		}

		void OnIOError (object sender, IOErrorEventArgs e)
		{
		}

		private void ConnectExistingDevices()
		{
			var count = client.SourceCount;

			for (int i = 0; i < count; i++)
			{
				var source = MidiEndpoint.FromSource(client.GetSource(i));
				// Offline sources are skipped. A name already in _sources is not connected again,
				// so two devices sharing a name get one connection.
				if (!source.IsOffline && !_sources.Any((name) => name == source.Name))
				{
					_sources.Add(source.Name);
					inputPort.Connect(source);
				}
			}
		}

		/// <summary>
		/// Sends midi package.
		/// </summary>
		public void SendPacket(params MidiPacket[] packets)
		{
			var dest = MidiEndpoint.VirtualDestination;
			outputPort.Send(dest, new MidiPacketList(packets));
		}


		void OnObjectAdded(object sender, ObjectAddedOrRemovedEventArgs e)
		{
			_sources.Add(e.Child.Name);
			inputPort.Connect(MidiEndpoint.FromSource(e.Child));
		}

		void OnObjectRemoved(object sender, ObjectAddedOrRemovedEventArgs e)
		{
			_sources.Remove(e.Child.Name);
			inputPort.Disconnect(MidiEndpoint.FromSource(e.Child));
		}

		void OnMessageReceived(object sender, MidiPacketsEventArgs e)
		{
			foreach (var packet in e.Packets)
			{
				// Only note-on (0x9n) and note-off (0x8n) messages change a key (a note-on of velocity 0
				// releases it); others, such as the sustain pedal or active sensing, are ignored.
				var status = packet.Bytes.Length < 3 ? 0 : packet.Bytes[0] & 0xF0;
				if (status != 0x80 && status != 0x90)
					continue;
				// The second byte is read as the MIDI note number. Subtracting 21 maps note 21,
				// the lowest piano key, to 0, so middle C (60) becomes 39.
				var key = packet.Bytes[1] - 21;
				OnNoteChanged(new NoteChangedEventArgs(key, packet.Bytes[1], packet.Bytes[2], status == 0x90 && packet.Bytes[2] > 0));
			}
		}
		#endregion
	}
}
