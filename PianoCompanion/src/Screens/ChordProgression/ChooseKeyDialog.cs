/*
 * A grouped dialog that lists the twelve roots as radio rows, each tagged with its pitch class
 * from 0 to 11. Tapping a row moves Track to that key and then calls the ok action. ViewDidLoad
 * checks the row whose tag equals the track's current scale cast to an int. Set Track before the
 * view loads, because both paths read it.
 */
using System;

using Foundation;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;
namespace PianoCompanion.Screens.ChordProgression
{
	public sealed class ChooseKeyDialog : BaseDialogViewController
	{
		private readonly Action _okAction;

		public ChooseKeyDialog(Action okAction)
			: base(UITableViewStyle.Grouped, null, false)
		{
			_okAction = okAction;
			Title = "Key";
			Root = new RootElement("") { new Section() };
			for (int pc = 0; pc < 12; pc++)
			{
				// Copying pc gives each tap handler its own value rather than the loop's final 12.
				var key = pc;
				var radio = new RadioElementEx(PianoCompanion.Engine.Services.Chord.RootName(pc)) { Tag = pc };
				radio.Tapped += (sender, e) => KeyChosen(key);
				Root[0].Add(radio);
			}
		}

		// The track's chords move to the chosen key with it.
		private void KeyChosen(int key)
		{
			// Scale.At with the chosen semitone gives the key passed to ChangeKey; the ok action
			// runs only after the change.
			Track.ChangeKey(Track.Scale.At((Zendelix.Services.Semitone)key));
			_okAction?.Invoke();
		}
		public Track Track
		{
			set;
			get;
		}
		public sealed override void ViewDidLoad()
		{
			base.ViewDidLoad();

			this.Root.Caption = "Choose Key";
			foreach (var section in Root)
			{
				foreach (var element in section)
				{
					if (element is RadioElementEx)
					{
						var radio = (RadioElementEx)element;

						// Only int tags are compared; a row with a tag of another type is never
						// checked.
						if (radio.Tag.GetType() == typeof(int))
						{
							if ((int)radio.Tag == (int)Track.Scale)
							{
								radio.CheckedElement();
							}
						}
					}
				}
			}
		}

	} 
}
