/*
 * Collection view cell that shows a chord, a scale, a library entry or a chord progression as a
 * title with details, an optional reverse marker and an accessory button. The chord and scale Bind
 * methods first call Init, which resets per-use state and applies the colors and accessory setup
 * for a cell item type. They then set the texts through SetChordNameText and finish with
 * Scale(collection). The library and progression overloads only set the tag and the title.
 * LayoutSubviews insets the background and content views and places every subview relative to the
 * content bounds.
 */
using System;
using Foundation;
using MonoTouch.Dialog;
using Zendelix.Controls;
using PianoCompanion.Engine.Services;
using Zendelix.Sequencer;
using PianoCompanion.Engine.Sequencer;
using UIKit;
using PianoCompanion.Helper;

namespace PianoCompanion
{
    public sealed partial class TrakItemCell : UICollectionViewCell
    {
        /// <summary>
        /// Exposed to Objective-C as 'add'; a null ScaleAdd is passed as 0.
        /// </summary>
        [Export("add")]
        public void Add()
        {
            Bind(AddItemImage, OriginChordItem.Image, ScaleAdd ?? 0);
        }

        [Export("delete")]
        public void Delete()
        {
            Bind(m_trash, DeleteItemImage, ScaleDelete ?? 0);
        }

        [Export("copy")]
        public void CopyItem()
        {
            Bind(CopyItemImage, OriginChordItem.Image, ScaleAdd ?? 0);
        }

        /// <summary>
        /// Init assigns this on every bind, even to null, so a reused cell never keeps an older
        /// handler.
        /// </summary>
        private Action<NSIndexPath> AccessoryButtonTouched { set; get; }

        private void Init(MenuItemType itemType,
            bool showAccessoryButton = false,
            ChordLookupCellMarkMode LookupMarkMode = ChordLookupCellMarkMode.None,
            Action<NSIndexPath> handler = null)
        {
            LayoutCell();
            AccessoryButtonTouched = handler;
            // Index path and scale values are cleared so a reused cell keeps nothing from its
            // previous item; IndexPath must be set again for the accessory handler to receive one.
            IndexPath = default(NSIndexPath);
            ScaleAdd = null;
            ScaleDelete = null;

            m_trash.Alpha = Constants.IMAGE_ALPHA_DEFAULT;
            m_trash.Image = null;
            m_trash.AccessibilityValue = "trash";

            m_additionImageView.Alpha = Constants.IMAGE_ALPHA_DEFAULT;
            m_additionImageView.Image = null;
            m_additionImageView.AccessibilityValue = "add";

            // Colors, border and accessory image come from the layout resources for the item type;
            // every caller in this class passes MenuItemType.Cell.
            var res = TrackLayoutBounds.Get(itemType);
            BackgroundColor = res.BackgroundColor;
            BackgroundView.BackgroundColor = res.BackgroundColor;
            BackgroundView.Layer.BorderColor = res.BorderColor;

            m_chordTitleLabel.TextColor = res.TextColor;
            m_reverseLabel.TextColor = res.TextColor;

            if (res.ShowAccessoryView)
            {
                m_accessoryButton.SetImage(res.AccessoryViewImage, UIControlState.Normal);
                m_accessoryButton.Hidden = false;
                m_accessoryButton.AccessibilityValue = "lookup";
                // Removing before adding keeps exactly one MarkTouched subscription however often
                // a reused cell is bound.
                m_accessoryButton.TouchUpInside -= MarkTouched;
                m_accessoryButton.TouchUpInside += MarkTouched;

                m_chordTitleLabel.MarkMode = LookupMarkMode;
            }
            else
            {
                // Without a lookup accessory, the keyboard image appears only in StaffAndKeyboard
                // mode, and every other mode hides the button.
                if (ChordLookupCellMarkMode.StaffAndKeyboard == LookupMarkMode)
                {
                    m_accessoryButton.SetImage(res.AccessoryViewKeyboardImage, UIControlState.Normal);
                    m_accessoryButton.Hidden = false;
                    m_accessoryButton.AccessibilityValue = "mark_on_keyboard_and_staff";
                    m_accessoryButton.TouchUpInside -= MarkTouched;
                    m_accessoryButton.TouchUpInside += MarkTouched;
                }
                else
                {
                    m_accessoryButton.Hidden = true;
                    m_accessoryButton.AccessibilityValue = "";
                }

                m_chordTitleLabel.MarkMode = LookupMarkMode;
            }

            // Applied last, so a requested list button overrides the lookup or keyboard setup and
            // shows the list image even where the branch above hid the button.
            if (showAccessoryButton)
            {
                m_accessoryButton.Hidden = false;
                m_accessoryButton.SetImage(ListImage, UIControlState.Normal);
                m_accessoryButton.AccessibilityValue = "list";

                m_accessoryButton.TouchUpInside -= MarkTouched;
                m_accessoryButton.TouchUpInside += MarkTouched;

                m_chordTitleLabel.MarkMode = LookupMarkMode;
            }
        }

