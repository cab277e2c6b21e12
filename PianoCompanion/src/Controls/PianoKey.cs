/*
 * A piano key drawn as a UIButton whose pictures are PNG files chosen by key colour, by role
 * (plain, pressed, root) and by image set 0 or 1, which IsLarge selects. The constructor sizes the
 * frame from the PianoMode and colour, and it sets IsLarge before ChangeMode because every image
 * lookup indexes by _imageSetIndex. ChangeMode and IsRoot assign pictures to control states.
 * Selection, through IsPressed, ChangeMode or the Selected trait, then switches which picture
 * shows.
 */
using System;

using UIKit;
using Foundation;
using CoreGraphics;
using CoreAnimation;
using PianoCompanion.Engine;
namespace PianoCompanion.Controls
{
	public sealed partial class PianoKey : UIButton
	{
        private const int MAX_SIZES = 2;

        private static string[] _whiteKey, _whiteKeyPressed, _whiteKeyRoot, _blackKey, _blackKeyPressed, _blackKeyRoot;

        private PianoMode _mode;
        private nfloat _x, _y, _widthPartXOffset;
        private PianoKeyType _type;
        private bool _dontSetHighlighted;
        private int _imageSetIndex;
        private int _note;
        private bool _isPressed, _pressedByPlayer;
        /// <summary>
        /// 65536 is 0x10000, a bit in UIKit's application-reserved control-state range; here it
        /// serves as an extra image slot for the root picture.
        /// </summary>
        private const long ROOT_KEY_STATE = 65536;

        static PianoKey()
        {
            _whiteKey = new string[MAX_SIZES];
            _whiteKeyPressed = new string[MAX_SIZES];
            _whiteKeyRoot = new string[MAX_SIZES];
            _blackKey = new string[MAX_SIZES];
            _blackKeyPressed = new string[MAX_SIZES];
            _blackKeyRoot = new string[MAX_SIZES];
            PreLoad();
        }

        /// <summary>
        /// Only builds path strings, such as "assets/Key_Black_Root_1.png" for a large black root
        /// key; UIImage.FromFile loads each picture when it is assigned.
        /// </summary>
        public static void PreLoad()
        {
            for (int i = 0; i < MAX_SIZES; i++)
            {
                _whiteKey[i] = "assets/Key_White_" + i + ".png";
                _whiteKeyRoot[i] = "assets/Key_White_Root_" + i + ".png";
                _whiteKeyPressed[i] = "assets/Key_White_Pressed_" + i + ".png";
                _blackKey[i] = "assets/Key_Black_" + i + ".png";
                _blackKeyPressed[i] = "assets/Key_Black_Pressed_" + i + ".png";
                _blackKeyRoot[i] = "assets/Key_Black_Root_" + i + ".png";
            }
        }

        public PianoKey(nfloat x, nfloat y, PianoMode mode, PianoKeyType type, PianoKeyMode state, nfloat widthPartXOffset, int note = 0, bool isLarge = false)
        {
            _x = x; _y = y; _mode = mode; _type = type;
            _widthPartXOffset = widthPartXOffset;
            _note = note;
            Tag = note;
            // Width is 28, 56 or 40 points by mode, and height is 3.75 times that. A small white
            // key is 28×105; a black key keeps 60% of the width and 62% of the height, 16.8×65.1.
            nfloat width = _mode == PianoMode.Small ? 28 : _mode == PianoMode.Large ? 56 : 40, height = width * 3.75f;
            Frame = _type == PianoKeyType.WhiteKey ? new CGRect(x, y, width, height) : new CGRect(x, y, width * 0.6f, height * 0.62f);

            IsLarge = isLarge;
            ChangeMode(state);
        }
		
		public PianoKeyType Type { get { return _type; } }

        public bool IsLarge
        {
            // Only picks the image set; pictures already assigned stay until ChangeMode or IsRoot
            // sets them again.
            set
            {
                if (value)
                {
                    _imageSetIndex = 1;
                }
                else
                {
                    _imageSetIndex = 0;
                }
            }
        }

