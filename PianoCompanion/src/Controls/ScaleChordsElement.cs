/*
 * A row that lists the chords of a scale through its nested cell. The cell's Update builds a
 * ScaleChords for the scale, passing the callbacks as weak references, and assigns it to
 * CommonChords, whose setter refreshes the chord cells. Assigning the Seventh switch subscribes
 * the cell, so that toggling the switch asks the owning element to update this cell. Layout is
 * likewise handed to the owning element.
 */
using System;
using CoreGraphics;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using Zendelix.Services;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed partial class ScaleChordsElement : Element, IElementSizing {
        protected sealed override void Dispose (bool disposing) {
            base.Dispose (disposing);
        }

        public sealed partial class UITableViewCellEx : UITableViewCell {
            ScaleChords CommonChords {
                set {
                    UpdateCells (value);
                }
            }

            ScaleChords SecondaryDominantChords {
                set {
                }
            }

            ScaleChords SecondaryLeadingToneChords {
                set {
                }
            }

            public UISwitch Seventh {
                set {
                    // Each assignment adds another handler, so assigning the same switch twice
                    // makes every toggle call UpdateCell twice.
                    value.ValueChanged += OnSeventhChanged;
                }
            }

            public void Update (Scale scale, bool seventh) {
                Update (scale, null, null, seventh);
            }

            /// <summary>
            /// The callbacks are weak references, so the cell does not keep their targets alive.
            /// </summary>
            public void Update (Scale scale, WeakReference<Action<Chord>> callback, WeakReference<Action> callbackChanged, bool seventh, ChordsFilterMode? chordsFilterMode = null, bool silent = false) {
                var chords = new ScaleChords (null);
                chords.Update (scale, null, callback, callbackChanged, false);
                CommonChords = chords;
            }

            void OnSeventhChanged (object sender, EventArgs e) {
                // Parent must be a ScaleChordsElement, or this cast throws.
                var parent = (ScaleChordsElement)Parent;
                parent.UpdateCell (this);
            }

            public sealed override void LayoutSubviews () {
                var parent = (ScaleChordsElement)Parent;
                parent.LayoutSubviews (ContentView);
            }

            protected sealed override void Dispose (bool disposing) {
                base.Dispose (disposing);
            }
        }
    }
}
