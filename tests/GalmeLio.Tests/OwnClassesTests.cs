using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace GalmeLio.Tests
{
	public class OwnClassesTests
	{
		static DetectorData NewDetectorData()
		{
			DetectorDataList detectorDataList = new DetectorDataList(null, DetectorDataList.enum_Usage.AvailableDevices);
			DetectorData detectorData = new DetectorData(detectorDataList, Device.enum_Type.MP9403);
			detectorDataList.Add(detectorData);
			return detectorData;
		}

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

		[Fact]
		public void DetectorData_SaveThenLoad_CarriesPeakParametersAndBackGroundPixels()
		{
			DetectorData saved = NewDetectorData();
			saved.pRCS.NoiseAmplititude = 250;
			saved.pRCS.fitPeakFunction = PRCS.enum_FitPeakFunction.Lorentz;
			saved.bG_CaliPixelPos_s[2].floatValue = 900;
			MemoryStream stream = new MemoryStream();
			saved.Serialize(stream, new BinaryFormatter());

			stream.Position = 0;
			DetectorData loaded = new DetectorData(saved.parent, Device.enum_Type.DeSerialize_Phase);
			loaded.DeSerialize(stream, new BinaryFormatter());

			Assert.Equal(250f, loaded.pRCS.NoiseAmplititude);
			Assert.Equal(PRCS.enum_FitPeakFunction.Lorentz, loaded.pRCS.fitPeakFunction);
			Assert.Equal(saved.pRCS.BeginSlope, loaded.pRCS.BeginSlope);
			Assert.Equal(5, loaded.bG_CaliPixelPos_s.Count);
			Assert.Equal(new float[] { 200, 1600, 900, 0, 0 },
				new float[] { loaded.bG_CaliPixelPos_s[0].floatValue, loaded.bG_CaliPixelPos_s[1].floatValue,
					loaded.bG_CaliPixelPos_s[2].floatValue, loaded.bG_CaliPixelPos_s[3].floatValue, loaded.bG_CaliPixelPos_s[4].floatValue });
			Assert.Equal(stream.Length, stream.Position);
		}
	}
}
