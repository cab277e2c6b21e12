/*
 * Edits the practice settings in `Song.Scale.Info`. Numeric and checkbox rows write each change
 * straight back through setter lists matched to them by position. The scale row pushes
 * `ScaleDialogEx`, whose callback sets the private `Scale`. When the scale differs from the
 * current one, that setter stops the player and refreshes the scale caption. Rows and handlers are
 * built once, only while `Root` is still null.
 */
using System;
using System.Linq;
using MonoTouch.Dialog;
using PianoCompanion.Controls;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;
using UIKit;

namespace PianoCompanion.Screens {
    public sealed class PracticeScaleDialog : BaseDialogViewController {
		/// <summary>
		/// `Song` must already exist when this runs, since it is read at once.
		/// </summary>
		private Scale Scale { set {
				if (Song.Scale == value)
					return;
				Song.Scale = value;
				Update();
				Refresh();
			} }
		
		public PracticeScaleDialog(Scale scale) : base(UITableViewStyle.Grouped, null, false) {
			Title = "Practice settings";
			// Runs before the view loads; `Root` is still null then, so `Refresh` only reloads.
			Scale = scale;
		}

		public override void ViewDidLoad() {
			base.ViewDidLoad();
			EnableSearch = false;

			var chooseScale = new Action(delegate {
				NavigationController.PushViewController(new ScaleDialogEx(Song.Scale, (scale) => { Scale = scale; }), true);
			});
			// Building only while `Root` is null keeps a repeated `ViewDidLoad` from adding rows
			// or handlers twice.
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
						new StringElement("Scale: " + Song.Scale.Name, chooseScale) { Accessory = UITableViewCellAccessory.DisclosureIndicator }
					}
				};

				this.HidesBottomBarWhenPushed = false;
				// The order must match the `NumericElement` rows across all sections: tempo,
				// octave, measures, whole-note multiplier, then the four volumes. For example,
				// `numbers[4]` is the scale volume row and writes `VolumeSynthesizer`.
				var save = new Action<int>[] { v => Song.Scale.Info.Tempo = v, v => Song.Scale.Info.OctaveInc = v, v => Song.Scale.Info.MeasureCount = v, v => Song.Scale.Info.WholeNoteMultiplyer = v,
					v => Song.Scale.Info.VolumeSynthesizer = v, v => Song.Scale.Info.VolumeWholeNote = v, v => Song.Scale.Info.VolumeOneFromEcho = v, v => Song.Scale.Info.VolumeMetronome = v };
				var numbers = Root.SelectMany(section => section.Elements).OfType<NumericElement>().ToArray();
				for (int i = 0; i < numbers.Length; i++) {
					// Copied into a local so each handler keeps its own setter.
					var set = save[i];
					numbers[i].ValueChanged += (s, e) => set(e.Value);
				}
				var switches = new Action<bool>[] { v => Song.Scale.Info.IsEchoOn = v, v => Song.Scale.Info.IsGlissandoOn = v, v => Song.Scale.Info.IsLegatoOn = v };
				// Section 2 holds echo, glissando and legato in the same order as `switches`.
				var checks = Root[2].Elements.OfType<CheckboxElement>().ToArray();
				for (int i = 0; i < checks.Length; i++) {
					var set = switches[i];
					checks[i].Tapped += (s, e) => set(((CheckboxElement)s).Value);
				}
			}
		}

		private void Update() {
			if (Song == null)
				return;
			Song.EnsurePlayerStopped();
		}

		private void Refresh()
		{
			// `Root[3].Elements[0]` is the scale row, so this index is tied to the section layout
			// above.
			if (Root != null)
				Root[3].Elements[0].Caption = "Scale: " + Song.Scale.Name;
			ReloadData();
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}
	}
}
