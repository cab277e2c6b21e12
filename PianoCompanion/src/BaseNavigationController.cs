/*
 * Provides a sealed navigation controller that can be created empty or around a root view
 * controller. It stores a write-only flag about including the navigation bar height, and has a
 * static method that takes a navigation bar.
 */
using CoreGraphics;
using Foundation;
using UIKit;

namespace PianoCompanion
{
    public sealed class BaseNavigationController : UINavigationController
    {
        private bool _includeNavigationBarHeight;

        public bool IncludeNavigationBarHeight
        {
            set
            {
                _includeNavigationBarHeight = value;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BaseNavigationController()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BaseNavigationController(UIViewController rootViewController) : base(rootViewController)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void InitNavigationBar(UINavigationBar bar)
        {
        }
    }
}
