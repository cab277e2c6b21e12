/*
 * A horizontally scrolling keyboard that keeps its white and black key views in two arrays and
 * maps note numbers to key views in _noteMap. PlayNote and StopNote check the note range, look the
 * note up, and queue Activate or Deactivate on the main thread. Every key shares one
 * NoteStateObserver. The keys are the 88 of a piano, A0 (21) to C8 (108). The four image names are reapplied to all keys whenever one of them changes.
 * LayoutSubviews sizes and places the keys from KeysOnScreen and the view width. SetPianoFramePosition
 * slides the whole frame to show another part. A touch presses the key under it (a black key before
 * the white one below it), and ending any touch releases every key.
 */
using System; 
using ObjCRuntime;
using Foundation;
using UIKit;
using CoreGraphics;
using System.Collections.Generic;
using System.Drawing;

namespace PianoView
{
	/// <summary>
	/// Piano view.
	/// </summary>
	[Register ("PianoView")]
    public sealed class PianoView : UIScrollView
	{
		const int _numberOfWhiteKeys = 52;
		
		float _whiteBlackWidthRatio = 0.618f;
		float _whiteBlackHeightRatio = 0.607f;
		
		[Export ("WhiteBlackWidthRatio")]
		public float WhiteBlackWidthRatio
		{
			set
			{
				// Values of 1 or more are clamped to 1, so blackDim in LayoutSubviews never
				// exceeds whiteDim. Values below 1, including zero or negatives, are stored as
				// given.
				if (value < 1)
				    _whiteBlackWidthRatio = value;
				else
					_whiteBlackWidthRatio = 1;
			}
		}
		
		[Export ("WhiteBlackHeightRatio")]
		public float WhiteBlackHeightRatio
		{
			set
			{
				if (value < 1)
				_whiteBlackHeightRatio = value;
				else
					_whiteBlackHeightRatio = 1;
			}
		}
		
		string _blackPianoKeyImage;
		
		[Export ("BlackPianoKeyImage")]
		public string BlackPianoKeyImage
		{
			set
			{
				_blackPianoKeyImage = value;
				// Each name setter reloads all four images. Setting the four names one after
				// another therefore loads and assigns images four times.
				ChangePianoKeyImages();
				SetNeedsDisplay ();
			}
		}
		
		string _blackPianoKeyImagePressed;
		
		[Export ("BlackPianoKeyImagePressed")]
		public string BlackPianoKeyImagePressed
		{
			set
			{
				_blackPianoKeyImagePressed = value;
				ChangePianoKeyImages();
				SetNeedsDisplay ();
			}
		}
		
		string _whitePianoKeyImage;
		
		[Export ("WhitePianoKeyImage")]
		public string WhitePianoKeyImage
		{
			set
			{
				_whitePianoKeyImage = value;
				ChangePianoKeyImages();
				SetNeedsDisplay ();
			}
		}
		
		string _whitePianoKeyImagePressed;
		
		[Export ("WhitePianoKeyImagePressed")]
		public string WhitePianoKeyImagePressed
		{
			set
			{
				_whitePianoKeyImagePressed = value;
				ChangePianoKeyImages();
				SetNeedsDisplay ();
			}
		}
		
		int _keysOnScreen = 20;
		
		/// <summary>
		/// The keys on screen.
		/// </summary>		
		[Export ("KeysOnScreen")]
		public int KeysOnScreen
		{
			set
			{
				// Values outside 1 to 20 are dropped without error and the previous count is kept.
				// A change only marks layout as needed, so key sizes update on the next layout
				// pass.
				if (value < 1 || value > 20)
				    return;
				
				_keysOnScreen = value;
				
				SetNeedsLayout();
			}
		}

        public NoteStateObservable NoteStateObserver
        {
            get;
            private set;
        }

        /// <summary>
        /// ShowAllKeys and LayoutSubviews set this from the frame width and KeysOnScreen.
        /// </summary>
        public float WhiteKeyWidth
        {
            get;
            private set;
        }

        public float HorizontalPadding
        {
            get;
            private set;
        }
		
		PianoKeyView[] _whiteKeys;
		PianoKeyView[] _blackKeys;

