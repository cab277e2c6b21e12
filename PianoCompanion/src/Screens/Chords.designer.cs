using System;
using System.Linq;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using MTSplitViewLib;
using UIKit;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Helper;
using Zendelix.Controls;

namespace PianoCompanion.Screens
{
	/// <summary>The views the chords screen's layout holds: the root button, the chords table, the recent chords; and what the details read.</summary>
	public sealed partial class Chords
	{
		UITableView tvChords;
		UIButton btnRootSelector;
		UILabel lblClear;
		RecentChords _recentChords;

		public override void LoadView ()
		{
			View = new UIView (UIScreen.MainScreen.Bounds);
			btnRootSelector = new UIButton (new CGRect (10, 0, 150, 32));
			btnRootSelector.SetTitle (PianoCompanion.Engine.MainServices.mainServices.Settings.LastRootSemitoneForChords.ToString (), UIControlState.Normal);
			View.AddSubview (btnRootSelector);
			lblClear = new UILabel ();
			tvChords = new UITableView (new CGRect (0, 110, 320, View.Bounds.Height - 110));
			View.AddSubview (tvChords);
		}

		/// <summary>The chord the details show: the selected one, else the first of the list.</summary>
		public Chord ChordItem {
			get { return SelectedChord ?? ChordService.GetChords ((int)_chordsFilter.RootNote, _chordsFilter.FilterMode).FirstOrDefault (); }
		}

		public Library Library { get; set; }

		public LibraryItem LibraryItem { get; set; } = new LibraryItem (null, null);

		public ChordsSplitView Container {
			get { return _container; }
		}

		public void UpdateLibraries (Library library)
		{
			Library = library;
		}

		/// <summary>The recent chords over the list, and "Find chord" added to the navigation bar.</summary>
		void ConfigNavBarButtons ()
		{
			NavigationItem.RightBarButtonItems = System.Linq.Enumerable.ToArray (System.Linq.Enumerable.Append (NavigationItem.RightBarButtonItems ?? new UIBarButtonItem[0], new UIBarButtonItem ("Find chord".LocalizedString (), UIBarButtonItemStyle.Plain, (s, e) => NavigationController.PushViewController (new ChordsDialog (this) { RootNote = (int)_chordsFilter.RootNote }, true))));
			_recentChords = new RecentChords { ChordSelected = OpenChordDetails };
			AddChildViewController (_recentChords);
			_recentChords.View.Frame = new CGRect (170, 0, 150, 32);
			View.AddSubview (_recentChords.View);
		}

		public sealed partial class ChordsDialog
		{
			EntryElement m_entryElement;
			Chords m_viewController;
			Item m_extendedChords, m_publicLibrariesChords, m_customChords;
			TrackItem item;

			Chord ChordItem { get; set; }

			string LocalizeText (string text)
			{
				return text.LocalizedString ();
			}

			/// <summary>Lists under the search box the chords whose name holds the text typed; picking one shows it.</summary>
			void FindChord (object sender, EventArgs e)
			{
				var found = new Section ("Chords".LocalizedString ());
				foreach (var chord in m_viewController.ChordService.FindChords (m_entryElement.Value).Take (50))
					found.Add (new FoundChordElement (chord, OnSelectedRow));
				while (Root.Count > 1)
					Root.Sections.RemoveAt (1);
				Root.Add (found);
				ReloadData ();
			}

			/// <summary>Shows the chord picked; the last entry of a group (none) leads back to the whole list.</summary>
			void OnSelectedRow (Chord chord)
			{
				NavigationController.PopViewController (true);
				if (chord != null)
					m_viewController.OpenChordDetails (chord);
			}

			void OnSelectedItemInfo (Chord chord)
			{
				OnSelectedRow (chord);
			}

			/// <summary>A group of chords of the dialog on its root: the ones the public libraries' songs use, the extended or the custom ones;
			/// the last entry (none) stands for "More".</summary>
			public sealed class Item : IDisposable
			{
				readonly bool _isPublicLibraries;
				readonly int _kind;
				int? _rootNote;

				public Item (bool isPublicLibraries, int kind)
				{
					_isPublicLibraries = isPublicLibraries;
					_kind = kind;
					Title = isPublicLibraries ? "Public libraries" : kind == 3 ? "Custom chords" : "Extended chords";
				}

				public string Title { get; }

				public int? RootNote {
					get { return _rootNote; }
					set {
						_rootNote = value;
						var chords = Zendelix.Services.Container.Instance.Get<ChordService> ().GetChords (value ?? 0, ChordsFilterMode.All);
						Chords = chords.Where (c => _isPublicLibraries ? !c.IsCustom && Zendelix.Cache.Repository.GetSimilarTweets (new System.Collections.Generic.List<string> { c.Name }) != null
							: _kind == 3 ? c.IsCustom : c.IsExtended && !c.IsCustom).Append (null).ToArray ();
					}
				}

				public Chord[] Chords { get; set; } = new Chord[0];

				public event Action<Chord> Select;

				public event Action<Chord> AccessoryButton;

				public void OnSelected (Chord chord)
				{
					Select?.Invoke (chord);
				}

				public void OnAccessoryButton (Chord chord)
				{
					AccessoryButton?.Invoke (chord);
				}

