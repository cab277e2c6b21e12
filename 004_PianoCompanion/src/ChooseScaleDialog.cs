using System;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Screens;

namespace PianoCompanion
{
    public sealed partial class ChooseScaleDialog : BaseDialogViewController
    {
        public ChooseScaleDialog(Track t, Action closeAction)
        {
            m_track = t;
            m_item = TrackItemScale.Instance;
            SelectMode = true;
            BarButtonManager = new Zendelix.Controls.BarButtonManager(NavigationItem, this);
            BarButtonManager.Init("ChordsMenu", BarButtonManager.BarMode.Done, true);
            DoneDelegate = CloseDialog;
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
            TrackItemScale item = (TrackItemScale)m_item;
            if ((item.TrackItemType & TrackItemType.Scale) == TrackItemType.Scale)
            {
                Reverse = false;
            }

            var scale = (Scale)((TrackItemScale)m_track.TrackItem).Scale.Clone();
            m_track.TrackItem = m_item;
            ((TrackItemScale)m_track.TrackItem).NoteItems = null;

            m_track.Octave = m_octaveItem.Value;

            if (m_reverse)
            {
                Scale = CurrentScale.ReverseScale(scale);
                m_trackItem.Reverse = true;
            }
            else
            {
                Scale = scale;
                m_trackItem.Reverse = false;
            }
        }

        public sealed override void ViewDidLoad()
        {
            base.ViewDidLoad();
            TableView.BackgroundView = null;
            View.BackgroundColor = Zendelix.Settings.ZendelixTheme.BackgroundColor;
            View.Opaque = true;
            TableView.SeparatorStyle = UIKit.UITableViewCellSeparatorStyle.None;
        }

        protected sealed override void Dispose(bool c)
        {
            if (c)
            {
                ScaleSelected = null;
            }
            base.Dispose(c);
        }

        private void OnEditScale(object c, EventArgs e)
        {
            NavigationController.PopViewController(true);
            EditScale?.Invoke(null, e);
        }
    }
}
