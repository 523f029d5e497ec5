using System;
using System.Drawing;
using System.IO;
using System.Threading;
using Xunit;

namespace GalmeLio.Tests
{
	// The main window as Main starts it, shared by the chart tests.
	public class ChartFixture : IDisposable
	{
		public MainForm mainForm;

		public ChartFixture()
		{
			mainForm = new MainForm(new string[0]);
			mainForm.Show();
			System.Windows.Forms.Application.DoEvents();
		}

		public void Dispose()
		{
			mainForm.Close();
			mainForm.Dispose();
		}
	}

	public class ChartTests : IClassFixture<ChartFixture>
	{
		MainForm mainForm;
		PictureBox_DetectorCurve_Tag tag;

		public ChartTests(ChartFixture fixture)
		{
			mainForm = fixture.mainForm;
			tag = mainForm.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag;
		}

		// The chart's own layout into rectangle. The first layout adds the scroll bars to the
		// picture box, whose paint lays it out again while the chart's flag is set: the flag is
		// cleared and the layout repeated. The tests set it again at their end.
		void LayOut(DetectorData detectorData, Rectangle rectangle)
		{
			tag.haveToReArrangeLayOut.Reset();
			GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(null, tag, null, rectangle, detectorData);
			GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(null, tag, null, rectangle, detectorData);
		}

		[Fact]
		public void Layout_PutsEvenAxesLeft_OddAxesRight_AndTheXAxisUnderTheCurveArea()
		{
			DetectorDataList detectorDataList = mainForm.CurDetectorDataList;
			// A second spectrometer gives the list a second curve.
			detectorDataList.Add(new DetectorData(detectorDataList, Device.enum_Type.MP9403));
			detectorDataList.Update_displayedCurveList();
			try
			{
				DetectorData detectorData = detectorDataList[0];
				Rectangle provided = new Rectangle(10, 20, 600, 400);
				LayOut(detectorData, provided);

				DisplayedCurveList curves = detectorData.displayedCurveList;
				Assert.Equal(2, curves.Count);
				Rectangle area = curves.locatedRectangle;
				Rectangle left = curves[0].locatedRectangle;
				Rectangle right = curves[1].locatedRectangle;
				Rectangle xAxis = curves.displayedTimeAxis.locatedRectangle;

				// Across: scroll bar, left axis, curve area, right axis, scroll bar.
				Assert.True(curves[0].axisLocatedLeft);
				Assert.False(curves[1].axisLocatedLeft);
				Assert.Equal(provided.Left, curves[0].vScrollBar.Left);
				Assert.Equal(curves[0].vScrollBar.Right, left.Left);
				Assert.Equal(left.Right, area.Left);
				Assert.Equal(area.Right, right.Left);
				Assert.Equal(right.Right, curves[1].vScrollBar.Left);
				Assert.Equal(provided.Right, curves[1].vScrollBar.Right);
				Assert.True(left.Width > 0 && area.Width > left.Width);

				// Down: axis strips as high as the curve area, then the X axis, then its scroll bar.
				Assert.Equal(new Rectangle(left.Left, provided.Top, left.Width, area.Height), left);
				Assert.Equal(new Rectangle(right.Left, provided.Top, right.Width, area.Height), right);
				Assert.Equal(new Rectangle(area.Left, area.Bottom, area.Width, xAxis.Height), xAxis);
				Assert.Equal(xAxis.Bottom, curves.displayedTimeAxis.hScrollBar.Top);
				Assert.Equal(provided.Bottom, curves.displayedTimeAxis.hScrollBar.Bottom);

				// The strips map their ranges onto themselves.
				Assert.Equal(area.Height, curves[1].GetMappedDisplayedValue(curves[1].displayedBegin), 2);
				Assert.Equal(0, curves[1].GetMappedDisplayedValue(curves[1].displayedEnd), 2);
				Assert.Equal(area.Width, curves.displayedTimeAxis.GetMappedDisplayedValue(curves.displayedTimeAxis.displayedEnd), 2);
			}
			finally
			{
				detectorDataList.RemoveAt(1);
				detectorDataList.Update_displayedCurveList();
				tag.haveToReArrangeLayOut.Set();
			}
		}

