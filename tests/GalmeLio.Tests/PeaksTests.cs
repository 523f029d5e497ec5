/*
 * Tests peak recognition on synthetic MP9403 spectra, the PRCS slopes, wavelength calibration
 * through standard peaks, and the settings form and peak panel that store and show these
 * standards. Most tests build a detector with NewDetectorData and fill its points directly;
 * recognition always runs through RecognizePeaks, which keeps the three stages in order. Tests
 * that start a MainForm delete availableDevices.bin before and after, and use a timer that answers
 * or closes the modal dialogs the program opens, because those dialogs would otherwise block the
 * test. Environment variables point a device at a frame file in a temporary folder, and they are
 * cleared again in finally.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace GalmeLio.Tests
{
	public class PeaksTests
	{
		/// <summary>
		/// Builds the detector together with a fresh list of usage AvailableDevices and adds it to
		/// that list. Several tests cast its parent back to DetectorDataList, so both steps are
		/// needed.
		/// </summary>
		static DetectorData NewDetectorData()
		{
			DetectorDataList detectorDataList = new DetectorDataList(null, DetectorDataList.enum_Usage.AvailableDevices);
			DetectorData detectorData = new DetectorData(detectorDataList, Device.enum_Type.MP9403);
			detectorDataList.Add(detectorData);
			return detectorData;
		}

		// A flat base line of 1000 counts with two Gaussian peaks, as UpdatePeakIdentification sees
		// it (pixels as the time unit).
		static DetectorData SpectrumWithTwoPeaks()
		{
			DetectorData detectorData = NewDetectorData();
			((DetectorDataList)detectorData.parent).axisUnit = DetectorDataList.enum_AxisUnit.SensorPixelAsXAxisUnit;
			for (int i = 0; i < detectorData.detectorPointList.Count; i++)
			{
				// Sigma is 5 pixels, so the big peak's full width at half maximum is about 2.355 ×
				// 5 ≈ 11.8 pixels, inside the 8..16 range checked for FWHM_WaveLength.
				double big = 20000 * Math.Exp(-Math.Pow((i - 300) / 5.0, 2) / 2);
				// The steepest step of this peak is about 3000 / 5 × e^(−1/2) ≈ 364 counts a
				// pixel, which is below the 1000 counts of noise set later.
				double small = 3000 * Math.Exp(-Math.Pow((i - 700) / 5.0, 2) / 2);
				detectorData.detectorPointList[i].response = (float)(1000 + big + small);
			}
			return detectorData;
		}

		/// <summary>
		/// The three stages run in this order every time. A second call replaces the earlier result
		/// rather than adding to it: the count drops from 2 to 1 after the noise is raised.
		/// </summary>
		static void RecognizePeaks(DetectorData detectorData)
		{
			detectorData.Initial_DO_PeakIdentification();
			detectorData.DO_PeakIdentification();
			detectorData.Finalize_DO_PeakIdentification();
		}

		/// <summary>
		/// Sets only the pixel and the standard wavelength and appends the peak unsorted; sorting
		/// and the calibration itself are left to the caller.
		/// </summary>
		static void AddStandard(PeakList peakList, float centralPixel, float standardWaveLength)
		{
			Peak peak = new Peak(peakList);
			peak.centralPixel = centralPixel;
			peak.standardWaveLength = standardWaveLength;
			peakList.Add(peak);
		}

		// Answers each modal dialog the program opens as answer decides.
		static System.Windows.Forms.Timer AnswerModalForms(Action<System.Windows.Forms.Form> answer)
		{
			// A Windows Forms timer ticks on the UI thread, so it answers while a modal dialog's
			// message loop runs. Each tick answers at most one modal form, and the timer keeps
			// running until the caller disposes it.
			System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer();
			answerer.Interval = 50;
			answerer.Tick += delegate
			{
				foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
				{
					if (form.Modal)
					{
						answer(form);
						break;
					}
				}
			};
			answerer.Start();
			return answerer;
		}

		[Fact]
		public void PeakRecognition_FindsThePeaksSteeperThanTheNoiseSlope()
		{
			DetectorData detectorData = SpectrumWithTwoPeaks();
			RecognizePeaks(detectorData);
			Assert.Equal(2, detectorData.peakList.Count);
			Assert.InRange(detectorData.peakList[0].indexInMatrix_Max, 298, 302);
			Assert.InRange(detectorData.peakList[1].indexInMatrix_Max, 698, 702);
			// The area centre: each step's area belongs to the step ending at the point, so a
			// symmetric peak at index 300 centres half a pixel before it.
			Assert.InRange(detectorData.peakList[0].centralPixel, 299.3f, 299.7f);
			Assert.InRange(detectorData.peakList[1].centralPixel, 699.3f, 699.7f);
			// Begin and end lie more than 10 pixels, two sigmas, from the maximum at 300.
			Assert.True(detectorData.peakList[0].indexInMatrix_Begin < 290 && detectorData.peakList[0].indexInMatrix_End > 310);

			// 1000 counts of noise per pixel step hide the small peak (at most ~360 counts per step).
			detectorData.pRCS.NoiseAmplititude = 1000;
			RecognizePeaks(detectorData);
			Assert.Equal(1, detectorData.peakList.Count);
			Assert.InRange(detectorData.peakList[0].indexInMatrix_Max, 298, 302);
		}

		[Fact]
		public void PRCS_Slopes_FollowNoiseAndDrift()
		{
			PRCS pRCS = new PRCS(null);
			pRCS.NoiseAmplititude = 120;
			pRCS.NoiseFrequency = 2;
			pRCS.BaseLineDrift = 30;
			// The expected values equal (120 × 2 + 30) / 60 = 4.5 and −(120 × 2 − 30) / 60 = −3.5.
			Assert.Equal(270 / 60.0, pRCS.BeginSlope, 4);
			Assert.Equal(-210 / 60.0, pRCS.EndSlope, 4);
		}

		// The peak grid reads a peak's wavelengths as soon as recognition adds it, before its
		// pixels are computed; the computed peak shows the wavelengths of its own pixels.
		[Fact]
		public void PeakWaveLengths_ReadWhileRecognitionAddsThePeak_FollowItsComputedPixels()
		{
			DetectorData detectorData = SpectrumWithTwoPeaks();
			float shown = 0;
			// The handler reads the new peak's wavelengths at ItemAdded, before recognition has
			// computed its pixels, so this read must not throw.
			detectorData.peakList.ListChanged += delegate (object sender, System.ComponentModel.ListChangedEventArgs e)
			{
				if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemAdded)
					shown = detectorData.peakList[e.NewIndex].CentralWaveLength + detectorData.peakList[e.NewIndex].FWHM_WaveLength;
			};
			RecognizePeaks(detectorData);
			Assert.InRange(detectorData.peakList[0].CentralWaveLength, 300.3f, 300.7f);	// pixel 299.5 + 1, no calibration
			Assert.InRange(detectorData.peakList[0].FWHM_WaveLength, 8f, 16f);

			// A peak outside any detector data has no time.
			System.Windows.Forms.Timer closer = TestHelpers.CloseModalForms(50);
			try
			{
				Peak peak = new Peak(null);
				peak.indexInMatrix_Max = 5;
				Assert.Equal(-1f, peak.Time);
			}
			finally
			{
				closer.Dispose();
			}
		}

		[Fact]
		public void AddNewCaliStds_CopiesTheSelectedPeaksThatDoNotOverlap_SortedByPixel()
		{
			DetectorData detectorData = SpectrumWithTwoPeaks();
			RecognizePeaks(detectorData);
			PeakList peakList_WLCali = new PeakList(detectorData, PeakList.enum_Usage.WLCali);
			// Peak 1 is copied first. The second call still has it selected, so the overlapping
			// copy is skipped, and peak 0 is sorted before it although it was added later.
			detectorData.peakList[1].Selected = true;
			detectorData.AddNewCaliStds(peakList_WLCali);
			detectorData.peakList[0].Selected = true;
			detectorData.AddNewCaliStds(peakList_WLCali);

			Assert.Equal(2, peakList_WLCali.Count);
			Assert.Equal(detectorData.peakList[0].centralPixel, peakList_WLCali[0].centralPixel);
			Assert.Equal(detectorData.peakList[1].centralPixel, peakList_WLCali[1].centralPixel);
		}

		[Fact]
		public void WaveLengthCalibration_IsPiecewiseLinearThroughTheStandards()
		{
			DetectorData detectorData = NewDetectorData();
			// Before any standard exists, the wavelength equals the pixel.
			Assert.Equal(150f, detectorData.GetWaveLengthFromPixel(150));	// no calibration yet
			detectorData.peakList_WLCali.Clear();
			AddStandard(detectorData.peakList_WLCali, 100, 400);
			AddStandard(detectorData.peakList_WLCali, 200, 450);
			AddStandard(detectorData.peakList_WLCali, 300, 500);
			AddStandard(detectorData.peakList_WLCali, 400, 600);
			AddStandard(detectorData.peakList_WLCali, 500, 700);
			// Called after the standards are in place and before any lookup.
			detectorData.ClearAll_WaveLengthAndFactor_Factor_IntensityCalibration();

			// Pixel 150 lies between (100, 400) and (200, 450): 400 + 50 × 0.5 = 425. Outside the
			// standards, pixel 50 uses the first slope of 0.5 and pixel 600 the last slope of 1.
			Assert.Equal(425f, detectorData.GetWaveLengthFromPixel(150), 3);
			Assert.Equal(550f, detectorData.GetWaveLengthFromPixel(350), 3);
			Assert.Equal(375f, detectorData.GetWaveLengthFromPixel(50), 3);	// first segment extended
			Assert.Equal(800f, detectorData.GetWaveLengthFromPixel(600), 3);	// last segment extended
			Assert.Equal(150, detectorData.GetPixelFromWaveLength(425));
			Assert.Equal(350, detectorData.GetPixelFromWaveLength(550));
			Assert.Equal(600, detectorData.GetPixelFromWaveLength(800));
			Assert.Equal(550f, detectorData.detectorPointList[349].WaveLength, 3);	// point 350 (1-based)
		}

		[Fact]
		public void Sort_CentralPixels_OrdersAndDropsRepeatsAndPixelsOffTheSensor()
		{
			DetectorData detectorData = NewDetectorData();
			PeakList peakList = new PeakList(detectorData, PeakList.enum_Usage.WLCali);
			AddStandard(peakList, 300, 500);
			AddStandard(peakList, 100, 400);
			AddStandard(peakList, 5000, 900);
			AddStandard(peakList, 200, 450);
			AddStandard(peakList, 100, 401);
			AddStandard(peakList, 1.5f, 300);
			AddStandard(peakList, 500, 700);
			AddStandard(peakList, 400, 600);
			// Eight standards go in and three are dropped: pixel 5000, the later repeat of 100
			// (its 401 nm is lost, 400 stays), and 1.5.
			peakList.Sort_CentralPixels();

			Assert.Equal(new float[] { 100, 200, 300, 400, 500 },
				new float[] { peakList[0].centralPixel, peakList[1].centralPixel, peakList[2].centralPixel, peakList[3].centralPixel, peakList[4].centralPixel });
			Assert.Equal(5, peakList.Count);
			Assert.Equal(400f, peakList[0].standardWaveLength);
			// Rising wavelengths; the first point is the basic point and may be 0.
			peakList[0].standardWaveLength = 0;
			Assert.True(peakList.IsStandardWaveLengthsReasonableForCalibration());

			// A first peak off the sensor is dropped too.
			PeakList offFirst = new PeakList(detectorData, PeakList.enum_Usage.WLCali);
			AddStandard(offFirst, 5000, 900);
			AddStandard(offFirst, 100, 400);
			offFirst.Sort_CentralPixels();
			Assert.Equal(1, offFirst.Count);
			Assert.Equal(100f, offFirst[0].centralPixel);
		}

		// Stored into Device(s) while a scan runs keeps the standards typed in, and gives them to the
		// running list's entry.
		[Fact]
		public void StoredIntoDevices_DuringARun_KeepsTheTypedStandards()
		{
			// Deleting the file lets MainForm start without an earlier saved list.
			File.Delete("availableDevices.bin");
			System.Windows.Forms.Timer closer = TestHelpers.CloseModalForms(50);
			MainForm mainForm = new MainForm(new string[0]);
			DeviceFeaturesAndSettings_Form form = new DeviceFeaturesAndSettings_Form();
			try
			{
				mainForm.Show();
				// The thread is never started; a non-null startToRun makes the list look like a
				// scan is running.
				mainForm.CurDetectorDataList.startToRun = new System.Threading.Thread(delegate () { });
				form.detectorDataList = mainForm.availableDevices;
				form.mainForm = mainForm;
				form.Show();
				form.wLCali_UserControl.peakList_WLCali.Clear();
				// Standards run from pixel 100 → 400 nm to pixel 500 → 800 nm, so pixel 200 maps
				// to 500 nm.
				for (int i = 1; i <= 5; i++)
					AddStandard(form.wLCali_UserControl.peakList_WLCali, 100 * i, 300 + 100 * i);
				form.CheckToStoreParameters("barButtonItem_ConfirmChange");
				Assert.Equal(500f, mainForm.availableDevices[0].peakList_WLCali[1].standardWaveLength);
				// The running list's entry gets the typed standards too, not just the available
				// devices.
				Assert.Equal(500f, mainForm.CurDetectorDataList[0].GetWaveLengthFromPixel(200), 3);
			}
			finally
			{
				mainForm.CurDetectorDataList.startToRun = null;
				form.Dispose();
				mainForm.Close();
				mainForm.Dispose();
				closer.Dispose();
				File.Delete("availableDevices.bin");
			}
		}

		// Stored into Device(s) writes features, calibration and the calibrated flag into the MP9403's
		// EEPROM (the stand-in keeps it next to the frame file); a device opened later reads them back.
		[Fact]
		public void StoredIntoDevices_WritesTheMP9403Eeprom_ThatReadsBack()
		{
			string folder = Path.Combine(Path.GetTempPath(), "PeaksTests_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string frame = Path.Combine(folder, "frame.txt");
			File.WriteAllText(frame, "20000\n");
			// The 7 in the variable matches pCInterfacePos and the name of the EEPROM file read
			// below.
			Environment.SetEnvironmentVariable("MP9403_FRAME_7", frame);
			try
			{
				DetectorData stored = NewDetectorData();
				MP9403 device = (MP9403)stored.device;
				device.pCInterfacePos = 7;
				device.pixelStart = 110;
				device.pixelEnd = 950;
				device.waveLengthStart = 380;
				device.waveLengthEnd = 780;
				stored.peakList_WLCali.Clear();
				AddStandard(stored.peakList_WLCali, 149.5f, 404.7f);
				AddStandard(stored.peakList_WLCali, 299.5f, 435.8f);
				AddStandard(stored.peakList_WLCali, 419.5f, 546.1f);
				AddStandard(stored.peakList_WLCali, 549.5f, 577f);
				AddStandard(stored.peakList_WLCali, 1000.3f, 1013.9f);

				DeviceFeaturesAndSettings_Form form = new DeviceFeaturesAndSettings_Form();
				form.detectorDataList = (DetectorDataList)stored.parent;
				form.StoredIntoDevices();
				device.pixelStart = 120;	// stored again into the device closed after the first store
				// The second store must rewrite the EEPROM: pixelStart reads back as 120, not 110.
				form.StoredIntoDevices();
				form.Dispose();
				// The calibrated flag (bytes 0..9 at address 20), checked first: a device without it
				// would answer with a message box.
				byte[] eeprom = File.ReadAllBytes(Path.Combine(folder, "mp9403_7.eeprom"));
				for (int i = 0; i < 10; i++)
				{
					Assert.Equal(i, eeprom[MP9403.address_IsDeviceCalibrated + i]);
				}

				DetectorData read = NewDetectorData();
				MP9403 readDevice = (MP9403)read.device;
				// Opens interface 7 directly and closes the handle in finally even when a read
				// fails.
				readDevice.hDevice = MP9403.MP9403_OpenDevice(7);
				try
				{
					Assert.True(readDevice.IsDeviceCalibrated());
					Assert.True(readDevice.Read_DeviceFeatures());
					Assert.True(readDevice.Read_WL_CalibrationData_From_Device());
				}
				finally
				{
					MP9403.MP9403_CloseDevice(readDevice.hDevice);
				}
				Assert.Equal(new int[] { 120, 950, 380, 780 },
					new int[] { readDevice.pixelStart, readDevice.pixelEnd, readDevice.waveLengthStart, readDevice.waveLengthEnd });
				Assert.Equal(5, read.peakList_WLCali.Count);
				for (int i = 0; i < 5; i++)
				{
					// The five standards, the one at pixel 1000.3 included, come back within three
					// decimals.
					Assert.Equal(stored.peakList_WLCali[i].centralPixel, read.peakList_WLCali[i].centralPixel, 3);
					Assert.Equal(stored.peakList_WLCali[i].standardWaveLength, read.peakList_WLCali[i].standardWaveLength, 3);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("MP9403_FRAME_7", null);
				Directory.Delete(folder, true);
			}
		}

		// The peak panel's Export Peak List frees the list when the export fails (a file under a
		// file here), and Add Selected Peaks as Standards answered No for a channel without a
		// device does nothing.
		[Fact]
		public void PeakPanel_FailedExport_FreesTheList_AndNoWithoutADeviceAddsNothing()
		{
			File.Delete("availableDevices.bin");
			string aFile = Path.GetTempFileName();
			// The password form gets its text, MessageBoxForm is answered No and other forms OK.
			// The save dialog gets a path under an existing file, so the export fails.
			System.Windows.Forms.Timer answerer = AnswerModalForms(delegate (System.Windows.Forms.Form form)
			{
				if (form is PassWordForm)
					((DevExpress.XtraEditors.TextEdit)TestHelpers.Field(form, "textEdit_PassWord")).EditValue = "PASSWORD_PLACEHOLDER_1";
				if (form.GetType().Name != "DialogForm")
				{
					form.DialogResult = form.GetType().Name == "MessageBoxForm" ? System.Windows.Forms.DialogResult.No : System.Windows.Forms.DialogResult.OK;
					return;
				}
				foreach (System.Windows.Forms.Control control in form.Controls)	// the save dialog's file name
					if (control is System.Windows.Forms.ComboBox && ((System.Windows.Forms.ComboBox)control).DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown)
						control.Text = Path.Combine(aFile, "peaks.txt");
				foreach (System.Windows.Forms.Control control in form.Controls)
					if (control is System.Windows.Forms.Button && control.Text == "Save")
						((System.Windows.Forms.Button)control).PerformClick();
			});
			MainForm mainForm = new MainForm(new string[0]);
			try
			{
				mainForm.Show();
				DetectorPeak_UserControl panel = mainForm.detectorPeak_UserControl;
				// The export's failure reaches the test wrapped in TargetInvocationException.
				Assert.Throws<TargetInvocationException>(() => TestHelpers.Invoke(panel, "barButtonItem_Export_PeakList_ItemClick"));
				bool taken = false;
				// The check runs on another thread because a Mutex is owned per thread: WaitOne on
				// the owning thread succeeds even while it is still held.
				System.Threading.Thread other = new System.Threading.Thread(delegate ()
				{
					taken = panel.detectorDataList.tobeExclusivelyUsed.WaitOne(0);
					if (taken)
						panel.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
				});
				other.Start();
				other.Join();
				Assert.True(taken);

				// The panel's detector is the second entry of a two-entry list. The test passes as
				// long as the No answer leads to no exception.
				DetectorData second = NewDetectorData();
				((DetectorDataList)second.parent).Insert(0, NewDetectorData());
				panel.detectorData = second;	// channel 2, while one device is available
				TestHelpers.Invoke(panel, "barButtonItem_AddSelectedPeaksAsCali_Stds_ItemClick");
			}
			finally
			{
				mainForm.Close();
				mainForm.Dispose();
				answerer.Dispose();
				File.Delete(aFile);
				File.Delete("availableDevices.bin");
			}
		}

		// Device Features and Settings for data saved in a file: the grids are read-only and fill
		// their panel, and changing the channel stores the edits on Yes and shows the new channel.
		[Fact]
		public void SettingsForFileData_ReadOnlyGrids_ChannelChangeStoresAndShowsTheNewChannel()
		{
			DetectorDataList file = new DetectorDataList(null, DetectorDataList.enum_Usage.DataSavedInFile);
			file.Add(new DetectorData(file, Device.enum_Type.MP9403));
			file.Add(new DetectorData(file, Device.enum_Type.MP9403));
			file[1].peakList_WLCali.Clear();
			for (int i = 1; i <= 5; i++)
				AddStandard(file[1].peakList_WLCali, 100 * i, 300 + 100 * i);
			// Every modal form is answered Yes, including the question about storing edits when
			// the channel changes.
			System.Windows.Forms.Timer answerer = AnswerModalForms(form => form.DialogResult = System.Windows.Forms.DialogResult.Yes);
			MainForm mainForm = new MainForm(new string[0]);
			DeviceFeaturesAndSettings_Form settings = new DeviceFeaturesAndSettings_Form();
			try
			{
				settings.detectorDataList = file;
				settings.mainForm = mainForm;
				settings.Show();
				System.Windows.Forms.Application.DoEvents();
				DevExpress.XtraGrid.GridControl bgGrid = (DevExpress.XtraGrid.GridControl)TestHelpers.Field(settings.bG_CaliPixelPos_UserControl, "gridControl_BG_CaliPixelPos");
				DevExpress.XtraGrid.GridControl wlGrid = (DevExpress.XtraGrid.GridControl)TestHelpers.Field(settings.wLCali_UserControl, "gridControl_WLCali");
				Assert.False(((DevExpress.XtraGrid.Views.Grid.GridView)bgGrid.MainView).Columns["FloatValue"].OptionsColumn.AllowEdit);
				Assert.False(((DevExpress.XtraGrid.Views.Grid.GridView)wlGrid.MainView).Columns["StandardWaveLength"].OptionsColumn.AllowEdit);
				settings.bG_CaliPixelPos_UserControl.Size = new System.Drawing.Size(300, 200);
				Assert.Equal(new System.Drawing.Size(300, 200), bgGrid.Size);

				// The colour edited on channel 1 reaches file[0]'s device only when the channel
				// switch stores it.
				settings.deviceFeatures_UserControl.curveColor = System.Drawing.Color.Red;
				((DevExpress.XtraBars.BarEditItem)TestHelpers.Field(settings, "barEditItem_Channel")).EditValue = 2;
				Assert.Equal(System.Drawing.Color.Red, file[0].device.curveColor);
				Assert.Equal(400f, settings.wLCali_UserControl.peakList_WLCali[0].standardWaveLength);
				// Both grids are rebound to the new channel's lists, not left on the old ones.
				Assert.Same(settings.wLCali_UserControl.peakList_WLCali, wlGrid.DataSource);
				Assert.Same(settings.bG_CaliPixelPos_UserControl.bG_CaliPixelPos_s, bgGrid.DataSource);
			}
			finally
			{
				settings.Dispose();
				mainForm.Dispose();
				answerer.Dispose();
			}
		}
	}
}
