/*
 * A dialog row that shows a piano keyboard and a staff side by side for either a scale or a chord.
 * Setting Scale clears the chord and setting Chord clears the scale, and both setters drop the
 * cached cell so the next GetCell builds and binds a fresh PianoCell. UpdateFingering queues work
 * on the main thread that rebinds the cached cell with finger numbers and notes. PianoCell creates
 * its subviews during its first layout pass, which has to happen before any Bind. Below a centred
 * title, it gives the left half to the keyboard and the right half to the staff.
 */
using System;
using System.Linq;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using Zendelix.Dto;
using Zendelix.Engine;
using Zendelix.Services;
using UIKit;

namespace PianoCompanion.Controls {
    public partial class PianoElement : Element, IElementSizing {
        const string CellId = "PianoCell";

        /// <summary>
        /// At most one of _scale and _chord is non-null after either setter runs.
        /// </summary>
        Scale _scale;
        Chord _chord;

        public Scale Scale {
            set {
                _scale = value;
                _chord = null;
                // Dropping the cell makes GetCell build a new one bound to the new scale.
                _cell = null;
            }
        }

        public int InvisibleNoteCount { get; set; }
        public int MaxNote { get; set; }
        public int MinNote { get; set; }
        public int Transposition { get; set; }

        PianoCell _cell;

        /// <summary>The row's cell, made once: the keyboard and staff of the scale or chord.</summary>
        public override UITableViewCell GetCell (UITableView tv) {
            if (_cell == null) {
                // The fixed 640×200 frame lets the forced layout below create and place the
                // subviews; the table view argument is never read, so callers may pass null.
                _cell = new PianoCell { Frame = new CGRect (0, 0, 640, 200) };
                // This must come before Bind, because piano, staff and title are only created
                // inside LayoutSubviews.
                _cell.LayoutSubviews ();
                if (_scale != null)
                    _cell.Bind (_scale, null, null);
                else if (_chord != null)
                    _cell.Bind (_chord, null);
            }
            return _cell;
        }

        protected UITableViewCell GetActiveCell () {
            // Passing null works because GetCell ignores its table view; the cached cell is
            // returned, or created if it was dropped.
            return GetCell (null);
        }

        public Chord Chord {
            set {
                _chord = value;
                _scale = null;
                _cell = null;
            }
        }

        public static void RegisterClassForCellReuse (UITableView tableView) {
            tableView.RegisterClassForCellReuse (typeof (PianoCell), CellId);
        }

        public void UpdateFingering (FingeringShortDto fingering) {
            if (fingering == null)
                return;

            // The fingering is split into two parallel arrays: index i of the finger array pairs
            // with index i of the note array.
            UpdateFingering (fingering.Fingers.Select (a => a.Finger).ToArray (), fingering.Fingers.Select (a => a.Note).ToArray ());
        }

        public void UpdateFingering (int[] fingers, int[] notes) {
            // This runs later on the main thread, so it binds whichever cell is cached at that
            // time, including one rebuilt by a Scale or Chord set made after the call.
            TaskEx.AddTaskToUI (() => {
                var cell = GetActiveCell ();
                if (cell == null) {
                    return;
                }
                var pianoCell = (PianoCell)cell;

                // A scale shows the fingering; for a chord, fingers and notes are ignored and the
                // chord is rebound without inversion text.
                if (_scale != null) {
                    pianoCell.Bind (_scale, fingers, notes);
                }
                else {
                    pianoCell.Bind (_chord, null);
                }
            });
        }
    }

    public partial class PianoCell : UITableViewCell {
        PianoCompanion.Engine.Controls.Piano piano;
        PianoCompanion.Engine.Controls.Staff staff;
        UILabel title;

