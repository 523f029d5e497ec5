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

		public AcquisitionTests(AcquisitionFixture fixture)
		{
			frame = fixture.frame;
			mainForm = fixture.mainForm;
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
	}
}
