/*
 * Exercises the main window's file work against one shared, shown MainForm: saving and reopening a
 * spectrum file, exporting and importing raw text, copying and pasting a compared curve, drawing
 * the printed page, and starting from the command line. The class fixture builds the window once
 * and disposes it after the last test, so tests see data left by earlier ones, and most first
 * overwrite the responses with SetResponses. Private handlers are reached through reflection with
 * null sender and arguments, as a click would call them.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace GalmeLio.Tests
{
	public class FilesTests : IClassFixture<FilesTests.StartedMainForm>
	{
		// One started main window for the class: its Load makes the panels that Paste updates.
		public class StartedMainForm : IDisposable
		{
			/// <summary>
			/// An empty argument array starts the window as if no command line had been given.
			/// </summary>
			public MainForm mainForm = new MainForm(new string[0]);

			public StartedMainForm()
			{
				// Show raises Load, which builds the panels; DoEvents then runs the messages
				// queued meanwhile, so the window is settled before any test touches it.
				mainForm.Show();
				System.Windows.Forms.Application.DoEvents();
			}

			/// <summary>
			/// xUnit calls this once, after the last test of the class has run.
			/// </summary>
			public void Dispose()
			{
				mainForm.Close();
				mainForm.Dispose();
			}
		}

		MainForm mainForm;

		public FilesTests(StartedMainForm started)
		{
			mainForm = started.mainForm;
		}

		/// <summary>
		/// Writes a bell-shaped peak over every pixel, rounded to whole counts so float comparisons
		/// can be exact: at i = peakPixel the value is round(-50 + 4000) = 3950, ten pixels away it
		/// is round(-50 + 4000 × e⁻¹) = 1422, and far from the peak it settles at -50.
		/// </summary>
		static void SetResponses(DetectorData detectorData, int peakPixel)
		{
			for (int i = 0; i < detectorData.detectorPointList.Count; i++)
			{
				detectorData.detectorPointList[i].response = (float)Math.Round(-50 + 4000 * Math.Exp(-Math.Pow((i - peakPixel) / 10.0, 2)));
			}
		}

		/// <summary>
		/// Finds only non-public instance methods, so a handler must be private or protected to be
		/// reached this way.
		/// </summary>
		void Click(string handler)
		{
			typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mainForm, new object[] { null, null });
		}

		[Fact]
		public void Spe_SaveThenOpen_GivesBackCurvesAndSettings()
		{
			DetectorData detectorData = mainForm.CurDetectorData;
			SetResponses(detectorData, 300);
			detectorData.acquisitionParameters.integrationTime = 120;
			mainForm.CurDetectorDataList.title = "Lamp Report";
			mainForm.CurDetectorDataList.acquisitionWithBackGroundSpectrumSubtraction = true;
			// An application-level setting, checked after reopening to show the file carries more
			// than the curves.
			mainForm.application.qCShortStart = 420;

			string path = Path.Combine(Path.GetTempPath(), "FilesTests run.spe");
			mainForm.CurDetectorDataList_FilePathName = path;
			// The window's title is expected to end with " : " and the saved file's name once the
			// save is done.
			mainForm.Do_Save(new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read));
			Assert.EndsWith(" : FilesTests run.spe", mainForm.Text);

			// A separate Application reads the file, so every value asserted below can only have
			// come from what was written.
			Application opened = new Application(mainForm);
			using (Stream stream = File.OpenRead(path))
			{
				opened.DeSerialize(stream, new BinaryFormatter { Binder = new SpectrumFileBinder() });
			}
			// The reopened data is found in curDetectorDataList_Intensity_Blank.
			DetectorDataList list = opened.curDetectorDataList_Intensity_Blank;
			Assert.Equal("Lamp Report", list.title);
			Assert.True(list.acquisitionWithBackGroundSpectrumSubtraction);
			Assert.Equal(420f, opened.qCShortStart);
			Assert.Equal(mainForm.CurDetectorDataList.Count, list.Count);
			Assert.Equal(120, list[0].acquisitionParameters.integrationTime);
			Assert.Equal(detectorData.device.type, list[0].device.type);
			Assert.Equal(detectorData.detectorPointList.Count, list[0].detectorPointList.Count);
			for (int i = 0; i < detectorData.detectorPointList.Count; i++)
			{
				Assert.Equal(detectorData.detectorPointList[i].response, list[0].detectorPointList[i].response);
			}
		}

		[Fact]
		public void RawData_ExportThenImport_GivesBackTheResponses()
		{
			DetectorData detectorData = mainForm.CurDetectorData;
			SetResponses(detectorData, 500);
			// The responses are copied out, because the next SetResponses overwrites them and the
			// import must bring these values back.
			float[] exported = new float[detectorData.detectorPointList.Count];
			for (int i = 0; i < exported.Length; i++)
			{
				exported[i] = detectorData.detectorPointList[i].response;
			}
			string path = Path.Combine(Path.GetTempPath(), "FilesTests_raw.txt");
			detectorData.ExportRawData_Txt(path);
			Assert.True(File.ReadAllText(path).Contains("Pixel Index,  Wavelength (nm),  Intensity(counts)"));

			// Moving the peak to pixel 100 makes sure an import that changed nothing would fail
			// the comparison below.
			SetResponses(detectorData, 100);
			detectorData.importRawData_FilaPathName = path;
			detectorData.ImportRawData();
			Assert.Equal(exported.Length, detectorData.detectorPointList.Count);
			for (int i = 0; i < exported.Length; i++)
			{
				Assert.Equal(exported[i], detectorData.detectorPointList[i].response);
			}
		}

		// A file written by hand: bare numbers in any layout, exponents and signs, and no line end
		// after the last one; the rest of the frame reads as 0.
		[Fact]
		public void RawData_ImportOfAHandWrittenFile_ReadsEveryNumber()
		{
			DetectorData detectorData = mainForm.CurDetectorData;
			string path = Path.Combine(Path.GetTempPath(), "FilesTests_hand.txt");
			// Seven numbers are written, each in a different form; the eighth expected value is
			// the frame's unfilled rest.
			File.WriteAllText(path, "12, 1.5e3\t-250\n+7 .5 3E-1 40");
			detectorData.importRawData_FilaPathName = path;
			detectorData.ImportRawData();

			// The list holds a whole frame of PixelForOneFrame points, however few numbers the
			// file gave.
			Assert.Equal(detectorData.device.PixelForOneFrame, detectorData.detectorPointList.Count);
			float[] expected = { 12, 1500, -250, 7, 0.5f, 0.3f, 40, 0 };
			for (int i = 0; i < expected.Length; i++)
			{
				// Compared to four decimal places, since 0.3 and 1.5e3 parsed from text need not
				// match the float literals bit for bit.
				Assert.Equal(expected[i], detectorData.detectorPointList[i].response, 4);
			}
		}

		[Fact]
		public void CopyThenPaste_AddsTheComparedCurve_ClearAllComparedRemovesIt()
		{
			SetResponses(mainForm.CurDetectorData, 200);
			// Only the file name, "first.spe" without its folder, is expected on the pasted curve.
			mainForm.CurDetectorDataList_FilePathName = Path.Combine(Path.GetTempPath(), "first.spe");
			// Copying writes CurveCopied.bin into systemDirectory; paste reads the curve from
			// there.
			Click("barButtonItem_CopyForCompare_ItemClick");
			Assert.True(File.Exists(Path.Combine(mainForm.systemDirectory, "CurveCopied.bin")));

			int count = mainForm.CurDetectorDataList.Count;
			SetResponses(mainForm.CurDetectorData, 700);
			Click("barButtonItem_PasteForCompare_ItemClick");
			// Paste appends the compared curve at the end, so it sits at the old count as its
			// index.
			Assert.Equal(count + 1, mainForm.CurDetectorDataList.Count);
			DetectorData compared = mainForm.CurDetectorDataList[count];
			Assert.Equal(DetectorData.enum_Purposes.Compared, compared.purposes);
			Assert.Equal("first.spe", compared.fileName_Compared);
			Assert.Equal((float)Math.Round(-50 + 4000.0), compared.detectorPointList[200].response);
			Assert.Equal(-50f, mainForm.CurDetectorData.detectorPointList[200].response);

			Click("barButtonItem_ClearAllCompred_ItemClick");
			Assert.Equal(count, mainForm.CurDetectorDataList.Count);
		}

		// Print Graph's page: the header texts above and the curves in the middle of the page.
		[Fact]
		public void PrintPage_LaysOutTheHeaderAndTheCurves()
		{
			SetResponses(mainForm.CurDetectorData, 500);
			mainForm.CurDetectorData.InitialDisplayedRanges(null);
			mainForm.CurDetectorDataList.title = "Lamp Report";
			// PrintPageEventArgs bounds are in hundredths of an inch, so 850 × 1100 is an 8.5 × 11
			// inch page, drawn here onto a bitmap of that many pixels.
			Rectangle page = new Rectangle(0, 0, 850, 1100);
			using (Bitmap bitmap = new Bitmap(page.Width, page.Height))
			using (Graphics gf = Graphics.FromImage(bitmap))
			{
				gf.Clear(Color.White);
				PrintPageEventArgs e = new PrintPageEventArgs(gf, page, page, new PageSettings());
				mainForm.toUsingToPrinting.WaitOne(); // as Print Graph takes it; the page gives it back
				typeof(MainForm).GetMethod("printDocument_PrintPage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mainForm, new object[] { null, e });
				// Counts non-white pixels between two rows, sampling every second row and column.
				Func<int, int, int> inked = (top, bottom) =>
				{
					int n = 0;
					for (int y = top; y < bottom; y += 2)
						for (int x = 0; x < page.Width; x += 2)
							if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
								n++;
					return n;
				};
				// The header texts are expected in the top 150 rows.
				Assert.True(inked(0, 150) > 50);
				int curvePixels = 0;
				// The curves are looked for in rows 300 to 739, by pixels that exactly match the
				// device's curve colour.
				for (int y = 300; y < 740; y++)
					for (int x = 0; x < page.Width; x++)
						if (bitmap.GetPixel(x, y).ToArgb() == mainForm.CurDetectorData.device.curveColor.ToArgb())
							curvePixels++;
				Assert.True(curvePixels > 300);
			}
			mainForm.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
		}

		// Started on a spectrum file with a calibration: the file's responses at the given wavelengths.
		[Fact]
		public void CommandLineStart_ShowsTheSpectrumWithTheGivenCalibration()
		{
			// The file holds a DateTime, a count of 1024, then 1024 floats of value i × 2, so
			// index 10 reads 20.
			string path = Path.Combine(Path.GetTempPath(), "FilesTests_spectrum.dat");
			using (FileStream fs = new FileStream(path, FileMode.Create))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(fs, DateTime.Now);
				formatter.Serialize(fs, 1024);
				for (int i = 0; i < 1024; i++)
					formatter.Serialize(fs, (float)(i * 2));
			}
			// The ten numbers after "WLCaliStdList" form five pairs that all lie on wavelength =
			// 300 + 0.5 × pixel; the assertions match pixel = index + 1, so index 4 gives 302.5
			// and index 499 gives 550.
			MainForm started = new MainForm(new string[] { "Run1", "Spectrum_FilePathName:" + path, "WLCaliStdList",
				"100", "350", "300", "450", "500", "550", "700", "650", "900", "750" });
			try
			{
				started.Show();
				System.Windows.Forms.Application.DoEvents();
				DetectorPointList points = started.CurDetectorData.detectorPointList;
				Assert.Equal(20f, points[10].response);
				Assert.Equal(302.5f, points[4].WaveLength, 2);
				Assert.Equal(550f, points[499].WaveLength, 2);

				// A file that names a type no spectrum file holds, opened by File > Open or named on
				// the command line, is refused before such an object is made.
				using (FileStream fs = new FileStream(path, FileMode.Create))
					new BinaryFormatter().Serialize(fs, new TestHelpers.OtherProgramsObject());
				Directory.CreateDirectory(Path.Combine(started.systemDirectory, "Examples")); // where Open starts
				using (new TestHelpers.DialogAnswerer(path))
					Record.Exception(() => TestHelpers.Invoke(started, "barButtonItem_Open_ItemClick"));
				Assert.False(TestHelpers.OtherProgramsObject.made);
				MainForm refused = new MainForm(new string[] { "Run1", "Spectrum_FilePathName:" + path });
				// MainForm_Load is called directly, so the command-line open runs without a second
				// window being shown.
				Record.Exception(() => typeof(MainForm).GetMethod("MainForm_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(refused, new object[] { null, EventArgs.Empty }));
				refused.Dispose();
				Assert.False(TestHelpers.OtherProgramsObject.made);
			}
			finally
			{
				started.Close();
				started.Dispose();
				File.Delete(path);
			}
		}
	}
}