        private void MarkTouched(object sender, EventArgs e)
        {
            // Passes the current IndexPath, which Init resets to null on each bind.
            AccessoryButtonTouched?.Invoke(IndexPath);
        }

        /// <summary>
        /// With divideLine false, a name containing the divider is split. With the default ' - ',
        /// 'C - major' sets title 'C' and details 'major'. 'C - ' leaves one piece once empty
        /// entries are removed, so the whole name becomes the title and the details are cleared. A
        /// name without the divider also clears the details. With divideLine true the whole name is
        /// the title and the details are left as they are.
        /// </summary>
        private void SetChordNameText(string chordName, bool divideLine = false, string divideString = null)
        {
            // A null, empty or blank divider falls back to ' - '.
            if (string.IsNullOrWhiteSpace(divideString))
            {
                divideString = " - ";
            }

            if (!divideLine)
            {
                if (!string.IsNullOrWhiteSpace(chordName) && chordName.Contains(divideString))
                {
                    var pieces = chordName.Split(new[] { divideString }, StringSplitOptions.RemoveEmptyEntries);
                    m_chordTitleLabel.Text = pieces.Length > 1 ? pieces[0] : chordName;
                    m_detailsText.Text = pieces.Length > 1 ? pieces[1] : "";
                    return;
                }

                m_detailsText.Text = "";
            }
            m_chordTitleLabel.Text = chordName;
        }

        private void SetDetailsText(string text)
        {
            m_detailsText.Text = text;
        }

        public void Bind(Chord chord,
            UICollectionView collection,
            string customTitle = null,
            string customDetailsText = null,
            bool showAccessoryButton = false,
            ChordLookupCellMarkMode LookupMarkMode = ChordLookupCellMarkMode.None,
            Action<NSIndexPath> handler = null)
        {
            // Stored before Init, which leaves it as set.
            OriginChordItem = chord;

            Init(MenuItemType.Cell, showAccessoryButton, LookupMarkMode, handler);

            m_reverseLabel.IsAccessibilityElement = OriginChordItem.Reverse;
            m_reverseLabel.Text = OriginChordItem.Reverse ? "-R-" : "";

            m_chordTitleLabel.ShowKeyboardAndStaff = showAccessoryButton;

            // Without a custom title, the title is the chord prefix constant followed by the
            // group-intervals string.
            var setName = string.IsNullOrWhiteSpace(customTitle) ?
                Constants.CHORD_PREFFIX + chord.ChordGroupIntervalsString : customTitle;
            // This text is replaced at once by SetChordNameText, which with divideLine true writes
            // setName as the whole title.
            m_chordTitleLabel.Text = chord.ChordGroupIntervalsString;
            SetChordNameText(setName, divideLine: true);

            // Default details put the group name and the degree list on two lines.
            var setDetails = string.IsNullOrWhiteSpace(customDetailsText) ?
                chord.ChordGroupName + "\n" + chord.DegreesAllString : customDetailsText;

            // The accessibility value changes only for non-blank details; otherwise the label
            // keeps its earlier value.
            if(!string.IsNullOrWhiteSpace(setDetails))
            {
                m_chordTitleLabel.AccessibilityValue = setDetails;
            }
            
            SetDetailsText(setDetails);
            

            Scale(collection);
        }