		[Fact]
		public void ZoomRectangle_BecomesTheDisplayedRanges()
		{
			DetectorData detectorData = mainForm.CurDetectorData;
			LayOut(detectorData, new Rectangle(0, 0, 700, 500));
			DisplayedCurveList curves = detectorData.displayedCurveList;
			Rectangle area = curves.locatedRectangle;
			DisplayedTimeAxis xAxis = curves.displayedTimeAxis;
			DisplayedCurve yAxis = curves[0];
			// One unit a pixel on both axes.
			xAxis.DisplayedBegin = 300;
			xAxis.DisplayedEnd = 300 + area.Width;
			yAxis.DisplayedBegin = -100;
			yAxis.DisplayedEnd = -100 + area.Height;

			GraphicRelateds.UpdateDisplayedDataRanges(tag, new Rectangle(area.Left + 40, area.Top + 30, 200, 100));

			Assert.Equal(340, xAxis.displayedBegin, 2);
			Assert.Equal(540, xAxis.displayedEnd, 2);
			// The box's bottom is the lower value.
			Assert.Equal(-100 + area.Height - 130, yAxis.displayedBegin, 2);
			Assert.Equal(-100 + area.Height - 30, yAxis.displayedEnd, 2);
			tag.haveToReArrangeLayOut.Set();
		}

		[Fact]
		public void Paint_DrawsTheCurveAndAxesOnTheChartsBackColour()
		{
			DetectorData detectorData = mainForm.CurDetectorData;
			for (int i = 0; i < detectorData.detectorPointList.Count; i++)
				detectorData.detectorPointList[i].response = 1000 + i;
			detectorData.InitialDisplayedRanges(null);
			Rectangle provided = new Rectangle(0, 0, 600, 400);
			using (Bitmap bitmap = new Bitmap(provided.Width, provided.Height))
			using (Graphics gf = Graphics.FromImage(bitmap))
			{
				LayOut(detectorData, provided);
				Assert.True(GraphicRelateds.PaintObjects_DisplayedCurveList(null, tag, gf, provided, detectorData, provided));

				DisplayedCurveList curves = detectorData.displayedCurveList;
				Rectangle area = curves.locatedRectangle;
				Color curveColor = detectorData.device.curveColor;
				Assert.NotEqual(Color.Black.ToArgb(), curves.BackColor.ToArgb());
				Assert.Equal(curves.BackColor.ToArgb(), bitmap.GetPixel(area.Left + 5, area.Top + 5).ToArgb());
				// The rising line crosses the middle column of the curve area.
				int middle = area.Left + area.Width / 2, curvePixels = 0, axisPixels = 0;
				for (int y = area.Top; y < area.Bottom; y++)
					if (bitmap.GetPixel(middle, y).ToArgb() == curveColor.ToArgb())
						curvePixels++;
				Assert.InRange(curvePixels, 1, 20);
				// Both axes' strips hold their lines, ticks and labels.
				foreach (Rectangle strip in new Rectangle[] { curves.displayedTimeAxis.locatedRectangle, curves[0].locatedRectangle })
				{
					axisPixels = 0;
					for (int y = strip.Top; y < strip.Bottom; y++)
						for (int x = strip.Left; x < strip.Right; x++)
							if (bitmap.GetPixel(x, y).ToArgb() != curves.BackColor.ToArgb())
								axisPixels++;
					Assert.InRange(axisPixels, 300, strip.Width * strip.Height / 2);
				}
			}
			tag.haveToReArrangeLayOut.Set();
		}

