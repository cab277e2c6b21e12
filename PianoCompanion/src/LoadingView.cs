/*
 * Declares a loading alert that holds an activity indicator and a timer. Its Show method takes a
 * text and a timeout in seconds, with one second by default.
 */
using Foundation;
using UIKit;

namespace PianoCompanion
{
    public sealed class LoadingView : UIAlertView
    {
        private UIActivityIndicatorView _activityView;
        private NSTimer timer;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Show(string text, double timeoutInSeconds = 1)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Hide()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoadingView()
        {
        }

        /// <summary>
        /// The single NSTimer parameter matches the callback signature of a scheduled NSTimer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TimerFired(NSTimer _)
        {
        }
    }
}
