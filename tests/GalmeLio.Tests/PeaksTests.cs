using System;
using System.IO;
using Xunit;

namespace GalmeLio.Tests
{
	public class PeaksTests
	{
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
				double big = 20000 * Math.Exp(-Math.Pow((i - 300) / 5.0, 2) / 2);
				double small = 3000 * Math.Exp(-Math.Pow((i - 700) / 5.0, 2) / 2);
				detectorData.detectorPointList[i].response = (float)(1000 + big + small);
			}
			return detectorData;
		}

		static void RecognizePeaks(DetectorData detectorData)
		{
			detectorData.Initial_DO_PeakIdentification();
			detectorData.DO_PeakIdentification();
			detectorData.Finallize_DO_PeakIdentification();
		}

		static void AddStandard(PeakList peakList, float centralPixel, float standardWaveLength)
		{
			Peak peak = new Peak(peakList);
			peak.centralPixel = centralPixel;
			peak.standardWaveLength = standardWaveLength;
			peakList.Add(peak);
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
			Assert.Equal(270 / 60.0, pRCS.BeginSlope, 4);
			Assert.Equal(-210 / 60.0, pRCS.EndSlope, 4);
		}

		[Fact]
		public void AddNewCaliStds_CopiesTheSelectedPeaksThatDoNotOverlap_SortedByPixel()
		{
			DetectorData detectorData = SpectrumWithTwoPeaks();
			RecognizePeaks(detectorData);
			PeakList peakList_WLCali = new PeakList(detectorData, PeakList.enum_Usage.WLCali);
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
			Assert.Equal(150f, detectorData.GetWaveLengthFromPixel(150));	// no calibration yet
			detectorData.peakList_WLCali.Clear();
			AddStandard(detectorData.peakList_WLCali, 100, 400);
			AddStandard(detectorData.peakList_WLCali, 200, 450);
			AddStandard(detectorData.peakList_WLCali, 300, 500);
			AddStandard(detectorData.peakList_WLCali, 400, 600);
			AddStandard(detectorData.peakList_WLCali, 500, 700);
			detectorData.ClearAll_WaveLengthAndFactor_Factor_IntensityCalibration();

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
			peakList.Sort_CentralPixels();

			Assert.Equal(new float[] { 100, 200, 300, 400, 500 },
				new float[] { peakList[0].centralPixel, peakList[1].centralPixel, peakList[2].centralPixel, peakList[3].centralPixel, peakList[4].centralPixel });
			Assert.Equal(5, peakList.Count);
			Assert.Equal(400f, peakList[0].standardWaveLength);
			// Rising wavelengths; the first point is the basic point and may be 0.
			peakList[0].standardWaveLength = 0;
			Assert.True(peakList.IsStandardWaveLengthsReasonableForCalibration());
		}

		// Stored into Device(s) while a scan runs keeps the standards typed in, and gives them to the
		// running list's entry.
		[Fact]
		public void StoredIntoDevices_DuringARun_KeepsTheTypedStandards()
		{
			File.Delete("availableDevices.bin");
			System.Windows.Forms.Timer closer = TestHelpers.CloseModalForms(50);
			MainForm mainForm = new MainForm(new string[0]);
			DeviceFeaturesAndSettings_Form form = new DeviceFeaturesAndSettings_Form();
			try
			{
				mainForm.Show();
				mainForm.CurDetectorDataList.startToRun = new System.Threading.Thread(delegate () { });
				form.detectorDataList = mainForm.availableDevices;
				form.mainForm = mainForm;
				form.Show();
				form.wLCali_UserControl.peakList_WLCali.Clear();
				for (int i = 1; i <= 5; i++)
					AddStandard(form.wLCali_UserControl.peakList_WLCali, 100 * i, 300 + 100 * i);
				form.CheckToStoreParameters("barButtonItem_ConfirmChange");
				Assert.Equal(500f, mainForm.availableDevices[0].peakList_WLCali[1].standardWaveLength);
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
			Environment.SetEnvironmentVariable("MP9403_FRAME_7", frame);
			try
			{
				DetectorData stored = NewDetectorData();
				MP9403 device = (MP9403)stored.device;
				device.pCInterfacePos = 7;
				device.pixelStart = 120;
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
	}
}
