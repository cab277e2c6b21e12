using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls
{
	/// <summary>The natural notes, as the staff row marks them.</summary>
	public enum ScaleNoteIndexEnum { C, D, E, F, G, A, B }

	/// <summary>The views of the staff row: five lines, the octave mark and, in the other modes, a note view.</summary>
	public sealed partial class StaffCell
	{
		public static readonly NSString CellKey = new NSString (nameof (StaffCell));

		const float PREFERENCE_X = 40, STAFF_MIDDLE = 30, GAP_STAFF_LINE = 8;

		StaffView note;
		object shownItem;
		int? octave, scaleIndex;
		int segmentCount;
		readonly OctaveBlock octaveBlock = new OctaveBlock ();
		readonly UIView in1 = new UIView (), in2 = new UIView (), in3 = new UIView (), in4 = new UIView (), in5 = new UIView (), in6 = new UIView ();
		UIView in2and5 { get { return in2; } }
		UIView in3and4 { get { return in3; } }
		UIView in4and6 { get { return in4; } }
		readonly UIColor gray = UIColor.LightGray, light = UIColor.White;

		sealed class OctaveBlock : UILabel
		{
			public UIColor ForeColor { set { TextColor = value; } }

			public int? ScaleIndex { get; set; }

			public void SetOctave (string octave)
			{
				Text = octave;
			}
		}
	}

	/// <summary>A chord's notes on a staff line, by name.</summary>
	public sealed class StaffView : UILabel
	{
		public void Bind (Chord chord)
		{
			Text = chord?.NotesString;
		}
	}
}
