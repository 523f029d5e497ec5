/*
 * Drives a spectrometer through the native OTO_Visible_1.dll: it opens and closes a device handle,
 * reads and writes its identity, pixel/wavelength features and calibration tables, and captures
 * averaged spectrum frames. The handle field hDevice holds -1 while no device is open, and every
 * wrapper checks it first. Open, frame capture and close also hold the tobeExclusivelyUsed mutex
 * for up to 3000 ms around the native call. Calibration data moves between the device and the
 * parent DetectorData, found through Get_ParentObject("DetectorData"), whose lists are passed
 * through its CheckToCorrect_* methods after reading.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Text;

using System.Runtime.InteropServices;

namespace GalmeLio
{
	public class OTO_Visible_1 : Device
	{
		/// <summary>
		/// Each native import returns 0 from its Byte-returning calls on success, and the wrappers
		/// below map that to true.
		/// </summary>
		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern byte OTO_Get_NumDevices(ref Int32 numDevice);

		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern byte OTO_Open_Device(Int32 deviceNum, ref Int32 hDevice);

		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern void OTO_Save_DeviceNameAndVersion(Int32 hDevice, String deviceNameAndVersion);

		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern void OTO_Save_DeviceID(Int32 hDevice, String deviceID);

		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern void OTO_Save_DeviceFirmWareVersion(Int32 hDevice, String deviceFirmWareVersion);

        [DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        extern public static void OTO_Read_DeviceInformations(int hDevice, StringBuilder deviceNameAndVersion, StringBuilder deviceID, StringBuilder deviceFirmWareVersion);

        [DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern void OTO_Save_DeviceFeatures(Int32 hDevice, Int32 pixelForOneFrame, Int32 pixelStart, Int32 pixelEnd, Int32 waveLengthStart, Int32 waveLengthEnd);

		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern void OTO_Read_DeviceFeatures(Int32 hDevice, ref Int32 pixelForOneFrame, ref Int32 pixelStart, ref Int32 pixelEnd, ref Int32 waveLengthStart, ref Int32 waveLengthEnd);

		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern void OTO_Save_BackGround_CalibrationPixelPositions_To_Device(Int32 hDevice, float[] data);

		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern void OTO_Read_BackGround_CalibrationPixelPositions_From_Device(Int32 hDevice, [Out] float[] data);

		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern void OTO_Save_WL_CalibrationData_To_Device(Int32 hDevice, Int32 dataPairCount, float[] data);

		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern Int32 OTO_Read_WL_CalibrationDataPairCount_From_Device(Int32 hDevice);

		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern void OTO_Read_WL_CalibrationData_From_Device_DotNet(Int32 hDevice, Int32 dataPairCount_toRead, [Out] float[] data);

        [DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        extern public static byte OTO_GetSpectrumFrame(int hDevice, float integrationTime, bool doInternalBackGroundCorrection, int pixelForOneFrame, [Out] float[] spectrumFrame);

        [DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        extern public static byte OTO_GetSpectrumFrame_Averaged(int hDevice, float integrationTime, bool doInternalBackGroundCorrection, int pixelForOneFrame, [Out] float[] spectrumFrame, byte scansAveraged, byte boxcarWidth);

		[DllImport("OTO_Visible_1.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		unsafe public static extern byte OTO_Close_Device(Int32 hDevice);





		/// <summary>
		/// Public and static, so the constructor and PeakList.Sort_CentralPixels both read this one
		/// frame length as the upper pixel bound for this device type.
		/// </summary>
		public static int  OTO_Visible_1_PixelForOneFrame = 2095;
		public int Resolution
		{
			get
			{
				return resolution;
			}
		}

		/// <summary>
		/// Fills in default features until OTO_Read_DeviceFeatures_ThreadSyn replaces them with
		/// values read from the device.
		/// </summary>
		public OTO_Visible_1(Object parent)
			: base(parent)
		{
			// Properties
			this.type = enum_Type.OTO_Visible_1;

			this.pixelForOneFrame = OTO_Visible_1_PixelForOneFrame;
			this.resolution = 2048;
			this.pixelStart = 200;
			this.pixelEnd = 1600;
			this.waveLengthStart = 360;
			this.waveLengthEnd = 720;

			// With the default 2095 this allocates two 2095-element buffers; a negative frame
			// length gives empty arrays instead of throwing.
			if(this.pixelForOneFrame > -1)
			{
				this.spectrumFrame = new float[this.pixelForOneFrame];
				this.spectrumFrame_Int = new Int32[this.pixelForOneFrame];
			}
			else
			{
				this.spectrumFrame = new float[0];
				this.spectrumFrame_Int = new Int32[0];
			}
		}

		/// <summary>
		/// Adds no fields of its own, so the stream layout is exactly the base Device layout.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
		}
		public override Boolean DeSerialize(Stream stream, IFormatter formatter)
		{
			return base.DeSerialize(stream, formatter);
		}

        /// <summary>
        /// Fails at once if a handle is already held, so a second open does not replace it;
        /// otherwise it opens the device at index pCInterfacePos and writes the new handle straight
        /// into hDevice.
        /// </summary>
        public bool Open_Device_ThreadSyn()
        {
            if (this.hDevice != -1) { return false; }
            // Waits at most 3000 ms for the device mutex; on timeout the method returns false
            // without touching the device.
            if (tobeExclusivelyUsed.WaitOne(3000, true))
            {
                Byte ret = OTO_Open_Device(this.pCInterfacePos, ref this.hDevice);
                // The mutex is released before the result is checked, so a failed open still frees
                // the device for other threads.
                tobeExclusivelyUsed.ReleaseMutex();
                if (ret == 0) { return true; }
                else { return false; }
            }
            return false;
        }

        /// <summary>
        /// Writes the name, ID, firmware version and the five pixel/wavelength features to the open
        /// device, in that order; it always returns true once a handle exists.
        /// </summary>
        public bool OTO_Save_DeviceFeatures_ThreadSyn()
        {
            if (this.hDevice == -1) { return false; }
            OTO_Save_DeviceNameAndVersion(this.hDevice, this.deviceNameAndVersion);
            OTO_Save_DeviceID(this.hDevice, this.deviceID);
            OTO_Save_DeviceFirmWareVersion(this.hDevice, this.deviceFirmWareVersion);
            OTO_Save_DeviceFeatures(this.hDevice, this.pixelForOneFrame, this.pixelStart, this.pixelEnd, this.waveLengthStart, this.waveLengthEnd);

            return true;
        }

        public bool OTO_Save_BackGround_CalibrationPixelPositions_To_Device_ThreadSyn()
        {
            if (this.hDevice == -1) { return false; }
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            // The buffer length follows the parent's bG_CaliPixelPos_s count, so the device
            // receives as many positions as that list holds.
            float[] pixelPositions = new float[detectorData.bG_CaliPixelPos_s.Count];
            for (int i = 0; i < detectorData.bG_CaliPixelPos_s.Count; i++)
            {
                pixelPositions[i] = detectorData.bG_CaliPixelPos_s[i].floatValue;
            }
            OTO_Save_BackGround_CalibrationPixelPositions_To_Device(this.hDevice, pixelPositions);
            return true;
        }

        public bool OTO_Save_WL_CalibrationData_To_Device_ThreadSyn()
        {
            if (this.hDevice == -1) { return false; }
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            // Packs the calibration peaks as interleaved pairs: three peaks give six floats laid
            // out pixel0, wave0, pixel1, wave1, pixel2, wave2, with the pair count passed
            // alongside.
            float[] dataPairs = new float[detectorData.peakList_WLCali.Count * 2];
            for (int i = 0; i < detectorData.peakList_WLCali.Count; i++)
            {
                dataPairs[i * 2] = detectorData.peakList_WLCali[i].centralPixel;
                dataPairs[i * 2 + 1] = detectorData.peakList_WLCali[i].standardWaveLength;
            }
            OTO_Save_WL_CalibrationData_To_Device(this.hDevice, detectorData.peakList_WLCali.Count, dataPairs);
            return true;
        }

        public bool OTO_Read_DeviceInformations_ThreadSyn()
        {
            if (this.hDevice == -1) { return false; }

            // Each buffer is created with capacity 256 for the native call to write into.
            StringBuilder deviceNameAndVersion = new StringBuilder(256);
            StringBuilder deviceID = new StringBuilder(256);
            StringBuilder deviceFirmWareVersion = new StringBuilder(256);
            OTO_Read_DeviceInformations(this.hDevice, deviceNameAndVersion, deviceID, deviceFirmWareVersion);

            // Only the ID is copied back to this object; the name and firmware buffers stay local
            // to this call.
            this.deviceID = deviceID.ToString();

            return true;
        }
        /// <summary>
        /// Reads the device's informations first, so deviceID is refreshed before the features; the
        /// handle check follows that call.
        /// </summary>
        public bool OTO_Read_DeviceFeatures_ThreadSyn()
        {
            OTO_Read_DeviceInformations_ThreadSyn();
            if (this.hDevice == -1) { return false; }

            Int32 tempPixelStart = -1;
            Int32 tempPixelEnd = -1;
            Int32 tempWaveLengthStart = -1;
            Int32 tempWaveLengthEnd = -1;
            // pixelForOneFrame is written straight into the field; the other four values land in
            // locals preset to -1 and are then assigned.
            OTO_Read_DeviceFeatures(this.hDevice, ref this.pixelForOneFrame, ref tempPixelStart, ref tempPixelEnd, ref tempWaveLengthStart, ref tempWaveLengthEnd);
            this.pixelStart = tempPixelStart;
            this.pixelEnd = tempPixelEnd;
            this.waveLengthStart = tempWaveLengthStart;
            this.waveLengthEnd = tempWaveLengthEnd;
            // Runs after all five values are in place so the check sees a complete set.
            this.CheckAndCorrectErrorFeaturesSetting();
            return true;
        }
        /// <summary>
        /// With no device open, the existing list is still passed through
        /// CheckToCorrect_bG_CaliPixelPos_s before returning false.
        /// </summary>
        public bool OTO_Read_BackGround_CalibrationPixelPositions_From_Device_ThreadSyn()
        {
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            if (this.hDevice == -1)
            {
                detectorData.CheckToCorrect_bG_CaliPixelPos_s();
                return false;
            }
            // The device fills a buffer sized by the current list count, and the values are copied
            // back into the existing entries by index.
            float[] pixelPositions = new float[detectorData.bG_CaliPixelPos_s.Count];
            OTO_Read_BackGround_CalibrationPixelPositions_From_Device(this.hDevice, pixelPositions);
            for (int i = 0; i < detectorData.bG_CaliPixelPos_s.Count; i++)
            {
                detectorData.bG_CaliPixelPos_s[i].floatValue = pixelPositions[i];
            }
            detectorData.CheckToCorrect_bG_CaliPixelPos_s();
            return true;
        }

		/// <summary>
		/// The peak list is rebuilt from the device; when closed it is only corrected and false is
		/// returned.
		/// </summary>
		public bool OTO_Read_WL_CalibrationData_From_Device_DotNet_ThreadSyn()
		{
			DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
			if(this.hDevice == -1)
			{
				detectorData.CheckToCorrect_peakList_WLCali();
				return false;
			}
			// The list is emptied before the count is read, so a count outside 5..30 leaves it
			// empty, yet the method still returns true after correction.
			detectorData.peakList_WLCali.Clear();
			Int32 dataPairCount = OTO_Read_WL_CalibrationDataPairCount_From_Device(this.hDevice);
			if(dataPairCount >= 5 && dataPairCount <= 30)
			{
				// For a count of 12 this reads 24 floats; pair i is centralPixel at 2i and
				// standardWaveLength at 2i+1.
				float[] dataPairs = new float[dataPairCount * 2];
				OTO_Read_WL_CalibrationData_From_Device_DotNet(this.hDevice, dataPairCount, dataPairs);
				for(int i = 0; i < dataPairCount; i++)
				{
					// Each new Peak is appended before its fields are set, so index i addresses
					// the peak just added.
					detectorData.peakList_WLCali.Add(new Peak(detectorData.peakList_WLCali));
					detectorData.peakList_WLCali[i].centralPixel = dataPairs[i * 2];
					detectorData.peakList_WLCali[i].standardWaveLength = dataPairs[i * 2 + 1];
				}
			}
			detectorData.CheckToCorrect_peakList_WLCali();
			return true;
		}

        /// <summary>
        /// Captures one frame into spectrumFrame under the device mutex, using the parent's
        /// acquisition parameters.
        /// </summary>
        public bool GetSpectrumFrame_ThreadSyn()
        {

            if (this.hDevice == -1) { return false; }
            if (this.tobeExclusivelyUsed.WaitOne(3000, true))
            {
                DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
                AcquisitionParameters ap = detectorData.acquisitionParameters;
                // Uses the averaged native call; ScansAveraged and BoxcarWidth are narrowed to
                // Byte to fit its signature.
                Byte ret = OTO_GetSpectrumFrame_Averaged(this.hDevice, ap.IntegrationTime, ap.doInternalBackGroundCorrection, this.pixelForOneFrame, this.spectrumFrame, (Byte)ap.ScansAveraged, (Byte)ap.BoxcarWidth);
                this.tobeExclusivelyUsed.ReleaseMutex();
                if (ret == 0) { return true; }
                else { return false; }
            }
            return false;
        }

        /// <summary>
        /// Closes under the mutex; hDevice is reset to -1 even when the native close reports
        /// failure, so later calls treat the device as closed.
        /// </summary>
        public bool Close_Device_ThreadSyn()
        {
            if (this.hDevice == -1) { return false; }
            if (this.tobeExclusivelyUsed.WaitOne(3000, true))
            {
                Byte ret = OTO_Close_Device(this.hDevice);
                this.tobeExclusivelyUsed.ReleaseMutex();
                this.hDevice = -1;
                if (ret == 0) { return true; }
                else { return false; }
            }
            return false;
        }



    }
}
