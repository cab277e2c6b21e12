using System;

using Foundation;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;

namespace PianoCompanion.Screens.ChordProgression
{
	public sealed partial class ChordSuggester : BaseUICollectionView
	{
		#region Nested Types

		public sealed partial class UICollectionViewCellEx : UICollectionViewCell
		{
			public static void FillChordName(UILabel label, Chord chord, int howViewInList)
			{
			}

			public static void FillRelativeChordName(UILabel label, string chordValue, int howViewInList)
			{
			}

			Chord chord;

			public void Update(Chord chord, Action<UICollectionViewCell, Chord> Callback)
			{
				this.chord = chord;
				UpdateLeftPanel();
				if (Callback != null) Callback(this, chord);
			}
			void UpdateLeftPanel()
			{
				LeftMemberView.BackgroundColor = StaticResources.Controls.BackgroundChord(chord);
			}
			public override void LayoutSubviews()
			{
				LeftMemberView.BackgroundColor = StaticResources.Controls.BackgroundChord(chord);
			}
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					this.BackgroundColor = UIColor.Clear;
				}
				base.Dispose(disposing);
			}
		}
		#endregion
	}
	public partial class ChordSuggester : BaseUICollectionView
	{
		public sealed partial class UICollectionViewHeader : UICollectionReusableView
		{

			public void Update(ChordSection section)
			{
			}
			public override void LayoutSubviews()
			{
				MemberLabel.Text = "Balls";
				MemberLabel.BackgroundColor = StaticResources.Controls.BackgroundChord(ChordSection.TonalChord.First.Chord);
			}
			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
			}
		}
	} 
}