        public bool IsRoot
        {
            set
            {
                // A root key shows the root picture when Normal. A non-root key also gets the
                // plain picture for Selected, which replaces the pressed one until ChangeMode sets
                // it again.
                if (value)
                {
                    SetImage(UIImage.FromFile((_type == PianoKeyType.WhiteKey ? _whiteKeyRoot : _blackKeyRoot)[_imageSetIndex]), UIControlState.Normal);
                    SetImage(UIImage.FromFile((_type == PianoKeyType.WhiteKey ? _whiteKeyRoot : _blackKeyRoot)[_imageSetIndex]), (UIControlState)ROOT_KEY_STATE);
                }
                else
                {
                    SetImage(UIImage.FromFile((_type == PianoKeyType.WhiteKey ? _whiteKey : _blackKey)[_imageSetIndex]), UIControlState.Normal);
                    SetImage(UIImage.FromFile((_type == PianoKeyType.WhiteKey ? _whiteKey : _blackKey)[_imageSetIndex]), UIControlState.Selected);
                    SetImage(UIImage.FromFile((_type == PianoKeyType.WhiteKey ? _whiteKeyRoot : _blackKeyRoot)[_imageSetIndex]), (UIControlState)ROOT_KEY_STATE);
                }
            }
        }


        public int Note
        {
            set
            {
                // Unlike the constructor's note, this shifts down an octave: Note = 60 stores Tag
                // 48.
                this._note = value - 12;
                Tag = this._note;
            }
        }

        public override string AccessibilityLabel
        {
            set
            {
                // A non-empty label stops AnimateSelected from highlighting and clears any
                // highlight; a null or empty one, as ChangeMode(None) sets, allows highlighting
                // again.
                if (String.IsNullOrEmpty(value))
                {
                    _dontSetHighlighted = false;
                }
                else
                {
                    _dontSetHighlighted = true;
                    Highlighted = false;
                }
                base.AccessibilityLabel = value;
            }
        }

        public override UIControlState State
        {
            get
            {
                // Only exact matches survive: a combined state such as Selected plus Highlighted
                // reports Normal.
                switch (base.State)
                {
                    case UIControlState.Selected:
                        return UIControlState.Selected;
                    case (UIControlState)ROOT_KEY_STATE:
                        return (UIControlState)ROOT_KEY_STATE;

                    default:
                        return UIControlState.Normal;
                }
            }
        }
        
        public void ChangeMode(PianoKeyMode mode)
        {
            bool isWhite = _type == PianoKeyType.WhiteKey;
            // None and RootNotes show the key and differ only in the Selected picture (pressed or
            // root). Pressed and Selected select it, and Hide hides it. Normal has no case and
            // changes nothing.
            switch (mode)
            {
                case PianoKeyMode.None:
                    Hidden = false;
                    AccessibilityLabel = null;
                    SetImage(UIImage.FromFile((isWhite ? _whiteKey : _blackKey)[_imageSetIndex]), UIControlState.Normal);
                    SetImage(UIImage.FromFile((isWhite ? _whiteKeyPressed : _blackKeyPressed)[_imageSetIndex]), UIControlState.Selected);
                    break;
                case PianoKeyMode.RootNotes:
                    Hidden = false;
                    SetImage(UIImage.FromFile((isWhite ? _whiteKey : _blackKey)[_imageSetIndex]), UIControlState.Normal);
                    SetImage(UIImage.FromFile((isWhite ? _whiteKeyRoot : _blackKeyRoot)[_imageSetIndex]), UIControlState.Selected);
                    break;
                case PianoKeyMode.Pressed:
                case PianoKeyMode.Selected:
                    AnimateSelected();
                    break;
                case PianoKeyMode.Hide:
                    Hidden = true;
                    break;
            }
        }
        
        public override UIAccessibilityTrait AccessibilityTraits
        {
            set
            {
                base.AccessibilityTraits = value;
                // Any value containing the Selected trait selects the key; clearing the trait does
                // not deselect it.
                if ((value & UIAccessibilityTrait.Selected) > 0) AnimateSelected();
            }
        }

        public void IsPressed(bool isPressed, bool byPlayer)
        {
            // The flags are only stored; Selected alone changes what shows, and Highlighted is
            // left as it was.
            _isPressed = isPressed;
            _pressedByPlayer = byPlayer;
            Selected = isPressed;
        }

        private void AnimateSelected()
        {
            // Selects at once, without animation; the highlight follows unless an accessibility
            // label is set.
            Selected = true;
            if (!_dontSetHighlighted) Highlighted = true;
        }

    }
}
