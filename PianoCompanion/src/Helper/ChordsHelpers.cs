/*
 * Small shared pieces for the chord screens: text translation through the registry's localization
 * service, a rewarded-video unlock for a locked chord, static flags and the current chord that the
 * chord screens read and set, screen tracking by enum name, and fixed captions, colours and bundle
 * images. EconomyManager takes the ad provider and ChordService from Zendelix's Container at call
 * time, so both must be registered before an unlock is tried.
 */
using System;
using System.Threading.Tasks;
using UIKit;
using Zendelix.Services;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Helper
{
	public static class LocalizationService
	{
		public static string GetMessage (string text)
		{
			// Goes through StringExtensions.Localized, which looks up ILocalization in the
			// Container on every call, so the result follows whatever localization is registered
			// at that moment.
			return text.Localized ();
		}
	}

	public static class LocalizedStringExtensions
	{
		public static string LocalizedString (this string text)
		{
			return text.Localized ();
		}

		/// <summary>Nothing to mark here: the host has no edge-swipe zones and rows deselect by themselves.</summary>
		public static void RemoveSEMTouchZone (this UITableView table)
		{
		}

		public static void MarkDeselectable (this UITableView table)
		{
		}
	}

	/// <summary>Unlocks a chord for a watched rewarded video; when no video can be had it says so and the chord stays locked.</summary>
	public static class EconomyManager
	{
		/// <summary>
		/// Being async void, it returns to the caller at the first await; the unlock or the alert
		/// happens later, and the caller gets no task to wait on.
		/// </summary>
		public static async void BuyChordUnlock (Chord chord)
		{
			var ads = Container.Instance.Get<IAdProvider> ();
			if (await ads.TryShow (Workspace.Instance.InAppNavigationController)) {
				Container.Instance.Get<ChordService> ().Unlock (chord);
				return;
			}
			var alert = new UIAlertView { Title = "No video available".LocalizedString () };
			alert.AddButton ("OK");
			alert.Show ();
		}
	}

	/// <summary>The chord the details screen shows, and whether it is the chords dictionary that shows it.</summary>
	public static class ChordPlayer
	{
		/// <summary>
		/// Static, so a single value is shared by every screen that reads it; setting it from one
		/// screen changes what all the others see.
		/// </summary>
		public static bool IsChordLookup { get; set; }

		public static Chord Chord { get; set; }
	}

	public static class PlayChordNotes
	{
		public static bool IsSelectedPlay { get; set; }

		public static bool IsLookupChord { get; set; }
	}

	public static class Setting
	{
		public static bool ChordPlayWhenSelected { get; set; }
	}

	public enum TrackScreens
	{
		ChordLookup,
		ChordInfo
	}

	public static class Tracker
	{
		public static void TrackScreenData (TrackScreens screen)
		{
			// The view name sent is the enum member's name, so TrackScreens.ChordInfo is reported
			// as "ChordInfo"; renaming a member changes the tracked name.
			Zendelix.Helper.Analytics.TrackView (screen.ToString ());
		}
	}

	/// <summary>Captions of the chord screens.</summary>
	public static class NavBar
	{
		public const string FindChord = "Find chord";
		public const string ScaleTitle = "Scale", QuickScale = "Quick scale", Scales = "Scales", Radix = "Radix", Radix2 = "Radix 2", Radix3 = "Radix 3";
		public const string Petrucci = "Petrucci", Petrucci2 = "Petrucci 2", Petrucci3 = "Petrucci 3", ChordsTitle = "Chord", Chords = "Chords";
		public const string ChordProgression = "Chord progression", FragmentsTitle = "Fragment", Fragments = "Fragments", Exit = "Exit", ScaleAppendedName = " {0}";
		public const string Name = "Name";
		public const string Notes = "Notes";
		public const string IntervalDegrees = "Degrees";
		public const string Group = "Group";
	}

	public static class ZendelixTheme
	{
		public static readonly UIColor BackgroundColor = UIColor.White;
		public static readonly UIColor BackgroundPanelColor = UIColor.FromRGB (230, 230, 230);
	}

	public static class StaffViewer
	{
		public enum Size { Small, Middle, Large }
	}

	public static class Images
	{
		public static UIImage BrowserLibrariesImage { get { return UIImage.FromBundle ("Images/BrowserLibraries"); } }

		public static UIImage LocaleImage { get { return UIImage.FromBundle ("Images/Locale"); } }
	}
}
