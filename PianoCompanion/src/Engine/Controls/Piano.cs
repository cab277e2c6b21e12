using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;
using UIKit;
using Zendelix.Services;

namespace PianoCompanion.Engine.Controls
{
	/// <summary>The keyboard of a piano cell: a scale or chord on the keys, with finger numbers over the notes they play.</summary>
	public sealed class Piano : VCPiano
	{
		int[] _fingers, _notes;

		public PianoType Hand { get; set; }

		public Scale Scale { set { ShowScale (value); } }

		public Chord Chord { set { ShowChord (value); } }

		/// <summary>The positions in the scale (0 = the root) the fingers play.</summary>
		public int[] LeftHandUsedNotes { set { _notes = value; SetNeedsLayout (); } }

		public int[] RightHandUsedNotes { get; set; }

		public int[] LeftHandFingers { set { _fingers = value; SetNeedsLayout (); } }

		public int[] RightHandFingers { get; set; }

		public override void LayoutSubviews ()
		{
			base.LayoutSubviews ();
			ShowFingers (_notes, _fingers);
		}
	}

	/// <summary>The staff of a piano cell.</summary>
	public sealed class Staff : UIView
	{
		readonly VCStaff _staff = new VCStaff (Container.Instance.Get<StaffScripts> (), null);

		public Staff ()
		{
			AddSubview (_staff);
		}

		public Scale Scale { set { _staff.Scale = value; } }

		public Chord Chord { set { _staff.Chord = value; } }

		public override void LayoutSubviews ()
		{
			_staff.Frame = Bounds;
		}
	}
}
