/*
 * Drives an MP9403 device through native mp9403.dll calls to take spectrum frames and to keep
 * per-device settings in the device EEPROM. Every device method first checks hDevice, where -1
 * means no usable device, and GetSpectrumFrame sets it to -1 itself when an exposure never
 * finishes. Floats go to EEPROM as four bytes of two decimal digits each, written by
 * WriteEEPROM_Float and read back by ReadEEPROM_Float in chunks of up to 64 bytes. Pixel and
 * wavelength limits and calibration peaks are read back only when a flag at a fixed EEPROM address
 * holds the bytes 0 to 9, and acquisition settings come from the parent DetectorData.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace GalmeLio
{
	public class MP9403 : Device
	{

		/// <summary>
		/// Copied into pixelForOneFrame by the constructor, which sizes the frame buffers and each
		/// MP9403_Read.
		/// </summary>
		public static int MP9403_PixelForOneFrame = 1024;

		[DllImport("mp9403.dll",EntryPoint="MP9403_OpenDevice", 
			 CharSet=CharSet.Ansi, ExactSpelling=false,
			 CallingConvention=CallingConvention.StdCall) ]
		public static extern int MP9403_OpenDevice( int deviceNum);
		
		[DllImport("mp9403.dll",EntryPoint="MP9403_CloseDevice", 
			 CharSet=CharSet.Ansi, ExactSpelling=false,
			 CallingConvention=CallingConvention.StdCall) ]
		public static extern int MP9403_CloseDevice(int hDevice);

		[DllImport("mp9403.dll",EntryPoint="MP9403_Power", 
			 CharSet=CharSet.Ansi, ExactSpelling=false,
			 CallingConvention=CallingConvention.StdCall) ]
		public static extern int MP9403_Power(int hDevice, int ccd_gain, int psw);

		[DllImport("mp9403.dll",EntryPoint="MP9403_AD", 
			 CharSet=CharSet.Ansi, ExactSpelling=false,
			 CallingConvention=CallingConvention.StdCall) ]
		public static extern int MP9403_AD(int hDevice, int tdata);

		[DllImport("mp9403.dll",EntryPoint="MP9403_Poll", 
			 CharSet=CharSet.Ansi, ExactSpelling=false,
			 CallingConvention=CallingConvention.StdCall) ]
		public static extern int MP9403_Poll(int hDevice);

		[DllImport("mp9403.dll",EntryPoint="MP9403_Read", 
			 CharSet=CharSet.Ansi, ExactSpelling=false,
			 CallingConvention=CallingConvention.StdCall) ]
		public static extern int MP9403_Read(int hDevice, [Out] int[] addata, int rlen);

		[DllImport("mp9403.dll",EntryPoint="MP9403_DI", 
			 CharSet=CharSet.Ansi, ExactSpelling=false,
			 CallingConvention=CallingConvention.StdCall) ]
		public static extern int MP9403_DI(int hDevice);

		[DllImport("mp9403.dll",EntryPoint="MP9403_DO", 
			 CharSet=CharSet.Ansi, ExactSpelling=false,
			 CallingConvention=CallingConvention.StdCall) ]
		public static extern int MP9403_DO(int hDevice, int dodata);

		[DllImport("mp9403.dll",EntryPoint="MP9403_EEPROM_Write", 
			 CharSet=CharSet.Ansi, ExactSpelling=false,
			 CallingConvention=CallingConvention.StdCall) ]
		public static extern int MP9403_EEPROM_Write(int hDevice, int address, int length, byte[] bytes);

		[DllImport("mp9403.dll",EntryPoint="MP9403_EEPROM_Read", 
			 CharSet=CharSet.Ansi, ExactSpelling=false,
			 CallingConvention=CallingConvention.StdCall) ]
		public static extern int MP9403_EEPROM_Read(int hDevice, int address, int length, [Out] byte[] bytes);

		/// <summary>
		/// Scales each of the first length floats by 10^fractionDigit to an integer, pads its
		/// decimal text to eight digits and stores each digit pair as one byte, writing from
		/// address on in chunks of up to 64 bytes (16 floats). Example with fractionDigit 1: 123.4
		/// becomes 1234, text 00001234, bytes 0, 0, 12, 34.
		/// </summary>
		public void WriteEEPROM_Float(int hDevice, int address, int length, float[] floats, int fractionDigit)
		{
			int arrayLength = 64;
			byte[] _bytes = new byte[arrayLength];
			int _address = address;
			int _byteIndex = -1;
			for (int i = 0; i < length; i++)
			{

				//////
				//赋值
				//////
				int intPart = -1;
				// Convert.ToInt16 rounds to the nearest integer and throws OverflowException
				// outside -32768..32767, so for non-negative input the first byte is always 0.
				intPart = Convert.ToInt16(floats[i]*(float)Math.Pow(10,fractionDigit));
				
				string intPartString = intPart.ToString();
				while (intPartString.Length < 8) intPartString = "0"+intPartString;

				/////////////////////////////////
				
				//Convert intPart to 4 bytes singedValue
				//first byte
				_byteIndex++;
				string twoDigits = intPartString.Substring(0,2);
				_bytes[_byteIndex] = Convert.ToByte(twoDigits);
				///////////////////////////////

				///////////////////////////////
				//second byte
				_byteIndex++;
				twoDigits = intPartString.Substring(2,2);
				_bytes[_byteIndex] = Convert.ToByte(twoDigits);
				///////////////////////////////
				
				///////////////////////////////
				//third byte
				_byteIndex++;
				twoDigits = intPartString.Substring(4,2);
				_bytes[_byteIndex] = Convert.ToByte(twoDigits);
				///////////////////////////////

				///////////////////////////////
				//fourth byte
				_byteIndex++;
				twoDigits = intPartString.Substring(6,2);
				_bytes[_byteIndex] = Convert.ToByte(twoDigits);
				///////////////////////////////


				if (_byteIndex + 4 >= arrayLength || i+1 == length)
				{
					// Reached when 16 floats fill the buffer (_byteIndex 63, and 63 + 4 >= 64) or
					// at the last float; the count written, _byteIndex+1, is always a multiple of
					// 4.
					MP9403_EEPROM_Write( hDevice,  _address,_byteIndex+1,  _bytes);
					
					// The next chunk follows right after the bytes just written, and the reset to
					// -1 refills the buffer from index 0.
					_address = _address + _byteIndex+1;

					_byteIndex = -1;
				}

				
			}
		}

		/// <summary>
		/// Reverses WriteEEPROM_Float: the outer loop only counts four bytes per float until a
		/// chunk is due, then reads it and decodes each group of four bytes. Bytes 0, 0, 12, 34
		/// become 00001234, parsed as 1234 and divided by 10^fractionDigit, which gives 123.4 for
		/// fractionDigit 1. floats must hold at least length items, and fractionDigit must match
		/// the one used on writing.
		/// </summary>
		public void ReadEEPROM_Float(int hDevice, int address, int length, float[] floats, int fractionDigit)
		{
			int arrayLength = 64;
			byte[] _bytes = new byte[arrayLength];
			int _address = address;
			int _byteIndex = -1;
			int floatIndex = 0;
			for (int i=0;i<length;i++)
			{

				//////////////////////////
				//Read Value Process
				//////////////////////////
				_byteIndex ++;
				_byteIndex ++;
				_byteIndex ++;
				_byteIndex ++;


				// Same chunking as on writing, so a value read back comes from the same address it
				// was written to.
				if (_byteIndex + 4 >= arrayLength || i+1 == length)
				{
					MP9403_EEPROM_Read( hDevice,  _address,_byteIndex+1,  _bytes);

					string byteString = "";
					string tempByteString = "";
					int byteIndex1 = 0;
					while (byteIndex1 < _byteIndex+1)
					{

						///////////////////////////
						byteString = _bytes[byteIndex1].ToString();
						// Single-digit bytes get a leading zero so each byte gives exactly two
						// digits; 5 becomes 05.
						if (byteString.Length == 1) 
							byteString = "0"+byteString;
						tempByteString = byteString;
						///////////////////////////


						byteIndex1++;

						byteString = _bytes[byteIndex1].ToString();
						if (byteString.Length == 1) 
							byteString = "0"+byteString;
						tempByteString = tempByteString + byteString;
						
						byteIndex1++;

						byteString = _bytes[byteIndex1].ToString();
						if (byteString.Length == 1) 
							byteString = "0"+byteString;
						tempByteString = tempByteString + byteString;

						byteIndex1++;

						byteString = _bytes[byteIndex1].ToString();
						if (byteString.Length == 1) 
							byteString = "0"+byteString;
						tempByteString = tempByteString + byteString;
						
						byteIndex1++;

						floats[floatIndex] = (float)Convert.ToDouble(tempByteString);
						floats[floatIndex] = floats[floatIndex]/(float)Math.Pow(10,fractionDigit);
						floatIndex++;
					}

					_address = _address + _byteIndex+1;

					_byteIndex = -1;
				}
			}

		}

		public int Resolution
		{
			get {return this.resolution;}
		}

		public int sensitivity = 1;
		public int samplingRate = 1;	// usecond

		public float shutterTime = 50.0f;
		public int countSplitted = 1;

		public int shutterValue = -1;

		/// <summary>
		/// EEPROM layout: flag bytes at 20..29, the four device features as 4-byte values at 32,
		/// 36, 40 and 44, then on the second 64-byte page a count byte at 64 and calibration points
		/// from 65.
		/// </summary>
		public static int address_Page = 64;

		public static int address_IsDeviceID = 0;
		public static int address_IsDeviceCalibrated = address_IsDeviceID + 20;
		public static int address_pixelStart = address_IsDeviceCalibrated +12;
		public static int address_pixelEnd = address_pixelStart + 4;
		public static int address_waveLengthStart = address_pixelEnd + 4;
		public static int address_waveLengthEnd = address_waveLengthStart + 4;

		public static int address_WaveLengthCaliCount = address_Page;
		public static int address_WaveLengthCaliPoints = address_WaveLengthCaliCount + 1;


		/// <summary>
		/// Defaults hold until Read_DeviceFeatures loads limits from a calibrated device. Frame
		/// buffers get pixelForOneFrame items, or none if it is negative.
		/// </summary>
		public MP9403(object parent) : base(parent)
		{
			type = enum_Type.MP9403;
			pixelForOneFrame = MP9403_PixelForOneFrame;
			resolution = 1024;
			pixelStart = 100;
			pixelEnd = 990;

			waveLengthStart = 200;
			waveLengthEnd = 800;

			if (pixelForOneFrame > -1)
			{
				spectrumFrame = new float[pixelForOneFrame];
				spectrumFrame_Int = new int[pixelForOneFrame];
			}
			else
			{
				spectrumFrame = new float[0];
				spectrumFrame_Int = new int[0];
			}
			
		}



		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize (stream, formatter);
		}

		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);
			return true;
		}

		#region User defined functions

		/// <summary>
		/// The device counts as calibrated only if byte i equals i for each i from 0 to 9; the
		/// first mismatch shows a message box and ends the check. Without a device it returns false
		/// with no message.
		/// </summary>
		public bool IsDeviceCalibrated()
		{
			if (hDevice == -1) return false;

			byte[] deviceCalibrateFlagBytes = new byte[10];
			 MP9403_EEPROM_Read( hDevice, address_IsDeviceCalibrated, 10,  deviceCalibrateFlagBytes);
			 bool isDeviceCalibrated = true;
			for (int i=0;i<deviceCalibrateFlagBytes.Length;i++)
			{
				if (deviceCalibrateFlagBytes[i] != i)
				{
					isDeviceCalibrated = false;
					MessageBox.Show("The Device is not calibrated yet, contact provider for calibration");
					break;
				}
			}

			return isDeviceCalibrated;

		}

		/// <summary>
		/// Writes 0..9 when calibrated, else all zeros, which fails the check in IsDeviceCalibrated
		/// from byte 1 on.
		/// </summary>
		public void SetDeviceCalibrated(Boolean calibrated)
		{
			if (hDevice == -1) return ;
			byte[] deviceCalibrateFlagBytes = new byte[10];
			if (calibrated)
			{
				for (int i=0;i<deviceCalibrateFlagBytes.Length;i++)
				{
					deviceCalibrateFlagBytes[i] = (byte)i; 
				}
			}
			else
			{
				for (int i=0;i<deviceCalibrateFlagBytes.Length;i++)
				{
					deviceCalibrateFlagBytes[i] = 0; 
				}
			}
			
			MP9403_EEPROM_Write( hDevice, address_IsDeviceCalibrated, 10,  deviceCalibrateFlagBytes);

		}

		/// <summary>
		/// CheckAndCorrectErrorFeaturesSetting runs on every path, whether the limits came from
		/// EEPROM or kept their previous values; true means they were loaded from the device.
		/// </summary>
		public bool Read_DeviceFeatures()
		{
			if (hDevice == -1)
			{
				CheckAndCorrectErrorFeaturesSetting();
				return false;
			}
			
			if (IsDeviceCalibrated())
			{
				float[] floats = new float[4];
				// One call reads all four features because their addresses are consecutive 4-byte
				// slots; each carries one decimal, which the int cast drops.
				ReadEEPROM_Float(hDevice, address_pixelStart, 4, floats, 1);
				pixelStart = (int)floats[0];
				pixelEnd = (int)floats[1];
				waveLengthStart = (int)floats[2];
				waveLengthEnd = (int)floats[3];

				CheckAndCorrectErrorFeaturesSetting();
				return true;
			}
			
			CheckAndCorrectErrorFeaturesSetting();
			return false;

		}

		/// <summary>
		/// Writes the limits without touching the calibration flag, so Read_DeviceFeatures reads
		/// them back only after SetDeviceCalibrated(true).
		/// </summary>
		public bool Save_DeviceFeatures()
		{
			if (hDevice == -1) return false;

			float[] floats = new float[4];
			floats[0] = pixelStart;
			floats[1] = pixelEnd;
			floats[2] = waveLengthStart;
			floats[3] = waveLengthEnd;

			WriteEEPROM_Float(hDevice, address_pixelStart, 4, floats , 1);

			return true;
		}


		/// <summary>
		/// Replaces peakList_WLCali from EEPROM only on a calibrated device; otherwise the list is
		/// kept and only corrected. The count byte holds the number of floats, stored as central
		/// pixel then wavelength per peak, so a count of 6 gives 3 peaks.
		/// </summary>
		public bool Read_WL_CalibrationData_From_Device()
		{
			DetectorData _detectorData = (DetectorData)this.Get_ParentObject("DetectorData");

			if (hDevice == -1)
			{
				_detectorData.CheckToCorrect_peakList_WLCali();
				return false;
			}
			

			if (IsDeviceCalibrated())
			{
				_detectorData.peakList_WLCali.Clear();
				byte[] xBytes = new byte[1];
				MP9403_EEPROM_Read( hDevice, address_WaveLengthCaliCount, 1,  xBytes);


				float[] floats = new float[xBytes[0]];
				
				ReadEEPROM_Float(hDevice, address_WaveLengthCaliPoints, xBytes[0], floats, 1);
				for (int i=0;i<floats.Length;i=i+2)
				{
					Peak _peak = new Peak(_detectorData.peakList_WLCali);
					_peak.centralPixel = floats[i];
					_peak.standardWaveLength = floats[i+1];
					_detectorData.peakList_WLCali.Add(_peak);
				}


				_detectorData.CheckToCorrect_peakList_WLCali();
				return true;
			}

			_detectorData.CheckToCorrect_peakList_WLCali();
			return false;
			
		}

		public bool Save_WL_CalibrationData_To_Device()
		{
			DetectorData _detectorData = (DetectorData)this.Get_ParentObject("DetectorData");
			if (hDevice == -1) return false;

			byte[] xBytes = new byte[1];
			// The byte holds twice the peak count; in the default unchecked context the cast keeps
			// the low 8 bits, so 128 peaks store 0.
			xBytes[0] = (byte)(_detectorData.peakList_WLCali.Count*2); 
			MP9403_EEPROM_Write( hDevice, address_WaveLengthCaliCount, 1,  xBytes);

			float[] floats = new float[xBytes[0]];
			for (int i=0;i<_detectorData.peakList_WLCali.Count;i++)
			{
				floats[i*2] = _detectorData.peakList_WLCali[i].centralPixel; 
				floats[i*2+1] = _detectorData.peakList_WLCali[i].standardWaveLength; 
			}

			WriteEEPROM_Float(hDevice, address_WaveLengthCaliPoints, xBytes[0], floats , 1);

			return true;
		}

		/// <summary>
		/// Fills the caller's spectrumFrame with the mean of scansAveraged times countSplitted
		/// exposures, then smooths it when boxcarWidth exceeds 1. Raw counts pass through the
		/// spectrumFrame_Int field and sums through a local double array. A shutterValue of -1 asks
		/// for one derived from integrationTime.
		/// </summary>
		public bool GetSpectrumFrame(float[] spectrumFrame, int shutterValue)
		{
			if (hDevice == -1) return false;


			DetectorData _detectorData = (DetectorData)Get_ParentObject("DetectorData");
			AcquisitionParameters _acquisitionParameters = _detectorData.acquisitionParameters;

			double[] tempSpectrumFrame = null;

			int totalsplit = _acquisitionParameters.scansAveraged*this.countSplitted;
			tempSpectrumFrame = new double[pixelForOneFrame];

			for (int j =0;j< totalsplit ;j++)
			{
				
				// Derived on the first exposure and kept for the rest: integrationTime 100 gives
				// 454580 * 0.1 = 45458.
				if (shutterValue == -1)
					shutterValue = (int)(454580f * (_acquisitionParameters.integrationTime/1000f));
				MP9403_AD(hDevice,shutterValue);
				int temp = 1;
				int loopCount = 0;
				while (temp !=0 && loopCount <= 100)
				{
			

					temp = MP9403_Poll(hDevice);
					loopCount++;

					// The wait between polls is about a fifth of the exposure in ms, at least 1:
					// 45458 / 454 / 5 gives 20 ms, so up to 101 polls wait about 2 s.
					int pollTime = (int)(shutterValue/454f/5f);
					if (pollTime<1) pollTime = 1;
					Thread.Sleep(pollTime);
				}

				// A device still busy after more than 100 polls did not finish the exposure in the
				// expected time; the handle is marked invalid so that later calls return false.
				if (temp != 0)
				{
					MainForm.Beep(1000,100);
					hDevice = -1;
					return false;
				}

				MP9403_Read(hDevice, spectrumFrame_Int, pixelForOneFrame);

				for (int i =0;i<pixelForOneFrame;i++)
				{
					// Raw 20000 maps to 0 and 21000 to 1000 * 1.4392129, about 1439.2; sums stay
					// double until divided by totalsplit below.
					tempSpectrumFrame[i] = tempSpectrumFrame[i] + (spectrumFrame_Int[i] -20000f)*1.4392129f; 
				}

			}

			for (int i =0;i<pixelForOneFrame;i++)
			{
				spectrumFrame[i] = (float)(tempSpectrumFrame[i] / (float)totalsplit); 
			}

			if ( _acquisitionParameters.boxcarWidth > 1)
			{
				
				// Each interior pixel becomes the mean of 2*(boxcarWidth/2)+1 pixels, so widths 4
				// and 5 both average 5; results go to tempSpectrumFrame first so every window
				// reads unsmoothed values.
				for (int i = _acquisitionParameters.boxcarWidth/2; i < pixelForOneFrame-_acquisitionParameters.boxcarWidth/2 ; i++)
				{
					float sum = 0;
					for (int j = i-_acquisitionParameters.boxcarWidth/2 ; j <= i+_acquisitionParameters.boxcarWidth/2 ; j++)
					{
						sum = sum + spectrumFrame[j];
					}
					tempSpectrumFrame[i] = sum/((_acquisitionParameters.boxcarWidth/2)*2+1);
				}

				
				for (int i = _acquisitionParameters.boxcarWidth/2; i < pixelForOneFrame-_acquisitionParameters.boxcarWidth/2 ; i++)
				{
					spectrumFrame[i] = (float)tempSpectrumFrame[i];
				}

				
				// Edge pixels without a full window copy the nearest smoothed value: with width 5,
				// pixels 0 and 1 take pixel 2.
				for (int i = 0; i < _acquisitionParameters.boxcarWidth/2; i++)
					spectrumFrame[i] = spectrumFrame[_acquisitionParameters.boxcarWidth/2];

				// With width 5 and 1024 pixels, pixels 1022 and 1023 take pixel 1021.
				for (int i = pixelForOneFrame-_acquisitionParameters.boxcarWidth/2; i < pixelForOneFrame; i++)
					spectrumFrame[i] = spectrumFrame[pixelForOneFrame-_acquisitionParameters.boxcarWidth/2 - 1];

			}

			return true;

		}


		#endregion
	}
}
