/*
 * A horizontally scrolling piano keyboard made of PianoKey buttons. Every layout pass rebuilds all
 * keys from the app settings (Version, MaxKeys, Offset, KeyboardC3) in loadView, then shows again
 * the chord, scale or selected notes it was last given, so these are kept in fields and not only
 * on the keys. ShowChord, ShowScale and ShowFormula press keys by pitch class and add coloured
 * finger or note circles to the superview. The circles are tracked in _fingers and _notes so that
 * ClearFingers and ClearNotes can remove them. Key touches play sounds, raise KeyPressed and, with
 * TouchToPlayChord, move the shown track item's chord to the touched key.
 */
#region Using

using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using UIKit;
using Foundation;
using CoreGraphics;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using Zendelix.Services;

#endregion

namespace PianoCompanion.Controls 
{
    public partial class VCPiano : UIScrollView
    {

        /// <summary>
        /// FingerFont sets the title font of the finger circles.
        /// </summary>
        private static UIFont FingerFont, LabelFontSmall, LabelFontNormal;

        /// <summary>
        /// Rebuilt from scratch by each loadView and null until the first layout. While it is null,
        /// ShowChord and ShowScale only record what to show.
        /// </summary>
        private List<PianoKey> keys;
        /// <summary>
        /// Circle buttons that live on the superview, not on this view. _fingers holds the
        /// finger-number circles and _notes holds the interval or note-name circles, so both clear
        /// methods can take them off again.
        /// </summary>
        private List<UIButton> _fingers, _notes;

        /// <summary>
        /// Holds the last value given to SelectedNotes. LayoutSubviews assigns it back, so the
        /// selection survives the key rebuild.
        /// </summary>
        List<int> selectedNotes;
        List<int> selectedMidi;

        /// <summary>
        /// _x is added to every key's x position in loadView.
        /// </summary>
        private float _x, _y, _offsetY;
        /// <summary>
        /// The running x position while keys are laid out. The content width is then derived from
        /// it.
        /// </summary>
        private nfloat _contentWidth;

        /// <summary>
        /// Set by SelectedFormula. While it is non-null, ShowChord, ShowScale, ShowFormula and
        /// Clear release every key before pressing new ones. An empty show call resets it to null.
        /// </summary>
        private int[] _lastFormula;
        /// <summary>
        /// The item shown by ShowTrackItem. While it is set and TouchToPlayChord is on, a key touch
        /// moves its chord root to that key.
        /// </summary>
        private TrackItem _trackItem;

        /// <summary>
        /// Circle colours picked by finger number in AddCircleForFinger: 1 takes FifthFinger, 2
        /// takes FourthFinger, 3 takes ThirdFinger, 4 takes SecondFinger, and any other number
        /// takes FirstFinger.
        /// </summary>
        private static CGColor FifthFinger = new CGColor(207f / 255f, 1f / 255f, 118f / 255f),
                   FourthFinger = new CGColor(1f / 255f, 186f / 255f, 248f / 255f),
                   ThirdFinger = new CGColor(1f / 255f, 249f / 255f, 41f / 255f),
                   SecondFinger = new CGColor(253f / 255f, 200f / 255f, 23f / 255, 1f),
                   FirstFinger = new CGColor(253f / 255f, 34f / 255f, 1f / 255f, 1f);

        /// <summary>
        /// _clickable is read once when loadView attaches handlers and again inside each handler.
        /// Turning it off later therefore silences keys without a rebuild.
        /// </summary>
        private bool _playKeys, _clickable, _autoToggleKeys;
        private PianoMode _mode;
        /// <summary>
        /// _touchMoved tells a tap from a drag. TouchesBegan sets it to false, TouchesMoved sets it
        /// to true, and TouchesEnded reads it before raising Touched.
        /// </summary>
        private bool _fit, _touchToPlayChord, _touchMoved;
        /// <summary>
        /// The backing delegate of the KeyPressed event. It is called with the key number.
        /// </summary>
        private PianoKeyPressed _keyPressed;

        /// <summary>Lights exactly these keys (by their number, Tag), also after the keys are laid out again.</summary>
        public List<int> SelectedNotes
        {
            set
            {
                this.selectedNotes = value;
                this.ClearNotes();
                // Resetting every key's mode and press state first makes the new set replace what
                // was lit before, not add to it.
                if (this.keys != null) foreach (var key in this.keys) { key.ChangeMode(PianoKeyMode.None); key.IsPressed(false, true); }
                // The values go in as notes and their pitch classes as degrees, so ShowScale
                // clears _shownScale. ShowScale matches a value against a key by full number or by
                // pitch class. For example, 64 lights key 64, while 4 lights the first enabled key
                // of class 4.
                this.ShowScale(new PianoCompanion.Engine.Services.Scale("Piano Tones Selection"), value.ToArray(), value.Select(v =>
                {
                    return v % 12;
                }).ToArray());
            }
        }

        public List<int> SelectedMidi
        {
            set
            {
                // Unlike SelectedNotes, this value is not stored, so a later layout does not
                // restore it. Here the pitch classes go in as notes and the full numbers go in as
                // degrees.
                this.ClearNotes();
                this.ShowScale(new PianoCompanion.Engine.Services.Scale("Piano Tones Selection"), value.Select(v => { return v % 12; }).ToArray(), value.ToArray());
            }
        }
        public bool PlayKeys
        {
            set
            {
                _playKeys = value;
            }
        }
        public bool IsClickable
        {
            set
            {
                _clickable = value;
            }
        }

        public bool AutoToggleKeys
        {
            set
            {
                _autoToggleKeys = value;
            }
        }

