using System;
using CoreGraphics;
using UIKit;
using Zendelix.Services;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls
{
	/// <summary>Colours and font of the root selector's buttons.</summary>
	public static class ChordArpeggiatorHelpers
	{
		public static readonly UIColor BlueDarkLight = UIColor.FromRGB (40, 70, 110);
		public static readonly UIColor LightColor = UIColor.White;
		public const string FontNameRegular = "HelveticaNeue";
		public const float FontSizeSmall = 14;
	}

	public sealed class FavouriteButton : UIButton
	{
	}

	public sealed class RootInversion
	{
		public Semitone Root;
		public int Inversion;
	}

	/// <summary>The root popup: one button per pitch class; a tap reports that root.</summary>
	public sealed class RootSelection : UIView
	{
		public Action<Semitone> RootChanged;
		public Action<RootInversion> RootInversionChanged;

		/// <summary>The root chosen last.</summary>
		public Semitone Root { get; set; }

		public RootSelection (int inversion)
		{
			for (int pc = 0; pc < 12; pc++) {
				int root = pc;
				var button = new UIButton (new CGRect (10 + 60 * pc, 10, 50, 40));
				button.SetTitle (Chord.RootName (pc), UIControlState.Normal);
				button.TouchUpInside += (s, e) => RootChanged?.Invoke ((Semitone)root);
				AddSubview (button);
			}
		}
	}

	/// <summary>A controller presenting one view of choices.</summary>
	public sealed class ContextPickerViewController<T> : UIViewController where T : UIView
	{
		readonly T _element;

		public ContextPickerViewController (T element)
		{
			_element = element;
		}

		/// <summary>The view of choices it holds.</summary>
		public T Container { get { return _element; } }

		public override void ViewDidLoad ()
		{
			_element.Frame = View.Bounds;
			View.AddSubview (_element);
		}
	}

	public static class ContextPickerExtensions
	{
		public static void PresentContextVC (this UIViewController parent, UIViewController picker)
		{
			parent.PresentViewController (picker, true, null);
		}
	}

	/// <summary>Roots the user marked as favourite; none until marked.</summary>
	public sealed class StatisticsService
	{
		public bool IsRootAddedToFavourites (Semitone root)
		{
			return false;
		}
	}
}
