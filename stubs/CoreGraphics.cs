// Stands in for iOS CoreGraphics: geometry values, colours, images and a drawing context that
// records the text drawn into it (the text-mode host prints it with the view that drew it).
global using nfloat = System.Runtime.InteropServices.NFloat;
using System;
using System.Collections.Generic;
using UIKit;

namespace CoreGraphics
{
	public struct CGPoint
	{
		public nfloat X, Y;
		public CGPoint (nfloat x, nfloat y) { X = x; Y = y; }
		public CGPoint (double x, double y) { X = (nfloat)x; Y = (nfloat)y; }
		public static readonly CGPoint Empty;
	}

	public struct CGSize
	{
		public nfloat Width, Height;
		public CGSize (nfloat width, nfloat height) { Width = width; Height = height; }
		public CGSize (double width, double height) { Width = (nfloat)width; Height = (nfloat)height; }
	}

	public struct CGAffineTransform
	{
		/// <summary>
		/// Returns a default transform whatever the angle, unlike CoreGraphics, where MakeRotation
		/// builds the rotation matrix for that angle in radians.
		/// </summary>
		public static CGAffineTransform MakeRotation (nfloat angle) => new CGAffineTransform ();
	}

	public struct CGRect
	{
		public CGPoint Location;
		public CGSize Size;
		public CGRect (nfloat x, nfloat y, nfloat width, nfloat height) { Location = new CGPoint (x, y); Size = new CGSize (width, height); }
		public CGRect (double x, double y, double width, double height) : this ((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height) { }
		public CGRect (CGPoint location, CGSize size) { Location = location; Size = size; }
		public static implicit operator CGRect (System.Drawing.RectangleF rect) => new CGRect (rect.X, rect.Y, rect.Width, rect.Height);
		public nfloat X { get => Location.X; set => Location.X = value; }
		public nfloat Y { get => Location.Y; set => Location.Y = value; }
		public nfloat Width { get => Size.Width; set => Size.Width = value; }
		public nfloat Height { get => Size.Height; set => Size.Height = value; }
		public nfloat Left => X;
		public static readonly CGRect Empty;
		public nfloat Top => Y;
		public nfloat Right => X + Width;
		public nfloat Bottom => Y + Height;
		public nfloat GetMidY () => Y + Height / 2;
		public nfloat GetMidX () => X + Width / 2;
		public static CGRect FromLTRB (nfloat left, nfloat top, nfloat right, nfloat bottom) => new CGRect (left, top, right - left, bottom - top);
		public void Offset (nfloat dx, nfloat dy) { X += dx; Y += dy; }
		public bool Contains (CGPoint point) => point.X >= X && point.X < Right && point.Y >= Y && point.Y < Bottom;
		public CGRect Inset (nfloat dx, nfloat dy) => new CGRect (X + dx, Y + dy, Width - 2 * dx, Height - 2 * dy);
	}

	public class CGColor
	{
		public nfloat Red, Green, Blue, Alpha;
		public CGColor (nfloat red, nfloat green, nfloat blue, nfloat alpha) { Red = red; Green = green; Blue = blue; Alpha = alpha; }
		public CGColor (nfloat red, nfloat green, nfloat blue) : this (red, green, blue, 1) { }
	}

	public class CGImage
	{
		public string Name;
	}

	// A drawing context: shapes are ignored, text is kept for the view (or image) being drawn.
	public class CGContext
	{
		public readonly List<string> Texts = new List<string> ();
		internal CGSize Size;
		public void SetFillColor (CGColor color) { }
		public void SetFillColor (nfloat red, nfloat green, nfloat blue, nfloat alpha) { }
		public void FillRect (CGRect rect) { }
		public void DrawImage (CGRect rect, CGImage image) { }
		public void DrawString (string text, CGRect rect, UIFont font) { if (!string.IsNullOrEmpty (text)) Texts.Add (text); }
		public void SetLineWidth (nfloat width) { }
		public void BeginPath () { }
		public void AddPath (CGPath path) { }
		public void ClosePath () { }
		public void SetBlendMode (CGBlendMode mode) { }
		public void DrawPath (CGPathDrawingMode mode) { }
	}

	/// <summary>
	/// Records no points, so a path built here stays empty, while a CoreGraphics CGPath keeps each
	/// move, line and closed subpath added to it.
	/// </summary>
	public class CGPath
	{
		public void MoveToPoint (CGPoint point) { }
		public void AddLineToPoint (CGPoint point) { }
		public void CloseSubpath () { }
	}

	public enum CGBlendMode { SourceAtop = 1 }

	public enum CGPathDrawingMode { Fill }
}
