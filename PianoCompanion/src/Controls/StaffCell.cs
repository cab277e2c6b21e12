/*
 * A table cell that draws a scale's natural notes as coloured staff lines, or hosts a StaffView
 * that draws a chord once the cell is given a non-default mode. The Mode setter adds or removes
 * that StaffView; the two Bind overloads record the shown item and colour the lines;
 * LayoutSubviews binds the recorded scale again and places the octave block and the six lines by
 * the cell's size. Set Mode before Bind, because both Bind overloads branch on it and Bind for a
 * scale in another mode falls through to its first chord.
 */
using PianoCompanion.Engine.Services;
using System.Linq;
using CoreGraphics;
using UIKit;

namespace PianoCompanion.Controls
{
	public sealed partial class StaffCell : UITableViewCell
	{
		/// <summary>
		/// Backing field for Mode; the default value means the lines are drawn and no StaffView is
		/// shown.
		/// </summary>
		StaffElementMode mode;

		public StaffElementMode Mode
		{
			get { return mode; }
			// On a non-default mode the StaffView is made once and added; on the default mode it
			// is only taken out of the view tree, and the instance is kept for the next switch.
			set
			{
				mode = value;
				if (value != default(StaffElementMode))
				{
					if (note == null)
					{
						note = new StaffView();
						this.Add(note);
					}
					else
					{
						// Adds the kept view again only when no StaffView is among the subviews,
						// as after a switch back from the default mode.
						if (!this.Subviews.OfType<StaffView>().Any())
						{
							this.Add(note);
						}
					}
				}
				else
				{
					if (note != null)
					{
						note.RemoveFromSuperview();
					}
				}
			}
		}

		public sealed override void LayoutSubviews()
		{
			this.BackgroundColor = UIColor.Clear;
			base.LayoutSubviews();
			// Binds again only when both an item and an octave are recorded; Bind for a chord
			// clears octave, so a chord is not bound again here.
			if (shownItem != null && octave != null)
			{
				if (shownItem is Chord)
				{
					this.Bind(shownItem as Chord);
				}
				else
				{
					this.Bind(shownItem as Scale, octave, scaleIndex);
				}
			}

			// The octave block is 4 points taller than the cell and starts 2 points down; for a
			// 60-point cell it is 64 high at x = PREFERENCE_X - 42.
			var totalHeight = this.Frame.Height + 4;
			octaveBlock.Frame = new CGRect(PREFERENCE_X - (totalHeight / 2) - 10, 2, 30, totalHeight);

			var width = this.Frame.Width;
			// Centres a line of width PREFERENCE_X horizontally, with in1 one gap above
			// STAFF_MIDDLE.
			var origin = new CGPoint(width / 2 - PREFERENCE_X / 2, STAFF_MIDDLE - GAP_STAFF_LINE);
			in1.Frame = new CGRect(origin, new CGSize(PREFERENCE_X, 4));
			var height = this.Frame.Height;
			// 14 segments, so for a 70-point cell the lines are 5 points apart: in2 and in3 sit 2
			// and 1 segments above in1, and in4, in6 and in5 sit 1, 2 and 3 segments below it.
			segmentCount = 3 * (4) + 2;
			var segmentHeight = height / segmentCount;
			in2.Frame = new CGRect(origin.X, origin.Y - segmentHeight * 2, PREFERENCE_X, 4);
			in3.Frame = new CGRect(origin.X, origin.Y - segmentHeight, PREFERENCE_X, 4);
			in4.Frame = new CGRect(origin.X, origin.Y + segmentHeight, PREFERENCE_X, 4);
			in6.Frame = new CGRect(origin.X, origin.Y + segmentHeight * 2, PREFERENCE_X, 4);
			in5.Frame = new CGRect(origin.X, origin.Y + segmentHeight * 3, PREFERENCE_X, 4);
		}

