/*
 * Shows a scale on a keyboard row marked with the finger numbers of one fingering. The user can
 * pick another fingering for the scale's root note, or type and upload their own. The constructor
 * copies practice settings from the parent screen into the scale's `Info` and starts from the
 * scale's first fingering. The chooser fetches fingerings through `ScaleService`, filters them,
 * and on selection stops the player and pushes the choice into the keyboard row. When the row's
 * `Changing` event fires, `Fingering_Changing` takes the row's `CurrentScale` as the screen's
 * scale and stops the player.
 */
using System;
using System.Drawing;
using System.Linq;
using Foundation;
using UIKit;
using CoreGraphics;
using MonoTouch.Dialog;
using Zendelix.Dto;
using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;
using PianoCompanion.Screens;

namespace PianoCompanion.Screens
{
	public sealed partial class Fingering: PianoCompanion.BaseDialogViewController
	{
		/// <summary>
		/// Setting this requires `ViewDidLoad` to have built `_pianoElement`.
		/// </summary>
		public Scale Scale
		{
		
			set
			{
				_scale = value;
				foreach (var control in ((PianoElementEx)_pianoElement).AllControls)
				{
					// Unsubscribing before `UpdateScale` and resubscribing after leaves exactly
					// one handler attached, however often the scale is set.
					control.Changing -= Fingering_Changing;
					control.UpdateScale(_scale);
					control.Changing += Fingering_Changing;
				}
				UpdateScale();
			}


		}

