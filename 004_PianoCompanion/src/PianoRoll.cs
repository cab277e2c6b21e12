using System;
using System.Runtime.CompilerServices;

using UIKit;

using PianoView;
using PianoCompanion.Screens;
using PianoCompanion.Helper;
using PianoCompanion.Controls;

using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;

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
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void ViewDidLayoutSubviews()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void DidRotate(UIInterfaceOrientation c)
		{
		}


		// EVENTS

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void OnPianoScrollPositionChanged (Object sender, EventArgs e)
		{
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		public void PositionChildren()
		{
		}
		
		[MethodImpl (MethodImplOptions.NoInlining)]
		private void OnPlusTapped(object sender, EventArgs e)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void OnMinusTapped(object sender, EventArgs e)
		{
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
			this.go(code, note, velocity);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void NoteOff (int note)
		{
			int code = 0x80;
			int velocity = 0;
			this.go(code, note, velocity);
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
		private void go (int code, int note, int velocity)
		{
			if (velocity == 0) {
				code = 0x80;
			}

			this.BeginInvokeOnMainThread (() => {
				byte channel;
				byte realCode;
				Helpers.GetProperCode (code, out channel, out realCode);

				this._player.SendMidiMessage ((byte)(realCode | channel), (byte)note, (byte)velocity);
				this._noteRecorder.Note ((byte)realCode, (byte)note, (byte)velocity);
			});
		}
	}
}
