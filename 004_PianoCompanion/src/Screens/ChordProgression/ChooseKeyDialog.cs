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
		public ChooseKeyDialog(Action okAction)
			: base(UITableViewStyle.Grouped, null, false)
		{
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
				foreach (var rse in section)
				{
					if (rse is RadioElementEx)
					{
						var radio = (RadioElementEx)rse;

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
