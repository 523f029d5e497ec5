using System;
using System.Drawing;
using Xunit;

namespace GalmeLio.Tests
{
	public class OwnClassesTests
	{
		[Fact]
		public void IndexedFloatValueList_BoundedAdd_KeepsTheNewest()
		{
			IndexedFloatValueList list = new IndexedFloatValueList(null);
			for (int i = 1; i <= 7; i++)
			{
				list.Add(new IndexedFloatValue(list, i), 5);
			}
			Assert.Equal(5, list.Count);
			Assert.Equal(3f, list[0].FloatValue);
			Assert.Equal(7f, list[4].FloatValue);
			Assert.Equal(5, list[4].IndexInList_1_Based);
		}

		[Fact]
		public void RectangleClip_KeepsInside_CutsCrossing_CollapsesOutside()
		{
			CEO_RectangleClip clip = new CEO_RectangleClip(0, 0, 100, 50);
			bool lastOutBounds = false;
			PointF first = PointF.Empty;

			PointF p1 = new PointF(10, 10), p2 = new PointF(90, 40);
			Assert.True(clip.GetClippedLineToDraw(ref p1, ref p2, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics));
			Assert.Equal(new PointF(10, 10), p1);
			Assert.Equal(new PointF(90, 40), p2);
			Assert.False(lastOutBounds);

			p1 = new PointF(50, 25);
			p2 = new PointF(50, 1e9f);
			Assert.True(clip.GetClippedLineToDraw(ref p1, ref p2, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.BaseLineSection_Right));
			Assert.Equal(new PointF(50, 25), p1);
			Assert.Equal(new PointF(50, 50), p2);
			Assert.True(lastOutBounds);

			p1 = new PointF(-20, 20);
			p2 = new PointF(120, 30);
			clip.GetClippedLineToDraw(ref p1, ref p2, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics);
			Assert.Equal(0.0, p1.X, 3);
			Assert.Equal(20 + 20 / 14.0, p1.Y, 3);
			Assert.Equal(100.0, p2.X, 3);
			Assert.Equal(20 + 120 / 14.0, p2.Y, 3);

			p1 = new PointF(-20, 60);
			p2 = new PointF(120, 80);
			Assert.False(clip.GetClippedLineToDraw(ref p1, ref p2, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics));
			Assert.Equal(p1, p2);
		}
	}
}