        public PianoView (IntPtr handle) : base(handle)
        {
            Initialize ();
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="PianoView.PianoView"/> class.
		/// </summary>
		public PianoView () : base ()
		{
			Initialize();
		}
		
		/// <summary>
		/// Initialize this instance.
		/// </summary>
		void Initialize ()
		{
			InitializePianoKeys();

			ContentSize = new CGSize(WhiteKeyWidth * _numberOfWhiteKeys, Frame.Size.Height);
			
			MultipleTouchEnabled = true;
			
			ShowAllKeys();
		}
		

		
		/// <summary>
		/// Initializes the piano keys.
		/// </summary>
		void InitializePianoKeys()
		{
            // Every key receives this same instance, so a single Subscribe call on
            // NoteStateObserver hears note-on from any key.
            NoteStateObserver = new NoteStateObservable ();
            _noteMap = new Dictionary<int, PianoKeyView> ();

			int keyCount = 0;
			int note = 20;

			_whiteKeys = new PianoKeyView[_numberOfWhiteKeys];
			// start 21
			for (int octave = 0; octave < 8; ++octave) {
				for (int key = 0; key < 7 && keyCount < _numberOfWhiteKeys; ++key) { 
					// The key's ID is the note number it is stored under in _noteMap: the next
					// white note from A0 (21) up to C8 (108). Activate compares against it.
					do ++note; while (IsBlackKey (note));
					PianoKeyView pianoKey = new PianoKeyView(note);
                    pianoKey.NoteState = NoteStateObserver;
					_whiteKeys[keyCount] = pianoKey;
                    pianoKey.TranslatesAutoresizingMaskIntoConstraints = false;
					AddSubview(_whiteKeys[keyCount]);
                    _noteMap[note] = _whiteKeys[keyCount];
					++keyCount;
				}
			}
			
			keyCount = 0;
			note = 20;

			// (52 - 1) / 7 * 5 + 1 = 36 slots: A#0, then the 7 octaves of two plus three keys
			// from C#1 up, filled below.
			_blackKeys = new PianoKeyView[(_numberOfWhiteKeys - 1) / 7 * 5 + 1];

			// start 21
			for (int octave = 0; octave < 8; ++octave) {
				for (int key = 0; key < 2 && keyCount < _blackKeys.Length; ++key) { 
					do ++note; while (!IsBlackKey (note));
					PianoKeyView pianoKey = new PianoKeyView(note);
                    pianoKey.NoteState = NoteStateObserver;
					_blackKeys[keyCount] = pianoKey;
                    pianoKey.TranslatesAutoresizingMaskIntoConstraints = false;
					AddSubview(_blackKeys[keyCount]);
                    // For example, the black key at index 3 is F#1, stored under 30.
                    _noteMap[note] = _blackKeys[keyCount];
					++keyCount;
				}
				for (int key = 0; key < 3 && keyCount < _blackKeys.Length; ++key) { 
					do ++note; while (!IsBlackKey (note));
					PianoKeyView pianoKey = new PianoKeyView(note);
                    pianoKey.NoteState = NoteStateObserver;
					_blackKeys[keyCount] = pianoKey;
					pianoKey.TranslatesAutoresizingMaskIntoConstraints = false;
					AddSubview(_blackKeys[keyCount]);
                    _noteMap[note] = _blackKeys[keyCount];
					++keyCount;
				}
			}
			
			// Images are applied only after both arrays are filled, because ChangePianoKeyImages
			// walks both arrays.
			ChangePianoKeyImages();

			// ios 7.0 and higher compatibility
			BackgroundColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
		}

        /// <summary>
        /// Each image is loaded once, and the same instance is given to every key of that colour.
        /// Each key's setter updates its displayed image right away.
        /// </summary>
        void ChangePianoKeyImages()
        {
            UIImage normalWhite, pressedWhite, normalBlack, pressedBlack;

            normalWhite = _whitePianoKeyImage == null ? null : UIImage.FromBundle (_whitePianoKeyImage);
            pressedWhite = _whitePianoKeyImagePressed == null ? null : UIImage.FromBundle (_whitePianoKeyImagePressed);

            normalBlack = _blackPianoKeyImage == null ? null : UIImage.FromBundle (_blackPianoKeyImage);
            pressedBlack = _blackPianoKeyImagePressed == null ? null : UIImage.FromBundle (_blackPianoKeyImagePressed);

            foreach (var key in _whiteKeys)
            {
                key.NormalStateImage = normalWhite;
                key.PressedStateImage = pressedWhite;
            }

            foreach (var key in _blackKeys)
            {
                key.NormalStateImage = normalBlack;
                key.PressedStateImage = pressedBlack;
            }
        }

        public void ShowAllKeys()
		{
			// The current frame width is split across _keysOnScreen keys. For example, a 400 point
			// frame with 20 keys gives 20 points.
			WhiteKeyWidth = (float)(Frame.Size.Width / _keysOnScreen);
			
			ChangePianoKeyImages();
			
			Frame = new CGRect(Frame.Location.X, Frame.Location.Y, Frame.Size.Width, Frame.Size.Height);
		}
        public sealed override void LayoutSubviews ()
		{
			base.LayoutSubviews ();

            // For example, a 400 point width with 20 keys gives whiteDim 20 and blackDim 0.618 *
            // 20 = 12.36. blackOffset is then 20 - 6.18 = 13.82, which is one white width minus
            // half a black width.
            var whiteDim = this.Frame.Width / _keysOnScreen;
            var blackDim = (nfloat)_whiteBlackWidthRatio * whiteDim;
            var blackOffset = whiteDim - blackDim / 2;
            WhiteKeyWidth = (float)whiteDim;
            ContentSize = new CGSize(whiteDim * _numberOfWhiteKeys, Frame.Height);
            
            var whiteKeyCenterProvider = InitialStepValueProvider.Create(
                initialOffsetProvider: ConstantValueProvider<nfloat>.Create(whiteDim * 0.5f), 
                stepProvider: ConstantValueProvider<nfloat>.Create(whiteDim), 
                count: _numberOfWhiteKeys, 
                reference: this,
                resultsSelector: vw => vw.CenterX);
			var blackKeyCenterProvider = InitialStepValueProvider.Create(
                initialOffsetProvider: ConstantValueProvider<nfloat>.Create(blackOffset),
                stepProvider: UniformInertialValueProvider.Create((nint _) => blackDim, (nint _) => 5.0f),
                count: _blackKeys.Length,
                reference: this,
                resultsSelector: vw => vw.CenterX);
			
			// Every white key is shown in full: the piano slides to bring the others into view.
			int whiteKeyCount = _numberOfWhiteKeys;

			// The constraints of the last layout pass give way to this pass's.
			this.RemoveConstraints(this.Constraints);
			
			for (nint key = 0; key < _whiteKeys.LongLength; ++key)
            {
                var pianoKey = _whiteKeys[key];

                var constraints = new[] { 
                    NSLayoutConstraint.Create(
                        view1: whiteKeyCenterProvider[key], 
                        attribute1: NSLayoutAttribute.CenterX, 
                        relation: NSLayoutRelation.Equal, 
                        view2: this, 
                        attribute2: NSLayoutAttribute.Left, 
                        multiplier: 1, 
                        constant: 0),
                    NSLayoutConstraint.Create(
                        view1: pianoKey,
                        attribute1: NSLayoutAttribute.Top,
                        relation: NSLayoutRelation.Equal,
                        view2: this,
                        attribute2: NSLayoutAttribute.Top,
                        multiplier: 1,
                        constant: 0),
                    NSLayoutConstraint.Create(
                        view1: pianoKey,
                        attribute1: NSLayoutAttribute.Width,
                        relation: NSLayoutRelation.Equal,
                        view2: null,
                        attribute2: NSLayoutAttribute.NoAttribute,
                        multiplier: 1,
                        constant: whiteDim)
                };
                // Only the first whiteKeyCount keys get full opacity and the white width. The
                // later keys get half alpha and a width constant of 0.
                if (key < whiteKeyCount) {
                    pianoKey.Alpha = new nfloat (1.0f);
                    constraints[2].Constant = whiteDim;
                } else {
                    pianoKey.Alpha = new nfloat (0.5f);
                    constraints[2].Constant = 0;
                }
                this.AddConstraints(constraints);
			}
		
			// Every black key gets the full blackDim width whatever KeysOnScreen is. Only white
			// keys past the visible count are narrowed.
			for (nint key = 0; key < _blackKeys.LongLength; ++key)
            {
                this.AddConstraints(new[] {
                    NSLayoutConstraint.Create(
                        view1: blackKeyCenterProvider[key], 
                        attribute1: NSLayoutAttribute.CenterX, 
                        relation: NSLayoutRelation.Equal, 
                        view2: this, 
                        attribute2: NSLayoutAttribute.Left, 
                        multiplier: 1, 
                        constant: 0),
                    NSLayoutConstraint.Create(
                        view1: _blackKeys[key],
                        attribute1: NSLayoutAttribute.Top,
                        relation: NSLayoutRelation.Equal,
                        view2: this,
                        attribute2: NSLayoutAttribute.Top,
                        multiplier: 1,
                        constant: 0),
                    NSLayoutConstraint.Create(
                        view1: _blackKeys[key],
                        attribute1: NSLayoutAttribute.Width,
                        relation: NSLayoutRelation.Equal,
                        view2: null,
                        attribute2: NSLayoutAttribute.NoAttribute,
                        multiplier: 1,
                        constant: blackDim)
                });
			}

			// Frames in note order: a white key takes the next whiteDim, and a black key is
			// centred on the edge between its two white neighbours, _whiteBlackHeightRatio high.
			nfloat x = 0;
			for (int note = 21; note <= 108; ++note) {
				if (IsBlackKey (note)) {
					_noteMap[note].Frame = new CGRect(x - blackDim / 2, 0, blackDim, Frame.Height * _whiteBlackHeightRatio);
				} else {
					_noteMap[note].Frame = new CGRect(x, 0, whiteDim, Frame.Height);
					x += whiteDim;
				}
			}
				
		}

        public static bool IsOS8Plus
        {
            get
            {
                return UIDevice.CurrentDevice.CheckSystemVersion (8, 0);
            }
        }

        /// <summary>
        /// Positions child views.
        /// </summary>
        void PositionChildren()
        {
			LayoutSubviews();
		}

        /// <summary>
        /// The range is inclusive, so 21 and 108 pass while 20 and 109 fail.
        /// </summary>
        bool CheckKey(int id)
        {
            return id >= 21 && id <= 108;
        }

        /// <summary>
        /// C#, D#, F#, G# and A#: pitch classes 1, 3, 6, 8 and 10.
        /// </summary>
        static bool IsBlackKey(int note)
        {
            return (0x54A >> (note % 12) & 1) == 1;
        }

        Dictionary<int, PianoKeyView> _noteMap;
        
        /// <summary>
        /// Notifies piano view to play the note
        /// </summary>
        /// <param name="key">piano key</param>
        /// <param name="velocity">velocity</param>
        /// <param name="interactive">interactivity</param>
        public void PlayNote(int key, int velocity, bool interactive = false)
        {
            // Notes outside the range are ignored. The work is queued with
            // BeginInvokeOnMainThread, so callers on other threads return before the key changes.
            // interactive is passed on as forceNotify.
            if (CheckKey (key))
                _noteMap [key].BeginInvokeOnMainThread (() => { _noteMap [key].Activate (key, interactive, velocity); });
        }

        /// <summary>
        /// Notifies piano view to stop playing the note
        /// </summary>
        /// <param name="key">piano key</param>
        public void StopNote(int key)
        {
            // Uses the same range check and main-thread queuing as PlayNote. Deactivate does
            // nothing if the key is not active.
            if (CheckKey (key))
                _noteMap[key].BeginInvokeOnMainThread(() => {
                    _noteMap[key].Deactivate();
                });
        }
		
		public sealed override void TouchesBegan(NSSet touches, UIEvent e)
		{
			base.TouchesBegan (touches, e);
			
			UpdateTouches(touches, e);
		}
		
		public sealed override void TouchesMoved(NSSet touches, UIEvent e)
		{
			base.TouchesMoved (touches, e);
			
			UpdateTouches(touches, e);
		}
		
		public sealed override void TouchesEnded(NSSet touches, UIEvent e)
		{
			base.TouchesEnded (touches, e);

			// When any touch ends, every key is released, including keys held by other fingers or
			// activated through PlayNote.
			DeactivateAllKeys ();
		}

        void UpdateTouches (NSSet touches, UIEvent e)
        {
            // Black keys lie over the white ones, so they take a touch first.
            var touchesToRemove = new NSMutableSet ();
            foreach (var key in _blackKeys)
                HandleTouches (key, touchesToRemove, e);
            foreach (var key in _whiteKeys)
                HandleTouches (key, touchesToRemove, e);
        }

        /// <summary>
        /// Presses the key under a touch not yet taken by another key, and releases it otherwise,
        /// so a finger sliding off a key lets it go.
        /// </summary>
        void HandleTouches(PianoKeyView key, NSMutableSet touchesToRemove, UIEvent e)
        {
            foreach (var touch in e.AllTouches.ToArray<UITouch> ()) {
                if (!touchesToRemove.Contains (touch) && key.Frame.Contains (touch.LocationInView (this))) {
                    touchesToRemove.Add (touch);
                    key.Activate (key.KeyID);
                    return;
                }
            }
            key.Deactivate ();
        }
		
		/// <summary>
		/// Clamps the position to 0 through content width minus frame width, then sets the frame's
		/// x to the negative of that value. The view itself slides left inside its parent. For
		/// example, content 1040 and frame 400 allow 0 to 640, so 700 sets x to -640.
		/// </summary>
		public void SetPianoFramePosition(nfloat position)
        {
			if (position < 0)
				position = 0;
			else if (position > ContentSize.Width - Frame.Size.Width)
				position = ContentSize.Width - Frame.Size.Width;
			Frame = new CGRect(-position, Frame.Location.Y, Frame.Size.Width, Frame.Size.Height);
			LayoutIfNeeded();
        }
		
		void DeactivateAllKeys()
		{
			// Subviews may hold views that are not keys, and the as cast makes the loop skip them.
			foreach (UIView view in Subviews) {
				PianoKeyView key = view as PianoKeyView;
				key?.Deactivate ();
			}
		}

		protected sealed override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
			if(disposing) {
				foreach (var key in _whiteKeys) {
					key?.Dispose ();
				}
				foreach (var key in _blackKeys) {
					key?.Dispose ();
				}
			}
		}
	}
}
