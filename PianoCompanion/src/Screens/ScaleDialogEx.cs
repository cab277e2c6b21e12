using System;
using System.Linq;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using UIKit;
using Zendelix.Services;

namespace PianoCompanion.Screens
{
	/// <summary>Picks another scale on the same root: a tap on one gives it to the caller and goes back.</summary>
	public sealed class ScaleDialogEx : BaseDialogViewController
	{
		public ScaleDialogEx(Scale scale, Action<Scale> picked) : base(new RootElement("Scale"))
		{
			var section = new Section();
			foreach (var other in Container.Instance.Get<PianoCompanion.Engine.Services.ScaleService>().Scales.Values.Where(s => !s.IsRemoved).Select(s => s.At(scale.Root)))
				section.Add(new StringElement(other.ToString(), () => { other.Info = scale.Info; picked(other); NavigationController.PopViewController(true); }));
			Root.Add(section);
		}
	}
}