        public void BindReverse(Chord chord,
            UICollectionView collection,
            bool showAccessoryButton = false,
            ChordLookupCellMarkMode LookupMarkMode = ChordLookupCellMarkMode.None,
            Action<NSIndexPath> handler = null)
        {
            OriginChordItem = chord;

            Init(MenuItemType.Cell, showAccessoryButton, LookupMarkMode, handler);

            ReverseChord = chord;
            ReverseChord.Reverse = chord.Reverse;
            m_reverseLabel.IsAccessibilityElement = chord.Reverse;
            m_reverseLabel.Text = chord.Reverse ? "-R-" : "";

            // divideLine true keeps the full chord name as the title without splitting it.
            SetChordNameText(chord.Name, true);

            Scale(collection);
        }

        public void Bind(Scale scale, UICollectionView collection, Action<NSIndexPath> handler = null)
        {
            // A null scale returns before Init, so the cell keeps whatever it showed before.
            if (scale == null)
            {
                return;
            }

            Init(MenuItemType.Cell, LookupMarkMode: scale.LookupMarkMode, handler: handler);

            // The cell holds a clone, not the caller's instance.
            OriginScaleItem = (Scale)scale.Clone();
            LastScaleItemReversed = false;

            // A non-blank custom name wins; otherwise the localized truncated root note is
            // followed by the localized scale name.
            SetChordNameText(!string.IsNullOrWhiteSpace(OriginScaleItem.CustomName) ? OriginScaleItem.CustomName : $"{LocalizeText(Notes.TruncatedName, scale.RootNote)}{LocalizeText(NavBar.ScaleAppendedName, scale.Name)}");

            // Reverse and the '-R-' marker follow the scale's IsReversable, not whether it is
            // shown reversed.
            Reverse = OriginScaleItem.IsReversable;

            m_reverseLabel.IsAccessibilityElement = OriginScaleItem.IsReversable;
            m_reverseLabel.Text = OriginScaleItem.IsReversable ? "-R-" : "";

            Scale(collection);
        }

        public void BindReverse(Scale scale, UICollectionView collection, Action<NSIndexPath> handler = null)
        {
            if (scale == null)
            {
                return;
            }

            Init(MenuItemType.Cell, LookupMarkMode: scale.LookupMarkMode, handler: handler);

            OriginScaleItem = (Scale)scale.Clone();
            // The reversed form is built from the clone, and LastScaleItemReversed records that
            // this binding is the reversed one.
            ReverseScaleItem = CurrentScale.ReverseScale(OriginScaleItem);
            LastScaleItemReversed = true;

            // Only the custom name comes from the reversed scale; the fallback title uses the
            // original scale's root and name.
            SetChordNameText(!string.IsNullOrWhiteSpace(ReverseScaleItem.CustomName) ? ReverseScaleItem.CustomName : $"{LocalizeText(Notes.TruncatedName, scale.RootNote)}{LocalizeText(NavBar.ScaleAppendedName, scale.Name)}");

            Reverse = ReverseScaleItem.IsReversable;

            m_reverseLabel.IsAccessibilityElement = ReverseScaleItem.IsReversable;
            m_reverseLabel.Text = ReverseScaleItem.IsReversable ? "-R-" : "";

            Scale(collection);
        }

        public void Bind(Library library, LibraryItem item, UICollectionView collection, Action<NSIndexPath> handler = null)
        {
            // The item Id goes into Tag; this overload does not call Init, so earlier colors and
            // accessory state remain.
            Tag = item.Id;
            // Fallback titles indexed by the library type as an integer, so that value must lie
            // between 0 and 16 for these 17 entries.
            var scales = new string[] {
                "Not available in Mobile Version",
                NavBar.ScaleTitle,
                NavBar.QuickScale,
                NavBar.Scales,
                NavBar.Radix,
                NavBar.Radix2,
                NavBar.Radix3,
                NavBar.Petrucci,
                NavBar.Petrucci2,
                NavBar.Petrucci3,
                NavBar.ChordsTitle,
                NavBar.Chords,
                NavBar.ChordProgression,
                NavBar.FragmentsTitle,
                NavBar.Fragments,
                NavBar.Exit,
                String.Empty
            };
            var lexisType = Zendelix.Lexis.Library.LexisType;
            // With a non-blank language code equal to 'en' the library's own name is shown; with a
            // blank or any other code the table entry for its type is used.
            var title = !string.IsNullOrWhiteSpace(Zendelix.Lexis.Library.LexisType) ? lexisType == "en" ?
                library.Name : scales[(int)library.LibraryType] : scales[(int)library.LibraryType];

            // MultiLineValue true shows the title whole; false splits it at ' - ' into title and
            // details.
            SetChordNameText(title, item.MultiLineValue);
        }