		// A recognized peak's base line is drawn in red under the curve.
		[Fact]
		public void Paint_DrawsTheBaseLinesOfRecognizedPeaks()
		{
			DetectorData detectorData = mainForm.CurDetectorData;
			for (int i = 0; i < detectorData.detectorPointList.Count; i++)
				detectorData.detectorPointList[i].response = (float)(1000 + 20000 * Math.Exp(-Math.Pow((i - 500) / 8.0, 2)));
			detectorData.InitialDisplayedRanges(null);
			detectorData.UpdatePeakIdentification();
			Assert.Equal(1, detectorData.peakList.Count);
			Rectangle provided = new Rectangle(0, 0, 600, 400);
			using (Bitmap bitmap = new Bitmap(provided.Width, provided.Height))
			using (Graphics gf = Graphics.FromImage(bitmap))
			{
				LayOut(detectorData, provided);
				GraphicRelateds.PaintObjects_DisplayedCurveList(null, tag, gf, provided, detectorData, provided);
				Rectangle area = detectorData.displayedCurveList.locatedRectangle;
				int baseLinePixels = 0;
				for (int y = area.Top; y < area.Bottom; y++)
					for (int x = area.Left; x < area.Right; x++)
						if (bitmap.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
							baseLinePixels++;
				Assert.True(baseLinePixels > 2);
			}
			detectorData.peakList.Clear();
			tag.haveToReArrangeLayOut.Set();
		}

		// Three detectors give the CIE diagram two axes on its left: the colour fill, cached at the
		// first paint and drawn at the next, still fills the locus at its left edge (x 0.05, y 0.5).
		[Fact]
		public void CieFill_LiesInsideTheLocus_WithTwoLeftAxes()
		{
			DetectorDataList cieList = mainForm.cIE.cIE_CIEXYZ_DetectorDataList;
			cieList.Add(new DetectorData(cieList, Device.enum_Type.MP9403));
			cieList.Add(new DetectorData(cieList, Device.enum_Type.MP9403));
			cieList.Update_displayedCurveList();
			CIE_PictureBox pictureBox = (CIE_PictureBox)TestHelpers.Field(mainForm.cIE_UserControl, "cIE_PictureBox_CIEXYZ");
			DetectorData detectorData = pictureBox.detectorData;
			Rectangle provided = new Rectangle(0, 0, 400, 300);
			try
			{
				detectorData.InitialDisplayedRanges(detectorData.displayedCurveList);
				GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(null, pictureBox, null, provided, detectorData);
				using (Bitmap bitmap = new Bitmap(provided.Width, provided.Height))
				using (Graphics gf = Graphics.FromImage(bitmap))
				{
					GraphicRelateds.PaintObjects_DisplayedCurveList(null, pictureBox, gf, provided, detectorData, provided);
					GraphicRelateds.PaintObjects_DisplayedCurveList(null, pictureBox, gf, provided, detectorData, provided);
					DisplayedCurveList curves = detectorData.displayedCurveList;
					Assert.Equal(2 * GraphicRelateds.axisStripWidth, curves.locatedRectangle.Left);
					Color inside = bitmap.GetPixel(curves.locatedRectangle.Left + (int)curves.displayedTimeAxis.GetMappedDisplayedValue(0.05f),
						curves.locatedRectangle.Top + (int)curves[0].GetMappedDisplayedValue(0.5f));
					Assert.NotEqual(curves.BackColor.ToArgb(), inside.ToArgb());
				}
			}
			finally
			{
				cieList.RemoveAt(2);
				cieList.RemoveAt(1);
				cieList.Update_displayedCurveList();
				pictureBox.haveToReArrangeLayOut.Set();
			}
		}

		// Transmittion keeps its ranges in -1..105: the scroll bar takes any begin in them.
		[Fact]
		public void VScrollBar_TakesEveryBeginOfTheTransmittionRange()
		{
			DetectorData detectorData = mainForm.application.curDetectorDataList_Transmittion[0];
			LayOut(detectorData, new Rectangle(0, 0, 600, 400));
			DisplayedCurve curve = detectorData.displayedCurveList[0];
			Assert.Equal(-1, curve.minimum);
			Assert.Equal(105, curve.maximum);
			foreach (float begin in new float[] { -1, 0, 50, 104 })
			{
				curve.DisplayedBegin = begin;
				curve.DisplayedEnd = begin + 1;
				Assert.True(curve.SetData_vScrollBar());
				curve.vScrollBar_Scroll(null, null);
				Assert.Equal(begin, curve.displayedBegin);
			}
			// A begin beyond maximum is moved back into the range.
			curve.DisplayedBegin = 300;
			curve.DisplayedEnd = 320;
			Assert.False(curve.SetData_vScrollBar());
			Assert.Equal(105, curve.displayedBegin);
			tag.haveToReArrangeLayOut.Set();
		}

		// A paint that fails half way, here on a peak reaching past the point list, leaves the
		// curve's and the data's mutexes free for the other threads.
		[Fact]
		public void FailedPaint_ReleasesTheCurveAndDataMutexes()
		{
			DetectorData detectorData = mainForm.CurDetectorData;
			detectorData.InitialDisplayedRanges(null);
			Peak peak = new Peak(detectorData.peakList);
			peak.indexInMatrix_Begin = detectorData.detectorPointList.Count - 2;
			peak.indexInMatrix_End = detectorData.detectorPointList.Count;
			detectorData.peakList.Add(peak);
			Rectangle provided = new Rectangle(0, 0, 600, 400);
			try
			{
				using (Bitmap bitmap = new Bitmap(provided.Width, provided.Height))
				using (Graphics gf = Graphics.FromImage(bitmap))
				{
					LayOut(detectorData, provided);
					Assert.ThrowsAny<ArgumentException>(() => GraphicRelateds.PaintObjects_DisplayedCurveList(null, tag, gf, provided, detectorData, provided));
				}
			}
			finally
			{
				detectorData.peakList.Clear();
				tag.haveToReArrangeLayOut.Set();
			}
			Mutex[] mutexes = { detectorData.tobeExclusivelyUsed, detectorData.displayedCurveList[0].tobeExclusivelyUsed };
			int free = 0;
			Thread other = new Thread(() =>
			{
				foreach (Mutex mutex in mutexes)
					if (mutex.WaitOne(0))
					{
						free++;
						mutex.ReleaseMutex();
					}
			});
			other.Start();
			other.Join();
			Assert.Equal(2, free);
		}

		// Checking that a name can be written leaves a file already saved under it as it was.
		[Fact]
		public void ValidFileName_LeavesAFileOfThatNameAsItWas()
		{
			string path = Path.Combine(Path.GetTempPath(), "ChartTests_" + Guid.NewGuid().ToString("N"));
			File.WriteAllText(path, "spectrum");
			try
			{
				Assert.True(MainForm.ValidFileName(path));
				Assert.Equal("spectrum", File.ReadAllText(path));
			}
			finally
			{
				File.Delete(path);
			}
		}

		// A click made while raw data is imported ends its mouse action: later data updates draw.
		[Fact]
		public void MouseUp_WhileImporting_LetsDataUpdatesDrawAgain()
		{
			System.Windows.Forms.MouseEventArgs click = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 50, 50, 0);
			tag.On_MouseDown(null, click);
			tag.detectorData.importingRawData = true;
			try
			{
				tag.On_MouseUp(null, click);
			}
			finally
			{
				tag.detectorData.importingRawData = false;
			}
			Assert.False(tag.inMouseProcessing.WaitOne(0));
		}

