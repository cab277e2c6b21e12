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
using PianoCompanion.Engine.Model;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Providers.RuntimeDictionary;

using ObjCRuntime;
using CoreFoundation;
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
		/// <summary>
		/// Picks the label table in Draw: UP and MAJOR use the major labels, and any other state
		/// uses the minor ones.
		/// </summary>
		private State currentState = State.UP;

		private bool mouseDown = false;
		
		private nfloat xCenter = 0.0f;
		private nfloat yCenter = 0.0f;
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
		/// Per-label angle offsets in twelfths of a turn. Label i is drawn at (shifts[i] + 7 -
		/// root) * π/6, so with root 1, label 0 lands at 6 * π/6 = π and label 1 at -π/6.
		/// </summary>
		private static int[] shifts = new []{ 0, -7, 5, -2, -9, 3, -4, -11, 1, -6, 6, -1 };

		/// <summary>
		/// Occurs when selected.
		/// </summary>
		public event EventHandler<SelectedEventArgs> Selected;

		public override string AccessibilityLabel {
			set {
				// Setting the label requests a redraw, but the key labels are drawn only while no
				// wheel image is cached.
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

		public override void Draw(CGRect c)
		{
			base.Draw (c);

			CGContext g = UIGraphics.GetCurrentContext ();
    			
			#region circalDrawCommond

			// Labels are drawn only on a pass that finds no cached image, that is the first Draw
			// or the first one after Dispose. Later passes reuse the image alone.
			if(wheel == null)
			{
				// Works out to Frame.Width / 2, so a width of 320 gives 160. The same value is
				// used for both x and y.
				nfloat center = (Frame.Width - 20.0f) / 2.0f + 10.0f;
				drawLabel(g, center, center, 0, Engine.MainServices.mainServices.StringProvider.CFLabel, 1.0f, true);
				
				for (int i = 0; i < 12; ++i) {
					string s;
					if (currentState == State.UP || currentState == State.MAJOR) {
						// The label index runs from root - 1 to root + 10, so the tables must
						// cover that range for every root value.
						s = RuntimeStringDictionary.UI_CIRCEL_FIFTH_LABELS_MAJOR [MainServices.mainServices.Settings.RootSemitone.AsInt () + i - 1].ToUpperInvariant ();
					} else {
						s = RuntimeStringDictionary.UI_CIRCEL_FIFTH_LABELS_MINOR [MainServices.mainServices.Settings.RootSemitone.AsInt () + i - 1].ToUpperInvariant ();
					}
					
					drawLabel(g, center, center, (shifts[i] + 7 - MainServices.mainServices.Settings.RootSemitone.AsInt()) * (float) Math.PI / 6, s, (i == 0)? 1.25f : 1f, (i == 0));
				}
				
				wheel = UIImage.FromBundle ("Images/wheel4.png").CGImage;
			}

			CGRect bounds = Frame;
			CGRect iRect = new CGRect(10.0f, 10.0f, bounds.Size.Width - 20.0f, bounds.Size.Height - 20.0f);
			g.DrawImage (iRect, wheel);

			if(mouseDown)
			{
				// The asin of the vertical offset over the distance from the centre gives an angle
				// in [-π/2, π/2], positive above the centre. Left-half touches then get +π and
				// lower-right touches +2π, so alpha ends up in [0, 2π). A touch exactly at the
				// centre divides zero by zero and gives NaN.
				float alpha = (float) Math.Asin((bounds.Height / 2 - yCenter) / Math.Sqrt(Math.Pow(xCenter - bounds.Width / 2, 2.0f) + Math.Pow(yCenter - bounds.Height / 2, 2.0f)));
				double R;
				if(xCenter < bounds.Width / 2)
				{
					alpha += (float) Math.PI;
					// R is not the touch distance. It only marks the half (R0 for left, R3 for
					// right) and so picks the hit test and the segment range.
					R = R0;
				}
       				else
       				{
       					if(yCenter > bounds.Height / 2)
       						alpha += (float) (2 * Math.PI);
       					R = R3;
       				}

				// Builds a 6-degree window from the current segment, with k = 30 *
				// ((selectedSegment - 1) % 12). For segment 5, k = 120, so the window runs from 23
				// to 29. The initial -1 gives (-2) % 12 = -2 and k = -60, so the start is -157,
				// which wraps to 203, and the end is 209.
				int k = 2 * ((selectedSegment - 1) % 12) * 15;
				int start_angle = ((k > 180? k - 360 : k) - 97);
				int end_angle = start_angle + 6;
				start_angle = (start_angle < 0) ? (360 + start_angle) : start_angle;
				end_angle = (end_angle < 0) ? (360 + end_angle) : end_angle;

				bool isInSegment = start_angle > end_angle
					? alpha / Math.PI * 180 + 90 >= start_angle || alpha / Math.PI * 180 + 90 <= end_angle
					:(alpha / Math.PI * 180 + 90 >= start_angle && alpha / Math.PI * 180 + 90 <= end_angle);
					float X, Y;
				int newSelectedSegment;
				// Left-half touches always pass because R equals R0. Right-half touches pass only
				// inside the window, since R3 > R3 - 15 always holds.
				if(R > R3 - 15 && isInSegment
					|| R < R0 + 8 && R > R0 - 8)
				{
					if(R == R0)
					{
						X = (float) (bounds.Width / 2 - Math.Cos(alpha) * (R2 - R0 - 2 * LINE_WIDTH) / 2);
						Y = (float) (bounds.Height / 2 - Math.Sin(alpha) * (R2 - R0 - 2 * LINE_WIDTH) / 2);
						// The segment is 36 + ((degrees + 90) % 360 / 15 + 10) % 24, truncated. A
						// touch straight left of centre has alpha π, which gives (270 / 15 + 10) %
						// 24 = 4 and so segment 40. Right-half touches drop the 36.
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
					X = (float)xCenter;
					Y = (float)yCenter;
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

		private void drawLabel(CGContext c, nfloat X, nfloat Y, float A, string word, float sizemod, bool tonic = false) 
		{		
		    	int fontSize = (int)(Frame.Width / 23) + 1;
			
			string temp;
			// Only the string measured for size is shortened; the drawn image uses the whole word.
			// Words ending in m or M keep one character and others keep two, so a one-character
			// word not ending in m makes Substring throw.
			if(word.EndsWith("OM", StringComparison.OrdinalIgnoreCase) || word.EndsWith("MM", StringComparison.OrdinalIgnoreCase) || word.EndsWith("M", StringComparison.OrdinalIgnoreCase) || word.EndsWith("m", StringComparison.Ordinal))
				temp = word.Substring(0, 1);
			else
				temp = word.Substring(0, 2);
			
			CGSize size = temp.StringSize (UIFont.SystemFontOfSize (fontSize));
			
			#region Draw Text
			// The word's stored height over the CF-LABEL height, times the measured height. The
			// nfloat cast keeps the ratio fractional even if the stored heights are integers.
			nfloat WORD_H = (MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_FONT_HEIGHTS[word.ToUpperInvariant()] / (nfloat) MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_FONT_HEIGHTS["CF-LABEL"]) * size.Height + 0.0f;//constant
			nfloat WORD_W = (MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_FONT_HEIGHTS[word.ToUpperInvariant()] / (nfloat) MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_FONT_HEIGHTS["CF-LABEL"]) * size.Height + 0.0f;//constant

			nfloat OFFSET_H = 0f;
		    	nfloat OFFSET_W = tonic ? 2.0f : 1.0f;

			CGRect textFrame = new CGRect (X + (float) (f(X,Y,A,R1)[0] * R0) - WORD_W - OFFSET_W , Y + (float) (f(X,Y,A,R1)[1] * R0) - WORD_H - OFFSET_H, sizemod * size.Width, sizemod * size.Height);
			// The label is drawn as a themed image file named from the prefix and the word, not as
			// text.
			c.DrawImage(textFrame, UIImage.FromFile ("Images/" + MainServices.mainServices.Theme.THEME_CIRCLE_FIFTHS_IMAGE_PREFIX + word + ".png").CGImage);
			#endregion
    		}
		
		public void InitLabels(){
			SetNeedsDisplay ();
		}

		public override void TouchesEnded (NSSet c, UIEvent e)
		{
			mouseDown = false;

			UITouch touch = (UITouch)((NSSet)c).AnyObject;
			// A tap reports the current segment again, even when it has not changed.
			if (e == null || touch.TapCount > 0)
				OnSelected (new SelectedEventArgs (selectedSegment));
			
			SetNeedsDisplay ();
          		e.Dispose();

		  	base.TouchesEnded (c, e);	
		}
		
		/// <summary>
		/// Only stores the position. The segment for a moving finger is worked out in the Draw pass
		/// that SetNeedsDisplay triggers.
		/// </summary>
		public override void TouchesMoved (NSSet c, UIEvent e)
		{
			UITouch touch = ((UITouch)c.AnyObject);
			CGPoint p = touch.LocationInView (this);

			xCenter = p.X;
			yCenter = p.Y;

          		e.Dispose();

			SetNeedsDisplay ();

		  	base.TouchesMoved (c, e);	
		}
		
		public override void TouchesBegan (NSSet c, UIEvent e)
		{
			mouseDown = true;

			UITouch touch = ((UITouch)c.AnyObject);

			CGPoint p = touch.LocationInView (this);
			xCenter = p.X;
			yCenter = p.Y;
			xNorm = Clamp ((float)xCenter, 0f, Bounds.Width - 1f);
			yNorm = Clamp ((float)yCenter, 0f, Bounds.Height - 1f);

			// TouchMoved event only fires if the finger moves. "Touched" event is therefore manual.
			{
				double alpha = (Math.Asin ((Bounds.Height / 2 - yCenter) / Math.Sqrt (Math.Pow (xCenter - Bounds.Width / 2, 2f) + 
					Math.Pow (yCenter - Bounds.Height / 2, 2f))));
				double R;
				if (xCenter < Bounds.Width / 2) {
					alpha += Math.PI;
					R = R0;
				} else {
					if (yCenter > Bounds.Height / 2)
						alpha += 2 * Math.PI;
					R = R3;
				}

				int k = 2 * ((selectedSegment - 1)%12) * 15;
				int start_angle = (k > 180 ? k - 360 : k) - 97;
				int end_angle = start_angle + 6;
				start_angle = (start_angle < 0) ? 360 + start_angle: start_angle;
				end_angle = (end_angle < 0) ? 360 + end_angle : end_angle;

				bool isInSegment = start_angle > end_angle
					                   ? alpha / Math.PI * 180 + 90 >= start_angle || alpha / Math.PI * 180 + 90 <= end_angle
					                   : (alpha / Math.PI * 180 + 90 >= start_angle && alpha / Math.PI * 180 + 90 <= end_angle);

				if (R > R3 - 15 && isInSegment || 
					R < R0 + 8 && R > R0 - 8) {
					int newSelectedSegment;
					if (R == R0)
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

		  	base.TouchesBegan (c, e);	
		}
		
		protected sealed override void Dispose (bool disposing)
		{
			// With the cached image dropped, a later Draw would redraw the labels and reload the
			// wheel.
			wheel = null;
			
			selectedSegment = top = 0;
			currentState = State.UP;
			mouseDown = false;
			xCenter = yCenter = xNorm = yNorm = 0.0f;
			
			strokeColor = textColor = selectedColor = centerColor = minorColor = majorColor = null;
			base.Dispose (disposing);
		}
	}
}
