/*
 * A view that draws a single line of text itself. Setting Text or FontSize stores the value and
 * asks for a redraw. Draw fills the area with a transparent colour, then draws the text across the
 * full width, centred vertically.
 */
using Foundation;
using UIKit;
using CoreGraphics;
using PianoCompanion.Engine;


namespace PianoCompanion.Controls
{
	public sealed class TextLabel : UIView
	{
        private string _lblText;
        private float _size;
		
		public TextLabel()
		{}
		
		public string Text
		{
			set
			{
				this._lblText = value;
				this.SetNeedsDisplay();
			}
		}
		
		public float FontSize
		{
			set
			{
				this._size = value;
				this.SetNeedsDisplay();
			}
		}
		
		public override void Draw (CGRect rect)
		{
			base.Draw (rect);
			var context = UIGraphics.GetCurrentContext();
			context.SetFillColor(new UIColor(0, 0, 0, 0).CGColor);
			context.FillRect(rect);
			
			if (this._lblText == null) return;
			
			// A size of 0, which is the value before FontSize is first set, falls back to 26
			// points.
			var font = UIFont.SystemFontOfSize(this._size == 0 ? 26 : this._size);
			
			double width = rect.Width;
			var height = this._lblText.StringSize(font).Height;			
			
			// Centres the text line vertically. For example, a rect 100 high with text 30 high
			// gives y = 50 − 15 = 35.
			var point = new CGPoint(0, (float)((rect.Height / 2f) - (height / 2f)));
			var bounds = new CGRect(point, new CGSize((float) width, (float) height));
			this._lblText.DrawString(bounds, font);
			
		}
	}
}