		// The time scan's chart leaves 24 pixels under it for the toolbar from its first showing on.
		[Fact]
		public void TimeScanChart_LeavesTheToolbarStripFromItsFirstShowing()
		{
			Practice.SampleRunForm sampleRunForm = new Practice.SampleRunForm(mainForm, 0);
			try
			{
				sampleRunForm.Show();
				System.Windows.Forms.Application.DoEvents();
				Practice.DetectorCurve_UserControl chart = sampleRunForm.detectorCurve_UC;
				Assert.True(chart.loaded);
				Assert.Equal(chart.ClientSize.Height - 24, chart.detectorCurve_DPB.Height);
			}
			finally
			{
				sampleRunForm.Close();
				sampleRunForm.Dispose();
			}
		}

		// A curve whose whole range is one value can't be labelled: its paint ends after its retries.
		[Fact]
		public void Paint_OfACurveWithAOneValueRange_Ends()
		{
			DetectorData detectorData = mainForm.CurDetectorData;
			DisplayedCurve curve = detectorData.displayedCurveList[0];
			float minimum = curve.minimum, maximum = curve.maximum;
			curve.minimum = curve.maximum = 5;
			curve.DisplayedBegin = 5;
			curve.DisplayedEnd = 5;
			try
			{
				using (Bitmap bitmap = new Bitmap(600, 400))
				using (Graphics gf = Graphics.FromImage(bitmap))
					tag.On_Paint(null, new System.Windows.Forms.PaintEventArgs(gf, new Rectangle(0, 0, 600, 400)));
			}
			finally
			{
				curve.minimum = minimum;
				curve.maximum = maximum;
				detectorData.InitialDisplayedRanges(null);
				tag.haveToReArrangeLayOut.Set();
			}
		}
	}
}
