using System;
using UIKit;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls
{
	/// <summary>The bar under the chords list: "Chord details" opens the selected chord; it shows only while a chord is selected.</summary>
	public sealed class ChordChooser
	{
		readonly UIButton _details = new UIButton ();

		public UIView View { get; } = new UIView ();

		public static ChordChooser AddChordChooser (Action showSelected, Action<Chord> showChord, UIView parent)
		{
			var chooser = new ChordChooser ();
			chooser._details.SetTitle ("Chord details", UIControlState.Normal);
			chooser._details.TouchUpInside += (s, e) => showSelected ();
			chooser.View.AddSubview (chooser._details);
			parent.AddSubview (chooser.View);
			return chooser;
		}

		public void SetHasChord (bool hasChord)
		{
			View.Hidden = !hasChord;
		}

		public void SetCanCompare (bool canCompare)
		{
		}
	}
}