        public override void LayoutSubviews () {
            base.LayoutSubviews ();
            const int margins = 8;

            // Subviews are built only on the first layout pass; later passes only reposition them.
            if (piano == null) {
                piano = new PianoCompanion.Engine.Controls.Piano {
                    Hand = PianoType.Right
                };
                staff = new PianoCompanion.Engine.Controls.Staff();
                
                title = new UILabel {
                    BackgroundColor = UIColor.Clear,
                    TextAlignment = UITextAlignment.Center,
                    TextColor = UIColor.DarkGray
                };

                ContentView.AddSubviews (title, piano, staff);

                var transform = new CALayer {
                    AnchorPoint = new CGPoint (0.0f, 0.0f),
                };
                // The rotation is a quarter turn counter-clockwise about the layer's top-left
                // corner, which is its anchor point.
                transform.AffineTransform = CGAffineTransform.MakeRotation (-(float)(Math.PI / 2));

                staff.Layer.MasksToBounds = true;
                // The multiply blend mode composites the view over the content behind it.
                staff.Layer.CompositingFilter = "multiplyBlendMode";
                staff.Layer.AddSublayer (transform);

                piano.Layer.MasksToBounds = true;
                piano.Layer.CompositingFilter = "multiplyBlendMode";
                // A layer has only one superlayer, so adding the same layer here moves it from the
                // staff's layer to the piano's.
                piano.Layer.AddSublayer (transform);

                ContentView.Layer.MasksToBounds = true;
            }

            var bounds = ContentView.Bounds;
            // An unbounded size gives the title's natural height for its current text; on the
            // first pass, before any Bind, that text is still empty.
            var size = title.SizeThatFits (new CGSize (float.MaxValue, float.MaxValue));

            title.Frame = new CGRect (margins, margins, bounds.Width - 2 * margins, size.Height);

            var offset = title.Frame.Bottom + margins;
            // This is the area under the title, left half. With 640×200 bounds and a 21-point
            // title, offset = 8 + 21 + 8 = 37, so the piano spans x 0–320 and y 37–163.
            var frame = CGRect.FromLTRB (bounds.X, bounds.Y + offset, bounds.GetMidX (), bounds.Height - offset);
            piano.Frame = frame;
            // Shifting the same rectangle right by half the width puts the staff at x 320–640.
            frame.Offset (bounds.GetMidX (), 0);
            staff.Frame = frame;
        }

        public void Bind (PianoCompanion.Engine.Services.Scale scale, int[] fingers, int[] notes) {
            piano.Scale = scale;
            staff.Scale = scale;
            // Custom scales show their own name; all other scales show a textual description in
            // the user-scale format.
            title.Text = IsSpecial (scale) ? scale.Name : scale.TextualDescription (ScaleFormatting.UserScales);
            
            // The fingering is shown through the left-hand arrays, and the right-hand ones are
            // reset to empty so values from an earlier binding don't remain.
            piano.LeftHandUsedNotes = notes;
            piano.RightHandUsedNotes = new int[0];
            piano.LeftHandFingers = fingers;
            piano.RightHandFingers = new int[0];
        }

        static bool IsSpecial (Scale scale) {
            return scale.IsCustom;
        }

        public void Bind (Chord chord, string[] inversion) {
            piano.Chord = chord;
            staff.Chord = chord;
            // Inversion labels are joined without a separator inside parentheses, so a symbol "C"
            // with {"E","G","C"} gives "C (EGC)". A null inversion appends null, which leaves just
            // the symbol.
            title.Text = chord.Symbol + (inversion == null ? null : string.Format (" ({0})", inversion.Join (string.Empty)));
        }

        protected override void Dispose (bool disposing) {
            if (disposing) {
                // Each private field is found by reflection by name; renaming piano, staff or
                // title without changing these strings makes GetField return null.
                foreach (var field in new[] { "piano", "staff", "title" }) {
                    (GetType ().GetField (field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue (this) as IDisposable).SafeDispose ();
                }
            }
            base.Dispose (disposing);
        }
    }

    static class TaskEx {
        public static void AddTaskToUI (Action action) {
            // The action is posted to the main thread's queue and this returns at once; the
            // temporary NSObject only supplies BeginInvokeOnMainThread.
            new NSObject ().BeginInvokeOnMainThread (action);
        }
    }

    static class StringArrayEx {
        public static string Join (this string[] items, string separator) {
            return string.Join (separator, items);
        }
    }
}
