/*
 * Tests the intervaled auto-export end to end. Each Auto_Export call on an Application writes a
 * file into the folder held in its Name. IntervaledResponseList.RetrieveFromFiles reads those
 * files back for the main form's current application and channel, and Auto_Intervaled_Export_Form
 * pages through them, filters them by selection and exports them. The helpers build a bare
 * MainForm, an Application of MP9403 channels, and an emptied temp folder, which each test deletes
 * at its end.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Xunit;

namespace GalmeLio.Tests
{
	public class AutoExportTests
	{
		// RetrieveFromFiles reads only the main form's current application and channel; the form
		// itself is not needed, so it is left unbuilt and never finalized.
		static MainForm NewMainForm(MainForm.enum_Applications curApplication, int curChannel)
		{
			MainForm mainForm = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
			GC.SuppressFinalize(mainForm);
			mainForm.curApplication = curApplication;
			mainForm.curChannel = curChannel;
			return mainForm;
		}

		// An application as the scans leave it: one MP9403 channel in each of the four lists,
		// each point's response set by the list.
		static Application NewApplication(string folder, int channels)
		{
			Application application = new Application(null);
			application.Name = folder;
			foreach (DetectorDataList list in new DetectorDataList[] { application.curDetectorDataList_Intensity_Blank,
				application.curDetectorDataList_Intensity_Sample, application.curDetectorDataList_Transmittion, application.curDetectorDataList_Absorption })
			{
				for (int channel = 0; channel < channels; channel++)
				{
					DetectorData detectorData = new DetectorData(list, Device.enum_Type.MP9403);
					detectorData.device.pixelStart = 3;
					detectorData.device.pixelEnd = 5;
					for (int i = 0; i < detectorData.detectorPointList.Count; i++)
						detectorData.detectorPointList[i].waveLength = 400 + i * 0.5f;
					list.Add(detectorData);
				}
			}
			return application;
		}

		/// <summary>
		/// Point i gets first + i. With first 1000, index 4 (pixel 5) gets 1004, the first response
		/// the first test reads for its last row.
		/// </summary>
		static void SetResponses(DetectorDataList list, int channel, float first)
		{
			for (int i = 0; i < list[channel].detectorPointList.Count; i++)
				list[channel].detectorPointList[i].response = first + i;
		}

		/// <summary>
		/// Deleting a leftover folder of the same name first keeps an earlier run's files from
		/// adding intervals to the count.
		/// </summary>
		static string NewFolder(string name)
		{
			string folder = Path.Combine(Path.GetTempPath(), name);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);
			return folder;
		}

		[Fact]
		public void RetrieveFromFiles_ReadsEachIntervaledFileWrittenByAutoExport()
		{
			string folder = NewFolder("AutoExportTests_files");
			Application application = NewApplication(folder, 1);
			DateTime dateTimeRun = application.dateTimeRun;
			// Three exports, numbered 0 to 2, with blank responses based at 1000, 2000 and 3000.
			// The last export is expected to be named IntervaledApplication_3.spe.
			for (int n = 0; n < 3; n++)
			{
				SetResponses(application.curDetectorDataList_Intensity_Blank, 0, 1000 * (n + 1));
				application.Auto_Export(n);
			}
			// Exporting is expected to leave the run's start time as it was.
			Assert.Equal(dateTimeRun, application.dateTimeRun);
			Assert.True(File.Exists(Path.Combine(folder, "IntervaledApplication_3.spe")));

			// Channel 1 here reads list index 0, the only channel built, so the main form's
			// channel number counts from 1.
			IntervaledResponseList list = new IntervaledResponseList(NewMainForm(MainForm.enum_Applications.Intensity_Blank, 1));
			list.RetrieveFromFiles(application);

			// pixels pixelStart..pixelEnd (1-based), one response a file, the files' own times
			Assert.Equal(3, list.Count);
			Assert.Equal(3f, list[0].Pixel);
			Assert.Equal(5f, list[2].Pixel);
			Assert.Equal(401.5f, list[1].WaveLength);
			Assert.Equal(new object[] { 1004f, 2004f, 3004f }, list[2].responseAr.ToArray());
			Assert.Equal(3, list.responseDateTimeList.Count);
			Assert.True(list.responseDateTimeList[0].DateTime_Response >= dateTimeRun);
			Assert.True(list.responseDateTimeList[2].DateTime_Response >= list.responseDateTimeList[0].DateTime_Response);
			Directory.Delete(folder, true);
		}

		[Fact]
		public void RetrieveFromFiles_TakesTheCurrentApplicationAndChannel()
		{
			string folder = NewFolder("AutoExportTests_channel");
			Application application = NewApplication(folder, 2);
			// The blank list gets data too, so that reading it instead of Transmittion would show
			// in the result.
			SetResponses(application.curDetectorDataList_Intensity_Blank, 1, 10);
			SetResponses(application.curDetectorDataList_Transmittion, 0, 50);
			SetResponses(application.curDetectorDataList_Transmittion, 1, 70);
			application.Auto_Export(0);

			// Channel 2 selects index 1 of Transmittion, whose responses are 70 + i. Row 0 is
			// pixel 3 (index 2), so its single response is 72.
			IntervaledResponseList list = new IntervaledResponseList(NewMainForm(MainForm.enum_Applications.Transmittion, 2));
			list.RetrieveFromFiles(application);

			Assert.Equal(new object[] { 72f }, list[0].responseAr.ToArray());
			Directory.Delete(folder, true);
		}

		// Update Data From Files, a later page of intervals, then a choice of wavelengths: the list
		// starts at the first interval again, and so do the band captions.
		[Fact]
		public void SelectDisplayedWaveLengths_OnALaterPage_ShowsTheFirstIntervalsAgain()
		{
			string folder = NewFolder("AutoExportTests_paging");
			MainForm mainForm = new MainForm(new string[0]);
			Auto_Intervaled_Export_Form form = new Auto_Intervaled_Export_Form();
			// The wavelength choice opens a modal dialog that blocks the invoke below. This timer
			// finds the dialog, selects row 0 of the all-selected list and clicks OK.
			System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer();
			answerer.Interval = 100;
			answerer.Tick += delegate
			{
				foreach (System.Windows.Forms.Form dialog in System.Windows.Forms.Application.OpenForms)
				{
					if (dialog is GenericListForMultiSelectionForm)
					{
						form.intervaledResponseList_AllSelected[0].Selected = true;
						((GenericListForMultiSelectionForm)dialog).simpleButton_OK.PerformClick();
						return;
					}
				}
			};
			try
			{
				mainForm.Show();
				mainForm.application.Name = folder;
				// Eight intervals fill one page of six bands after "Common" and leave two for the
				// next page.
				for (int n = 0; n < 8; n++)
					mainForm.application.Auto_Export(n);
				form.mainForm = mainForm;
				form.Show();
				Assert.Equal(new string[] { "Common", "1", "2", "3", "4", "5", "6" }, Captions(form));

				System.Windows.Forms.HScrollBar scrollBar = (System.Windows.Forms.HScrollBar)TestHelpers.Field(form, "hScrollBar_Auto_Intervaled_Export");
				// Value 6 starts the shown page at the seventh interval.
				scrollBar.Value = 6;
				TestHelpers.Invoke(form, "hScrollBar_Auto_Intervaled_Export_Scroll");
				Assert.Equal(new string[] { "Common", "7", "8" }, Captions(form));

				answerer.Start();
				TestHelpers.Invoke(form, "barButtonItem_SelectDisplayedWaveLengths_ItemClick");
				Assert.Equal(new string[] { "Common", "1", "2", "3", "4", "5", "6" }, Captions(form));
				// Only the one row ticked by the timer is still displayed.
				Assert.Equal(1, form.intervaledResponseList.Count);
			}
			finally
			{
				answerer.Dispose();
				form.Close();
				mainForm.Close();
				mainForm.Dispose();
				Directory.Delete(folder, true);
			}
		}

		static string[] Captions(Auto_Intervaled_Export_Form form)
		{
			System.Collections.Generic.List<string> captions = new System.Collections.Generic.List<string>();
			// The band captions are read from the form's private grid view.
			foreach (DevExpress.XtraGrid.Views.BandedGrid.GridBand band in ((DevExpress.XtraGrid.Views.BandedGrid.BandedGridView)TestHelpers.Field(form, "bandedGridView_Auto_Intervaled_Export")).Bands)
				captions.Add(band.Caption);
			return captions.ToArray();
		}

		// The text export of what is displayed: intervals and wavelengths left out by the
		// selections are not written; every field is right-aligned in 12 columns, a longer one
		// keeps its last 12 characters.
		[Fact]
		public void TextExport_WritesTheSelectedTableInTheCodesLayout()
		{
			string folder = NewFolder("AutoExportTests_export");
			Application application = NewApplication(folder, 1);
			for (int n = 0; n < 3; n++)
			{
				SetResponses(application.curDetectorDataList_Intensity_Blank, 0, 100 * (n + 1));
				// Index 4 (pixel 5) gets -12345678. As text that is 13 characters,
				// "-1.234568E+07", so the export keeps its last 12, "1.234568E+07".
				application.curDetectorDataList_Intensity_Blank[0].detectorPointList[4].response = -12345678;
				application.Auto_Export(n);
			}
			MainForm mainForm = NewMainForm(MainForm.enum_Applications.Intensity_Blank, 1);
			IntervaledResponseList allSelected = new IntervaledResponseList(mainForm);
			allSelected.RetrieveFromFiles(application);
			// Interval 1 is deselected, and the kept intervals lie 0 s and 3.456 s after start.
			// The header therefore shows columns 0 and 1, labelled 0(sec) and 3.46(sec).
			DateTime start = new DateTime(2024, 5, 6, 7, 8, 9);
			allSelected.responseDateTimeList[0].DateTime_Response = start;
			allSelected.responseDateTimeList[1].Selected = false;
			allSelected.responseDateTimeList[2].DateTime_Response = start.AddSeconds(3.456);
			// Row 0 (pixel 3) is deselected, leaving pixels 4 and 5. Pixel 4 (index 3) reads 100+3
			// from the first file and 300+3 from the third, the 103 and 303 expected.
			allSelected[0].Selected = false;

			Auto_Intervaled_Export_Form form = new Auto_Intervaled_Export_Form();
			form.application = application;
			form.intervaledResponseList = new IntervaledResponseList(mainForm);
			form.intervaledResponseList.RetrieveFrom_AllSelected(allSelected);
			string path = Path.Combine(folder, "summary.txt");
			form.ExportData(Auto_Intervaled_Export_Form.enum_FileFormats.ASCII, path);
			form.Dispose();

			Assert.Equal(new string[] {
				"Summary Report: " + folder,
				"",
				"            ,             ,            0,            1",
				"       Pixel,   WaveLength,       0(sec),    3.46(sec)",
				"           4,        401.5,          103,          303",
				"           5,          402, 1.234568E+07, 1.234568E+07",
			}, File.ReadAllLines(path));
			Directory.Delete(folder, true);

			// The Excel export names its cells by these letters: past Z the columns go on in two.
			Assert.Equal("Z", Auto_Intervaled_Export_Form.GetASCIIChar(25));
			Assert.Equal("AA", Auto_Intervaled_Export_Form.GetASCIIChar(26));
			Assert.Equal("BA", Auto_Intervaled_Export_Form.GetASCIIChar(52));
		}
	}
}
