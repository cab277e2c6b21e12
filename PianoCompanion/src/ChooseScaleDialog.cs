/*
 * Lets the user pick one of the popular scales built on the root of the current track item's
 * chord, with a Reverse toggle and an Octave field (1 to 7, default 4). Each scale row writes its
 * scale into the track item, raises ScaleSelected, then calls DoneDelegate. ScaleSelected's
 * subscribers include the close action given to the constructor, and DoneDelegate pops this
 * controller by default. When the track item's type changes, the dialog puts its own
 * TrackItemScale into the track, copying the previous item's scale (reversed when the toggle is
 * on) and the chosen octave.
 */
using System;
using System.Linq;
using MonoTouch.Dialog;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Screens;

namespace PianoCompanion
{
    /// <summary>The scale an item of the track plays instead of its chord: a tap on one of the popular scales on the chord's root
    /// puts a scale item (reversed, in the octave, as the rows above say) in the item's place.</summary>
    public sealed partial class ChooseScaleDialog : BaseDialogViewController
    {
        private readonly Track m_track;
        /// <summary>
        /// Scale item owned by the dialog; RefreshScale installs this same instance as the track's
        /// item, so later edits to it show up in the track.
        /// </summary>
        private readonly TrackItemScale m_item;
        /// <summary>
        /// Octave read by RefreshScale, bounded to 1 through 7 and starting at 4.
        /// </summary>
        private readonly NumericElement m_octaveItem = new NumericElement { Caption = "Octave", Minimum = 1, Maximum = 7, Value = 4 };
        private readonly ToggleElement m_reverseItem = new ToggleElement("Reverse");

        public bool SelectMode { get; set; }
        public Action DoneDelegate { get; set; }
        public bool Reverse { get { return m_reverseItem.Value; } set { m_reverseItem.Value = value; } }
        public Scale Scale { get { return m_item.Scale; } set { m_item.Scale = value; } }
        public event Action ScaleSelected;
        public event EventHandler EditScale;

        public ChooseScaleDialog(Track track, Action closeAction)
        {
            m_track = track;
            m_item = new TrackItemScale();
            SelectMode = true;
            // The button looks up DoneDelegate at tap time, not now, so assigning DoneDelegate
            // afterwards changes what Done does.
            NavigationItem.RightBarButtonItem = new UIKit.UIBarButtonItem(UIKit.UIBarButtonSystemItem.Done, (s, e) => DoneDelegate());
            DoneDelegate = CloseDialog;
            m_track.TrackItem.TrackItemTypeChanged += HandleScaleChanged;
            // The caller's close action runs on every scale selection, before DoneDelegate is
            // called.
            ScaleSelected += closeAction;
        }

        private void ScaleSelectedHandler(object sender, EventArgs e) => ScaleSelected?.Invoke();

        private void CloseDialog()
        {
            NavigationController.PopViewController(true);
        }

        private void HandleScaleChanged(object sender, ScaleChangedEventAgrs e)
        {
            RefreshScale();
        }

        private void RefreshScale()
        {
            TrackItemScale item = m_item;
            // If the dialog's item already carries the Scale flag the toggle is cleared here, so
            // the reversed branch below runs only when it does not.
            if ((item.TrackItemType & TrackItemType.Scale) == TrackItemType.Scale)
            {
                Reverse = false;
            }

            // The previous item's scale must be read before the swap; afterwards m_track.TrackItem
            // is m_item and would return the dialog's own scale.
            var scale = m_track.TrackItem.Scale;
            m_track.TrackItem = m_item;
            ((TrackItemScale)m_track.TrackItem).NoteItems = null;

            // The octave is copied from the Octave row at each type change, so a value entered
            // later is applied only at the next change.
            m_item.Octave = m_octaveItem.Value;

            if (Reverse)
            {
                Scale = CurrentScale.ReverseScale(scale);
                m_item.Reverse = true;
            }
            else
            {
                Scale = scale;
                m_item.Reverse = false;
            }
        }

        public sealed override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // The chord's root, cast to a semitone, is the tonic passed to At for every popular
            // scale.
            var root = (Zendelix.Services.Semitone)m_track.TrackItem.Item.Chord.Root;
            var scales = new Section("Scales");
            // Each row's lambda captures its own foreach variable, so tapping a row assigns that
            // row's scale; the tap then raises ScaleSelected and calls DoneDelegate, in that
            // order.
            foreach (var scale in Zendelix.Services.Container.Instance.Get<ScaleService>().PopularScales.Select(popular => popular.At(root)))
                scales.Add(new StringElement(scale.ToString(), () => { m_track.TrackItem.Scale = scale; ScaleSelectedHandler(this, EventArgs.Empty); DoneDelegate(); }));
            // The first section holds the Reverse and Octave rows and the scale list follows; the
            // root caption, also used as Title, names the chord.
            Root = new RootElement("Scale of " + m_track.TrackItem.Item.Chord.Name) { new Section() { m_reverseItem, m_octaveItem }, scales };
            Title = Root.Caption;
            TableView.BackgroundView = null;
            View.BackgroundColor = PianoCompanion.Helper.ZendelixTheme.BackgroundColor;
            View.Opaque = true;
            TableView.SeparatorStyle = UIKit.UITableViewCellSeparatorStyle.None;
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting the event to null detaches the close action and every other subscriber.
                ScaleSelected = null;
            }
            base.Dispose(disposing);
        }

        private void OnEditScale(object sender, EventArgs e)
        {
            NavigationController.PopViewController(true);
            // The controller is popped before subscribers run, and they receive a null sender.
            EditScale?.Invoke(null, e);
        }
    }
}
