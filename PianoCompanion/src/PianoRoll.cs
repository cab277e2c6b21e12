/*
 * The piano screen: the scrolling 88-key keyboard with its caret strip, + and - for the size of
 * the keys, and a recorder. Each key pressed reaches NoteOn/NoteOff as the keyboard's observer;
 * from there it goes to the app's player (in the Container) and to the recorder. The preview
 * plays the recording back through the keyboard, and Export writes it as a MIDI file into the
 * Documents folder.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

using UIKit;
using CoreGraphics;
using NAudio.Midi;

using PianoView;
using PianoCompanion.Screens;
using PianoCompanion.Helper;
using PianoCompanion.Controls;

using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Midi;

namespace PianoCompanion
{
	public sealed class PianoRoll : BaseUIViewController, INoteObserver
	{
		// INITIALIZERS

		const int A0 = 21;
		const int ScrollViewHeight = 50;


		// PROPERTIES

		public RangeIterator<int> PianoSize {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return (this._pianoSize); }
		}

		public PianoScrollView PianoScroll {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return (this._pianoScroll); }
		}

		public PianoView.PianoView PianoView {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return (this._pianoView); }
		}

		public NoteRecorder Recorder {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return (this._noteRecorder); }
		}


		// METHODS

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void ViewDidLoad()
		{
			base.ViewDidLoad ();
			Title = "Piano";
			View.BackgroundColor = UIColor.White;
			this._player = Zendelix.Services.Container.Resolve<Player> ();
			this._noteRecorder = new NoteRecorder ();
			this._noteRecorder.NotePlayed += OnNotePlayed;
			// KeysOnScreen values, from the most keys (the piano's limit) to the largest keys.
			this._pianoSize = new RangeIterator<int> (new[] { 20, 17, 14, 11, 8 });
			this._pianoScroll = new PianoScrollView ();
			this._pianoScroll.CaretPositionChanged += OnPianoScrollPositionChanged;
			this._pianoView = this._pianoScroll.PianoView;
			this._pianoView.NoteStateObserver.Subscribe (this);
			// The key images, the app's own key assets (as PianoKey names them).
			this._pianoView.WhitePianoKeyImage = "assets/Key_White_0.png";
			this._pianoView.WhitePianoKeyImagePressed = "assets/Key_White_Pressed_0.png";
			this._pianoView.BlackPianoKeyImage = "assets/Key_Black_0.png";
			this._pianoView.BlackPianoKeyImagePressed = "assets/Key_Black_Pressed_0.png";
			View.AddSubview (this._pianoScroll);

			AddButton ("-", OnMinusTapped);
			AddButton ("+", OnPlusTapped);
			AddButton ("Record", (s, e) => this._noteRecorder.StartRecording ());
			AddButton ("Stop", (s, e) => { this._noteRecorder.StopRecording (); this._noteRecorder.StopPreview (); });
			AddButton ("Preview", (s, e) => this._noteRecorder.PlayPreview ());
			AddButton ("Clear", (s, e) => this._noteRecorder.ClearNotes ());
			AddButton ("Export", OnExportTapped);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void AddButton (string title, EventHandler tapped)
		{
			var button = new UIButton (new CGRect (10 + 100 * (View.Subviews.Length - 1), 7, 90, ScrollViewHeight - 14));
			button.SetTitle (title, UIControlState.Normal);
			button.TouchUpInside += tapped;
			View.AddSubview (button);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void ViewDidLayoutSubviews()
		{
			PositionChildren ();
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void DidRotate(UIInterfaceOrientation fromInterfaceOrientation)
		{
			PositionChildren ();
		}


		// EVENTS

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void OnPianoScrollPositionChanged (Object sender, EventArgs e)
		{
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		public void PositionChildren()
		{
			// The buttons take a row of ScrollViewHeight along the top; the keyboard the rest.
			this._pianoScroll.Frame = new CGRect (0, ScrollViewHeight, View.Bounds.Width, View.Bounds.Height - ScrollViewHeight);
		}
		
		/// <summary>
		/// Larger keys: fewer of them fit, down to the last size.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		private void OnPlusTapped(object sender, EventArgs e)
		{
			this._pianoSize.IncrementInd ();
			this._pianoScroll.KeysOnScreen = this._pianoSize.Current;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void OnMinusTapped(object sender, EventArgs e)
		{
			this._pianoSize.DecrementInd ();
			this._pianoScroll.KeysOnScreen = this._pianoSize.Current;
		}

		/// <summary>
		/// The preview lights the keys; as their observer this screen then sounds them.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		private void OnNotePlayed (int code, int note, int velocity)
		{
			if (code == 0x90 && velocity > 0)
				this._pianoScroll.PlayNote (note, velocity);
			else
				this._pianoScroll.StopNote (note);
		}

		/// <summary>
		/// Writes the recording as a one-track MIDI file at 120 beats a minute in 4/4, its notes at
		/// the recorded ticks; with nothing recorded it writes nothing and says so.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		private void OnExportTapped (object sender, EventArgs e)
		{
			this._noteRecorder.StopRecording ();
			if (!this._noteRecorder.HasNotes) {
				Alert ("Nothing to export", "Record some notes first.");
				return;
			}
			var events = new MidiEventCollection (0, NoteRecorder.TicksPerQuarterNote);
			events.AddEvent (new TempoEvent (500000, 0), 0);
			events.AddEvent (new TimeSignatureEvent (0, 4, 2, 24, 8), 0);
			long time = 0;
			foreach (var recorded in this._noteRecorder.OrderedNotes)
				events.AddEvent (new NoteEvent (time = recorded.Time, 1, (MidiCommandCode)recorded.Code, recorded.Note, recorded.Velocity ?? 0), 0);
			events.AddEvent (new MetaEvent (MetaEventType.EndTrack, 0, time), 0);
			var path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.MyDocuments), "Recording.mid");
			MidiService.ExportMidi (path, events);
			Alert ("Exported", path);
		}

		/// <summary>
		/// Leaving the screen stops the preview, which releases the keys it sounds.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void ViewWillDisappear (bool animated)
		{
			base.ViewWillDisappear (animated);
			this._noteRecorder.StopPreview ();
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void UnbindEvents()
		{
		}
		
		[MethodImpl (MethodImplOptions.NoInlining)]
		private void HandleNoteChanged(object sender, NoteChangedEventArgs e)
		{

		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		public void NoteOn (int note, int velocity)
		{
			int code = (velocity == 0) ? (0x80) : (0x90);
			this.SendNote(code, note, velocity);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void NoteOff (int note)
		{
			int code = 0x80;
			int velocity = 0;
			this.SendNote(code, note, velocity);
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		protected sealed override void Dispose (bool disposing)
		{
		}


		// PRIVATE

		private RangeIterator<int> _pianoSize;
		private PianoScrollView _pianoScroll;
		private PianoView.PianoView _pianoView;
		private Player _player;
		protected NoteRecorder _noteRecorder;


		// Observer

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void SendNote (int code, int note, int velocity)
		{
			if (velocity == 0) {
				code = 0x80;
			}

			this.BeginInvokeOnMainThread (() => {
				byte channel;
				byte realCode;
				Helpers.GetProperCode (code, out channel, out realCode);

				this._player?.SendMidiMessage ((byte)(realCode | channel), (byte)note, (byte)velocity);
				this._noteRecorder.Note (realCode, (byte)note, (byte)velocity);
			});
		}
	}
}