				public void Dispose ()
				{
				}
			}

			sealed class FoundChordElement : Element
			{
				readonly Chord _chord;
				readonly Action<Chord> _picked;

				public FoundChordElement (Chord chord, Action<Chord> picked) : base (chord.Name)
				{
					_chord = chord;
					_picked = picked;
				}

				public override UITableViewCell GetCell (UITableView tv)
				{
					var cell = base.GetCell (tv);
					cell.DetailTextLabel.Text = _chord.NotesString;
					return cell;
				}

				public override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path)
				{
					_picked (_chord);
				}
			}

			public sealed partial class ChordItemElement
			{
				Item m_item;
				UILabel m_chordTitleLabel;
				IDisposable m_gestureRecognizer;
				Action OnAccessoryButtonClick, OnSelectItem;
				int? ClickCount, RootNote;
				bool? IsExtended, IsPublicLibraries, IsCustom;

				public ChordItemElement (Item item) : base (item.Title)
				{
					m_item = item;
					ChordItem = item;
				}

				/// <summary>The group's title with its chords listed under it, then "More".</summary>
				public override UITableViewCell GetCell (UITableView tv)
				{
					var cell = base.GetCell (tv);
					cell.AddSubview (new UITableView { Source = new ChordsSource (this) });
					return cell;
				}

				sealed class ChordsSource : UITableViewSource
				{
					readonly ChordItemElement _element;

					public ChordsSource (ChordItemElement element)
					{
						_element = element;
					}

					public override nint RowsInSection (UITableView tableview, nint section) => _element.ChordItem.Chords.Length;

					public override UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath)
					{
						var chord = _element.ChordItem.Chords [indexPath.Row];
						var cell = new UITableViewCell ();
						cell.TextLabel.Text = chord == null ? "More".LocalizedString () : chord.Name;
						cell.DetailTextLabel.Text = chord?.NotesString;
						return cell;
					}

					public override void RowSelected (UITableView tableView, NSIndexPath indexPath) => _element.Selected (null, tableView, indexPath);

					public override void AccessoryButtonTapped (UITableView tableView, NSIndexPath indexPath) => _element.AccessoryTapped (indexPath);
				}

				Item ChordItem { get; set; }
			}
		}
	}

	/// <summary>What holds the chord details: the chord, library and item they open on, and what they tell it back.</summary>
	public interface IChordInfoContainer : IDisposable
	{
		Chord Chord { get; }
		Library Library { get; }
		LibraryItem LibraryItem { get; }
		void UpdateLibraries (Library library);
		void UpdateChord (Chord chord);
	}

	/// <summary>The chord details' views and the state the details keep; each chord shown redraws keyboard, staff and rows.</summary>
	public sealed partial class ChordInfo : ISplitViewControllerDelegate
	{
		BarButtonManager _barButtons;
		BrowserItem m_browserItem = new BrowserItem ();
		BaseDialogViewController m_chordListItem;
		LookupMark m_chordStaff, m_chordKeyboard;

		public bool ShowSelector { get; set; }

		public ISplitViewControllerDelegate Delegate { get; set; }

		Chord ChordItem { get; set; }

		Library ChordLibrary {
			set { Library = value; }
		}

		BarButtonManager m_barButtonManager {
			get { return _barButtons ?? (_barButtons = new BarButtonManager (((TopContainer as UIViewController) ?? this).NavigationItem, null, "Cancel".LocalizedString ())); }
			set { _barButtons = value; }
		}

		string LocalizeText (string label, string value)
		{
			return label.LocalizedString () + value;
		}

		public override void LoadView ()
		{
			lName = new UILabel ();
			lNotes = new UILabel ();
			lDegrees = new UILabel ();
			lGroup = new UILabel ();
			lKeyboard = new UILabel ();
			lStaff = new UILabel ();
			vKeyboard = new VCPiano { Frame = new CGRect (0, 0, 600, 120) };
			vStaff = new VCStaff (Zendelix.Services.Container.Instance.Get<StaffScripts> (), null) { Frame = new CGRect (0, 0, 600, 160) };
			m_chordKeyboard = new LookupMark ();
			m_chordStaff = new LookupMark { Configured = ShowChordViews };
			base.LoadView ();
		}

		/// <summary>Lights the chord's keys, gives the staff its notes, and builds the rows again with the new texts.</summary>
		void ShowChordViews (Chord chord)
		{
			((VCPiano)vKeyboard).ShowChord (chord);
			((VCStaff)vStaff).Chord = chord;
			if (IsViewLoaded)
				ViewDidLoad ();
		}

		sealed class BrowserItem : IDisposable
		{
			public bool SelectMode { get; set; }

			public void Dispose ()
			{
			}
		}

		sealed class LookupMark
		{
			public TrakItemCell.ChordLookupCellMarkMode MarkMode { get; set; }

			public bool ShowKeyboardAndStaff { get; set; }

			public bool LookupShowKeyboardAndStaff { get; set; }

			public Action<Chord> Configured { get; set; }

			public void Config (Chord chord, int inversion, StaffViewer.Size size)
			{
				Configured?.Invoke (chord);
			}
		}
	}
}
