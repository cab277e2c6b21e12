/*
 * Draws an interactive circle of key labels and turns touches into numbered segment selections
 * that it reports through the Selected event. The touch handlers store the finger position and
 * request a redraw. Draw then paints a cached wheel image, works out which segment that position
 * falls in, raises Selected when the segment changes and fills a highlight wedge while a finger is
 * down. TouchesBegan runs the same segment calculation itself, so a touch that never moves still
 * selects. Segments are numbered 0–23 for touches right of centre and 36–59 for touches left of
 * it.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;

using ObjCRuntime;
using Zendelix.Services;
using MonoTouch.Dialog;

namespace PianoCompanion.Controls
{
	public sealed partial class CircleOfFifhtsView : UIView
	{
		/// <summary>
		/// Last segment reported through Selected, and -1 until a touch lands in a segment. It also
		/// sets the narrow angle window that right-half touches must hit.
		/// </summary>
		private int selectedSegment = -1;
		private int top;
		
		private enum State
		{
			UP,
			MAJOR,
			MINOR,
			SHIFT
		}
		private State currentState = State.UP;

		private bool mouseDown = false;
		
		private nfloat xTouch = 0.0f;
		private nfloat yTouch = 0.0f;
		private nfloat xNorm = 0.0f;
		private nfloat yNorm = 0.0f;

		private static float R0 = 95.0f;
		private static float R1 = 110.0f;
		private static float R2 = 160.0f;
		private static float R3 = 180.0f;
		
		private float LINE_WIDTH = 2.0f;
		
		private CGColor strokeColor;
		private CGColor textColor;
		private CGColor selectedColor;
		private CGColor centerColor;
		private CGColor minorColor;
		private CGColor majorColor;
		
		private CGImage wheel;


		/// <summary>
		/// Occurs when selected.
		/// </summary>
		public event EventHandler<SelectedEventArgs> Selected;

		public override string AccessibilityLabel {
			set {
				// Setting the label requests a redraw.
				base.AccessibilityLabel = value;

				InitLabels ();
			}
		}

		/// <summary>
		/// Raises the selected event.
		/// </summary>
		/// <param name="args">Arguments.</param>
		public void OnSelected(SelectedEventArgs args) {
			if(Selected != null)
		    		Selected(this, args);
		}

		public CircleOfFifhtsView()
		{
 			top = 0;

			strokeColor = MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_STROKE_COLOR.CGColor;
			textColor = MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_TEXT_COLOR.CGColor;
			selectedColor = MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_SELECTED_COLOR.CGColor;
			centerColor = MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_CENTER_COLOR.CGColor;
			minorColor = MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_MINOR_COLOR.CGColor;
			majorColor = MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_MAJOR_COLOR.CGColor;
		}

		public override void Draw(CGRect rect)
		{
			base.Draw (rect);

			CGContext g = UIGraphics.GetCurrentContext ();
    			
			#region circalDrawCommond

			if(wheel == null)
				wheel = UIImage.FromBundle ("Images/wheel4.png").CGImage;

			CGRect bounds = Frame;
			CGRect iRect = new CGRect(10.0f, 10.0f, bounds.Size.Width - 20.0f, bounds.Size.Height - 20.0f);
			g.DrawImage (iRect, wheel);

			// The key labels are drawn over the wheel on every pass: the majors on the outer ring and
			// the minors on the inner one, C and Am at the top, then clockwise by fifths.
			{
				nfloat center = (Frame.Width - 20.0f) / 2.0f + 10.0f;
				drawLabel(g, center, Frame.Height / 2, 0, Engine.MainServices.mainServices.StringProvider.CFLabel, 1.0f, true);
				
				for (int i = 0; i < 12; ++i) {
					int n = i + (doubleNotation ? 12 : 0);
					drawLabel(g, center, Frame.Height / 2, i * (float) Math.PI / 6, RuntimeStringDictionary.UI_CIRCEL_FIFTH_LABELS_MAJOR [n], (i == 0)? 1.25f : 1f, (i == 0));
					drawLabel(g, center, Frame.Height / 2, i * (float) Math.PI / 6, RuntimeStringDictionary.UI_CIRCEL_FIFTH_LABELS_MINOR [n], 1f);
				}
			}

			if(mouseDown)
			{
				// The asin of the vertical offset over the distance from the centre gives an angle
				// in [-π/2, π/2], positive above the centre. Left-half touches take π minus it and
				// lower-right touches +2π, so alpha ends up in [0, 2π). A touch exactly at the
				// centre divides zero by zero and gives NaN, but lies on no ring.
				double R = Math.Sqrt(Math.Pow(xTouch - bounds.Width / 2, 2.0f) + Math.Pow(yTouch - bounds.Height / 2, 2.0f));
				float alpha = (float) Math.Asin((bounds.Height / 2 - yTouch) / R);
				if(xTouch < bounds.Width / 2)
				{
					alpha = (float) Math.PI - alpha;
				}
       				else
       				{
       					if(yTouch > bounds.Height / 2)
       						alpha += (float) (2 * Math.PI);
       				}

					float X, Y;
				int newSelectedSegment;
				// Only a touch on a ring selects: the inner ring (R0 to R2) a minor key, the outer (R2 to R3) a major one.
				if(R >= R0 && R <= R3)
				{
					if(R < R2)
					{
						X = (float) (bounds.Width / 2 - Math.Cos(alpha) * (R2 - R0 - 2 * LINE_WIDTH) / 2);
						Y = (float) (bounds.Height / 2 - Math.Sin(alpha) * (R2 - R0 - 2 * LINE_WIDTH) / 2);
						// The segment is ((degrees + 90) % 360 / 15 + 10) % 24, truncated, plus 36 on the
						// inner ring: the top is 21 (right of it) and 22 (left of it), and numbers fall clockwise.
						newSelectedSegment = 36 + (int)(((alpha / Math.PI * 180 + 90) % 360 / 15 + (150 / 15)) % 24);
					}
					else
					{
						X = (float) (bounds.Width / 2 - Math.Cos(alpha) * (R2 - R1 - 2 * LINE_WIDTH) / 2);
						Y = (float) (bounds.Height / 2 - Math.Sin(alpha) * (R2 - R1 - 2 * LINE_WIDTH) / 2);
						newSelectedSegment = (int)(((alpha / Math.PI * 180 + 90) % 360 / 15 + (150 / 15)) % 24);
					}
				}
				else
				{
					X = (float)xTouch;
					Y = (float)yTouch;
					newSelectedSegment = selectedSegment;
				}

				// Draw raises Selected before it stores the new segment, so Selected handlers run
				// inside the drawing pass.
				if(selectedSegment != newSelectedSegment)
		    			OnSelected(new SelectedEventArgs(newSelectedSegment));

				#region contextBegin
				g.SetLineWidth (LINE_WIDTH);
				g.SetFillColor (selectedColor);
				g.BeginPath ();
				selectedSegment = newSelectedSegment;
				
				NSValue p1 = NSValue.FromCGPoint(new CGPoint(bounds.Width / 2, bounds.Height / 2));
				NSValue p2 = NSValue.FromCGPoint(new CGPoint(bounds.Width / 2 - (nfloat) Math.Cos(alpha) / 2, bounds.Height / 2 - (nfloat) Math.Sin(alpha) / 2));
				NSValue p3 = NSValue.FromCGPoint(new CGPoint(X - (nfloat) Math.Cos(alpha) / 2, Y - (nfloat) Math.Sin(alpha) / 2));
				NSValue p4 = NSValue.FromCGPoint(new CGPoint(X - (nfloat) Math.Cos(alpha + Math.PI / 12), Y - (nfloat) Math.Sin(alpha + Math.PI/12)));

				CGPath myPath = new CGPath ();
				myPath.MoveToPoint (p1.CGPointValue);
				myPath.AddLineToPoint (p2.CGPointValue);
				myPath.AddLineToPoint (p3.CGPointValue);
				myPath.AddLineToPoint (p4.CGPointValue);
				myPath.CloseSubpath ();

				g.AddPath (myPath);
				g.ClosePath ();
				
				// SourceAtop paints the wedge only where the wheel image has already drawn, and
				// keeps the image's transparency.
				g.SetBlendMode(CGBlendMode.SourceAtop);
				g.DrawPath (CGPathDrawingMode.Fill);
				#endregion
			}
			#endregion
		}

		private void drawLabel(CGContext context, nfloat X, nfloat Y, float angle, string word, float sizemod, bool tonic = false) 
		{		
		    	int fontSize = (int)(Frame.Width / 23) + 1;
			
			string measured;
			// Only the string measured for size is shortened; the drawn text is the whole word.
			// Words ending in m or M keep one character and others at most two.
			if(word.EndsWith("OM", StringComparison.OrdinalIgnoreCase) || word.EndsWith("MM", StringComparison.OrdinalIgnoreCase) || word.EndsWith("M", StringComparison.OrdinalIgnoreCase) || word.EndsWith("m", StringComparison.Ordinal))
				measured = word.Substring(0, 1);
			else
				measured = word.Substring(0, Math.Min(2, word.Length));
			
			CGSize size = measured.StringSize (UIFont.SystemFontOfSize (fontSize));
			
			#region Draw Text
			// The word's stored height over the CF-LABEL height, times the measured height. The
			// nfloat cast keeps the ratio fractional even if the stored heights are integers.
			nfloat WORD_H = (MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_FONT_HEIGHTS[word.ToUpperInvariant()] / (nfloat) MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_FONT_HEIGHTS["CF-LABEL"]) * size.Height + 0.0f;//constant
			nfloat WORD_W = (MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_FONT_HEIGHTS[word.ToUpperInvariant()] / (nfloat) MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_FONT_HEIGHTS["CF-LABEL"]) * size.Height + 0.0f;//constant

			nfloat OFFSET_H = 0f;
		    	nfloat OFFSET_W = tonic ? 2.0f : 1.0f;

			// The centre label sits at the centre, minor keys (ending in m) on the inner ring, major keys on the outer.
			double[] direction = Direction(angle, word == MainServices.mainServices.StringProvider.CFLabel ? 0 : word.EndsWith("m") ? (R0 + R2) / 2 : (R2 + R3) / 2);
			CGRect textFrame = new CGRect (X + (float) (direction[0] * R0) - WORD_W - OFFSET_W , Y + (float) (direction[1] * R0) - WORD_H - OFFSET_H, sizemod * size.Width, sizemod * size.Height);
			context.DrawString(word, textFrame, UIFont.SystemFontOfSize (fontSize));
			#endregion
    		}
		
		/// <summary>The direction of the angle (clockwise from the top), scaled to a label's distance R over R0.</summary>
		static double[] Direction(float angle, float R)
		{
			return new[] { Math.Sin(angle) * R / R0, -Math.Cos(angle) * R / R0 };
		}

		static nfloat Clamp(nfloat value, nfloat min, nfloat max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public void InitLabels(){
			SetNeedsDisplay ();
		}

		public override void TouchesEnded (NSSet touches, UIEvent e)
		{
			mouseDown = false;

			UITouch touch = (UITouch)touches.AnyObject;
			// A tap reports the current segment again, even when it has not changed.
			if (e == null || touch.TapCount > 0)
				OnSelected (new SelectedEventArgs (selectedSegment));
			
			SetNeedsDisplay ();
          		e.Dispose();

		  	base.TouchesEnded (touches, e);	
		}
		
		/// <summary>
		/// Only stores the position. The segment for a moving finger is worked out in the Draw pass
		/// that SetNeedsDisplay triggers.
		/// </summary>
		public override void TouchesMoved (NSSet touches, UIEvent e)
		{
			UITouch touch = ((UITouch)touches.AnyObject);
			CGPoint p = touch.LocationInView (this);

			xTouch = p.X;
			yTouch = p.Y;

          		e.Dispose();

			SetNeedsDisplay ();

		  	base.TouchesMoved (touches, e);	
		}
		
		public override void TouchesBegan (NSSet touches, UIEvent e)
		{
			mouseDown = true;

			UITouch touch = ((UITouch)touches.AnyObject);

			CGPoint p = touch.LocationInView (this);
			xTouch = p.X;
			yTouch = p.Y;
			xNorm = Clamp ((float)xTouch, 0f, Bounds.Width - 1f);
			yNorm = Clamp ((float)yTouch, 0f, Bounds.Height - 1f);

			// TouchMoved event only fires if the finger moves. "Touched" event is therefore manual.
			{
				double R = Math.Sqrt (Math.Pow (xTouch - Bounds.Width / 2, 2f) + Math.Pow (yTouch - Bounds.Height / 2, 2f));
				double alpha = Math.Asin ((Bounds.Height / 2 - yTouch) / R);
				if (xTouch < Bounds.Width / 2) {
					alpha = Math.PI - alpha;
				} else {
					if (yTouch > Bounds.Height / 2)
						alpha += 2 * Math.PI;
				}

				if (R >= R0 && R <= R3) {
					int newSelectedSegment;
					if (R < R2)
						newSelectedSegment = 36 + (int)(((alpha / Math.PI * 180 + 90) % 360 / 15 + (150 / 15)) % 24);
					else
						newSelectedSegment = (int)(((alpha / Math.PI * 180 + 90) % 360 / 15 + (150 / 15)) % 24);

					if (selectedSegment != newSelectedSegment) {
						selectedSegment = newSelectedSegment;
						OnSelected (new SelectedEventArgs (selectedSegment));
					}
				}

			}

          		e.Dispose();

			SetNeedsDisplay ();

		  	base.TouchesBegan (touches, e);	
		}
		
		protected sealed override void Dispose (bool disposing)
		{
			// With the cached image dropped, a later Draw would reload the wheel.
			wheel = null;
			
			selectedSegment = top = 0;
			currentState = State.UP;
			mouseDown = false;
			xTouch = yTouch = xNorm = yNorm = 0.0f;
			
			strokeColor = textColor = selectedColor = centerColor = minorColor = majorColor = null;
			base.Dispose (disposing);
		}
	}
}
