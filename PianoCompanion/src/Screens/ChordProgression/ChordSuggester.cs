/*
 * A collection view of chord sections. ChordTrackItems fills it with ChordService.Suggest for a
 * chord in the track's key, and SuggestSpecificChord fills it with chords on one root, filtered by
 * the letters of their names. Both go through Show, which stores the sections, passes them with a
 * pick callback to ListChords, and reloads. GetChordForPath indexes the stored sections, so its
 * paths must come from the last Show. Each cell shows a chord's name next to a panel coloured by
 * the chord, and each header shows its section's title.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Foundation;
using UIKit;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;

namespace PianoCompanion.Screens.ChordProgression
{
	/// <summary>Chords to pick, in sections: those that fit after a chord of a track (from the track's key), or the chords on one root.</summary>
	public sealed partial class ChordSuggester : BaseUICollectionView
	{
		List<ChordSection> _sections = new List<ChordSection>();

		/// <summary>Told of the chord picked.</summary>
		public Action<UICollectionViewCell, Chord> ChordSelected { get; set; }

		public ChordSuggester()
		{
			RegisterClassForCell(typeof(UICollectionViewCellEx), UICollectionViewCellEx.CHORD_SUGGESTER_CELL);
		}

		/// <summary>Lists the chords that fit after the chord, from the track's key (C major when it has none).</summary>
		public void ChordTrackItems(Chord chord, bool animated, Track track)
		{
			var key = track.Scale ?? ScaleTable.Scales.First().At(Zendelix.Services.Semitone.C);
			// The chord is kept so that a later SuggestSpecificChord call without a root uses its
			// root.
			_lastChord = chord;
			Show(ChordService.Suggest(chord, key));
		}

		/// <summary>Lists the chords (that may be had) on the root (else the last chord's) whose names' letters begin as the type does.</summary>
		public void SuggestSpecificChord(string type, bool animated, int? root = null)
		{
			var service = Zendelix.Services.Container.Instance.Get<ChordService>();
			// The root is the given one, else the last chord's, else 0. Each name is stripped of
			// every character other than ASCII letters and '#', then compared by ordinal prefix.
			// "C#m7" becomes "C#m", which the type "C#m" matches, and so does "C#maj7" ("C#maj").
			// Chords must also pass HasOrCanBuy.
			var chords = service.GetChords(root ?? _lastChord?.Root ?? 0, ChordsFilterMode.All)
				.Where(c => System.Text.RegularExpressions.Regex.Replace(c.Name, @"[^A-Za-z#]", "").StartsWith(type, StringComparison.Ordinal) && service.HasOrCanBuy(c)).ToList();
			Show(new List<ChordSection> { new ChordSection(ChordGroup.Other, chords) { Title = type + " chords" } });
		}

		Chord _lastChord;

		void Show(List<ChordSection> sections)
		{
			_sections = sections;
			// The lambda reads ChordSelected when a chord is picked, so a handler set after Show
			// still receives picks.
			ListChords(sections, (cell, chord) => ChordSelected?.Invoke(cell, chord));
			ReloadData();
		}

		public Chord GetChordForPath(NSIndexPath path)
		{
			// The section index picks the section and the item index picks the chord inside it.
			return _sections[(int)path.Section].Chords[path.Item];
		}

		#region Nested Types

		public sealed partial class UICollectionViewCellEx : UICollectionViewCell
		{
			/// <summary>
			/// Reuse identifier, also registered by the chord progression list.
			/// </summary>
			public static readonly NSString CHORD_SUGGESTER_CELL = new NSString("ChordSuggesterCell");

			readonly UIView LeftMemberView = new UIView();
			readonly UILabel _name = new UILabel();

			public UICollectionViewCellEx()
			{
				ContentView.AddSubviews(LeftMemberView, _name);
			}

			public static void FillChordName(UILabel label, Chord chord, int howViewInList)
			{
				label.Text = chord.Name;
			}

			public static void FillRelativeChordName(UILabel label, string chordValue, int howViewInList)
			{
			}

			Chord chord;

			/// <summary>
			/// Stores the chord so that LayoutSubviews can colour the left panel again.
			/// </summary>
			public void Update(Chord chord, Action<UICollectionViewCell, Chord> Callback)
			{
				this.chord = chord;
				FillChordName(_name, chord, 0);
				UpdateLeftPanel();
			}
			void UpdateLeftPanel()
			{
				LeftMemberView.BackgroundColor = StaticResources.Controls.BackgroundChord(chord);
			}
			/// <summary>
			/// Recolours the left panel from the stored chord on every layout pass.
			/// </summary>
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
			readonly UILabel MemberLabel = new UILabel();
			ChordSection _section;

			public UICollectionViewHeader()
			{
				AddSubview(MemberLabel);
			}

			/// <summary>
			/// Stores the section so that LayoutSubviews can restore its title.
			/// </summary>
			public void Update(ChordSection section)
			{
				_section = section;
				MemberLabel.Text = section.Title;
			}
			public override void LayoutSubviews()
			{
				MemberLabel.Text = _section?.Title;
				// Coloured by the section's first chord, which is null for an empty section or
				// before Update.
				MemberLabel.BackgroundColor = StaticResources.Controls.BackgroundChord(_section?.Chords.FirstOrDefault());
			}
			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
			}
		}
	} 
}
