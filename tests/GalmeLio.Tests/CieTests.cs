using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GalmeLio.Tests
{
	public class CieTests
	{
		// A spectrum as a scan hands it to CIE: an MP9403 detector without a wavelength
		// calibration, whose pixel i lies at i nm.
		static DetectorData Spectrum(Func<double, double> response)
		{
			DetectorDataList detectorDataList = new DetectorDataList(null, DetectorDataList.enum_Usage.AvailableDevices);
			DetectorData detectorData = new DetectorData(detectorDataList, Device.enum_Type.MP9403);
			detectorDataList.Add(detectorData);
			for (int i = 0; i < detectorData.detectorPointList.Count; i++)
				detectorData.detectorPointList[i].response = (float)response(i);
			return detectorData;
		}

		static double Planck(double nm, double kelvin)
		{
			double m = nm * 1e-9;
			return 1e-12 / (Math.Pow(m, 5) * (Math.Exp(0.014388 / (m * kelvin)) - 1));
		}

		[Fact]
		public void Chromaticity_OfEqualEnergyAndOfA4000KBlackBody()
		{
			MainForm mainForm = new MainForm(new string[0]);
			try
			{
				DetectorData equalEnergy = Spectrum(nm => 1000);
				mainForm.cIE.Calculate_CIE1931Properties(equalEnergy);
				Assert.Equal(1 / 3.0, equalEnergy.CIEx, 3);
				Assert.Equal(1 / 3.0, equalEnergy.CIEy, 3);
				Assert.Equal(1 / 3.0, equalEnergy.CIEz, 3);
				Assert.Equal(4 / 19.0, equalEnergy.CIEu, 3);
				Assert.Equal(9 / 19.0, equalEnergy.CIEv, 3);
				Assert.InRange(equalEnergy.CCT, 5400f, 5550f);

				// The shipped Planckian table puts 4000 K at (0.38044, 0.37675).
				DetectorData blackBody = Spectrum(nm => Planck(nm, 4000));
				mainForm.cIE.Calculate_CIE1931Properties(blackBody);
				Assert.Equal(0.3804, blackBody.CIEx, 3);
				Assert.Equal(0.3768, blackBody.CIEy, 3);
				Assert.InRange(blackBody.CCT, 3960f, 4040f);
			}
			finally
			{
				mainForm.Dispose();
			}
		}

		[Fact]
		public void Uv1976_FromXy_AndThePlanckianLocusInUv()
		{
			// D65: x 0.3127, y 0.3290 gives u' 0.1978, v' 0.4683; the inverse gives x, y back.
			float u = CIE.Calculate_cIEu_1976(0.3127f, 0.3290f);
			float v = CIE.Calculate_cIEv_1976(0.3127f, 0.3290f);
			Assert.Equal(0.1978, u, 4);
			Assert.Equal(0.4683, v, 4);
			Assert.Equal(0.3127, CIE.Calculate_cIEx_1931(u, v), 4);
			Assert.Equal(0.3290, CIE.Calculate_cIEy_1931(u, v), 4);

			// The u'v' diagram draws the locus from cIE1976_CT_Std_CIEuv: one u', v' pair for each
			// CCT row; 1000 K lies at u' 0.448, v' 0.532.
			MainForm mainForm = new MainForm(new string[0]);
			try
			{
				CIE cIE = mainForm.cIE;
				Assert.Equal(1000f, cIE.cIE1931_CT_Std_CIEx[0].floatValue_1);
				Assert.Equal(0.448, cIE.cIE1976_CT_Std_CIEuv[0].floatValue_1, 3);
				Assert.Equal(0.532, cIE.cIE1976_CT_Std_CIEuv[0].floatValue_2, 3);
			}
			finally
			{
				mainForm.Dispose();
			}
		}

		// An OTO device whose memory holds the calibration wavelength = 200 + pixel / 2, scanned from the
		// program's start: each point lies at the fit's wavelength, and the colour is integrated from
		// the 4000 K black body that the frame holds at those wavelengths.
		[Fact]
		public void OtoScan_FollowsTheStoredCalibration_AndGivesItsColour()
		{
			string folder = Path.Combine(Path.GetTempPath(), "CieTests_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string frame = Path.Combine(folder, "frame.txt");
			using (StreamWriter writer = new StreamWriter(frame))
			{
				for (int i = 0; i < OTO_Visible_1.OTO_Visible_1_PixelForOneFrame; i++)
					writer.WriteLine((Planck(200 + (i + 1) / 2.0, 4000) * 1e-12).ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			File.WriteAllText(Path.Combine(folder, "oto_visible_1_0.mem"), "features 2095 200 1600 380 780\nbackground 10 20 30 40 50\n"
				+ "calibration 5 200 300 400 400 600 500 800 600 1000 700\n");
			File.Delete("availableDevices.bin");
			Environment.SetEnvironmentVariable("OTO_FRAME_0", frame);
			Timer closer = TestHelpers.CloseModalForms(50);
			MainForm mainForm = new MainForm(new string[0]);
			try
			{
				mainForm.Show();
				mainForm.barButtonItem_SingleScan_ItemClick(null, null);
				DateTime end = DateTime.Now.AddSeconds(20);
				while (mainForm.CurDetectorDataList.startToRun != null && DateTime.Now < end)
					System.Windows.Forms.Application.DoEvents();
				DetectorData detectorData = mainForm.CurDetectorData;
				Assert.Equal(Device.enum_Type.OTO_Visible_1, detectorData.device.type);
				Assert.Equal(450f, detectorData.detectorPointList[499].WaveLength, 3);	// pixel 500
				Assert.Equal(560, detectorData.GetPixelFromWaveLength(480));
				Assert.Equal(0.3804, detectorData.CIEx, 2);
				Assert.Equal(0.3768, detectorData.CIEy, 2);
			}
			finally
			{
				Environment.SetEnvironmentVariable("OTO_FRAME_0", null);
				mainForm.Close();
				mainForm.Dispose();
				closer.Dispose();
				Directory.Delete(folder, true);
				File.Delete("availableDevices.bin");
			}
		}

		// Measure standard as the CIE panel's button runs it, on the SDUSB stand-in: a scan, the power
		// and lumen constants from the standard's editors, powerStandardData.bin, and the values read
		// back as at the next start. The message boxes ("OK") are closed as they come.
		[Fact]
		public void MeasureStandard_ComputesAndSavesTheConstants()
		{
			string frame = Path.GetTempFileName();
			using (StreamWriter writer = new StreamWriter(frame))
			{
				for (int i = 0; i <= 1000; i++)
				{
					double nm = 300 + i * 0.6;
					writer.WriteLine(nm.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " " + (100 + 3000 * Math.Exp(-Math.Pow((nm - 560) / 50, 2))).ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			byte[] savedStandard = File.Exists("powerStandardData.bin") ? File.ReadAllBytes("powerStandardData.bin") : null;
			File.Delete("availableDevices.bin");
			File.Delete("powerStandardData.bin");
			Environment.SetEnvironmentVariable("SDUSB_FRAME_0", frame);
			Timer closer = TestHelpers.CloseModalForms(200);
			MainForm mainForm = new MainForm(new string[0]);
			try
			{
				mainForm.Show();
				System.Windows.Forms.Application.DoEvents();
				CIE_UserControl panel = mainForm.cIE_UserControl;
				((DevExpress.XtraBars.BarEditItem)TestHelpers.Field(panel, "barEditItem_Power_Standard_Value")).EditValue = "2";
				((DevExpress.XtraBars.BarEditItem)TestHelpers.Field(panel, "barEditItem_Current_Standard_Value")).EditValue = "0.5";
				((DevExpress.XtraBars.BarEditItem)TestHelpers.Field(panel, "barEditItem_Voltage_Standard_Value")).EditValue = "12";
				((DevExpress.XtraBars.BarEditItem)TestHelpers.Field(panel, "barEditItem_Lm_Standard_Value")).EditValue = "500";
				Assert.Equal(2.0, mainForm.power_Standard);
				Assert.Equal(500.0, mainForm.lm_Standard);

				TestHelpers.Invoke(panel, "barButtonItem_MeasurePowerStandard_ItemClick");

				DetectorData detectorData = panel.detectorData;
				Assert.Equal(Device.enum_Type.SMUSBSpecrometer, detectorData.device.type);
				Assert.True(detectorData.lx > 0);
				Assert.Equal(2 / detectorData.IntegrateVoltage(380, 780), mainForm.constant_power_Calibraion_Vis, 9);
				Assert.Equal(500 / detectorData.lx, mainForm.constant_power_Calibraion_Lm, 6);
				Assert.True(File.Exists("powerStandardData.bin"));

				// The same light measured again gives the standard's power and flux.
				mainForm.cIE.Calculate_CIE1931Properties(detectorData);
				Assert.Equal(2, detectorData.power_Vis, 3);
				Assert.Equal(500, detectorData.lm, 2);

				double vis = mainForm.constant_power_Calibraion_Vis;
				double lm = mainForm.constant_power_Calibraion_Lm;
				mainForm.power_Standard = mainForm.current_Standard = mainForm.voltage_Standard = mainForm.lm_Standard = 0;
				mainForm.constant_power_Calibraion_Vis = mainForm.constant_power_Calibraion_Lm = 1;
				mainForm.LoadPowerStandardData();
				Assert.Equal(2.0, mainForm.power_Standard);
				Assert.Equal(0.5, mainForm.current_Standard);
				Assert.Equal(12.0, mainForm.voltage_Standard);
				Assert.Equal(500.0, mainForm.lm_Standard);
				Assert.Equal(vis, mainForm.constant_power_Calibraion_Vis);
				Assert.Equal(lm, mainForm.constant_power_Calibraion_Lm);

				// A standard whose flux is left at 0, or a dark measurement, keeps the constants.
				((DevExpress.XtraBars.BarEditItem)TestHelpers.Field(panel, "barEditItem_Lm_Standard_Value")).EditValue = "0";
				TestHelpers.Invoke(panel, "barButtonItem_MeasurePowerStandard_ItemClick");
				Assert.Equal(lm, mainForm.constant_power_Calibraion_Lm);
				((DevExpress.XtraBars.BarEditItem)TestHelpers.Field(panel, "barEditItem_Lm_Standard_Value")).EditValue = "500";
				using (StreamWriter writer = new StreamWriter(frame))
					for (int i = 0; i <= 1000; i++)
						writer.WriteLine((300 + i * 0.6).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " 0");
				TestHelpers.Invoke(panel, "barButtonItem_MeasurePowerStandard_ItemClick");
				Assert.Equal(0f, panel.detectorData.lx);
				Assert.Equal(vis, mainForm.constant_power_Calibraion_Vis);
				Assert.Equal(lm, mainForm.constant_power_Calibraion_Lm);
			}
			finally
			{
				Environment.SetEnvironmentVariable("SDUSB_FRAME_0", null);
				mainForm.Close();
				mainForm.Dispose();
				closer.Dispose();
				File.Delete(frame);
				File.Delete("availableDevices.bin");
				File.Delete("powerStandardData.bin");
				if (savedStandard != null)
					File.WriteAllBytes("powerStandardData.bin", savedStandard);
			}
		}
	}
}
