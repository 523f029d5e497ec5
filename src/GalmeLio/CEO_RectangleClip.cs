using System;
using System.Drawing;

namespace GalmeLio
{
	/// <summary>
	/// Clips the lines of a curve to the rectangle being painted, so that far-off mapped points
	/// never reach the graphics calls.
	/// </summary>
	public class CEO_RectangleClip
	{
		/// <summary>
		/// The segment a caller clips: a curve segment, or the vertical section at the right or
		/// left end of a peak, between the curve and the peak's base line. All are clipped alike.
		/// </summary>
		public enum enum_GetClippedLineToDraw_Usages
		{
			Generics,
			BaseLineSection_Right,
			BaseLineSection_Left
		}

		private float left;
		private float top;
		private float right;
		private float bottom;

		public CEO_RectangleClip(float x, float y, float width, float height)
		{
			left = x;
			top = y;
			right = x + width;
			bottom = y + height;
		}

		/// <summary>
		/// Cuts p1-p2 down to the part inside the rectangle (Liang-Barsky) and returns true when
		/// such a part exists. A line wholly outside collapses to one point, so drawing it shows
		/// nothing. lastOutBounds tells afterwards whether the line's end lay outside, and first
		/// holds where the drawn part begins.
		/// </summary>
		public bool GetClippedLineToDraw(ref PointF p1, ref PointF p2, ref bool lastOutBounds, ref PointF first,
			enum_GetClippedLineToDraw_Usages usage)
		{
			lastOutBounds = !IsInside(p2);

			float dx = p2.X - p1.X;
			float dy = p2.Y - p1.Y;
			float t0 = 0;
			float t1 = 1;
			if (ClipT(-dx, p1.X - left, ref t0, ref t1) && ClipT(dx, right - p1.X, ref t0, ref t1)
				&& ClipT(-dy, p1.Y - top, ref t0, ref t1) && ClipT(dy, bottom - p1.Y, ref t0, ref t1))
			{
				PointF start = new PointF(p1.X + t0 * dx, p1.Y + t0 * dy);
				p2 = new PointF(p1.X + t1 * dx, p1.Y + t1 * dy);
				p1 = start;
				first = p1;
				return true;
			}

			PointF outside = new PointF(Math.Min(Math.Max(p1.X, left), right), Math.Min(Math.Max(p1.Y, top), bottom));
			p1 = outside;
			p2 = outside;
			return false;
		}

		private bool IsInside(PointF p)
		{
			return p.X >= left && p.X <= right && p.Y >= top && p.Y <= bottom;
		}

		private static bool ClipT(float p, float q, ref float t0, ref float t1)
		{
			if (p == 0)
			{
				return q >= 0;
			}
			float r = q / p;
			if (p < 0)
			{
				if (r > t1) return false;
				if (r > t0) t0 = r;
			}
			else
			{
				if (r < t0) return false;
				if (r < t1) t1 = r;
			}
			return true;
		}
	}
}
