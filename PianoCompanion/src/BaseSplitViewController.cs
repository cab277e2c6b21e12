/*
 * Base split-view controller built on MTSplitViewController that exposes a read-only
 * BarButtonManager and overrides the parent-move and disposal hooks. The property hands back the
 * private field as it is, so it reads null until something assigns that field.
 */
using System.Runtime.CompilerServices;

using Foundation;
using UIKit;

using PianoCompanion.Engine.Services;
using Zendelix.Controls;

namespace PianoCompanion
{
	public class BaseSplitViewController : MTSplitViewLib.MTSplitViewController {

		public BarButtonManager BarButtonManager {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return (this._barButtonManager); }
		}


		// CONSTRUCTORS

		[MethodImpl (MethodImplOptions.NoInlining)]
		public BaseSplitViewController()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public BaseSplitViewController(bool c) : this()
		{
		}


		// PUBLIC

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void DidMoveToParentViewController(UIViewController parent)
		{
		}


		// INTERNAL

		[MethodImpl (MethodImplOptions.NoInlining)]
		protected void UnbindEvents()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// Passing disposing through lets the base class release its own resources.
			base.Dispose(disposing);
		}


		// PRIVATE

		private BarButtonManager _barButtonManager;
	}
}
