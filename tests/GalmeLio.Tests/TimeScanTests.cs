using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Practice;
using Xunit;

namespace GalmeLio.Tests
{
	public class TimeScanTests
	{
		// The four channels as SampleRunForm's constructor makes them.
		static SampleRun NewSampleRun()
		{
			SampleRun sampleRun = new SampleRun(null);
			foreach (float waveLength in new float[] { 500, 550, 600, 650 })
			{
				Practice.DetectorData detectorData = new Practice.DetectorData(sampleRun.detectorDataList);
				detectorData.waveLengthInTimeScan = waveLength;
				sampleRun.detectorDataList.Add(detectorData);
			}
			sampleRun.detectorDataList.Update_displayedCurveList();
			return sampleRun;
		}

		static void AddPoint(Practice.DetectorData detectorData, float time, float response)
		{
			detectorData.detectorPointList.Add(new Practice.DetectorPoint(detectorData.detectorPointList, time, response));
		}

		static void WaitFor(Func<bool> done, double seconds)
		{
			DateTime deadline = DateTime.Now.AddSeconds(seconds);
			while (!done() && DateTime.Now < deadline)
			{
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		// Acquisition > Time Scan, then Run for one second on an SDUSB stand-in whose counts are
		// 1000 + 10 per nm above 300 nm; the run stops at its run time and saves the .sru.
		[Fact]
		public void Run_SamplesTheLiveSpectrumAtTheWavelengths_UntilTheRunTime()
		{
			string folder = Path.Combine(Path.GetTempPath(), "TimeScanTests_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string frame = Path.Combine(folder, "frame.txt");
			using (StreamWriter writer = new StreamWriter(frame))
			{
				for (int nm = 300; nm <= 1000; nm++)
					writer.WriteLine(nm + " " + (1000 + 10 * (nm - 300)));
			}
			File.Delete("availableDevices.bin");
			Environment.SetEnvironmentVariable("SDUSB_FRAME_0", frame);
			Timer closer = TestHelpers.CloseModalForms(200);
			MainForm mainForm = new MainForm(new string[0]);
			try
			{
				mainForm.Show();
				System.Windows.Forms.Application.DoEvents();
				TestHelpers.Invoke(mainForm, "barButtonItem_TimScan_ItemClick");
				SampleRunForm sampleRunForm = mainForm.sampleRunForm;
				WaitFor(() => sampleRunForm.loaded.WaitOne(0), 5);
				SampleRun sampleRun = sampleRunForm.sampleRun;
				float[] waveLengths = { 500, 550, 620, 700 };
				for (int i = 0; i < 4; i++)
					sampleRun.detectorDataList[i].waveLengthInTimeScan = waveLengths[i];
				sampleRun.detectorDataList.samplingRateInTimeScan = 10;
				sampleRun.runTime = 1 / 60f;
				sampleRun.fileName = Path.Combine(folder, "run.sru");

				TestHelpers.Invoke(sampleRunForm, "barButtonItem_Run_ItemClick");
				Assert.NotNull(sampleRun.detectorDataList.startToRun);
				WaitFor(() => sampleRun.detectorDataList.startToRun == null, 15);
				Assert.Null(sampleRun.detectorDataList.startToRun);

				SampleRun saved = new SampleRun(null);
				using (Stream stream = File.OpenRead(sampleRun.fileName))
					saved.DeSerialize(stream, new BinaryFormatter { Binder = new SpectrumFileBinder() });
				Assert.Equal(4, saved.DetectorDataList.Count);
				for (int i = 0; i < 4; i++)
				{
					Practice.DetectorPointList points = saved.DetectorDataList[i].detectorPointList;
					Assert.Equal(waveLengths[i], saved.DetectorDataList[i].waveLengthInTimeScan);
					Assert.InRange(points.Count, 3, 11);
					Assert.Equal(1000 + 10 * (waveLengths[i] - 300), points[points.Count - 1].Response, 1);
					for (int j = 1; j < points.Count; j++)
						Assert.True(points[j].Time > points[j - 1].Time);
					// The points' clock starts before the run-time timer, and a sample may be under
					// way when it ends: the last point may lie a little past the run time.
					Assert.InRange(points[points.Count - 1].Time, 0.5f / 60, 1.5f / 60);
				}
				Assert.InRange(saved.timeRun, 1 / 60f, 3 / 60f);

				// The chart's response axes have followed the data.
				System.Windows.Forms.Application.DoEvents();
				DisplayedCurveList curves = sampleRunForm.curDetectorData.displayedCurveList;
				Assert.True(curves[0].DisplayedBegin <= 3000 && curves[3].DisplayedEnd >= 5000);

				// Closing the window gives the scans back to the main window.
				sampleRunForm.Close();
				System.Windows.Forms.Application.DoEvents();
				Assert.Null(mainForm.sampleRunForm);
				mainForm.barButtonItem_ContinuousScan_ItemClick(null, null);
				WaitFor(() => mainForm.CurDetectorDataList.startToRun == null, 10);
				Assert.Null(mainForm.CurDetectorDataList.startToRun);
			}
			finally
			{
				Environment.SetEnvironmentVariable("SDUSB_FRAME_0", null);
				mainForm.Close();
				mainForm.Dispose();
				closer.Dispose();
				Directory.Delete(folder, true);
				File.Delete("availableDevices.bin");
			}
		}

		// Open on a changed run that has no file yet, answered Yes to saving: the file name is asked
		// for, and the run is saved and then known under it; a file from elsewhere is refused.
		[Fact]
		public void OpenFile_SavingAChangedRunWithoutAName_AsksForTheName()
		{
			string path = Path.Combine(Path.GetTempPath(), "TimeScanTests_saved.sru");
			File.Delete(path);
			TestHelpers.DialogAnswerer answerer = new TestHelpers.DialogAnswerer(path);
			MainForm mainForm = new MainForm(new string[0]);
			try
			{
				mainForm.Show();
				TestHelpers.Invoke(mainForm, "barButtonItem_TimScan_ItemClick");
				SampleRunForm sampleRunForm = mainForm.sampleRunForm;
				WaitFor(() => sampleRunForm.loaded.WaitOne(0), 5);
				answerer.Dialogs = 0;
				sampleRunForm.sampleRun.MemberModified = true;
				TestHelpers.Invoke(sampleRunForm, "barButtonItem_OpenFile_ItemClick");
				Assert.Equal(3, answerer.Dialogs); // the question, Save As, Open (of the saved run)
				Assert.Equal(path, sampleRunForm.sampleRun.fileName);
				Assert.True(File.Exists(path));
				Assert.EndsWith(path, sampleRunForm.Text);

				// A run file that names a type no run file holds is refused before such an object is made.
				using (FileStream fs = new FileStream(path, FileMode.Create))
					new BinaryFormatter().Serialize(fs, new TestHelpers.OtherProgramsObject());
				Record.Exception(() => TestHelpers.Invoke(sampleRunForm, "barButtonItem_OpenFile_ItemClick"));
				Assert.False(TestHelpers.OtherProgramsObject.made);
				sampleRunForm.Close();
			}
			finally
			{
				File.Delete(path);
				mainForm.Close();
				mainForm.Dispose();
				answerer.Dispose();
			}
		}

		// Saving clears the modified flags down the run; a changed wavelength sets them again up
		// to the run, and opening the file again tells the channel list's listeners it was emptied.
		[Fact]
		public void SaveAndOpen_ClearTheModifiedFlags_AndResetTheChannelList()
		{
			SampleRun sampleRun = NewSampleRun();
			Practice.DetectorData detectorData = sampleRun.detectorDataList[0];
			AddPoint(detectorData, 0.25f, 1234.5f);
			MemoryStream stream = new MemoryStream();
			sampleRun.Serialize(stream, new BinaryFormatter());
			Assert.False(sampleRun.MemberModified);
			Assert.False(sampleRun.detectorDataList.MemberModified);
			Assert.False(detectorData.MemberModified);

			detectorData.WaveLengthInTimeScan = 700;
			Assert.True(detectorData.MemberModified);
			Assert.True(sampleRun.detectorDataList.MemberModified);
			Assert.True(sampleRun.MemberModified);

			bool reset = false;
			sampleRun.detectorDataList.ListChanged += delegate(object sender, ListChangedEventArgs e) { reset |= e.ListChangedType == ListChangedType.Reset; };
			stream.Position = 0;
			sampleRun.DeSerialize(stream, new BinaryFormatter());
			Assert.True(reset);
			Assert.Equal(1, sampleRun.detectorDataList[0].detectorPointList.Count);
		}

		[Fact]
		public void ExportRawData_Text_WritesHeaderAndTimeResponsePairs()
		{
			SampleRun sampleRun = NewSampleRun();
			sampleRun.fileName = "run1.sru";
			AddPoint(sampleRun.detectorDataList[1], 0.25f, 1234.5f);
			AddPoint(sampleRun.detectorDataList[1], 0.5f, 1240f);
			string path = Path.Combine(Path.GetTempPath(), "TimeScanTests_export.txt");

			sampleRun.detectorDataList[1].ExportRawData_Txt(path, GenericIOs.enum_FileFormats.TEXT);

			string[] lines = File.ReadAllLines(path);
			Assert.Equal("SampleName: run1.sru(WaveLength = 550)", lines[1]);
			Assert.Equal(string.Format("{0}, {1}", 0.25, 1234.5), lines[3]);
			Assert.Equal(string.Format("{0}, {1}", 0.5, 1240), lines[4]);
			Assert.Equal(5, lines.Length);
			File.Delete(path);
		}
	}
}
