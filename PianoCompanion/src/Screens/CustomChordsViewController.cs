using System;
using UIKit;
using PianoCompanion.Engine.Services;
using Zendelix.Services;

namespace PianoCompanion.Screens
{
	/// <summary>
	/// Opens the custom chord dialog for a new chord (or the given custom one) and keeps what it saves or removes in the chord service.
	/// </summary>
	public sealed class CustomChordsViewController
	{
		public Action<CustomChordsViewController> Closed { get; set; }

		public Chord Chord { get; set; }

		public void ShowFor(UINavigationController navigationController)
		{
			var chord = Chord;
			var service = Container.Instance.Get<ChordService>();
			var dialog = new CustomChordsDialog(chord);
			dialog.ChordSaved = saved => {
				if (chord != null)
					service.UpdateCustomChord(saved, chord.Name);
				else
					service.AddCustomChord(saved);
				Close(navigationController);
			};
			dialog.ChordRemoved = () => {
				service.RemoveCustomChord(chord);
				Close(navigationController);
			};
			navigationController.PushViewController(dialog, true);
		}

		void Close(UINavigationController navigationController)
		{
			navigationController.PopViewController(true);
			if (Closed != null)
				Closed(this);
		}
	}
}