		public void Bind(Scale scale, int? octave, int? scaleIndex)
		{


			this.BackgroundColor = UIColor.Clear;
			// In the default mode the scale, octave and index are stored so that LayoutSubviews
			// can bind the same scale again.
			if (Mode == default(StaffElementMode))
			{
				this.shownItem = scale;
				this.octave = octave;
				this.scaleIndex = scaleIndex;
				this.BackgroundColor = UIColor.White;
				in1.BackgroundColor = shownItem is Scale || shownItem is Chord ? UIColor.Black : light;
				in2and5.BackgroundColor = gray;
				in3and4.BackgroundColor = gray;
				in4and6.BackgroundColor = gray;
				in6.BackgroundColor = gray;
				if (octave != null)
				{
					// Octave 4 is drawn red and other octaves black; without an octave the block
					// shows a grey "-" and loses its scale index.
					octaveBlock.ForeColor = octave.Value == 4 ? UIColor.Red : UIColor.Black;
					octaveBlock.SetOctave(octave.Value.ToString());
					octaveBlock.ScaleIndex = scaleIndex;
				}
				else
				{
					octaveBlock.ForeColor = UIColor.LightGray;
					octaveBlock.SetOctave("-");
					octaveBlock.ScaleIndex = null;
				}
				var nativeScale = shownItem as Scale;
				// Each natural note turns its own line black: C in1, D in2, E in3, F in4, G in5, A
				// in6; any other value, B included, has no case and changes nothing.
				foreach (var natural in nativeScale.Natives)
				{
					switch (natural)
					{
						case ScaleNoteIndexEnum.C:
							in1.BackgroundColor = UIColor.Black;
							break;
						case ScaleNoteIndexEnum.D:
							in2.BackgroundColor = UIColor.Black;
							break;
						case ScaleNoteIndexEnum.E:
							in3.BackgroundColor = UIColor.Black;
							break;
						case ScaleNoteIndexEnum.F:
							in4.BackgroundColor = UIColor.Black;
							break;
						case ScaleNoteIndexEnum.G:
							in5.BackgroundColor = UIColor.Black;
							break;
						case ScaleNoteIndexEnum.A:
							in6.BackgroundColor = UIColor.Black;
							break;
					}
				}
			}
			else
			{
				// In any other mode a scale is shown through its first chord, or null when it has
				// none.
				this.Bind(scale.Chords.FirstOrDefault());
			}
		}

		public void Bind(Chord chord, int? enableIndex = null)
		{
			// Clearing octave keeps LayoutSubviews from binding again, since it requires an
			// octave.
			this.shownItem = chord;
			this.octave = null;
			this.BackgroundColor = UIColor.Clear;
			if (Mode == default(StaffElementMode))
			{
				in1.BackgroundColor = shownItem is Scale || shownItem is Chord ? UIColor.Black : light;
				in2and5.BackgroundColor = gray;
				in3and4.BackgroundColor = gray;
				in4and6.BackgroundColor = gray;
				in6.BackgroundColor = gray;
				octaveBlock.ForeColor = UIColor.LightGray;
				octaveBlock.SetOctave("-");
				octaveBlock.ScaleIndex = null;
				var nativeScale = shownItem as Scale;
				// The ?? turns a null result of the Scale cast into an empty loop, so a plain
				// chord leaves only in1 black.
				foreach (var natural in nativeScale?.Natives ?? Enumerable.Empty<ScaleNoteIndexEnum>())
				{
					switch (natural)
					{
						case ScaleNoteIndexEnum.C:
							in1.BackgroundColor = UIColor.Black;
							break;
						case ScaleNoteIndexEnum.D:
							in2.BackgroundColor = UIColor.Black;
							break;
						case ScaleNoteIndexEnum.E:
							in3.BackgroundColor = UIColor.Black;
							break;
						case ScaleNoteIndexEnum.F:
							in4.BackgroundColor = UIColor.Black;
							break;
						case ScaleNoteIndexEnum.G:
							in5.BackgroundColor = UIColor.Black;
							break;
						case ScaleNoteIndexEnum.A:
							in6.BackgroundColor = UIColor.Black;
							break;
					}
				}
			}
			else
			{
				// In other modes the chord goes to the StaffView, if one was made, on the cell's
				// clear background.
				if (note != null)
				{
					note.BackgroundColor = this.BackgroundColor;
					note.Bind(chord);
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			// The content view is disposed whether or not disposing is set; the StaffView is
			// released and nulled only on disposing.
			this.ContentView.Dispose();
			if (disposing)
			{
				if (note != null)
				{
					note.Dispose();
					note = null;
				}
				BackgroundColor = UIColor.Clear;
			}
			base.Dispose(disposing);
		}
	} 
}
