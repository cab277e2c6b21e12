/*
 * Screen controller in the Tests namespace that holds a ChordSuggester and overrides the load,
 * layout and disposal hooks of BaseUIViewController.
 */
using CoreGraphics;
using System.Runtime.CompilerServices;

using PianoCompanion.Screens.ChordProgression;

using UIKit;
using Foundation;
using ObjCRuntime;

using PianoCompanion.Engine.Services;
using PianoCompanion.Screens;
using PianoCompanion.Controls;

using Zendelix;
using Zendelix.Services;
using Zendelix.Controls;
using Zendelix.Helper;

namespace PianoCompanion.Tests
{
	public sealed class TestNewChordMode : BaseUIViewController
	{
		private ChordSuggester _suggester;

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void ViewDidLoad ()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void ViewDidLayoutSubviews()
		{
		}

		/// <summary>
		/// UIKit calls this before laying out the subviews and ViewDidLayoutSubviews after, so work
		/// placed here runs ahead of the layout pass.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void ViewWillLayoutSubviews()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		protected sealed override void Dispose (bool disposing)
		{
		}
	}
}
