/*
 * Stacks a caret strip and a PianoView and keeps the two in step. When the caret is dragged, it
 * raises its position event; this view shifts the piano to match and then raises its own
 * CaretPositionChanged. The strip stands for the whole keyboard, so a caret position is scaled by
 * the keyboard's width over the strip's. KeysOnScreen is pushed to both children so the window and
 * the keys use the same count. LayoutSubviews sets both frames, lays the piano out, copies its white
 * key width and padding into the caret and moves the piano to the caret. Play and stop calls go
 * straight to the piano.
 */
using System;
using ObjCRuntime;
using UIKit;
using System.Drawing;
using System.Timers;


using Foundation;
using CoreGraphics;

namespace PianoView
{
    /// <summary>
    /// Piano scroll view. Consists of a PianoView and caret for choosing keyboard part.
    /// </summary>
    [Register ("PianoScrollView")]
    public sealed class PianoScrollView : UIView
    {
        [Export ("KeysOnScreen")]
        public int KeysOnScreen
        {
            set
            {
                // Both children receive the value, but they handle it differently: the piano
                // ignores values outside 1 to 20, while the caret stores any value.
                _piano.KeysOnScreen = value;
                _caret.KeysOnScreen = value;
                SetNeedsLayout ();
            }
        }

        PianoView _piano;
        public PianoView PianoView { get { return _piano; } }

        PianoScrollViewCaret _caret;
        public float CaretPosition
        {
            get
            {
                // The left edge of the caret window in the caret's own coordinates. It is kept
                // between 0 and the strip width minus the window width.
                return _caret.Position;
            }
        }
        public event EventHandler CaretPositionChanged;

        const int CaretHeight = 50;

        public PianoScrollView(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        public PianoScrollView () : base ()
        {
            Initialize ();
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        void Initialize ()
        {
            _piano = new PianoView();
            Add(_piano);

            _caret = new PianoScrollViewCaret();
            _caret.CaretPositionChanged += CaretPositionChangedInternal;
            Add(_caret);

            Subscribe();
        }

        /// <summary>
        /// Plays the note.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="velocity">Velocity.</param>
        /// <param name="interactive">If set to <c>true</c> interactive.</param>
        public void PlayNote(int key, int velocity, bool interactive = false)
        {
            _piano.PlayNote(key, velocity, interactive);
        }

        /// <summary>
        /// Stops the note.
        /// </summary>
        /// <param name="key">Key.</param>
        public void StopNote(int key)
        {
            _piano.StopNote(key);
        }

        /// <summary>
        /// Subscribe to PianoView touches.
        /// </summary>
        void Subscribe()
        {
        }
        
        void CaretPositionChangedInternal (object sender, EventArgs e)
        {
            // The piano moves before the event is raised, so listeners of CaretPositionChanged see
            // the piano already shifted.
            _piano.SetPianoFramePosition(_caret.Position * _piano.ContentSize.Width / Frame.Size.Width);

            if (CaretPositionChanged != null)
                CaretPositionChanged(this, e);
        }

        public sealed override void LayoutSubviews ()
        {
            base.LayoutSubviews ();

            // The caret is a strip of CaretHeight along the top; the piano takes the rest.
            _caret.Frame = new CGRect(0, 0, this.Frame.Size.Width, CaretHeight);
            _piano.Frame = new CGRect(0, _caret.Frame.Size.Height, this.Frame.Size.Width, this.Frame.Size.Height - _caret.Frame.Size.Height);
            _caret.LayoutIfNeeded ();
            _piano.LayoutIfNeeded ();
            // Width and padding are copied on every layout pass, so ShowKey and the next draw use
            // the piano's values.
            _caret.KeyWidth = _piano.WhiteKeyWidth;
            _caret.HorizontalPadding = _piano.HorizontalPadding;
            CaretPositionChangedInternal (this, EventArgs.Empty);
        }

        protected sealed override void Dispose (bool disposing)
        {
            base.Dispose (disposing);
            if (disposing) {
                if (_piano != null) {
                    _piano.Dispose ();
                }
                if (_caret != null) {
                    _caret.Dispose ();
                }
            }
        }

        public void ShowKey(int key)
        {
            // Only the caret moves here. No CaretPositionChanged is raised, so the piano frame is
            // not shifted by this call.
            _caret.ShowKey (key);
        }
    }
}
