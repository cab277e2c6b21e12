using System;
using MonoTouch.Dialog;
using PianoCompanion.Controls;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;
using UIKit;
using PianoCompanion.Modules.iOS;

namespace PianoCompanion.Screens {
    public sealed class PracticeScaleDialog : BaseDialogViewController {
		private Scale Scale { set {
				if (Song.Scale == value)
					return;
				Song.Scale = value;
				Update();
				Refresh();
			} }
		
		public PracticeScaleDialog(Scale scale) : base(UITableViewStyle.Grouped, null, false) {
		}

		public override void ViewDidLoad() {
			base.ViewDidLoad();
			EnableSearch = false;

			var srch = new Action(delegate {
				new ScaleDialogEx(Song.Scale, (c) => { Scale = c; });
			});
			if (Root == null) {
				Style = UITableViewStyle.Grouped;
				Root = new RootElement(null) {
					new Section() {
						new NumericElement() { Minimum = 0, Maximum = 240, Caption = Textes.Tempo, Value = Song.Scale.Info.Tempo},
						new NumericElement() { Minimum = 1, Maximum = 10, Caption = Textes.OctaveUp, Value = Song.Scale.Info.OctaveInc},
						new NumericElement() { Minimum = 1, Maximum = 4, Caption = Textes.MeasureCount, Value = Song.Scale.Info.MeasureCount },
						new NumericElement() { Minimum = 1, Maximum = 10, Caption = Textes.WholeNoteMultiplier, Value = Song.Scale.Info.WholeNoteMultiplyer },
					},
					new Section(Textes.WavPlayerSettings) {
						new NumericElement() { Minimum = 0, Maximum = 100, Caption = Textes.Scale, Value = Song.Scale.Info.VolumeSynthesizer },
						new NumericElement() { Minimum = 0, Maximum = 100, Caption = Textes.Whole_note, Value = Song.Scale.Info.VolumeWholeNote },
						new NumericElement() { Minimum = 0, Maximum = 100, Caption = Textes.Echo_oldnote, Value = Song.Scale.Info.VolumeOneFromEcho },
						new NumericElement() { Minimum = 0, Maximum = 100, Caption = Textes.Metronome, Value = Song.Scale.Info.VolumeMetronome },
					},
					new Section("Player Settings") {
						new CheckboxElement("Echo") {Value = Song.Scale.Info.IsEchoOn },
						new CheckboxElement("Glissando") {Value = Song.Scale.Info.IsGlissandoOn },
						new CheckboxElement("Legato") { Value = Song.Scale.Info.IsLegatoOn }
					},
					new Section("Others") {
						new StringElement("Scale: " + Song.Scale.Name, srch) { Accessory = UITableViewCellAccessory.DisclosureIndicator }
					}
				};

				this.HidesBottomBarWhenPushed = false;
			}
		}

		private void Update() {
			if (Song == null)
				return;
			Song.EnsurePlayerStopped();
		}

		private void _player_TrackItemChanged(object sender, TrackItemChangedEventArgs e) {
			((MainMenu)MainDialog.ViewController).Refresh(Song.Scale.Fingerings[0]);
		}

		private void Refresh()
		{
			ReloadData();
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}
	}
}
