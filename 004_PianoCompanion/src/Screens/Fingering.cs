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
using PianoCompanion.Engine.D.Repositories;
using PianoCompanion.Modules.iOS;

namespace PianoCompanion.Screens
{
	public sealed partial class Fingering: PianoCompanion.BaseDialogViewController
	{
		public Scale Scale
		{
		
			set
			{
				_scale = value;
				foreach (var el in ((PianoElementEx)_pianoElement).AllControls)
				{
					el.Changing -= Fingering_Changing;
					el.UpdateScale(_scale);
					el.Changing += Fingering_Changing;
				}
				UpdateScale();
			}


		}

		public Fingering(Scale scale, ScaleInfo parentController): base(UITableViewStyle.Grouped, null, false)
		{
			var fingObsolete = scale.GetFingeringById(Guid.Empty);
			if (fingObsolete != null) {
				scale.AddFingering(fingObsolete);
			}
			_scale = scale;
			_fingering = scale.Fingerings [0];
			if (scale.Info == null) {
				scale.Info = new ScaleInfo();
			}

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
			PianoElementEx.RegisterClassForCellReuseEx (TableView);
			_pianoElement = new PianoElementEx() { Scale = _scale, InvisibleNoteCount = 36, MaxNote = 108, MinNote = 21, Transposition = 0, Fingering = _fingering};
			foreach (var el in ((PianoElementEx)_pianoElement).AllControls) {
				el.Changing += Fingering_Changing;
			} 
			Style = UITableViewStyle.Grouped;
			var fingerChooser = new CellStringElement(Language.Current.Fingerings, (cell) => InvokeOnMainThread( async () =>
				{
					var availableFings = _scale.Fingerings.Where(c => IsFingeringFiltered(c)).ToList();
					var vc = new SingleChoiseDialog((obj) => { 
					}) { Title = Textes.ChooseFingering, CancelButtonEnabled = true };
					
					await vc.AttachDialog(new Section() { _pianoElement });
					vc.Items = availableFings.Select((arg) => arg.Name).ToList();
					vc.SelectedIndex = availableFings.IndexOf(_fingering);
					vc.ItemChanged = (index) => {
						Song.EnsurePlayerStopped();
						_fingering = availableFings[index];
						_pianoElement = new PianoElementEx() { Scale = _scale, InvisibleNoteCount = 36, MaxNote = 108, MinNote = 21, Transposition = 0, Fingering = _fingering };
						vc.Home(false);
						Home();
					};
				}));
			TapAccessibility.Accessibile(fingerChooser, true);
			fingerChooser.GetActiveCell = () => {
				var lcell = ((CellStringElement)fingerChooser).GetCell();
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
				}
			});
			thisSearchSource = Root[0].Elements.OfType<RootElement>().Select((arg) => { 
				return new { Name = arg.Summary() };
			}).ToList<object>();

			var btnInformation = new UIButton(new CGRect(0, 0, 22, 22));
            btnInformation.ImageEdgeInsets = new UIEdgeInsets(1f, 1f, 1f, 1f);
            btnInformation.SetImage(UIImage.FromBundle("pic/NavBar/info.png"), UIControlState.Normal);

			btnInformation.TouchUpInside += async (sender, e) => {
				
				
			};
			NavigationItem.RightBarButtonItem = new UIBarButtonItem(btnInformation);
		}
		private void UpdateScale()
		{
			var _player = Song;
			if (_player == null)
				return;
			Song.EnsurePlayerStopped();
		}

		private void Fingering_Changing(object sender, EventArgs e)
		{
			_scale = ((PianoElementEx)_pianoElement).CurrentScale;
			this.UpdateScale();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private PianoElement _pianoElement;
		private Scale _scale;
		private FingeringDto _fingering;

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

			public sealed class PianoCellEx: PianoCell
			{
				private async void btnFavourites_TouchUpInside(object sender, EventArgs e)
				{
	
				}

				public void Bind(Fingering owner, Zendelix.Dto.FingeringDto scale, int[] highLightedNotes, int[] notesToHighLight)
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
