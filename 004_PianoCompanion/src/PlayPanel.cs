using System;

using Foundation;
using UIKit;
using CoreGraphics;
using ObjCRuntime;

using Zendelix;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;

using PianoCompanion.Controls;
using PianoCompanion.Helper;




using System.Runtime.CompilerServices;

namespace PianoCompanion
{
	//
	// Play ScalePanel
	//

	public sealed class PlayPanel : UIView {
		//
		// DATA
		//

		public enum SourceType {
			Chord = 0,
			Scale = 1,
		}


		//
		// PROPERTIES
		//

		public bool Loop { get; }

		public int OctaveMax { get; set; }

		public int OctaveMin { get; set; }

		public nfloat Octave { get; set; }

		public Action OctaveChanged { set { _octaveChanged = value; } }

		public void NeedStopPlayer () => StopPlayer ();


		//
		// PLAY/SETUP/SWITCH
		//

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void PlayPanel_IndexSelected (int selectedIndex)
		{
		}



		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Loop_Changed(object source, EventArgs e)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Arpegio_Changed(object source, EventArgs e)
		{
		}


		//
		// LIFECYCLE
		//

		[MethodImpl (MethodImplOptions.NoInlining)]
		public PlayPanel()
		{
		}


		//
		// PLAYING
		//

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void StartPlaying(bool stopOnly = false)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void PlayerStopped (object sender, EventArgs e)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void StopPlayer()
		{
		}


		//
		// UPDATE
		//

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Update (Chord chord, Action lastTapped)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Update (Scale scale, Action lastTapped)
		{
		}


		//
		// UPDATE
		//

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void Update()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void LayoutSubviews()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		protected sealed override void Dispose(bool disposing)
		{
		}


		//
		// PRIVATE
		//	

		private Player _player;

		private Chord _chord;
		private Scale _scale;
		private SourceType _type;

		private bool _isPlaying;
		private UILabel _octavelabel;
		private UILabel _loopLabel;
		private UILabel _arpeggioLabel;
		private UISwitch _loopSwitch;
		private UISwitch _arpeggioSwitch;

		private UISegmentedControlEx _panel;
		private Action _octaveChanged;
	}
}
