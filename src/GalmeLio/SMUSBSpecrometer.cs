/*
 * Drives a spectrometer through the native SDUSB.dll as a Device. The constructor sets default
 * pixel and wavelength ranges and allocates frame buffers. OpenDevice logs in the meter and then
 * the fixture, reads the wavelength table, replaces the ranges with the size the device reports,
 * and takes a trial scan; it sets hDevice to 1 on success and -1 on any failure. GetSpectrumFrame
 * needs hDevice not to be -1: it triggers scans into the shared pDataArray, averages them with the
 * parent's DetectorData settings, and can apply boxcar smoothing. The thin wrappers pass managed
 * arrays and ref fields to the DllImport entry points, so the public p-fields act as shared output
 * buffers.
 */
#region Using directives

using System;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

#endregion

namespace GalmeLio
{
    public class SMUSBSpecrometer : Device
    {
        /// <summary>
        /// Default pixels per frame, used by the constructor until OpenDevice swaps in the size the
        /// device reports.
        /// </summary>
        static public int SMUSBSpecrometer_PixelForOneFrame = 1501;

        /// <summary>
        /// Return codes of SDUSBTrigger: 0 is success (OpenDevice takes any other value as a
        /// failure); the two warnings still deliver a valid scan.
        /// </summary>
        public enum enum_SMUSBSpecrometer
        {
            answer_Success = 0,
            answer_WarningBufferFull = 1,
            answer_WarningITMinimum = 2
        }

