/*
 * A single key view that shows either its normal image or its pressed image, and sends note-on to
 * a shared NoteStateObservable when it becomes active and note-off when it is released. Its ID is
 * the MIDI note it plays. Activate returns at once for any ID other
 * than its own, so a caller can pass the same ID to several keys. Deactivate acts only on an
 * active key. Active holds the logical state and _pressed picks the image. On iOS 9 and later,
 * both the image change and the notification happen at once. On earlier versions, the notification
 * runs inside a short UIView animation and release is animated.
 */
using System;
using UIKit;
using Foundation;

namespace PianoView
{
    /// <summary>
    /// View for separate keys.
    /// </summary>
    public sealed class PianoKeyView : UIImageView
    {
        int _keyID;
        bool _pressed;
        UIImage _normalState;
        UIImage _pressedState;

        public UIImage NormalStateImage { set { _normalState = value; UpdateKeyImage (); } }
        public UIImage PressedStateImage { set { _pressedState = value; UpdateKeyImage (); } }

        public bool Active { get; private set; }

        public int KeyID { get { return _keyID; } }

        NoteStateObservable _noteState;
        public NoteStateObservable NoteState { set { _noteState = value; } }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PianoView.PianoKeyView"/> class.
        /// </summary>
        /// <param name="keyID">Key ID.</param>
        public PianoKeyView (int keyID) : base ()
        {
            _keyID = keyID;
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PianoView.PianoKeyView"/> class.
        /// </summary>
        void Initialize ()
        {
            UpdateKeyImage ();
        }
        
        /// <summary>
        /// Updates the key image.
        /// </summary>
        void UpdateKeyImage ()
        {
            // The image is replaced only when an image exists for the current state. If that image
            // is null, the image shown before stays on screen.
            if (_pressed && _pressedState != null) {
                Image = _pressedState;
            } else if (!_pressed && _normalState != null) {
                Image = _normalState;
            }
        }

        /// <summary>
        /// Activates the key.
        /// </summary>
        /// <param name="keyID">Key ID.</param>
        /// <param name="forceNotify">If set to <c>true</c> force notification.</param>
        /// <param name="velocity">Velocity sent with the note-on.</param>
        public void Activate (int keyID, bool forceNotify = false, int velocity = 100)
        {
            if (keyID != _keyID)
                return;
            
            // Before iOS 9, the pressed image is shown here, before the duplicate check below. It
            // is therefore refreshed even when the key is already active.
            if (!IsOS9Plus) {
                _pressed = true;

                UpdateKeyImage ();
            }

            // A second activation returns here unless forceNotify is true. A held key therefore
            // sends note-on once, and forceNotify sends it again to the observer.
            if (!forceNotify && Active)
                return;
                        
            Active = true;

            OnActivated(keyID, forceNotify, velocity);
        }

        void OnActivated(int keyID, bool forceNotify, int velocity)
        {
            Action notify = delegate {
                if (_noteState != null)
                    _noteState.NotifyNoteOn (keyID, velocity);
            };

            if (IsOS9Plus) {
                _pressed = true;
                UpdateKeyImage ();
                notify ();
            }
            else {
                // The notify delegate runs as the animations block of a 0.06 second animation with
                // no delay.
                UIView.Animate(0.06, 0, UIViewAnimationOptions.TransitionNone, notify, null);
            }
        }
        
        /// <summary>
        /// Deactivates the key.
        /// </summary>
        public void Deactivate ()
        {
            if (!Active)
                return;

            Active = false;

            OnDeactivated();
            _noteState?.NotifyNoteOff (_keyID);
        }

        void OnDeactivated()
        {
            Action release = () => {
                _pressed = false;

                UpdateKeyImage();
            };

            if (IsOS9Plus) {
                release();
            }
            else {
                // Release animates over 0.2 seconds after a 0.05 second delay, starting from the
                // view's current presentation state.
                UIView.Animate(0.2, 0.05, UIViewAnimationOptions.BeginFromCurrentState, release, null);
            }
        }

        static bool IsOS9Plus
        {
            get
            {
                return UIDevice.CurrentDevice.CheckSystemVersion(9, 0);
            }
        }

        protected sealed override void Dispose (bool disposing)
        {
            base.Dispose (disposing);
            if (disposing) {
                _normalState?.Dispose ();
                _pressedState?.Dispose ();
                
            }
        }
    }
}