		public Fingering(Scale scale, ScaleInfo parentController): base(UITableViewStyle.Grouped, new RootElement("Fingering"), false)
		{
			// A fingering stored under the empty id is passed to `AddFingering` before the first
			// fingering is taken.
			var fingObsolete = scale.GetFingeringById(Guid.Empty);
			if (fingObsolete != null) {
				scale.AddFingering(fingObsolete);
			}
			_scale = scale;
			// The scale must have at least one fingering; the first one is shown initially.
			_fingering = scale.Fingerings [0];
			// `Info` is created when absent so the copies below have a target.
			if (scale.Info == null) {
				scale.Info = new ScalePracticeSettings();
			}

			// Thirteen settings overwrite the scale's own values with the parent screen's, so this
			// screen plays with the parent's tempo, volumes and switches.
			scale.Info.Tempo = parentController.Info.Tempo;
			scale.Info.Instruments = parentController.Info.Instruments;
			scale.Info.OctaveInc = parentController.Info.OctaveInc;
			scale.Info.MeasureCount = parentController.Info.MeasureCount;
			scale.Info.WholeNoteMultiplyer = parentController.Info.WholeNoteMultiplyer;
			scale.Info.VolumeSynthesizer = parentController.Info.VolumeSynthesizer;
			scale.Info.VolumeMetronome = parentController.Info.VolumeMetronome;
			scale.Info.VolumeWholeNote = parentController.Info.VolumeWholeNote;
			scale.Info.VolumeOneFromEcho = parentController.Info.VolumeOneFromEcho;
			scale.Info.VolumeOther = parentController.Info.VolumeOther;
			scale.Info.IsEchoOn = parentController.Info.IsEchoOn;
			scale.Info.IsGlissandoOn = parentController.Info.IsGlissandoOn;
			scale.Info.IsLegatoOn = parentController.Info.IsLegatoOn;
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			// The custom cell class is registered before any `PianoElementEx` row is created.
			PianoElementEx.RegisterClassForCellReuseEx (TableView);
			_pianoElement = new PianoElementEx() { Scale = _scale, InvisibleNoteCount = 36, MaxNote = 108, MinNote = 21, Transposition = 0, Fingering = _fingering};
			foreach (var control in ((PianoElementEx)_pianoElement).AllControls) {
				control.Changing += Fingering_Changing;
			} 
			Style = UITableViewStyle.Grouped;
			// The fetch is awaited first. If it fails, a warning is shown and the chooser works
			// with whatever `_scale.Fingerings` already holds.
			var fingerChooser = new CellStringElement(Language.Current.Fingerings, (cell) => InvokeOnMainThread( async () =>
				{
					try {
						await ScaleService.GetScaleFingering(_scale, true);
					} catch (Exception ex) {
						ShowWarning("The fingerings could not be fetched: " + ex.Message, Warning.StringLength.Long);
					}
					// Only fingerings whose semitone equals the scale's root are offered.
					var availableFings = _scale.Fingerings.Where(fingering => IsFingeringFiltered(fingering)).ToList();
					var dialog = new SingleChoiseDialog((index) => { 
					}) { Title = Textes.ChooseFingering, CancelButtonEnabled = true };
					
					await dialog.AttachDialog(new Section() { new PianoElementEx() { Scale = _scale, Fingering = _fingering } });
					dialog.Items = availableFings.Select((fingering) => fingering.Name).ToList();
					// This is -1 when the current fingering is not among the filtered ones.
					dialog.SelectedIndex = availableFings.IndexOf(_fingering);
					// Choosing a fingering stops playback, updates both the stored fingering and
					// the keyboard row, closes the dialog and reloads the table.
					dialog.ItemChanged = (index) => {
						Song.EnsurePlayerStopped();
						_fingering = availableFings[index];
						((PianoElementEx)_pianoElement).Fingering = _fingering;
						dialog.Home(false);
						ReloadData();
					};
				}));
			TapAccessibility.Accessibile(fingerChooser, true);
			// The active cell is restyled each time with the theme text color, no accessory and a
			// 17-point target font.
			fingerChooser.GetActiveCell = () => {
				var lcell = fingerChooser.GetCell();
				lcell.TextLabel.TextColor = OwnerTheme.Current.CommonTextColor.ToUI();
				lcell.Accessory = UITableViewCellAccessory.None;
				lcell.TextLabel.Font = FromTargetFontSize(17);
				return lcell;
			};
			Root.Add( new[] {
				new Section() { fingerChooser},
				new Section(caption: Textes.Scale + " : " + _scale.Name) {
					_pianoElement,
					new StringElement(Language.Current.Fingerings, () => InvokeOnMainThread(() => 
					{
						
					}))
				},
				new Section("Your fingering") { (_fingersEntry = new EntryElement("Fingers", _fingering.RightHand, null)), new StringElement("Save fingering", SaveFingering) }
			});
			// One search entry per `RootElement` in the first section.
			SearchSource = Root[0].Elements.OfType<RootElement>().Select((element) => { 
				return new { Name = element.Summary() };
			}).ToList<object>();

			var btnInformation = new UIButton(new CGRect(0, 0, 22, 22));
            btnInformation.ImageEdgeInsets = new UIEdgeInsets(1f, 1f, 1f, 1f);
            btnInformation.SetImage(UIImage.FromBundle("pic/NavBar/info.png"), UIControlState.Normal);

			btnInformation.TouchUpInside += async (sender, e) => {
				
				
			};
			NavigationItem.RightBarButtonItem = new UIBarButtonItem(btnInformation);
		}
		/// <summary>
		/// Resolved from the container on every access, never cached.
		/// </summary>
		private static ScaleService ScaleService
		{
			get { return Zendelix.Services.Container.Instance.Get<ScaleService>(); }
		}

		private bool IsFingeringFiltered(FingeringShortDto fingering)
		{
			return fingering.Semitone == _scale.Semitone.Root;
		}

		private EntryElement _fingersEntry;