        public SMUSBSpecrometer(Object parent)
            : base(parent)
        {
            type = enum_Type.SMUSBSpecrometer;

            pixelForOneFrame = SMUSBSpecrometer_PixelForOneFrame;

            // Placeholder ranges that hold until OpenDevice reads the real ones from the driver.
            resolution = 1501;
            pixelStart = 100;
            pixelEnd = 990;
            waveLengthStart = 400;
            waveLengthEnd = 1050;

            // With the constant 1501 the first branch runs; empty buffers result only if the
            // static field was made negative before construction.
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

        /// <summary>
        /// Adds nothing of its own to the stream and defers entirely to Device.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
        }

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            return base.DeSerialize(stream, formatter);
        }
        ////////////////////////////////////////////////////////////////////////////////////////////////
        // funtion   : create LIB instance
        // input     : device number
        // output    : [failed : -1] or [successful : 1]
        ////////////////////////////////////////////////////////////////////////////////////////////////
        public int OpenDevice(int deviceNum)
        {
            int result = -1;
            // Only a Login code of 3 stops here; any other nonzero code, including the wrapper's
            // own -1 for a bad argument, falls through to the fixture login.
            result = (Login( meterSN , deviceNum ));
            if (result != 0)
            {
                if (result == 3)
                {
                    hDevice = -1;
                    return -1;
                }
            }

            // Exceptions from the native calls, such as DllNotFoundException when SDUSB.dll cannot
            // be loaded, are caught below and reported as -1.
            try
            {
                result = LoginFixtrue(sphereSN);
                if (result != 0)
                {
                    hDevice = -1;
                    return -1;
                }

                // The return code is ignored; a failed limit does not stop the open.
                SetAutoITLimit(200);

                // Fills pWLs with the wavelength table and returns the point count and the
                // wavelength bounds; this return code is overwritten without a check.
                result = TrsPWDLL(pWLs, ref pRealDataSize, ref pMinWave, ref pMaxWave);

                // Replaces the 1501 default, so a device that reports 1024 points gives
                // pixelForOneFrame 1024, pixelStart 0 and pixelEnd 1024.
                pixelForOneFrame = pRealDataSize;
                resolution = pRealDataSize;
                pixelStart = 0;
                pixelEnd = pRealDataSize;

                // The casts truncate, so 380.7 becomes 380.
                waveLengthStart = (int)pMinWave;
                waveLengthEnd = (int)pMaxWave;

                result = -1;
                // Trial scan at integration time 50; here only answer_Success counts, unlike
                // GetSpectrumFrame, which also accepts the two warnings.
                result = SDUSBTrigger(50, pDataArray, ref pLS, ref pPeak);

                if (result != (int)enum_SMUSBSpecrometer.answer_Success)
                {
                    hDevice = -1;
                    return -1;
                }
            }
            catch
            {
                hDevice = -1;
                return -1;
            }
            // GetSpectrumFrame checks only for -1, so this value is what marks the device usable.
            hDevice = 1;
            return 1;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////
        // funtion   : Get Spectrum data
        // input     : flux
        // output    : [failed : false] or [successful : true] 
        ////////////////////////////////////////////////////////////////////////////////////////////////
        public bool GetSpectrumFrame(float[] spectrumFrame, int integrationTime)
        {
            if (hDevice == -1)
            {
                return false;
            }

            // The averaging count, integration time and boxcar width all come from the parent's
            // DetectorData.
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            AcquisitionParameters acquisitionParameters = detectorData.acquisitionParameters;

            double[] sumSpectrum = null;
            // With scansAveraged of 0 the scan loop is skipped and every pixel becomes 0.0/0,
            // which is NaN.
            int scansAveraged = acquisitionParameters.scansAveraged;
            sumSpectrum = new double[pixelForOneFrame];
            for (int i = 0; i < scansAveraged; i++)
            {
                int iReturn = 0;
                // Passing -1 means use the integration time from acquisitionParameters, truncated
                // to int.
                if (integrationTime != -1)
                {
                    iReturn = SDUSBTrigger(integrationTime, pDataArray, ref pLS, ref pPeak);
                }
                else
                {
                    iReturn = SDUSBTrigger((int)acquisitionParameters.integrationTime, pDataArray, ref pLS, ref pPeak);
                }

                // Both warnings still yield usable data; any other code beeps and sets hDevice to
                // -1, so later calls return false until OpenDevice succeeds again.
                if (iReturn != (int)enum_SMUSBSpecrometer.answer_Success &&
                    iReturn != (int)enum_SMUSBSpecrometer.answer_WarningBufferFull &&
                    iReturn != (int)enum_SMUSBSpecrometer.answer_WarningITMinimum)
                {
                    MainForm.Beep(1000, 100);
                    hDevice = -1;
                    return false;
                }

                // Sums in double so that many scans do not lose precision before the division.
                for (int j = 0; j < pixelForOneFrame; j++)
                {
                    sumSpectrum[j] = sumSpectrum[j] + pDataArray[j];
                }
            }

            // For example, three scans that read 10, 12 and 14 at a pixel store 12.
            for (int k = 0; k < pixelForOneFrame; k++)
            {
                spectrumFrame[k] = (float)(sumSpectrum[k] / (float)scansAveraged);
            }

            // boxcar width
            if (acquisitionParameters.boxcarWidth > 1)
            {
                // The half-width is boxcarWidth/2 in integer division, so the window is half*2+1
                // points: widths 4 and 5 both average 5 points. sumSpectrum is reused as scratch
                // space, so each average reads only unsmoothed values.
                for (int i = acquisitionParameters.boxcarWidth / 2; i < (pixelForOneFrame - acquisitionParameters.boxcarWidth / 2); i++)
                {
                    float sum = 0;
                    for (int j = (i - acquisitionParameters.boxcarWidth / 2); j <= (i + acquisitionParameters.boxcarWidth / 2); j++)
                    {
                        sum += spectrumFrame[j];
                    }
                    sumSpectrum[i] = sum / (acquisitionParameters.boxcarWidth / 2 * 2 + 1);
                }


                // Copying back only after every average is computed keeps the smoothed pixels from
                // feeding into their neighbours' windows.
                for (int i = acquisitionParameters.boxcarWidth / 2; i < (pixelForOneFrame - acquisitionParameters.boxcarWidth / 2); i++)
                {
                    spectrumFrame[i] = (float)sumSpectrum[i];
                }

                // Edge pixels lack a full window and take the nearest smoothed value. With width 5
                // and 1501 pixels, pixels 2 to 1498 are smoothed, pixels 0 and 1 copy pixel 2, and
                // pixels 1499 and 1500 copy pixel 1498.
                for (int i = 0; i < acquisitionParameters.boxcarWidth / 2; i++)
                {
                    spectrumFrame[i] = spectrumFrame[acquisitionParameters.boxcarWidth / 2];
                }
                for (int i = (pixelForOneFrame - acquisitionParameters.boxcarWidth / 2); i < pixelForOneFrame; i++)
                {
                    spectrumFrame[i] = spectrumFrame[pixelForOneFrame - acquisitionParameters.boxcarWidth / 2 - 1];
                }
            }
            return true;
        }

        /// <summary>
        /// Passing the first element by ref hands the native side a pointer to the start of the
        /// array. These externs are private and are reached through the wrappers below.
        /// </summary>
        [DllImport("SDUSB.dll", EntryPoint = "Login")]
        extern static Int32 LoginA(ref UInt16 pSerialNumber, Int32 nDeviceNumber);

        [DllImport("SDUSB.dll", EntryPoint = "LoginFixtrue")]
        extern static int LoginFixtrueA(ref UInt16 pSerialNumber);

        [DllImport("SDUSB.dll", EntryPoint = "SetAutoITWorkSpace")]
        extern static int SetAutoITWorkSpaceA(Int32 nButton, Int32 nTop);

        [DllImport("SDUSB.dll", EntryPoint = "SetAutoITLimit")]
        extern static int SetAutoITLimitA(Int32 nIT);

        [DllImport("SDUSB.dll", EntryPoint = "TrsPWDLL")]
        extern static int TrsPWDLLA(ref double pData, ref int pRealDataSize, ref double pMinWave, ref double pMaxWave);

        [DllImport("SDUSB.dll", EntryPoint = "SDUSBTrigger")]
        extern static int SDUSBTriggerA(Int32 nIT, ref double pData, ref Int32 pLS, ref Int32 pPeak);

        [DllImport("SDUSB.dll", EntryPoint = "CIE1931xy")]
        extern static int CIE1931xyA(ref double px, ref double py);

        [DllImport("SDUSB.dll", EntryPoint = "LpLdLL")]
        extern static int LpLdLLA(ref double pLpV, ref double pLpIR, ref double pLd, ref double pLL);

        [DllImport("SDUSB.dll", EntryPoint = "LC")]
        extern static int LCA(Int32 nMode, ref Double pLC);

        [DllImport("SDUSB.dll", EntryPoint = "Purity")]
        extern static int PurityA(ref double pPurity);

        [DllImport("SDUSB.dll", EntryPoint = "TC")]
        extern static int TCA(ref double pCCT);

        [DllImport("SDUSB.dll", EntryPoint = "CRI")]
        extern static int CRIA(ref double pRn);

        [DllImport("SDUSB.dll", EntryPoint = "Lx")]
        extern static int LxA(ref double pLx);

        [DllImport("SDUSB.dll", EntryPoint = "GetAutoITInformation")]
        extern static int GetAutoITInformationA(ref int pCurrentIT, ref int pCurrentPeak);

        /// <summary>
        /// Encoding.ASCII turns non-ASCII characters into '?'. Each byte is then widened into a
        /// 16-bit unit, so the driver receives one UInt16 per character. A null serial throws at
        /// the Length check.
        /// </summary>
        public int Login(string serialNumber, int nDeviceNumber)
        {
            Encoding ascii = Encoding.ASCII;
            Encoding unicode = Encoding.Unicode;
            // These argument checks return -1 before any native call; OpenDevice does not stop on
            // -1 from Login.
            if (nDeviceNumber < 0)
                return -1;
            if (serialNumber.Length == 0)
                return -1;
            byte[] byteUni = unicode.GetBytes(serialNumber);
            byte[] byteAS = Encoding.Convert(unicode, ascii, byteUni);
            UInt16[] newNum = new UInt16[byteAS.Length];
            for (int i = 0; i < newNum.Length; i++)
            {
                newNum[i] = byteAS[i];
            }
            return LoginA(ref newNum[0], nDeviceNumber);
        }

        /// <summary>
        /// Same conversion as Login, with no device number.
        /// </summary>
        public int LoginFixtrue(string serialNumber)
        {
            Encoding ascii = Encoding.ASCII;
            Encoding unicode = Encoding.Unicode;

            if (serialNumber.Length == 0)
                return -1;
            byte[] byteUni = unicode.GetBytes(serialNumber);
            byte[] byteAS = Encoding.Convert(unicode, ascii, byteUni);
            UInt16[] newNum = new UInt16[byteAS.Length];
            for (int i = 0; i < newNum.Length; i++)
            {
                newNum[i] = byteAS[i];
            }
            return LoginFixtrueA(ref newNum[0]);
        }

        /// <summary>
        /// pWave must have at least one element, or pWave[0] throws, and must be long enough for
        /// the table the driver writes.
        /// </summary>
        public int TrsPWDLL(double[] pWave, ref int pRealDataSize, ref double pMinWave, ref double pMaxWave)
        {
            return TrsPWDLLA(ref pWave[0], ref pRealDataSize, ref pMinWave, ref pMaxWave);
        }
        /// <summary>
        /// Each scan lands in pData and overwrites it. OpenDevice and GetSpectrumFrame pass
        /// pDataArray here.
        /// </summary>
        public int SDUSBTrigger(int nIT, double[] pData, ref int pLS, ref int pPeak)
        {
            return SDUSBTriggerA(nIT, ref pData[0], ref pLS, ref pPeak);
        }

        /// <summary>
        /// The remaining wrappers forward the caller's refs and return the native codes unchanged.
        /// </summary>
        public int xy(ref double px, ref double py)
        {
            return CIE1931xyA(ref px, ref py);
        }

        public int LpLdLL(ref double pLpV, ref double pLpIR, ref double pLd, ref double pLL)
        {
            return LpLdLLA(ref pLpV, ref pLpIR, ref pLd, ref pLL);
        }
        public int Purity(ref double pPurity)
        {
            return PurityA(ref pPurity);
        }
        public int LC(int nMode, ref double pLC)
        {
            return LCA(nMode, ref pLC);
        }
        public int TC(ref double pCCT)
        {
            return TCA(ref pCCT);
        }
        public int CRI(ref double pRn)
        {
            return CRIA(ref pRn);
        }
        public int Lx(ref double pLx)
        {
            return LxA(ref pLx);
        }
        public int AutoIT(ref int pCurrentIT, ref int pCurrentPeak)
        {
            return GetAutoITInformationA(ref pCurrentIT, ref pCurrentPeak);
        }

        public int AIWS(int nButton, int nTop)
        {
            return SetAutoITWorkSpaceA(nButton, nTop);
        }

        public int SetAutoITLimit(int nIT)
        {
            return SetAutoITLimitA(nIT);
        }

        /// <summary>
        /// Reports 1501 until OpenDevice stores the device-reported size.
        /// </summary>
        public int Resolution
        {
            get { return resolution; }
        }

        /// <summary>
        /// OpenDevice uses these serials for its two logins, so they must be set before it is
        /// called.
        /// </summary>
        public string meterSN = "RS-OP000000";
        public string sphereSN = "0000000000";
        /// <summary>
        /// Shared scan buffer that every trigger overwrites.
        /// </summary>
        public double[] pDataArray = new double[2048];
        /// <summary>
        /// Wavelength table that OpenDevice fills through TrsPWDLL.
        /// </summary>
        public double[] pWLs = new double[2048];
        public double pMinWave = 0;
        public double pMaxWave = 0;
        /// <summary>
        /// Set by TrsPWDLL during OpenDevice, then copied into the pixel counts.
        /// </summary>
        public int pRealDataSize = 0;
        public int nNum100 = 0;
        public int nNum1 = 0;
        /// <summary>
        /// Overwritten on every trigger, so they hold only the last scan's values.
        /// </summary>
        public int pPeak = 0;
        public int pLS = 0;
        public double px = 0;
        public double py = 0;
        public double pLpV = 0;
        public double pLpIR = 0;
        public double pLd = 0;
        public double pLL = 0;
        public double pLCV = 0;
        public double pLCP = 0;
        public double pPurity = 0;
        public double pCCT = 0;
        public double[] pRn = new double[14];
        public double pLx = 0;
        public double pTopFactor = 0;
        public double pWaveStart = 380;
        public double pWaveEnd = 780;
        public int pPWI = 0;
    }
}
