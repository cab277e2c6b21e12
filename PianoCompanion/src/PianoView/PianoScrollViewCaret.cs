/*
 * A strip that draws a translucent white window and lets the user drag it sideways. TouchesBegan
 * records where inside the window the finger landed. TouchesMoved keeps that offset as the finger
 * moves, clamps the window inside the strip, redraws, and raises CaretPositionChanged. ShowKey
 * moves the window from code without raising the event. The owner supplies the key width and
 * horizontal padding, and only ShowKey uses them. The window is as wide a share of the strip as
 * KeysOnScreen is of the 52 white keys.
 */
using System;
using ObjCRuntime;
using Foundation;

using UIKit;

using CoreGraphics;

namespace PianoView
{

    /// <summary>
    /// Piano scroll view caret.
    /// </summary>
    public sealed partial class PianoScrollViewCaret : UIView
    {
        float _caretX;
        float _caretWidth;
        /// <summary>
        /// The finger's x offset from the window's left edge when the touch starts. Keeping it
        /// stops the window from jumping so that its edge sits under the finger.
        /// </summary>
        float startLocationX;
        
        int keysOnScreen = 20;

        float keyWidth;
        public float KeyWidth
        {
            set
            {
                keyWidth = value;
                SetNeedsDisplay ();
            }
        }
        
        public event EventHandler CaretPositionChanged;
        public int KeysOnScreen
        {
            set
            {
                keysOnScreen = value;
                UpdateCaretSize ();
                SetNeedsDisplay ();
            }
        }

        public float Position
        {
            get
            {
                return _caretX;
            }
        }
        
        float _horizontalPadding;
        public float HorizontalPadding
        {
            set
            {
                _horizontalPadding = value;
                SetNeedsDisplay ();
            }
        }

        public PianoScrollViewCaret(IntPtr handle) : base(handle)
        {
            Initialize();
        }
        
        public PianoScrollViewCaret() : base()
        {
            Initialize ();
        }
        
        /// <summary>
        /// Initialize this instance.
        /// </summary>
        void Initialize ()
        {
        }

        public override void LayoutSubviews ()
        {
            base.LayoutSubviews ();
            UpdateCaretSize ();
        }

        void UpdateCaretSize ()
        {
            _caretWidth = (float)Frame.Size.Width * keysOnScreen / 52;
            ChangeCaretPosition (_caretX);
        }

        public override void Draw (CGRect rect)
        {
            base.Draw (rect);

            DrawWindow (UIGraphics.GetCurrentContext ());
        }
        
        /// <summary>
        /// Draws window on the specified Context.
        /// </summary>
        /// <param name="context">CGContext for drawing.</param>
        void DrawWindow (CGContext context)
        {
            context.SetFillColor (1, 1, 1, 0.4f);
            context.FillRect (new CGRect(_caretX, 0.0f, _caretWidth, Frame.Size.Height));
        }

        public override void TouchesBegan (NSSet touches, UIEvent e)
        {
            var touch = touches.AnyObject as UITouch;
            
            CGPoint location = touch.LocationInView (this);
            startLocationX = (float)(location.X - _caretX);
        }
        
        /// <summary>
        /// Raises the iPhone touches moved event.
        /// </summary>
        /// <param name='touches'>
        /// Touches.
        /// </param>
        /// <param name='e'>
        /// E.
        /// </param>
        public override void TouchesMoved (NSSet touches, UIEvent e)
        {
            UITouch touch = touches.AnyObject as UITouch;
            
            CGPoint location = touch.LocationInView (this);
            
            float newCaretPos = (float)(location.X - startLocationX);

                
            ChangeCaretPosition (newCaretPos);
            RaiseCaretPositionChanged();
        }

        void ChangeCaretPosition(float newCaretPos)
        {
            SetNeedsDisplay ();
            // The position is clamped to 0 through strip width minus window width. For example, a
            // 300 point strip with a 100 point window accepts 0 to 200, so -15 becomes 0 and 250
            // becomes 200.
            _caretX = (float)Math.Max(0, Math.Min(Frame.Size.Width - _caretWidth, newCaretPos));           
        }

        void RaiseCaretPositionChanged()
        {
            if(CaretPositionChanged != null)
                CaretPositionChanged (this, new EventArgs ());
        }

        public void ShowKey(int key)
        {
            // Scales the key index by 5/3 with integer division and caps the result at (52 - 20) *
            // 5 / 3 = 53. For example, key 13 gives 12 * 5 / 3 = 20, which places the window's
            // left edge at 20 key widths plus half the padding.
            int position = (key - 1) * 5 / 3;
            position = Math.Min (position, (52 - 20) * 5 / 3);
            ChangeCaretPosition (position * keyWidth + _horizontalPadding / 2);
        }
    }
}