        public void Bind(PianoCompanion.Screens.ChordProgression.ChordProgression progression, UICollectionView collection, TrackItem trackItem)
        {
            Tag = progression.Id;
            // A blank progression name falls back to the localized progression title, which is
            // then split at ' - ' into title and details.
            var title =  string.IsNullOrWhiteSpace(progression.Name)
                                ? Zendelix.Lexis.Library.ChordProgressionTitle
                                : progression.Name;

            SetChordNameText(title);
        }

        public sealed override void LayoutSubviews()
        {
            base.LayoutSubviews();

            // The background is inset by 1 point on each side of the content bounds: 100 by 80
            // bounds give the rectangle (1, 1, 98, 78).
            BackgroundView.Frame = new CoreGraphics.CGRect(ContentView.Bounds.X + 1, ContentView.Bounds.Y + 1,
                ContentView.Bounds.Width - 2, ContentView.Bounds.Height - 2);

            // The content is shrunk by 4 points in width and height while keeping the bounds'
            // origin, so the whole margin falls on the right and bottom.
            var setSize = Bounds;
            setSize.Width -= 4;
            setSize.Height -= 4;

            ContentView.Frame = setSize;

            UpdateLayout();
        }

        /// <summary>
        /// All frames derive from the content bounds. For 120 by 100, the title gets (2, 0, 116,
        /// 50), the details (2, 55, 60, 45) and the reverse label (80, 55, 10, 40). The accessory
        /// button gets (95, 5, 40, 40), and the trash and add icons share (75, 5, 40, 40).
        /// </summary>
        private void UpdateLayout()
        {

            var x = 2;
            m_chordTitleLabel.RelocateView(new CoreGraphics.CGRect(x, 0, ContentView.Bounds.Width - 4, ContentView.Bounds.Height - 50));
            m_detailsText.RelocateView(new CoreGraphics.CGRect(x, ContentView.Bounds.Height - 45, ContentView.Bounds.Width - (ContentView.Bounds.Width / 2), 45));
            m_reverseLabel.RelocateView(new CoreGraphics.CGRect(ContentView.Bounds.Width - (ContentView.Bounds.Width / 3), ContentView.Bounds.Height - 45, (ContentView.Bounds.Width / 3) - 30, 40));
            m_accessoryButton.RelocateView(new CoreGraphics.CGRect(ContentView.Bounds.Width - (ContentView.Bounds.Width / 3) + 15, 5, 40, 40));
            m_trash.RelocateView(new CoreGraphics.CGRect(ContentView.Bounds.Width - 45, 5, 40, 40));
            m_additionImageView.RelocateView(new CoreGraphics.CGRect(ContentView.Bounds.Width - 45, 5, 40, 40));
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Gesture callbacks are cleared before their recognizers are disposed, and the
                // bound items and accessory handler are released so the cell holds no references
                // to them.
                OnTapGestureRecognized = null;
                if (m_tap_gestrure != null)
                {
                    m_tap_gestrure.Dispose();
                    m_tap_gestrure = null;
                }
                OnLongPressGestureRecognized = null;
                if (m_long_gestrure != null)
                {
                    m_long_gestrure.Dispose();
                    m_long_gestrure = null;
                }
                if (m_chordTitleLabel != null)
                {
                    m_chordTitleLabel.Dispose();
                    m_chordTitleLabel = null;
                }

                if (m_detailsText != null)
                {
                    m_detailsText.Dispose();
                    m_detailsText = null;
                }

                if (m_reverseLabel != null)
                {
                    m_reverseLabel.Dispose();
                    m_reverseLabel = null;
                }
                OriginChordItem = null;
                OriginScaleItem = null;
                AccessoryButtonTouched = null;
            }
            base.Dispose(disposing);
        }
    }
}