		/// <summary>Sends the fingers typed (1 to 5, one per note from the root up) to the service as the user's; then shows them.</summary>
		private async void SaveFingering()
		{
			// An empty or null entry becomes "" and fails the check below.
			var fingers = (_fingersEntry.Value ?? "").Trim();
			// Finger digits must be single and separated by single spaces. For example, "1 2 3 1 2
			// 3 4 5" passes, while "12 3", "1  2" and "6" fail.
			if (!System.Text.RegularExpressions.Regex.IsMatch(fingers, "^[1-5]( [1-5])*$")) {
				ShowWarning("Type the fingers 1 to 5, one per note, with spaces between", Warning.StringLength.Long);
				return;
			}
			try {
				// The typed digits serve as the right hand and, prefixed with "Yours: ", as the
				// name, keyed to the scale's id and root.
				var saved = await ScaleService.UploadFingering(new FingeringDto { Name = "Yours: " + fingers, RightHand = fingers, Semitone = _scale.Semitone.Root, ScaleId = _scale.Id }, _scale.Id);
				// A null result from the upload is treated as the user not being signed in.
				if (saved == null) {
					ShowWarning("Sign in to save your fingering", Warning.StringLength.Long);
					return;
				}
				// The saved fingering is added to the scale and becomes the one shown on the
				// keyboard.
				_scale.AddFingering(saved);
				_fingering = saved;
				((PianoElementEx)_pianoElement).Fingering = saved;
				ShowWarning("Fingering saved", Warning.StringLength.Short);
			} catch (Exception ex) {
				ShowWarning("The fingering could not be saved: " + ex.Message, Warning.StringLength.Long);
			}
		}

		/// <summary>
		/// Stops playback when a player exists; with no player this does nothing.
		/// </summary>
		private void UpdateScale()
		{
			var player = Song;
			if (player == null)
				return;
			Song.EnsurePlayerStopped();
		}

		private void Fingering_Changing(object sender, EventArgs e)
		{
			// Takes the scale from the keyboard row so the screen and the row agree.
			_scale = ((PianoElementEx)_pianoElement).CurrentScale;
			this.UpdateScale();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private PianoElement _pianoElement;
		private Scale _scale;
		private FingeringShortDto _fingering;

		/// <summary>
		/// A `PianoElement` that keeps a fingering and its own copy of the scale, using its own
		/// cell key.
		/// </summary>
		public sealed class PianoElementEx: PianoElement
		{
			private static readonly NSString CellKey = new NSString("PianoElementEx");

			public static void RegisterClassForCellReuseEx (UITableView tv)
			{
				tv.RegisterClassForCellReuse (typeof(PianoCellEx), CellKey);
			}

			protected override void Dispose (bool disposing)
			{
				base.Dispose (disposing);
			}

			private FingeringShortDto _fingering;

			/// <summary>The fingering whose finger numbers the keys show.</summary>
			public FingeringShortDto Fingering
			{
				// Stores the fingering so a later `UpdateScale` can reapply it, then applies it
				// now.
				set
				{
					_fingering = value;
					UpdateFingering(value);
				}
			}

			public Scale CurrentScale { get; private set; }

			/// <summary>The parts of the row that change the scale: the row itself.</summary>
			public PianoElementEx[] AllControls
			{
				// A one-element array holding this row, so the loops in `Fingering` touch only it.
				get { return new[] { this }; }
			}

			public event EventHandler Changing;

			public void UpdateScale(Scale scale)
			{
				// The base `Scale` and `CurrentScale` get the same value, and the stored fingering
				// is reapplied against the new scale.
				Scale = CurrentScale = scale;
				UpdateFingering(_fingering);
			}

			public sealed class PianoCellEx: PianoCell
			{
				private async void btnFavourites_TouchUpInside(object sender, EventArgs e)
				{
	
				}

				public void Bind(Fingering owner, Zendelix.Dto.FingeringDto fingering, int[] highLightedNotes, int[] notesToHighLight)
				{

				}

				public override void LayoutSubviews()
				{
					base.LayoutSubviews();

				}

				protected override void Dispose(bool disposing)
				{
					base.Dispose(disposing);
				}
			}
		}
	}
}