        public PianoMode Mode
        {
            set
            {
                // ConfigureMode applies the mode to the keys that already exist. loadView passes
                // the mode to each key it builds.
                _mode = value;
                ConfigureMode();
            }
        }

        public bool FitToParent
        {
            set
            {
                _fit = value;
                // Runs the layout pass at once instead of waiting for the next one.
                this.LayoutSubviews();
                this.loadView();
            }
        }

        public bool TouchToPlayChord { set
            {
                _touchToPlayChord = value;
            }
        }

        
        /// <summary>
        /// x is where the first key starts. The view adds itself to parent only when a parent is
        /// given, so the parameterless constructor leaves that step to the caller.
        /// </summary>
        public VCPiano(float x, float y, UIView parent, int offsetY = 0, bool touchToPlayChord = false, PianoMode mode = PianoMode.Normal, bool playKeys = false, bool clickable = true, bool autoToggle = false)
        {
            this.BackgroundColor = UIColor.White;
            this._x = x; this._y = y; this._offsetY = offsetY; this._playKeys = playKeys; this._clickable = clickable; _mode = mode; _autoToggleKeys = autoToggle;
            _touchToPlayChord = touchToPlayChord;

            parent?.AddSubview(this);
        }

        public VCPiano() : this(0, 0, null)
        {
        }

        public UIViewController LowestKeyViewController { get; set; }
        public UIViewController HighestKeyViewController { get; set; }
        public UIViewController KeyboardSchemeViewController { get; set; }
        public UIViewController ForceAutolayoutLightController { get; set; }
        public UIViewController PerformanceNotationController { get; set; }
        public UIView BendTouchArea { get; set; }
        public UIControl OctaveUpControl { get; set; }
        public UIControl OctaveDownControl { get; set; }
        public UIControl SustainControl { get; set; }
        public UIControl NotationFormatControl { get; set; }
        public UIControl FunctionEnterControl { get; set; }
        public UILabel OctaveUpLabel { get; set; }
        public UILabel OctaveDownLabel { get; set; }
        public UILabel SustainLabel { get; set; }
        public UILabel ListenBackupLabel { get; set; }
        public NSObject KeyboardHeightSizingConstraint { get; set; }
        public NSObject KeyboardWidthSizingConstraint { get; set; }

        /// <summary>Parks the keyboard in its pool (hidden, silent) or brings it back into use.</summary>
        public void Sitting(bool sitting)
        {
            this.Hidden = sitting;
            this.UserInteractionEnabled = !sitting;
            // Only parking removes the circles. They sit on the superview, so hiding this view
            // alone would leave them visible.
            if (!sitting) return;
            this.ClearFingers();
            this.ClearNotes();
        }

        /// <summary>Gets the keyboard ready again: the keys are rebuilt on the next layout.</summary>
        public void Awake()
        {
            this.SetNeedsLayout();
        }

        /// <summary>Number of keys the keyboard shows: 25, 37, 49, 61 or 88.</summary>
        private int getSize()
        {
            var settings = MainApp.Instance.Settings;
            if (settings.MaxKeys != null) return (int)settings.MaxKeys;
            // Versions 3 to 6 step by 12 keys from 25. For example, version 5 gives 25 + 12 × 2 =
            // 49. A set MaxKeys wins over this.
            return settings.Version >= 3 && settings.Version <= 6 ? 25 + 12 * (settings.Version - 3) : 88;
        }

        /// <summary>Dims the keys in Dimmed mode and drops the finger and note marks in Hide mode.</summary>
        private void ConfigureMode()
        {
            if (this.keys != null)
                foreach (var key in this.keys) key.Alpha = this._mode == PianoMode.Dimmed ? 0.5f : 1f;
            // Hide only removes the circles and leaves the keys' pressed state as it is.
            if (this._mode == PianoMode.Hide)
            {
                this.ClearFingers();
                this.ClearNotes();
            }
        }

        /// <summary>Moves the shown track item's chord to the touched key and shows it again.</summary>
        private void newTrackItem(int note, bool notify)
        {
            // Only the pitch class is kept, so touching key 62 sets root 2. ShowTrackItem then
            // enables the keys of the moved chord. The touch-down path passes notify as false and
            // leaves KeyPressed to the touch-up handler.
            this._trackItem.Chord.RootNote = note % 12;
            this.ShowTrackItem(this._trackItem);
            if (notify && this._keyPressed != null) this._keyPressed(note);
        }

        public event PianoKeyPressed KeyPressed
        {
            add
            {
                _keyPressed += value;
            }
            remove
            {
                _keyPressed -= value;
            }
        }

        private event EventHandler _touched;
        public event EventHandler Touched
        {
            add
            {
                _touched += value;
            }
            remove
            {
                _touched -= value;
            }
        }


        public override void TouchesBegan(NSSet touches, UIEvent evt)
        {
            base.TouchesBegan(touches, evt);

            _touchMoved = false;
        }

        public override void TouchesMoved(NSSet touches, UIEvent evt)
        {
            base.TouchesMoved(touches, evt);

            _touchMoved = true;
        }

        public override void TouchesEnded(NSSet touches, UIEvent evt)
        {
            base.TouchesEnded(touches, evt);
            // Touched fires only for a touch that ended without moving, so scrolling the keyboard
            // does not count as a tap.
            if (!_touchMoved && this._touched != null)
                this._touched(this, EventArgs.Empty);

            _touchMoved = false;
        }



