/*
 * A dialog that lists the progression patterns grouped by type. It is built in the constructor
 * from TrackManager.Track as it is at that moment. Each row shows a pattern's numerals and chord
 * names in that track's key; tapping a row fills the track with the pattern and raises
 * PatternSelected. The ChordProgression passed in is only stored.
 */
using System.Linq;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;
namespace PianoCompanion.Screens.ChordProgression
{
	public sealed partial class PatternsDialog : BaseDialogViewController
	{
		#region Nested Types
		public sealed class PopoverElementEx : RootElement
		{
			public PopoverElementEx(string caption) : base(caption)
			{
			}
			public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
			{
				base.Selected(dvc, tableView, path);
			}
			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
			}
			static readonly private UIColor color = UIColor.White;
			static readonly private UIColor highlightedColor = new UIColor(((float)0x22) / 255, ((float)0x9b) / 255, ((float)0xff) / 255, 1);
		}
		#endregion

		/// <summary>
		/// Made with each dialog; in this class only Dispose uses it.
		/// </summary>
		UICollectionView MemberCollectionView { get; } = new UICollectionView();
		UIPopoverController ElementPopover
		{
			set;
			get;
		}
		BaseDialogViewController PopupDialog
		{
			set;
			get;
		}
		ChordProgression ChordProgression
		{
			set;
			get;
		}
		public PatternsDialog(ChordProgression chordProgression)
			: base(UITableViewStyle.Grouped, null, false)
		{
			ChordProgression = chordProgression;
			Title = "Patterns";
			Refresh();
		}
		public void OnPatternSelected(Track track)
		{
			if (PatternSelected != null)
			{
				PatternSelected(track);
			}
		}
		public event PatternSelectedHandler PatternSelected;
		private void Refresh()
		{
			Root = new RootElement("Patterns");
			RefreshPatterns();
		}

		// Every pattern, under its mode on the current key's root; choosing one fills the current track with it.
		private void RefreshPatterns()
		{
			var track = TrackManager.Track;
			var patterns = Zendelix.Services.Container.Instance.Get<ProgressionPatterns>();
			// Types appear in the order they are first met in the pattern list.
			foreach (var mode in patterns.Patterns.GroupBy(p => p.Type))
			{
				// The header names the key's root from the track's scale cast to an int, followed
				// by the pattern type.
				var section = new Section("In " + Chord.RootName((int)track.Scale) + " " + mode.Key);
				foreach (var pattern in mode)
				{
					// Row text is the numerals, a colon, then the chord names separated by spaces;
					// each tap handler captures its own pattern.
					section.Add(new StringElement(patterns.Numerals(pattern, track.Scale) + ": " + string.Join(" ", patterns.ChordsIn(pattern, track.Scale).Select(c => c.Name)), () =>
					{
						patterns.FillTrack(track, pattern);
						OnPatternSelected(track);
					}));
				}
				Root.Add(section);
			}
		}


		protected override void Dispose(bool disposing)
		{
			this.MemberCollectionView.Layer.DoubleSided = false;
			MemberCollectionView.RemoveGradientLayers();


			base.Dispose(disposing);
		}
	} 
}
