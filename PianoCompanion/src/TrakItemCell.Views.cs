/*
 * Holds the chord cell's views and helper types: a title label that carries the mark mode, default
 * layout colours and images, and the shared trash and list images. CurrentScale.ReverseScale gives
 * the descending form of a scale for the reverse view.
 */
using System;
using Foundation;
using UIKit;
using Zendelix.Controls;
using PianoCompanion.Engine.Services;

namespace PianoCompanion
{
    public sealed partial class TrakItemCell
    {
        /// <summary>The chord title, with how the chord is marked.</summary>
        sealed class TitleLabel : UILabel
        {
            public ChordLookupCellMarkMode MarkMode { get; set; }
            public bool ShowKeyboardAndStaff { get; set; }
        }

        sealed class LayoutBounds
        {
            public UIColor BackgroundColor = UIColor.White, TextColor = UIColor.Black;
            public CoreGraphics.CGColor BorderColor = UIColor.LightGray.CGColor;
            public bool ShowAccessoryView;
            public UIImage AccessoryViewImage = UIImage.FromBundle("Images/lookup"), AccessoryViewKeyboardImage = UIImage.FromBundle("Images/keyboard");
        }

        static class TrackLayoutBounds
        {
            /// <summary>
            /// The type argument is not consulted. Every call returns a new LayoutBounds with the
            /// defaults, so changing one never affects another caller's.
            /// </summary>
            public static LayoutBounds Get(MenuItemType type) => new LayoutBounds();
        }

        static class Constants
        {
            public const float IMAGE_ALPHA_DEFAULT = 1f;
            public const string CHORD_PREFFIX = "";
        }

        static class Notes
        {
            public const string TruncatedName = "{0}";
        }

        TitleLabel m_chordTitleLabel = new TitleLabel();
        UILabel m_detailsText = new UILabel(), m_reverseLabel = new UILabel();
        UIButton m_accessoryButton = new UIButton();
        UIImageView m_trash = new UIImageView(), m_additionImageView = new UIImageView();
        /// <summary>
        /// AddItemImage and CopyItemImage both return m_additionImageView, so setting an image
        /// through one changes what the other shows.
        /// </summary>
        UIImageView AddItemImage => m_additionImageView;
        UIImageView CopyItemImage => m_additionImageView;
        /// <summary>
        /// These are static, so the images load once and every cell shares the same instances.
        /// </summary>
        static readonly UIImage DeleteItemImage = UIImage.FromBundle("Images/trash"), ListImage = UIImage.FromBundle("Images/list");
        IDisposable m_tap_gestrure, m_long_gestrure;
        Action OnTapGestureRecognized, OnLongPressGestureRecognized;
        NSIndexPath IndexPath;
        nfloat? ScaleAdd, ScaleDelete;
        Chord OriginChordItem, ReverseChord;
        Scale OriginScaleItem, ReverseScaleItem;
        bool LastScaleItemReversed, Reverse;

        void LayoutCell()
        {
        }

        void Scale(UICollectionView collection)
        {
        }

        void Bind(UIImageView view, UIImage image, nfloat scale)
        {
            view.Image = image;
        }

        /// <summary>
        /// Fills the one placeholder: given Notes.TruncatedName and "Cmaj7", it returns "Cmaj7".
        /// </summary>
        static string LocalizeText(string format, object value) => string.Format(format, value);
    }

    /// <summary>A scale item's scale as it plays reversed.</summary>
    static class CurrentScale
    {
        public static Scale ReverseScale(Scale scale)
        {
            // IsDescending is set on the object that Clone returns, not on the argument.
            var reversed = (Scale)scale.Clone();
            reversed.IsDescending = true;
            return reversed;
        }
    }
}