        /// <summary>
        /// Rebuilds the whole keyboard. It removes the old key views, places new keys from the
        /// settings, sets the scroll content size, trims key frames, attaches touch handlers and
        /// adds the keys. Circles in _fingers and _notes are left alone.
        /// </summary>
        private void loadView()
        {
            if (this._fingers == null)
            {
                this._fingers = new List<UIButton>();
            }

            if (this._notes == null)
            {
                this._notes = new List<UIButton>();
            }
           

            // The previous pass's keys must be removed, or each layout would stack another
            // keyboard on top of the old one.
            if (this.keys != null)
            {
                foreach (UIButton key in keys)
                {
                    key.RemoveFromSuperview();
                }
            }

            this.keys = new List<PianoKey>();
            this._contentWidth = 0;
            bool first = true;
            // Applies the same rule as getSize: versions 3 to 6 pick 25, 37, 49 or 61 keys, and
            // MaxKeys overrides that.
            int maxKeys = 88;
            if (MainApp.Instance.Settings.Version == 6) maxKeys = 61;
            if (MainApp.Instance.Settings.Version == 5) maxKeys = 49;
            if (MainApp.Instance.Settings.Version == 4) maxKeys = 37;
            if (MainApp.Instance.Settings.Version == 3) maxKeys = 25;
            if (MainApp.Instance.Settings.MaxKeys != null) maxKeys = (int)MainApp.Instance.Settings.MaxKeys;
            // firstKeyOffset is the step added after each key. It stays 0 until a qualifying root
            // key is reached, so the keys before it share one x. When Version is not 3 to 6, no
            // keys are built and the content width stays the view width.
            nfloat firstKeyOffset = 0, actualWidth = this.Bounds.Width;
            if (MainApp.Instance.Settings.Version == 3 || MainApp.Instance.Settings.Version == 4 || MainApp.Instance.Settings.Version == 5 || MainApp.Instance.Settings.Version == 6)
            {
                if (maxKeys > 37)
                {
                    for (int x = 0; x < maxKeys; x++)
                    {
                        // With KeyboardC3 on, a root here is any key where x + Offset is divisible
                        // by 24. A root with at least 24 keys after it adds a scaled margin of 15
                        // to the running x and sets the step to one 24th of a scaled 15.
                        bool isRoot = MainApp.Instance.Settings.KeyboardC3 && (x + MainApp.Instance.Settings.Offset) % 24 == 0;
                        if (x <= maxKeys - 25 && isRoot && first)
                        {
                            this._contentWidth += Utils.DeviceSize(15);
                            firstKeyOffset = ((float)Utils.DeviceSize(15, 0)) / 24;
                        }
                        nfloat countWhiteKeysAhead = 0;
                        // White-key test by pitch class. Adding 60 before the modulo maps numbers
                        // down to −60 to their class; for example, −1 gives 59 % 12 = 11, a white
                        // key.
                        Func<int, bool> isWhiteKeyFx = (num) => new int[] { 0, 2, 4, 5, 7, 9, 11 }.Contains((num + 12 * 5) % 12);

                        // In this branch countWhiteKeysAhead grows by one step for each white key
                        // among the next three, so it holds a width rather than a count.
                        for (int i = 1; i <= 3 && x + i < maxKeys; i++)
                            if (isWhiteKeyFx(i + MainApp.Instance.Settings.Offset + x)) countWhiteKeysAhead += firstKeyOffset;

                        bool last = isWhiteKeyFx(x + MainApp.Instance.Settings.Offset - 1);
                        // With KeyboardC3, the first key is disabled when Offset is 0. The last
                        // key is disabled when it is not at a root position and the key just
                        // before it is white.
                        bool disabled = MainApp.Instance.Settings.KeyboardC3 && ((x == 0 && MainApp.Instance.Settings.Offset == 0) || (x + 1 == maxKeys && x % 24 != 0 && last));
                        // The last argument, x + Offset, is the key's number. With Offset 0 the
                        // first key gets a second argument sized by its colour: 500 / 12 is
                        // integer division (41), giving 205 for a white key and 246 for a black
                        // one. Every other key gets 4.
                        this.keys.Add(x == 0 && MainApp.Instance.Settings.Offset == 0 ? new PianoKey(this._x + this._contentWidth + firstKeyOffset, (500 / 12) * (isWhiteKeyFx(x + MainApp.Instance.Settings.Offset) ? 5 : 6), this._mode, isWhiteKeyFx(x + MainApp.Instance.Settings.Offset) ? PianoKeyType.WhiteKey : PianoKeyType.BlackKey, disabled ? PianoKeyMode.None : PianoKeyMode.RootNotes, countWhiteKeysAhead, x + MainApp.Instance.Settings.Offset) : new PianoKey(this._x + this._contentWidth + firstKeyOffset, 4, this._mode, isWhiteKeyFx(x + MainApp.Instance.Settings.Offset) ? PianoKeyType.WhiteKey : PianoKeyType.BlackKey, disabled ? PianoKeyMode.None : PianoKeyMode.RootNotes, countWhiteKeysAhead, x + MainApp.Instance.Settings.Offset));
                        this._contentWidth += firstKeyOffset;
                    }
                    actualWidth = 86 * firstKeyOffset;
                }else
                for (int x = 0; x < maxKeys; x++)
                {
                    // In this branch a root is every x + Offset divisible by 12 and needs at least
                    // 12 keys after it. The step becomes whiteKeys times one 24th of a scaled 15,
                    // with whiteKeys set to 13 for 25 or 37 keys.
                    bool isRoot = MainApp.Instance.Settings.KeyboardC3 && (x + MainApp.Instance.Settings.Offset) % 12 == 0;

                    // This test has no +60, so a negative number leaves a negative remainder and
                    // is treated as a black key.
                    Func<int, bool> isWhiteKeyFx = (num) => new int[] { 0, 2, 4, 5, 7, 9, 11 }.Contains((num) % 12);

                    int whiteKeys = 17;
                    if (maxKeys == 49) whiteKeys = 21;
                    if (maxKeys == 37) whiteKeys = 13;
                    if (maxKeys == 25) whiteKeys = 13;

                    bool last = new int[] { 0, 2, 4, 5, 7, 9, 11 }.Contains((x + MainApp.Instance.Settings.Offset - 1) % 12);

                    if (x <= maxKeys - 13 && isRoot && first)
                    {
                        this._contentWidth += Utils.DeviceSize(15);
                        firstKeyOffset = whiteKeys * (((float)Utils.DeviceSize(15, 0)) / 24);
                    }


                    nfloat countWhiteKeysAhead = 0;

                    for (int i = 1; i <= 3 && x + i < maxKeys; i++)
                        if (isWhiteKeyFx(i + MainApp.Instance.Settings.Offset + x)) countWhiteKeysAhead++;


                    bool disabled = MainApp.Instance.Settings.KeyboardC3 && ((x == 0 && MainApp.Instance.Settings.Offset == 0) || (x + 1 == maxKeys && x % 12 != 0 && last));
                    // With Offset 0, the key at x = 0 sits at the running x plus a scaled 20 and
                    // gets the taller argument 35 plus a scaled 10. Every other key sits at the
                    // running x plus the step.
                    this.keys.Add(x == 0 && MainApp.Instance.Settings.Offset == 0 ? new PianoKey(this._x + this._contentWidth + Utils.DeviceSize(20), 35 + Utils.DeviceSize(10, 5), this._mode, isWhiteKeyFx(x + MainApp.Instance.Settings.Offset) ? PianoKeyType.WhiteKey : PianoKeyType.BlackKey, disabled ? PianoKeyMode.None : PianoKeyMode.RootNotes, firstKeyOffset, x + MainApp.Instance.Settings.Offset) : new PianoKey(this._x + this._contentWidth + firstKeyOffset, 4, this._mode, isWhiteKeyFx(x + MainApp.Instance.Settings.Offset) ? PianoKeyType.WhiteKey : PianoKeyType.BlackKey, disabled ? PianoKeyMode.None : PianoKeyMode.RootNotes, firstKeyOffset, x + MainApp.Instance.Settings.Offset));
                    this._contentWidth += firstKeyOffset;
                    
                }

                
                first = false;
                
                // Runs after whichever branch built the keys. It adds two steps and then one step
                // less 76; for example, a running x of 500 and a step of 20 give 500 + 40 − 56 =
                // 484.
                actualWidth = _contentWidth + (float)2 * firstKeyOffset + (firstKeyOffset - 76);
            }

            // From Version 4 on, the content is narrowed by a scaled 194 on a 25-key board and by
            // a scaled 188 on any other size.
            int added = MainApp.Instance.Settings.Version >= 4 ? (int)Utils.DeviceSize(getSize() == 25 ? -194f : -188f) : 0;
            this.ContentSize = new CGSize(actualWidth + added, this.Frame.Height - 5f);

            // Older versions start scrolled in by 44 points.
            if (MainApp.Instance.Settings.Version < 4)
                this.ContentOffset = new CGPoint(44f, 0f);

            // The first key when followed by a black key, the last key, and every white key
            // followed by a black key are moved to y 0 and made 5 points shorter.
            for (int i = 0; i < this.keys.Count; i++)
            {
                if (i == 0 && i != this.keys.Count - 1 && (this.keys[i + 1].Type == PianoKeyType.BlackKey))
                {
                    this.keys[i].Frame = new CGRect(this.keys[i].Frame.X, 0, this.keys[i].Frame.Width, this.keys[i].Frame.Height - 5f);
                }
                if (i + 1 == this.keys.Count)
                {
                    this.keys[i].Frame = new CGRect(this.keys[i].Frame.X, 0, this.keys[i].Frame.Width, this.keys[i].Frame.Height - 5f);
                }

                if (this.keys.Count > i + 1 && this.keys[i].Type == PianoKeyType.WhiteKey && (this.keys[i + 1].Type == PianoKeyType.BlackKey))
                {
                    this.keys[i].Frame = new CGRect(this.keys[i].Frame.X, 0, this.keys[i].Frame.Width, this.keys[i].Frame.Height - 5f);
                }


                PianoKey key = this.keys[i];

                // Handlers are attached only when the keyboard is clickable at build time.
                if (_clickable)
                {
                    if (key.Tag == 0 || key.Tag == 65536)
                        key.TouchDown += delegate (object sender, EventArgs e)
                        {
                            // With TouchToPlayChord, the track item's chord moves even in Hide or
                            // Dimmed mode; only the sound depends on clickable and mode.
                            if (_touchToPlayChord)
                                this.KeyTouchdDownHndler(sender, e);
                            if (!this._clickable) return;
                            if (this._mode == PianoMode.Hide || this._mode == PianoMode.Dimmed) return;
                            PianoSounds.PlayNote((int)key.Tag);
                        };
                    else
                        key.TouchDown += delegate (object sender, EventArgs e)
                        {
                            if (_touchToPlayChord)
                                this.KeyTouchdDownHndler(sender, e);
                            
                            if (!this._clickable) return;
                            if (this._mode == PianoMode.Hide || this._mode == PianoMode.Dimmed) return;

                            PianoSounds.PlayNote((int)key.Tag);
                        };

                    // KeyPressed fires on touch-up inside the key, so a touch that slides off the
                    // key does not report it.
                    key.TouchUpInside += delegate (object sender, EventArgs e)
                    {
                        if (this._keyPressed != null) this._keyPressed((int)key.Tag);
                        
                    };
                    
                }

                this.AddSubview(this.keys[i]);
            }
        }


