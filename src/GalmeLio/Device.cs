/*
 * Describes one spectrometer: identity strings, curve colour, interface position, model type, the
 * pixel count of a frame, a frame buffer, the pixel and wavelength window, and sixteen digital
 * output states. Serialize and DeSerialize keep one fixed stream order, and the model type comes
 * early so that the reader knows whether a per-pixel wavelength table follows.
 * CheckAndCorrectErrorFeaturesSetting clamps the window in place, while isCorrectFeaturesSetting
 * only tests a proposed pixel window. Small static and instance helpers decode digital input bits
 * and pack output states into a port value, and peak search is handed to the parent DetectorData.
 */
using System;
using System.Threading;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace GalmeLio
{
    public class Device : MBRObj
    {
        /// <summary>
        /// pixelForOneFrame stays -1 until DeSerialize reads the real count; every pixel range
        /// check below uses it as the upper bound.
        /// </summary>
        static public int pixelForOneFrame_Default = 1024;
        public int pixelForOneFrame = -1;
        public int resolution = -1;

        public int waveLengthStart_Limit = 200;
        public int waveLengthEnd_Limit = 2100;

        public string deviceNameAndVersion = "GalmeLio ver 1.0";
        public string deviceID = "";
        public string deviceFirmWareVersion = "GalmeLio ver 1.0";
        public Color curveColor = Color.Blue;
        public int pCInterfacePos = 0;

        public int hDevice = -1;
        [DllImport("cubicspline.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void set_cubic_spline([In] float[,] spectrumFrame, ref int floatPairsSize, float leftEndSlope, float rightEndSlope);

        [DllImport("cubicspline.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern float getY(float xValue);

        [DllImport("PeakFunction.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int Peak_SearchAndFitting_UseBuffers(int countData, [In]  float[] rawPoint_xData, [In] float[] rawPointResponses, float baseLineLevel, bool smoothEnable, int smoothPoints, float noiseAmplititude, int searchPeakNumber, int fitPeakFunction, [Out] float[] peakStartPositions, [Out] float[] peakCentralPositions, [Out] float[] peakEndPositions, [Out] float[] peakFWHMs);
        /// <summary>
        /// Passes peak identification to the DetectorData found through Get_ParentObject and always
        /// returns true.
        /// </summary>
        public bool Do_Peak_SearchAndFitting()
        {
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            detectorData.UpdatePeakIdentification();
            return true;
        }
        public enum enum_Type
        {
            DeSerialize_Phase,

            OTO_Visible_1,
            MP9403,
            SMUSBSpecrometer,
        };

		/// <summary>
		/// Only SMUSBSpecrometer changes the stream layout in Serialize and DeSerialize; the other
		/// values affect just the Type text.
		/// </summary>
		public Device.enum_Type type = enum_Type.MP9403;

        /// <summary>
        /// Default window, replaced by DeSerialize and bounded by
        /// CheckAndCorrectErrorFeaturesSetting.
        /// </summary>
        public int pixelStart = 215;
        public int pixelEnd = 1025;
        public int waveLengthStart = 360;
        public int waveLengthEnd = 720;

        public Mutex tobeExclusivelyUsed = new Mutex();
        public float[] spectrumFrame = null;
        public int[] spectrumFrame_Int = null;

        public ArrayList dOutStates;
        /// <summary>
        /// Starts with sixteen output states, all 0, which GetDoutState_Port packs to 0.
        /// </summary>
        public Device(object parent) : base(parent)
        {
            name = "OBVENOR Spectrometer";
            dOutStates = new ArrayList();
            for (int i = 0; i < 16; i++)
            {
                dOutStates.Add(0);
            }
        }

		/// <summary>
		/// The write order here is the layout DeSerialize expects, so both methods must change
		/// together. type goes before the pixel data because the reader needs it to decide whether
		/// pixelForOneFrame wavelength values follow.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter  formatter) 
		{
            formatter.Serialize(stream, deviceNameAndVersion);
            formatter.Serialize(stream, deviceID);
            formatter.Serialize(stream, deviceFirmWareVersion);
            formatter.Serialize(stream, curveColor);
            formatter.Serialize(stream, pCInterfacePos);
            formatter.Serialize(stream, type);

            formatter.Serialize(stream, pixelForOneFrame);
            if (type == enum_Type.SMUSBSpecrometer)
            {
                // The cast only succeeds when this instance really is an SMUSBSpecrometer; a
                // plain Device whose type is set to SMUSBSpecrometer throws here.
                SMUSBSpecrometer smUSBSpecrometer = (SMUSBSpecrometer)this;
                for (int i = 0; i < pixelForOneFrame; i++)
                    formatter.Serialize(stream, smUSBSpecrometer.pWLs[i]);
                // For the SMUSB model, the live window fields are reset to the whole frame and to
                // the device's own wavelength span, and only then written. For example, with 2048
                // pixels and pMinWave 339.7 the saved values start 1, 2048, 339.
                pixelStart = 1;
                pixelEnd = pixelForOneFrame;
                waveLengthStart = (int)smUSBSpecrometer.pMinWave;
                waveLengthEnd = (int)smUSBSpecrometer.pMaxWave;
            }
            formatter.Serialize(stream, pixelStart);
            formatter.Serialize(stream, pixelEnd);
            formatter.Serialize(stream, waveLengthStart);
            formatter.Serialize(stream, waveLengthEnd);
		}

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            deviceNameAndVersion = (string)formatter.Deserialize(stream);
            deviceID = (string)formatter.Deserialize(stream);
            deviceFirmWareVersion = (string)formatter.Deserialize(stream);
            curveColor = (Color)formatter.Deserialize(stream);
            pCInterfacePos = (int)formatter.Deserialize(stream);
            type = (enum_Type)formatter.Deserialize(stream);

            pixelForOneFrame = (int)formatter.Deserialize(stream);
            
            // The frame buffer is reallocated to the loaded pixel count; spectrumFrame_Int is left
            // as it was.
            spectrumFrame = new float[pixelForOneFrame];
            if (type == enum_Type.SMUSBSpecrometer)
            {
                SMUSBSpecrometer smUSBSpecrometer = (SMUSBSpecrometer)this;
                // pWLs is written by index, so it must already hold at least pixelForOneFrame
                // entries.
                for (int i = 0; i < pixelForOneFrame; i++)
                    smUSBSpecrometer.pWLs[i] = (double)formatter.Deserialize(stream);
            }
            pixelStart = (int)formatter.Deserialize(stream);
            pixelEnd = (int)formatter.Deserialize(stream);
            waveLengthStart = (int)formatter.Deserialize(stream);
            waveLengthEnd = (int)formatter.Deserialize(stream);
            // The SMUSB wavelength span is taken back from the whole-number window, so a device
            // that reported 339.7 before saving comes back with 339.0.
            if (type == enum_Type.SMUSBSpecrometer)
            {
                SMUSBSpecrometer smUSBSpecrometer = (SMUSBSpecrometer)this;
                smUSBSpecrometer.pMinWave = waveLengthStart;
                smUSBSpecrometer.pMaxWave = waveLengthEnd;
            }
            
            return true;
        }

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (Name == value)
					return;

				name = value;
			}
		}

		public int PixelForOneFrame
		{
			get
			{
				return pixelForOneFrame;
			}
		}

        /// <summary>
        /// Maps the model to display text; any value not listed, including DeSerialize_Phase, gives
        /// the generic name.
        /// </summary>
        public string Type
        {
            get
            {
                if (type == enum_Type.OTO_Visible_1)
                    return "OtO Spectrometer for Visible range";

				if (type == enum_Type.MP9403)
					return "OtO Spectrometer for UV and Visible range";

                if (type == enum_Type.SMUSBSpecrometer)
                    return "SMUSB Specrometer";

				return "OBVENOR Spectrometer";
			}
        }
		public int PixelStart
		{
			get
			{
				return pixelStart;
			}
			set
			{
				if (PixelStart == value)
					return;

				pixelStart = value;
			}
		}
		public int PixelEnd
		{
			get
			{
				return pixelEnd;
			}
			set
			{
				if (PixelEnd == value)
					return;

				pixelEnd = value;
			}
		}
		public int WaveLengthStart
		{
			get
			{
				return waveLengthStart;
			}
			set
			{
				if (WaveLengthStart == value)
					return;

				waveLengthStart = value;
			}
		}
		public int WaveLengthEnd
		{
			get
			{
				return waveLengthEnd;
			}
			set
			{
				if (WaveLengthEnd == value)
					return;

				waveLengthEnd = value;
			}
		}
        /// <summary>
        /// Tests a pixel window without changing the device, because the parameters are value
        /// copies and the swaps and clamps only decide the result. Returns true when no correction
        /// would be needed. Example with 1024 pixels: 900 and 100 would be swapped, so the result
        /// is false, while 1 and 1024 pass and give true.
        /// </summary>
        public static bool isCorrectFeaturesSetting(Device device, int pixelStart, int pixelEnd, int waveLengthStart, int waveLengthEnd)
        {
            bool hasModified = false;
            // Equal bounds also count as a change, so a one-pixel window such as 5..5 is reported
            // as needing correction.
            if (pixelStart >= pixelEnd)
            {
                int temp = pixelStart;
                pixelStart = pixelEnd;
                pixelEnd = temp;
                hasModified = true;
            }
            if (pixelStart < 1)
            {
                pixelStart = 1;
                hasModified = true;
            }
            if (pixelEnd <= 1)
            {
                pixelEnd = device.pixelForOneFrame;
                hasModified = true;
            }
            if (pixelStart > device.pixelForOneFrame)
            {
                pixelStart = 1;
                hasModified = true;
            }
            if (pixelEnd > device.pixelForOneFrame)
            {
                pixelEnd = device.pixelForOneFrame;
                hasModified = true;
            }
            return !hasModified;
        }


        /// <summary>
        /// Corrects this instance's window in place, pixels first and wavelengths second, and
        /// returns true when anything changed, which is the reverse sense of
        /// isCorrectFeaturesSetting. Swapping runs before clamping so that a reversed window is put
        /// in order before its ends are tested.
        /// </summary>
        public bool CheckAndCorrectErrorFeaturesSetting()
        {
            bool hasModified = false;
            if (pixelStart >= pixelEnd)
            {
                int temp = pixelStart;
                pixelStart = pixelEnd;
                pixelEnd = temp;
                hasModified = true;
            }
            if (pixelStart < 1)
            {
                pixelStart = 1;
                hasModified = true;
            }
            if (pixelEnd <= 1)
            {
                pixelEnd = pixelForOneFrame;
                hasModified = true;
            }
            if (pixelStart > pixelForOneFrame)
            {
                pixelStart = 1;
                hasModified = true;
            }
            if (pixelEnd > pixelForOneFrame)
            {
                pixelEnd = pixelForOneFrame;
                hasModified = true;
            }
            // Example with the default limits: wavelengths 100 and 50 swap to 50 and 100. Then 50
            // rises to 200, and 100, being at most 200, is replaced by 2100, giving 200..2100.
            if (waveLengthStart >= waveLengthEnd)
            {
                int temp = waveLengthStart;
                waveLengthStart = waveLengthEnd;
                waveLengthEnd = temp;
                hasModified = true;
            }
            if (waveLengthStart < waveLengthStart_Limit)
            {
                waveLengthStart = waveLengthStart_Limit;
                hasModified = true;
            }
            if (waveLengthEnd <= waveLengthStart_Limit)
            {
                waveLengthEnd = waveLengthEnd_Limit;
                hasModified = true;
            }
            if (waveLengthStart > waveLengthEnd_Limit)
            {
                waveLengthStart = waveLengthStart_Limit;
                hasModified = true;
            }
            if (waveLengthEnd > waveLengthEnd_Limit)
            {
                waveLengthEnd = waveLengthEnd_Limit;
                hasModified = true;
            }
            // Any correction is reported in a modal message box, so the call blocks until the user
            // closes it.
            if (hasModified)
            {
                MessageBox.Show("DeviceFeatures modified, input correct correct and save to Device");
            }

            return hasModified;
        }

        /// <summary>
        /// Input bits start at bit 4 of dinStates, and the result is inverted: a set bit gives 0
        /// and a clear bit gives 1. Example: dinPosition 0 tests mask 16, so dinStates 0x10 returns
        /// 0 and 0x00 returns 1.
        /// </summary>
        static public int GetDinState(int dinStates, int dinPosition)
        {
            dinPosition = dinPosition + 4;
            int wantCareDin = 1;
            wantCareDin = wantCareDin << dinPosition;

            if ((dinStates & wantCareDin) == wantCareDin)
                return 0;
            else
                return 1;
        }

        /// <summary>
        /// Packs the given list into an integer with bit i set where entry i equals 1; any other
        /// value leaves the bit clear. Example: entries 1, 0, 1 give 1 + 4 = 5, and sixteen entries
        /// of 1 give 65535. Each entry must be a boxed int or the cast throws.
        /// </summary>
        public int GetDoutState_Port(ArrayList dOutStates)
        {
            int doutStates_Port = 0;

            for (int i = 0; i < dOutStates.Count; i++)
            {
                if ((int)dOutStates[i] == 1)
                    doutStates_Port += (int)Math.Pow(2, i);
            }
            return doutStates_Port;
        }

        /// <summary>
        /// Sets every entry of the given list to 1, so GetDoutState_Port on sixteen cleared entries
        /// returns 65535.
        /// </summary>
        public void ClearDOutStates(ArrayList dOutStates)
        {
            for (int i = 0; i < dOutStates.Count; i++)
                dOutStates[i] = 1;
        }
    }
}
