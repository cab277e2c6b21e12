/*
 * A dialog that lists saved songs by name under a first "New" row. In Save mode, New opens
 * SavingSongDialog, which gets Refresh as its callback, and a song row saves the current track
 * under that name. In Open mode, a song row raises SongSelected. EditingSource, returned by
 * CreateSizingSource, handles taps and deletes. The edit-mode helpers add a New row and add any
 * names from SongContainer.Default not yet shown, matching by tag.
 */
using System;
using System.Linq;
using PianoCompanion.Engine.Sequencer;
using Foundation;
using UIKit;
using MonoTouch.Dialog;

namespace PianoCompanion.Screens.ChordProgression
{
	public sealed class LoadProgressionDialog : BaseDialogViewController
	{
		#region Nested Types
		public sealed class EditingSource : DialogViewController.Source
		{
			public EditingSource(DialogViewController controller) : base(controller) { }

			public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
			{
				// Base selection runs first; row 0 is always New, and in Open mode a tap on New
				// does nothing more.
				base.RowSelected(tableView, indexPath);
				// In Save mode New names a song for the track and a song's row saves the track over it; in Open mode a song's row loads it.
				if (indexPath.Row > 0 && (this.Controller as LoadProgressionDialog).SaveMode)
					SongContainer.Default.SaveSong(this.Controller.Root[0][indexPath.Row].Caption, TrackManager.Track);
				else if (indexPath.Row > 0)
					(this.Controller as LoadProgressionDialog).OnSelected(SongContainer.Default.GetSong(this.Controller.Root[0][indexPath.Row].Caption));
				else if ((this.Controller as LoadProgressionDialog).SaveMode)
				{
					this.Controller.NavigationController.PushViewController(new SavingSongDialog((this.Controller as LoadProgressionDialog).Refresh), true);
				}
			}
			public override void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle editingStyle, NSIndexPath indexPath)
			{
				// Row 0 cannot be deleted; a song row is taken from the section and removed from
				// the container by its tag, which holds the song name.
				if (editingStyle == UITableViewCellEditingStyle.Delete && indexPath.Row > 0)
				{
					var element = this.Controller.Root[indexPath.Section][indexPath.Row] as StyledMultilineElement;
					this.Controller.Root[indexPath.Section].Remove(element);
					SongContainer.Default.RemoveSong(element.Tag.ToString());
					tableView.ReloadData();
				}
			}
		}
		#endregion
		public bool SaveMode
		{
			set;
			get;
		}
		public LoadProgressionDialog(bool saveMode)
			: base(UITableViewStyle.Grouped, null, false)
		{
			this.SaveMode = saveMode;

			var songContainer = SongContainer.Default;

			this.Root = new RootElement("Choose Chord Progression")
			{
				new Section()
				{
						// New's tag is a Type, not a name, so tag comparisons by string use the
						// type's name.
						new StyledMultilineElement("New") { Tag = typeof(SavingSongDialog) }
				}
			};
			// Each name goes in at index 1, so rows end in reverse container order: A, B, C give
			// New, C, B, A.
			for (int i = 0; i < songContainer.Count; i++)
			{
				this.Root[0].Insert(1, new StyledMultilineElement(songContainer.GetNameAt(i)) { Tag = songContainer.GetNameAt(i) });
			}
		}

		public override Source CreateSizingSource(bool unevenRows) => new EditingSource(this);
		void EnterEditMode()
		{
			var addButton = new UIBarButtonItem(UIBarButtonSystemItem.Add, (sender, e) =>
			{
				this.AddNewRow();
			});
			// The Add button replaces the left item only when there is none or its action differs
			// from the edit button's.
			if (NavigationItem.LeftBarButtonItem == null || NavigationItem.LeftBarButtonItem.Action != EditButtonItem.Action)
			{
				this.NavigationItem.LeftItemsSupplementBackButton = false;
				this.NavigationItem.SetLeftBarButtonItem(addButton, true);
			}
			this.ConfigEdit(this);
			this.TableView.SetEditing(true, true);
		}

		void ConfigEdit(DialogViewController controller)
		{
			controller.NavigationItem.LeftItemsSupplementBackButton = false;
			controller.NavigationItem.HidesBackButton = false;
			controller.NavigationItem.LeftBarButtonItem = null;
			// Tapping the edit button ends editing through ConfigDone.
			EditButtonItem.Clicked += (sender, e) => this.ConfigDone(controller);
			controller.NavigationItem.SetRightBarButtonItem(this.EditButtonItem, true);
			controller.TableView.AllowsSelectionDuringEditing = true;
		}

		private void AddNewRow()
		{
			// The new row goes right under New; rowToSelect is read after the insert.
			this.Root[0].Insert(1, new StyledMultilineElement("New") { Tag = "New" });
			int rowToSelect = this.Root[0].Count - 2;
			SongContainer.Default.GetSongList(TrackManager.Track.Instrument);
			for (int i = 0; i < SongContainer.Default.Count; i++)
			{
				var name = SongContainer.Default.GetNameAt(i);
				// Only names not already shown as a row's tag are added.
				if (!this.Root[0].OfType<StyledMultilineElement>().Any(element => name == element.Tag.ToString()))
				{
					this.Root[0].Insert(1, new StyledMultilineElement(name) { Tag = name });

				}
			}
			// When there are no songs, or none named "Untitled", a song made from the track is
			// given that name.
			if (SongContainer.Default.Count == 0 || SongContainer.Default.GetSong("Untitled") == null)
			{
				Engine.Sequencer.Song.FromMemory(TrackManager.Track).Name = "Untitled";
			}
			this.DidSelectRow(this.TableView, NSIndexPath.FromItemSection(0, 0));

			this.TableView.ScrollToRow(NSIndexPath.FromRowSection(rowToSelect, 0), UITableViewScrollPosition.Bottom, true);
		}

		void ConfigDone(DialogViewController controller)
		{
			this.TableView.SetEditing(false, true);
			controller.NavigationItem.LeftBarButtonItem = null;
			controller.NavigationItem.HidesBackButton = false;
			controller.NavigationItem.LeftItemsSupplementBackButton = false;
		}

		public void Refresh()
		{
			// Removes every row after New, one at a time, before rebuilding.
			while (this.Root[0].Count > 1)
			{
				this.Root[0].RemoveRange(1, 1, UITableViewRowAnimation.None);
			}

			for (int i = 0; i < SongContainer.Default.Count; i++)
			{
				var name = SongContainer.Default.GetNameAt(i);
				if (!this.Root[0].OfType<StyledMultilineElement>().Any(element => name == element.Tag.ToString()))
				{
					this.Root[0].Insert(1, new StyledMultilineElement(name) { Tag = name });

				}
			}
			this.TableView.ReloadData();
		}
		public void OnSelected(Song song)
		{
			// Raised only when something has subscribed.
			if (SongSelected != null)
			{
				SongSelected(song);
			}
		}
		public event SongSelectedHandler SongSelected;
	} 
}