        /// <summary>
        /// Each pass rebuilds the keys, so the remembered chord, scale and selected notes are
        /// applied again afterwards. The SelectedNotes setter runs last and resets every key before
        /// lighting its set.
        /// </summary>
        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            this.loadView();
            if (this._shownChord != null) this.ShowChord(this._shownChord);
            if (this._shownScale != null) this.ShowScale(this._shownScale);
            if (this.selectedNotes != null) this.SelectedNotes = this.selectedNotes;
        }

        // The chord or scale last shown, lit again on the keys each layout builds anew.
        private Chord _shownChord;
        private Scale _shownScale;
        /// <summary>
        /// The touch-down path for TouchToPlayChord. It does nothing when no track item is shown.
        /// </summary>
        private void KeyTouchdDownHndler(object sender, EventArgs e)
        {
            PianoKey pianoKey = (PianoKey)sender;
           
            if (this._trackItem != null) this.newTrackItem((int)pianoKey.Tag, false);
        }



        private void KeyTouchUpInside(object sender, EventArgs e)
        {
            PianoKey pianoKey = (PianoKey)sender;
		
			if (this._keyPressed != null) this._keyPressed((int)pianoKey.Tag);
            
        }

        public void ShowLibraryItem(LibraryItem item)
        {
            // Scale mode shows the item's scale; every other mode shows its chord.
            if (this._mode == PianoMode.Scale)
                ShowScale(item.Scale);
            else ShowChord(item.Chord);
        }


