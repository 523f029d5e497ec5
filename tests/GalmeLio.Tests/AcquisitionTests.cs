using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GalmeLio.Tests
{
	// The main window as Main starts it with one MP9403 stand-in, whose frame file the tests write
	// (raw ADC counts; the program takes (raw - 20000) * 1.4392129). Message boxes (the fresh device
	// is not calibrated; Set As BackGround Spectrum's note) are closed as they come.
	public class AcquisitionFixture : IDisposable
	{
		public string folder;
		public string frame;
		public System.Windows.Forms.Timer closer;
		public MainForm mainForm;

		public AcquisitionFixture()
		{
			folder = Path.Combine(Path.GetTempPath(), "AcquisitionTests_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			frame = Path.Combine(folder, "frame.txt");
			File.WriteAllText(frame, "21000");
			File.Delete("availableDevices.bin");
			Environment.SetEnvironmentVariable("MP9403_FRAME_0", frame);
			closer = TestHelpers.CloseModalForms(50);
			mainForm = new MainForm(new string[0]);
			mainForm.Show();
			System.Windows.Forms.Application.DoEvents();
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("MP9403_FRAME_0", null);
			mainForm.Close();
			mainForm.Dispose();
			closer.Dispose();
			Directory.Delete(folder, true);
			File.Delete("availableDevices.bin");
		}
	}

	public class AcquisitionTests : IClassFixture<AcquisitionFixture>
	{
		const float Scale = 1.4392129f;
		string frame;
		MainForm mainForm;
		System.Windows.Forms.Timer closer;

		public AcquisitionTests(AcquisitionFixture fixture)
		{
			frame = fixture.frame;
			mainForm = fixture.mainForm;
			closer = fixture.closer;
		}

		void WriteFrame(Func<int, int> raw)
		{
			using (StreamWriter writer = new StreamWriter(frame))
			{
				for (int i = 0; i < MP9403.MP9403_PixelForOneFrame; i++)
					writer.WriteLine(raw(i));
			}
		}

		// The parameter bar's values live in the device's entry in availableDevices.
		void SetParameters(int scansAveraged, int boxcarWidth)
		{
			((MP9403)mainForm.availableDevices[0].device).countSplitted = 1;
			mainForm.availableDevices.acquisitionWithBackGroundSpectrumSubtraction = false;
			AcquisitionParameters parameters = mainForm.availableDevices[0].acquisitionParameters;
			parameters.integrationTime = 1;
			parameters.scansAveraged = scansAveraged;
			parameters.boxcarWidth = boxcarWidth;
			mainForm.SaveSystemSettings();
		}

		// Single Scan, then waits until its run has ended.
		DetectorData Scan(MainForm.enum_Applications application)
		{
			mainForm.curApplication = application;
			mainForm.barButtonItem_SingleScan_ItemClick(null, null);
			DateTime end = DateTime.Now.AddSeconds(20);
			while (mainForm.CurDetectorDataList.startToRun != null && DateTime.Now < end)
			{
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(5);
			}
			Assert.Null(mainForm.CurDetectorDataList.startToRun);
			Assert.Equal("Single Scan", ((DevExpress.XtraBars.BarItem)typeof(MainForm).GetField("barButtonItem_SingleScan",
				BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(mainForm)).Caption);
			return mainForm.CurDetectorData;
		}

		void Click(string handler)
		{
			typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
				.Invoke(mainForm, new object[] { null, null });
		}

		// Lets the run's messages through until it has ended.
		void WaitForTheRunToEnd()
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (mainForm.CurDetectorDataList.startToRun != null && DateTime.Now < end)
			{
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(5);
			}
			Assert.Null(mainForm.CurDetectorDataList.startToRun);
		}

		// The number of message boxes that the action opens (each is closed).
		int MessageBoxes(Action action)
		{
			int count = 0;
			System.Windows.Forms.Timer counter = new System.Windows.Forms.Timer();
			counter.Interval = 20;
			counter.Tick += delegate
			{
				foreach (Form form in System.Windows.Forms.Application.OpenForms)
				{
					if (form.Modal)
					{
						count++;
						form.Close();
						break;
					}
				}
			};
			closer.Stop();
			counter.Start();
			action();
			counter.Dispose();
			closer.Start();
			return count;
		}

		[Fact]
		public void SingleScan_BringsTheFrameIntoThePoints_Averaged_AndBoxcarSmoothed()
		{
			Assert.Equal(1, mainForm.availableDevices.Count);
			Assert.Equal(Device.enum_Type.MP9403, mainForm.availableDevices[0].device.type);
			// 1000 counts over the offset, and a spike of 5000 more at pixel 500.
			WriteFrame(i => i == 500 ? 26000 : 21000);
			SetParameters(3, 4);
			// Each scan is taken twice: the sum of six equal frames is divided by six.
			((MP9403)mainForm.availableDevices[0].device).countSplitted = 2;

			DetectorData detectorData = Scan(MainForm.enum_Applications.Intensity_Blank);

			// A width of 4 averages 5 pixels: the spike spreads over 498-502.
			Assert.Equal(1000 * Scale, detectorData.detectorPointList[0].response, 2);
			Assert.Equal(1000 * Scale, detectorData.detectorPointList[497].response, 2);
			Assert.Equal(2000 * Scale, detectorData.detectorPointList[498].response, 2);
			Assert.Equal(2000 * Scale, detectorData.detectorPointList[500].response, 2);
			Assert.Equal(2000 * Scale, detectorData.detectorPointList[502].response, 2);
			Assert.Equal(1000 * Scale, detectorData.detectorPointList[503].response, 2);
		}

		// A blank of 1000 counts; a sample of 500 counts below pixel 500 and 800 from there on.
		[Fact]
		public void TransmittionAndAbsorption_FromBlankAndSample_WithQCLimits()
		{
			SetParameters(1, 0);
			WriteFrame(i => 21000);
			Scan(MainForm.enum_Applications.Intensity_Blank);
			WriteFrame(i => i < 500 ? 20500 : 20800);
			Application application = mainForm.application;
			application.qCShortStart = 490;
			application.qCShortEnd = 510;
			application.qCShortLimit = 60;
			application.qCLongStart = 700;
			application.qCLongEnd = 710;
			application.qCLongLimit = 60;

			DetectorData transmittion = Scan(MainForm.enum_Applications.Transmittion);
			Assert.Equal(50, transmittion.detectorPointList[100].response, 3);
			Assert.Equal(80, transmittion.detectorPointList[800].response, 3);
			// The short range crosses 60 %; the long one lies wholly above it.
			Assert.True(transmittion.qCShortLimit_Pass);
			Assert.False(transmittion.qCLongLimit_Pass);
			application.qCShortLimit = 90;
			transmittion.Calculate_QCLimits();
			Assert.False(transmittion.qCShortLimit_Pass);
			application.qCLongStart = 495;
			application.qCLongEnd = 505;
			transmittion.Calculate_QCLimits();
			Assert.True(transmittion.qCLongLimit_Pass);

			DetectorData absorption = Scan(MainForm.enum_Applications.Absorption);
			Assert.Equal(Math.Log10(2), absorption.detectorPointList[100].response, 4);
			Assert.Equal(Math.Log10(1.25), absorption.detectorPointList[800].response, 4);
		}

		// A pasted (compared) curve has no device to open and does not keep Single Scan from scanning.
		[Fact]
		public void SingleScan_ScansWithAComparedCurveShown()
		{
			SetParameters(1, 0);
			WriteFrame(i => 21500);
			mainForm.curApplication = MainForm.enum_Applications.Intensity_Blank;
			DetectorData compared = new DetectorData(mainForm.CurDetectorDataList, Device.enum_Type.MP9403);
			compared.purposes = DetectorData.enum_Purposes.Compared;
			mainForm.CurDetectorDataList.Add(compared);
			Assert.Equal(1500 * Scale, Scan(MainForm.enum_Applications.Intensity_Blank).detectorPointList[0].response, 2);
		}

		// A scan shows channel 1, in the Channel combo too, whichever channel was chosen before.
		[Fact]
		public void SingleScan_SetsTheChannelComboToOne()
		{
			SetParameters(1, 0);
			DevExpress.XtraBars.BarEditItem channel = (DevExpress.XtraBars.BarEditItem)TestHelpers.Field(mainForm, "barEditItem_Channel");
			mainForm.process_barEditItem_Channel_EditValueChanged = false;
			channel.EditValue = 2;
			mainForm.process_barEditItem_Channel_EditValueChanged = true;
			Scan(MainForm.enum_Applications.Intensity_Blank);
			Assert.Equal(1, Convert.ToInt32(channel.EditValue));
		}

		[Fact]
		public void BackGroundSpectrum_IsSubtractedOnceSetAndSwitchedOn()
		{
			SetParameters(1, 0);
			WriteFrame(i => 20800);
			Scan(MainForm.enum_Applications.Intensity_Blank);
			Click("barButtonItem_SetAsBackGroundSpectrum_ItemClick");
			Click("barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction_ItemClick");
			Assert.True(mainForm.availableDevices.acquisitionWithBackGroundSpectrumSubtraction);

			WriteFrame(i => i == 300 ? 22000 : 21000);
			DetectorData detectorData = Scan(MainForm.enum_Applications.Intensity_Blank);
			Assert.Equal(200 * Scale, detectorData.detectorPointList[0].response, 2);
			Assert.Equal(1200 * Scale, detectorData.detectorPointList[300].response, 2);

			Click("barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction_ItemClick");
			detectorData = Scan(MainForm.enum_Applications.Intensity_Blank);
			Assert.Equal(1000 * Scale, detectorData.detectorPointList[0].response, 2);
		}

		// A close asked for during a run is cancelled to stop the run first; the devices stay open
		// for the run until it ends.
		[Fact]
		public void Close_DuringARun_LeavesTheDevicesOpenForTheRun()
		{
			SetParameters(1, 0);
			WriteFrame(i => 21000);
			MP9403 device = (MP9403)mainForm.availableDevices[0].device;
			mainForm.curApplication = MainForm.enum_Applications.Intensity_Blank;
			// The run takes this mutex before it ends: held here, the run can't end (and close the
			// window) before the test has looked.
			mainForm.CurDetectorDataList.tobeExclusivelyUsed.WaitOne();
			System.Windows.Forms.Application.DoEvents();
			Click("barButtonItem_ContinuousScan_ItemClick");
			// The close is asked once the run shows ON LINE: the run clears any stop asked before
			// it begins.
			DevExpress.XtraBars.BarItem onOffLine = (DevExpress.XtraBars.BarItem)TestHelpers.Field(mainForm, "barStaticItem_OnOffLine");
			DateTime end = DateTime.Now.AddSeconds(10);
			while (onOffLine.Caption != "ON LINE" && DateTime.Now < end)
			{
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(5);
			}
			mainForm.Close();
			Assert.True(mainForm.Visible);
			Assert.NotEqual(-1, device.hDevice);
			mainForm.isNotAskedToBeClosed.Set();
			mainForm.CurDetectorDataList.tobeExclusivelyUsed.ReleaseMutex();
			WaitForTheRunToEnd();
		}

		// A device that stops answering (its frame can't be read) ends the run and is marked closed.
		[Fact]
		public void ContinuousScan_DeviceStopsAnswering_EndsTheRun()
		{
			SetParameters(1, 0);
			MP9403 device = (MP9403)mainForm.availableDevices[0].device;
			mainForm.curApplication = MainForm.enum_Applications.Intensity_Blank;
			File.Delete(frame);
			Click("barButtonItem_ContinuousScan_ItemClick");
			WaitForTheRunToEnd();
			Assert.Equal(-1, device.hDevice);
			WriteFrame(i => 21000);
			device.hDevice = MP9403.MP9403_OpenDevice(device.pCInterfacePos);
		}

		// Two scans of 16 s: no scan within Single Scan's 30 s, which then stops the run and sets
		// its caption back.
		[Fact]
		public void SingleScan_NoScanWithin30Seconds_StopsTheRun()
		{
			SetParameters(2, 0);
			WriteFrame(i => 21000);
			mainForm.availableDevices[0].acquisitionParameters.integrationTime = 16000;
			mainForm.SaveSystemSettings();
			Scan(MainForm.enum_Applications.Intensity_Blank);
			Assert.True(((DevExpress.XtraBars.BarItem)TestHelpers.Field(mainForm, "barEditItem_Application")).Enabled);
		}

		[Fact]
		public void PasteForCompare_BeforeAnyCopy_AddsNothing()
		{
			File.Delete(mainForm.systemDirectory + @"\CurveCopied.bin");
			mainForm.curApplication = MainForm.enum_Applications.Intensity_Blank;
			int count = mainForm.CurDetectorDataList.Count;
			Click("barButtonItem_PasteForCompare_ItemClick");
			Assert.Equal(count, mainForm.CurDetectorDataList.Count);
		}

		// The saved settings are paired with the devices they belong to: after an unmonitored
		// channel is left out, and when fewer devices are found than the settings list.
		[Fact]
		public void CopyFromAvailableDevices_PairsTheSettingsWithTheirDevices()
		{
			mainForm.curApplication = MainForm.enum_Applications.Intensity_Blank;
			Environment.SetEnvironmentVariable("MP9403_FRAME_1", frame);
			mainForm.availableDevices.LoadAvailableDevices();
			mainForm.availableDevices[0].DataMonmitored = false;
			mainForm.SaveSystemSettings();
			mainForm.CopyFrom_AvailableDevices();
			Assert.Equal(1, mainForm.CurDetectorDataList.Count);
			Assert.Same(mainForm.availableDevices[1].device, mainForm.CurDetectorData.device);

			mainForm.availableDevices[0].DataMonmitored = true;
			mainForm.SaveSystemSettings();
			Environment.SetEnvironmentVariable("MP9403_FRAME_1", null);
			mainForm.availableDevices.LoadAvailableDevices();
			mainForm.CopyFrom_AvailableDevices();
			Assert.Same(mainForm.availableDevices[0].device, mainForm.CurDetectorData.device);
			mainForm.SaveSystemSettings();
			mainForm.CopyFrom_AvailableDevices();
			Assert.Equal(1, mainForm.CurDetectorDataList.Count);
		}

		// A zero in the first slot is an unused slot, not a position.
		[Fact]
		public void BackGroundPositions_AZeroFirst_KeepsTheRealPositions()
		{
			DetectorData detectorData = new DetectorData(mainForm.CurDetectorDataList, Device.enum_Type.MP9403);
			float[] positions = { 0, 300, 900, 0, 0 };
			for (int i = 0; i < 5; i++)
				detectorData.bG_CaliPixelPos_s[i].floatValue = positions[i];
			detectorData.CheckToCorrect_bG_CaliPixelPos_s();
			Assert.Equal(300, detectorData.bG_CaliPixelPos_s[0].floatValue);
			Assert.Equal(900, detectorData.bG_CaliPixelPos_s[1].floatValue);
		}

		// 50 typed into the Noise Amplitude box a key at a time: 5 alone is below the limits, and is
		// not refused; Enter takes the value.
		[Fact]
		public void NoiseAmplitude_TypedKeyByKey_IsTakenOnEnter()
		{
			NoiseLevels_PRCS_UserControl panel = mainForm.noiseLevels_PRCS_UserControl;
			DevExpress.XtraEditors.ComboBoxEdit box = (DevExpress.XtraEditors.ComboBoxEdit)TestHelpers.Field(panel, "comboBoxEdit_NoiseAmplititude");
			MethodInfo onKeyUp = typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic);
			Assert.Equal(0, MessageBoxes(() =>
			{
				box.Text = "5";
				onKeyUp.Invoke(box, new object[] { new KeyEventArgs(Keys.D5) });
				box.Text = "50";
				onKeyUp.Invoke(box, new object[] { new KeyEventArgs(Keys.D0) });
				onKeyUp.Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
			}));
			Assert.Equal(50, panel.pRCS.NoiseAmplititude);
		}
	}
}
