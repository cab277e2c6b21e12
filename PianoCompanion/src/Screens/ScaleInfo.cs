using System;
using System.Linq;
using MonoTouch.Dialog;
using UIKit;
using Foundation;
using CoreGraphics;
using Zendelix.Services;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Screens
{
	/// <summary>
	/// The details of a scale: its notes, intervals, keyboard, the chords on its degrees and similar scales; play and favourite.
	/// </summary>
	public class ScaleInfo : BaseDialogViewController
	{
		Scale _scale;

		public bool ShowSelector { get; set; }

		public object Delegate { get; set; }

		/// <summary>The practice settings of the scale shown.</summary>
		public ScalePracticeSettings Info
		{
			get { return _scale.Info; }
		}

		public ScaleInfo() : base(new RootElement(String.Empty))
		{
		}

		public ScaleInfo(Scale scale) : this()
		{
			Scale = scale;
		}

		public Scale Scale
		{
			get { return _scale; }
			set { _scale = value; Refresh(); }
		}

		static PianoCompanion.Engine.Services.ScaleService ScaleService
		{
			get { return Container.Instance.Get<PianoCompanion.Engine.Services.ScaleService>(); }
		}

		void Refresh()
		{
			var favourite = ScaleService.FavouriteScales.Any(scale => scale.Id == _scale.Id);
			Title = _scale.ToString();
			var root = new RootElement(Title);
			root.Add(Section(Title, new ActionElement(string.Join(" ", _scale.NoteNames), null)));
			root.Add(Section("Intervals", new ScaleIntervalsElement(_scale)));
			var piano = new VCPiano { Frame = new CGRect(0, 0, 600, 120) };
			piano.ShowScale(_scale);
			root.Add(Section("Keyboard and staff", new KeyboardElement { View = piano },
				new StaffElement { View = new VCStaff(Container.Instance.Get<StaffScripts>(), null) { Frame = new CGRect(0, 0, 600, 160), Scale = _scale } }));
			root.Add(Section("Chords", new ScaleChordsElement(_scale)));
			root.Add(Section("Similar scales", new SimilarScalesElement(_scale, similar => Scale = similar)));
			root.Add(Section(String.Empty, new ActionElement("Play", Play), new ActionElement(favourite ? "Remove from favourites" : "Add to favourites", () => {
				ScaleService.AddRemoveFavouriteScale(_scale.Id, favourite);
				Refresh();
			})));
			root.Add(Section("Practice", new ActionElement("Practice", () => { Song.Scale = _scale; Song.Play(); }),
				new ActionElement("Practice settings", () => NavigationController.PushViewController(new PracticeScaleDialog(_scale), true)),
				new ActionElement("Fingering", () => NavigationController.PushViewController(new Fingering(_scale, this), true))));
			if (_scale.IsCustom)
				root[root.Count - 1].Add(new ActionElement("Edit custom scale", Edit));
			Root = root;
			ReloadData();
		}

		/// <summary>Opens the scale, on its own root and octave, in the custom scale dialog; the scales list shows what it keeps.</summary>
		void Edit()
		{
			var scales = ParentViewController == null ? null : ParentViewController.ParentViewController as Scales;
			var own = ScaleService.Scales[_scale.Id];
			new CustomScaleViewController { Scale = own.At(own.Root), Closed = () => {
				Root = new RootElement(String.Empty);
				ReloadData();
				if (scales != null)
					scales.RefreshScales();
			} }.ShowFor(NavigationController);
		}

		static Section Section(string caption, params Element[] elements)
		{
			var section = new Section(caption);
			foreach (var element in elements)
				section.Add(element);
			return section;
		}

		/// <summary>Plays the notes of the scale from the root (C4 = 60) up to the root above, one a beat at the scale's tempo.</summary>
		void Play()
		{
			Song.Play(_scale.GetScaleFormula(5, 5), _scale.Info.Tempo);
		}

		sealed class ActionElement : Element
		{
			readonly Action _action;

			public ActionElement(string caption, Action action) : base(caption)
			{
				_action = action;
			}

			public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
			{
				if (_action != null)
					_action();
			}
		}
	}
}