        public void ShowChord(Chord chord = null, string[] notes = null)
        {
            // Only a chord given without extra notes is remembered for the next layout. Passing
            // notes makes the display last only until the keys are rebuilt.
            this._shownChord = notes == null ? chord : null;
            // Before the first layout there are no keys. The chord stored above is shown by
            // LayoutSubviews.
            if (this.keys == null) return;
            this.ClearFingers();

            // Keys are released here only while _lastFormula is set.
            if (this._lastFormula != null)
            {
                foreach (var key in this.keys)
                {
                    key.IsPressed(false, true);
                }
            }

            if (chord == null && notes == null)
            {
                
                this._lastFormula = null;
                return;
            }


            List<int> showNotes = new List<int>();
            // showNotes holds pitch classes: the chord's notes plus any named notes looked up in
            // NOTE_MAP. They are compared with the key number mod 12, so only values 0 to 11 can
            // match.
            if (chord != null) for (int i = chord.Notes.Length - 1; i >= 0; i--) showNotes.Add(chord.Notes[i]);
            if (notes != null) foreach (string n in notes) showNotes.Add(Chord.NOTE_MAP[n]);
            for (int x = 0; x < this.keys.Count; x++)
            {
                var key = this.keys[x];
                // Keys of the chord's root class get the root style and all others get none. With
                // only notes given, chord is null and no key matches the root.
                key.ChangeMode((int)key.Tag % 12 == chord?.Root ? PianoKeyMode.RootNotes : PianoKeyMode.None);
            }

            // Picks the fingering about 40% into the list. For example, 5 fingerings give index
            // (int)(5 × 0.4) = 2.
            int[] fingers = chord?.Fingerings.Count > 0 ? chord.Fingerings[(int)(chord.Fingerings.Count * 0.4)] : null;
            // A bass note above 12 is taken down an octave before the formula is built. With no
            // chord, the base is 0.
            if (_touchToPlayChord) this.SelectedFormula(Chord.GetFormulaUsingOctave(chord == null ? 0 : chord.BassNote > 12 ? chord.BassNote - 12 : chord.BassNote, showNotes));
            // fingerIndex advances once per lit key, in key-list order, so finger numbers are
            // handed out along the keyboard and not per chord note.
            int fingerIndex = 0;
            foreach (var key in this.keys)
            {
                if (!key.Enabled) continue;
                foreach (int note in showNotes)
                {
                    if ((int)key.Tag % 12 == note)
                    {
                        key.IsPressed(true, false);
                        // Only white keys get a finger circle, but a black key still uses up a
                        // finger number. The root key gets the larger circle.
                        if (fingers != null && fingers.Length > fingerIndex && fingers[fingerIndex] > 0 && key.Type == PianoKeyType.WhiteKey) this.AddCircleForFinger(key, fingers[fingerIndex], (int)key.Tag % 12 == chord.Root);
                        fingerIndex++;
                        break;
                    }
                }
                
            }
        }


        /// <summary>
        /// Works before loadView too, because the list is made when it is null. The old buttons are
        /// removed from their superview and a new list replaces the old one.
        /// </summary>
        public void ClearFingers()
        {
            if (this._fingers == null)
            {
                this._fingers = new List<UIButton>();
            }
            foreach (var button in _fingers)
            {
                button.RemoveFromSuperview();              
            }
            this._fingers = new List<UIButton>();
        }

        public void ClearNotes()
        {
            if (this._notes == null)
            {
                this._notes = new List<UIButton>();
            }
            foreach (var button in _notes)
            {
                button.RemoveFromSuperview();                            
            }
            
            this._notes = new List<UIButton>();  
        }

        public void ShowScale(Scale scale, int[] notes = null, int[] degrees = null)
        {
            // As in ShowChord, a scale is remembered for the next layout only when no explicit
            // notes are passed.
            this._shownScale = notes == null ? scale : null;
            if (this.keys == null) return;
            this.ClearFingers();

            if (this._lastFormula != null)
            {
                foreach (var key in this.keys) key.IsPressed(false, true);
            }

            if (scale == null && notes == null)
            {
                this._lastFormula = null;
                return;
            }
            // Without explicit notes, the scale's own formula is encoded from its root and
            // direction.
            if (scale != null && notes == null)
                notes = scale.Semitone.Formula.Encode(scale.Semitone.Root, scale.Semitone.IsDescending);
            List<string> intervals = new List<string>();
            // One interval name per note, built only when a scale is given. AddCircleForNote reads
            // them by the same index.
            if (scale != null) for (int x = 0; x < notes.Length; x++) intervals.Add(scale.GetInterval(x));

            // The first note is the base of the formula when TouchToPlayChord is on.
            if (_touchToPlayChord) this.SelectedFormula(Chord.GetFormulaUsingOctave(notes[0], notes));
            

            for (int n = 0; n < notes.Length; n++)
            {
                int note = notes[n];
                foreach (var key in this.keys)
                {
                    if (!key.Enabled) continue;
                    // A note matches a key by pitch class or by full key number. Only the first
                    // enabled match is lit, so each note lights one key.
                    if ((int)key.Tag % 12 == note || (int)key.Tag == note)
                    {
                        key.IsPressed(true, false);
                        // Circles appear only when degrees are given, and only on white keys.
                        // Without a scale the label is the note name. With a scale, the interval
                        // name is looked up in one of two INTERVALS_NAMES tables; the second is
                        // used only when the degree is 6 mod 12 and the note is 6 or more.
                        if (degrees != null && key.Type == PianoKeyType.WhiteKey) this.AddCircleForNote(key, scale == null ? Chord.NOTE_NAMES[note] : Scale.INTERVALS_NAMES[(degrees[n] % 12) == 6 ? (note < 6 ? 0 : 1) : 0][intervals[n]], degrees[n]);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Storing a formula makes the Show methods and Clear release all keys before lighting new
        /// ones.
        /// </summary>
        public void SelectedFormula(int[] formula)
        {
            this._lastFormula = formula;
        }

        /// <summary>
        /// Releases the keys only while a formula is set, then switches to Hide, which removes the
        /// circles. Key touches stay silent until Mode is set again.
        /// </summary>
        public void Clear()
        {
            if (this._lastFormula != null)
            {
                foreach (var key in this.keys) key.IsPressed(false, true);
            }
            this._mode = PianoMode.Hide;
            this.ConfigureMode();
        }

        private void AddCircleForNote(PianoKey key, string intervalName, int degree)
        {
            // The circle first sits a scaled 45 above the key's bottom edge. The point is
            // converted into the superview's coordinates because the circle is added there.
            var center = new CGPoint(key.Frame.X + (key.Frame.Width / 2f), key.Frame.Y + key.Frame.Height - Utils.DeviceSize(45));
            var convert = ConvertPointToView(center, this.Superview);
            var button = new UIButton(new CGRect((float)convert.X, (float)convert.Y, (float)Utils.DeviceSize(26, 0), (float)Utils.DeviceSize(26, 0)));
            button.Layer.CornerRadius = Utils.DeviceSize(13, 0);
            button.Layer.BackgroundColor = new CGColor(244f / 255f, 67f / 255f, 54f / 255f);
            button.Layer.MasksToBounds = true;
            // Circles on black keys start a scaled 100 above the bottom edge, at a fixed size of
            // 30.
            if (key.Type == PianoKeyType.BlackKey)
            {
                convert = ConvertPointToView(new CGPoint(key.Frame.X + (key.Frame.Width / 2f), key.Frame.Y + key.Frame.Height - Utils.DeviceSize(100)), this.Superview);
                button.Frame = new CGRect((float)convert.X, (float)convert.Y, 30, 30);
            }
            this.Superview.AddSubview(button);
            this._notes.Add(button);
            UILabel label = new UILabel();
            label.Text = intervalName;
            label.Font = UIFont.SystemFontOfSize(Utils.DeviceSize(26, 0));
            label.TextAlignment = UITextAlignment.Center;
            label.TextColor = new UIColor(1, 1, 1, 1);
            label.Frame = new CGRect(0, (this.keys[0].Frame.Height - 2.5f), (float)Utils.DeviceSize(53, 0), (float)Utils.DeviceSize(53, 0));
            label.AdjustsFontSizeToFitWidth = true;
            label.MinimumFontSize = 6;
            // On a 49-key board, the label shifts 15 points left when the degree minus Offset is
            // above 7.
            if (getSize() == 49 && (degree - MainApp.Instance.Settings.Offset > 7))
            {
                label.Frame = new CGRect(-15, (this.keys[0].Frame.Height - 2.5f), (float)Utils.DeviceSize(53, 0), (float)Utils.DeviceSize(53, 0));
            }

            button.AddSubview(label);
            // configure computes the final frame: centred on the key in superview coordinates,
            // with offsets for black keys chosen by keyboard size and pitch class.
            Action<bool> configure = now =>
            {
                button.BringSubviewToFront(this);
                this.BringSubviewToFront(Superview);
                Superview.BringSubviewToFront(this.Superview.Superview);
                this.Superview.BringSubviewToFront(this.Superview.Superview.Superview);
                // The label's size is used to centre the circle. For example, a label 53 wide
                // moves the point 26.5 left and 26.5 up.
                var point = ConvertPointToView(new CGPoint(key.Frame.X + (key.Frame.Width / 2f), ((key.Frame.Y) + (key.Frame.Height / 2f))), this.Superview);

                point.X -= label.Frame.Width / 2f;
                point.Y -= label.Frame.Height / 2f;

                // White keys move 1 point right and, from Version 4 on, a scaled 5 points up.
                if (key.Type == PianoKeyType.WhiteKey)
                {
                    point.X += 1;
                    point.Y += (MainApp.Instance.Settings.Version >= 4 ? Utils.DeviceSize(-5) : 0);
                }
                else
                {
                    // Black-key offsets differ per board size. On 49 and 37 keys they also depend
                    // on degree minus Offset; for example, on 49 keys class 4 moves −9.5, then
                    // +6.5 back when that value is 7 or less, for a net −3.
                    if (getSize() == 61)
                    {
                        if ((int)key.Tag % 12 == 1) point.X += -5f;
                        if ((int)key.Tag % 12 == 4) point.X += -9.5f;
                        if ((int)key.Tag % 12 == 6) point.X += -8f;
                        if ((int)key.Tag % 12 == 9) point.X += 5f;
                        if ((int)key.Tag % 12 == 11) point.X += 8.8f;
                        if ((int)key.Tag % 12 == 3) point.X += 10.8f;
                    }
                    else if (getSize() == 88)
                    {
                        if ((int)key.Tag % 12 == 1) point.X += -5f;
                        if ((int)key.Tag % 12 == 6) point.X += -8f;
                        if ((int)key.Tag % 12 == 9) point.X += 5f;
                        if ((int)key.Tag % 12 == 11) point.X += 8.8f;
                        if ((int)key.Tag % 12 == 4) point.X += -9.5f;
                        if ((int)key.Tag % 12 == 3) point.X += 10.8f;
                        point.Y += 6;
                    }
                    else if (getSize() == 49)
                    {
                        if ((int)key.Tag % 12 == 1) point.X += -5f;
                        if ((int)key.Tag % 12 == 9) point.X += 5f;
                        if ((int)key.Tag % 12 == 11) point.X += 8.8f;
                        if ((int)key.Tag % 12 == 3) point.X += 10.8f;
                       

                        if ((int)key.Tag % 12 == 4) point.X += -9.5f;
                        if ((int)key.Tag % 12 == 6) point.X += -8f;

                        if (degree - MainApp.Instance.Settings.Offset <= 7)
                        {
                            if ((int)key.Tag % 12 == 4) point.X += 6.5f;
                            if ((int)key.Tag % 12 == 6) point.X += 6f;
                        }
                    }
                    else if (getSize() == 37)
                    {
                        if ((int)key.Tag % 12 == 1) point.X += -5f;
                        if ((int)key.Tag % 12 == 9) point.X += 8;
                        if ((int)key.Tag % 12 == 11) point.X += 10f;
                        if ((int)key.Tag % 12 == 3) point.X += 12f;
                        if ((int)key.Tag % 12 == 4) point.X += 5f;
                        if ((int)key.Tag % 12 == 6) point.X += 2.8f;

                        if (degree - MainApp.Instance.Settings.Offset >= 8)
                        {
                            if ((int)key.Tag % 12 == 1) point.X += 5f;
                            if ((int)key.Tag % 12 == 9) point.X += 8.4f;
                            if ((int)key.Tag % 12 == 11) point.X += 11f;
                            if ((int)key.Tag % 12 == 3) point.X += 13f;
                            if ((int)key.Tag % 12 == 4) point.X += 5f;
                            if ((int)key.Tag % 12 == 6) point.X += 5.4f;
                        }
                    }
                }
                
                // Keeps the computed point but resets the circle to a scaled 26 square and makes
                // the label fill it.
                button.Frame = new CGRect((float)point.X, (float)point.Y, (float)Utils.DeviceSize(26, 0), (float)Utils.DeviceSize(26, 0));
                label.Frame = new CGRect(0, 0, (float)Utils.DeviceSize(26, 0), (float)Utils.DeviceSize(26, 0));
 
            };
            key.LayoutSubviews();

            configure(false);
        }

        private void AddCircleForFinger(PianoKey key, int finger, bool isRootKey)
        {            
            // Circle sizes shrink with the board: 70 or 50 on large boards, 60 or 40 up to 49
            // keys, and 40 or 30 up to 37. The root key takes the larger size, and the size is
            // then scaled for the device.
            var size = isRootKey ? 70f : 50f;

            if (getSize() <= 49) size = isRootKey ? 60f : 40f;
            if (getSize() <= 37) size = isRootKey ? 40f : 30f;
            if (getSize() <= 25) size = isRootKey ? 40f : 30f;
            size = (float)Utils.DeviceSize((int)size, 0);
            var color = finger == 1 ? FifthFinger : finger == 2 ? FourthFinger : finger == 3 ? ThirdFinger : finger == 4 ? SecondFinger : FirstFinger;
            // The centre is placed size + 10 above the key's bottom edge, and the frame below is
            // raised a further 85 points in superview coordinates.
            var center = new CGPoint(key.Frame.X + (key.Frame.Width / 2f), key.Frame.Y + key.Frame.Height - (size + 10));
            

            var convert = ConvertPointToView(center, this.Superview);
            // A white key's circle shifts 5 points right, or 10 points on boards under 60 keys.
            var button = new UIButton(new CGRect((float)convert.X + (key.Type == PianoKeyType.WhiteKey ? 5f * (getSize() >= 60 ? 1f : 2) : 0), (float)convert.Y - 85f, size, size));
            button.Layer.CornerRadius = (float)Utils.DeviceSize((size) / 2, 0);
            button.Layer.BackgroundColor = color;
            button.Layer.MasksToBounds = true;
            button.TitleLabel.Font = FingerFont;
            button.SetTitleColor(UIColor.White, UIControlState.Normal);
            button.SetTitle(finger.ToString(), UIControlState.Normal);

            convert = ConvertPointToView(center, this.Superview);
            var measure = 3.5f;
            // For pitch classes 1, 3, 4, 6, 9 and 11, the frame is replaced by one nudged by
            // measure, give or take half a point, from the converted centre, which drops the
            // white-key shift. Other classes keep the first frame.
            if (getSize() == 61)
            {
                if ((int)key.Tag % 12 == 1) button.Frame = new CGRect((float)convert.X - measure, (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 4) button.Frame = new CGRect((float)convert.X - (measure + 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 6) button.Frame = new CGRect((float)convert.X - (measure ), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 9) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 11) button.Frame = new CGRect((float)convert.X + (measure ), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 3) button.Frame = new CGRect((float)convert.X + measure , (float)convert.Y - 85f, size, size);
            }
            else if (getSize() == 88)
            {
                if ((int)key.Tag % 12 == 1) button.Frame = new CGRect((float)convert.X - measure, (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 6) button.Frame = new CGRect((float)convert.X - (measure - 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 9) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 11) button.Frame = new CGRect((float)convert.X + (measure), (float)convert.Y - 85f, size, size);

                if ((int)key.Tag % 12 == 4) button.Frame = new CGRect((float)convert.X - (measure + 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 3) button.Frame = new CGRect((float)convert.X + measure , (float)convert.Y - 85f, size, size);
            }
            else if (getSize() == 49)
            {
                if ((int)key.Tag % 12 == 1) button.Frame = new CGRect((float)convert.X - measure, (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 9) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 11) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 3) button.Frame = new CGRect((float)convert.X + (measure), (float)convert.Y - 85f, size, size);


                if ((int)key.Tag % 12 == 4) button.Frame = new CGRect((float)convert.X - (measure + 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 6) button.Frame = new CGRect((float)convert.X - (measure - 0.5f), (float)convert.Y - 85f, size, size);

                // On 49 keys, finger 4 on classes 4 and 6 is nudged right instead of left.
                if (finger == 4)
                {
                    if ((int)key.Tag % 12 == 4) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
                    if ((int)key.Tag % 12 == 6) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
                }
            }
            else if (getSize() == 37)
            {
                if ((int)key.Tag % 12 == 1) button.Frame = new CGRect((float)convert.X - (measure + 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 9) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 11) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 3) button.Frame = new CGRect((float)convert.X + (measure), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 4) button.Frame = new CGRect((float)convert.X - measure, (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 6) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
            }
            else if (getSize() == 25)
            {
                if ((int)key.Tag % 12 == 1) button.Frame = new CGRect((float)convert.X - (measure + 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 9) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 11) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 3) button.Frame = new CGRect((float)convert.X + (measure), (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 4) button.Frame = new CGRect((float)convert.X - measure, (float)convert.Y - 85f, size, size);
                if ((int)key.Tag % 12 == 6) button.Frame = new CGRect((float)convert.X + (measure - 0.5f), (float)convert.Y - 85f, size, size);
            }

            


            // Added to the superview and recorded so that ClearFingers can remove it.
            this.Superview.AddSubview(button);
            this._fingers.Add(button);
            key.LayoutSubviews();
        }


        /// <summary>
        /// Needs the keys to exist. It stores nothing for the next layout and leaves existing
        /// circles in place. Each formula entry lights the first enabled key of that pitch class
        /// and, when letters are given, adds a labelled circle on white keys, which also reads
        /// degrees at the same index.
        /// </summary>
        public void ShowFormula(int[] formula, int[] degrees = null, int[] lengths = null, string[] letters = null, Semitone scal = null)
        {
            if (this._lastFormula != null)
            {
                foreach (var key in this.keys) key.IsPressed(false, true);
            }

            if (formula == null)
            {
                this._lastFormula = null;
                return;
            }
            for (int n = 0; n < formula.Length; n++)
            {
                int note = formula[n];
                foreach (var key in this.keys)
                {
                    if (!key.Enabled) continue;
                    if ((int)key.Tag % 12 == note)
                    {
                        key.IsPressed(true, false);
                        if (letters != null && key.Type == PianoKeyType.WhiteKey) this.AddCircleForNote(key, letters[n], degrees[n]);
                        break;
                    }
                }
            }
        }

		/// <summary>
		/// Matches the full key number, not the pitch class. A press lights and plays the key, a
		/// release unlights it, and the loop stops at the first match either way.
		/// </summary>
		public void HandleMidiKey(int note, bool keyPress)
		{
			foreach (var key in this.keys)
			{
				if (!key.Enabled) continue;
				if ((int)key.Tag == note)
				{
					if (keyPress)
					{
						key.IsPressed(true, false);
						PianoSounds.PlayNote((int)key.Tag);
					}else
						key.IsPressed(false, true);
						break;
				}
			}
		}



        public void ShowTrackItem(TrackItem trackitem)
        {
            this._trackItem = trackitem;
            this.ClearFingers();
            this.ClearNotes();
            if (trackitem == null)
                return;

            // Stores the item; null just clears the circles and leaves key states as they are.
            // Only keys whose pitch class is the root or a chord tone stay enabled. For example,
            // root 2 with formula 0, 4, 7 keeps classes 2, 6 and 9. The others are disabled in
            // Hide mode, so the Show and MIDI methods skip them.
            int root = trackitem.Chord.RootNote % 12;
            var chordNotes = trackitem.Chord.Formula.Select(i => (root + i) % 12).ToList();
            foreach (var key in this.keys)
            {
                int note = (int)key.Tag % 12;
                key.Enabled = note == root || chordNotes.Contains(note);
                key.ChangeMode(note == root ? PianoKeyMode.RootNotes : key.Enabled ? PianoKeyMode.Selected : PianoKeyMode.Hide);
            }
        }

        #region Release Designer outlets

        protected override void Dispose(bool disposing)
        {
            // Drops all KeyPressed subscribers before the base dispose.
            if (_keyPressed != null) this._keyPressed = null;
            
            this.ReleaseDesignerOutlets();
            base.Dispose(disposing);
        }

        private void ReleaseDesignerOutlets()
        {
        }

        #endregion
    }
}
