/*
 * Holds colour-science data and conversions for the application. At construction it creates two
 * DetectorDataLists for file-saved data, then reads the observer tables (X2, Y2, Z2) and the
 * colour-temperature standard curves from the CIE folder under the system directory. From these it
 * builds 1931 and 1976 outline curves. Calculate_CIE1931Properties fills a DetectorData's
 * chromaticity values and CCT, either by weighting its response with the observer tables or by
 * reading them from an SMUSBSpecrometer device. It then sets power and lumen fields from MainForm
 * calibration constants. mainForm must resolve through the parent chain before ImportObserverData
 * runs, since every file path starts from its systemDirectory.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace GalmeLio
{
    public class CIE : MBRObj
    {
        public MainForm mainForm = null;
        public PairedFloatValueList cIE1931Observer_X2 = null;
        public PairedFloatValueList cIE1931Observer_Y2 = null;
        public PairedFloatValueList cIE1931Observer_Z2 = null;
        public PairedFloatValueList cIE1931_GAMUT = null;
        public PairedFloatValueList cIE1976_GAMUT = null;

        public PairedFloatValueList cIE1931_CT_Std_CIEx = null;
        public PairedFloatValueList cIE1931_CT_Std_CIEy = null;
        public PairedFloatValueList cIE1976_CT_Std_CIEuv = null;
        public DetectorDataList cIE_CIEXYZ_DetectorDataList = null;
        public DetectorDataList cIE_CIELUV_DetectorDataList = null;
        public CIE(object parent) : base(parent)
        {
            // Has to come first: ImportObserverData builds all its file paths from
            // mainForm.systemDirectory.
            mainForm = (MainForm)this.Get_ParentObject("MainForm");
            // Each list is filled with the available devices and then has its detector point list
            // cleared, so it starts with devices but no measured points; the name set afterwards
            // tells the two lists apart.
            cIE_CIEXYZ_DetectorDataList = new DetectorDataList(this, DetectorDataList.enum_Usage.DataSavedInFile);
            cIE_CIEXYZ_DetectorDataList.CopyFrom_AvailableDevices();
            cIE_CIEXYZ_DetectorDataList.ClearDetectorPointList();
            cIE_CIEXYZ_DetectorDataList.name = "cIE_CIEXYZ_DetectorDataList";
            cIE_CIEXYZ_DetectorDataList.Update_displayedCurveList();
            cIE_CIELUV_DetectorDataList = new DetectorDataList(this, DetectorDataList.enum_Usage.DataSavedInFile);
            cIE_CIELUV_DetectorDataList.CopyFrom_AvailableDevices();
            cIE_CIELUV_DetectorDataList.ClearDetectorPointList();
            cIE_CIELUV_DetectorDataList.name = "cIE_CIELUV_DetectorDataList";
            cIE_CIELUV_DetectorDataList.Update_displayedCurveList();
            ImportObserverData();
        } //public CIE(object parent)
        public void ImportObserverData()
        {
            // Only X2 is tested; the check relies on all five lists having been created together
            // by an earlier call of this method. The old lists are emptied and then replaced by
            // new objects.
            if (cIE1931Observer_X2 != null)
            {
                cIE1931Observer_X2.Clear();
                cIE1931Observer_Y2.Clear();
                cIE1931Observer_Z2.Clear();
                cIE1931_GAMUT.Clear();
                cIE1976_GAMUT.Clear();
            }
            cIE1931Observer_X2 = new PairedFloatValueList(this);
            cIE1931Observer_Y2 = new PairedFloatValueList(this);
            cIE1931Observer_Z2 = new PairedFloatValueList(this);
            // Every imported table is read through its second float, floatValue_2, in the loops
            // below.
            cIE1931Observer_X2.ImportRawData(mainForm.systemDirectory + "\\CIE\\CIE1931Observer_X2.txt");
            cIE1931Observer_Y2.ImportRawData(mainForm.systemDirectory + "\\CIE\\CIE1931Observer_Y2.txt");
            cIE1931Observer_Z2.ImportRawData(mainForm.systemDirectory + "\\CIE\\CIE1931Observer_Z2.txt");
            cIE1931_CT_Std_CIEx = new PairedFloatValueList(this);
            cIE1931_CT_Std_CIEy = new PairedFloatValueList(this);
            cIE1931_CT_Std_CIEx.ImportRawData(mainForm.systemDirectory + "\\CIE\\CT_Std_CIEx.txt");
            cIE1931_CT_Std_CIEy.ImportRawData(mainForm.systemDirectory + "\\CIE\\CT_Std_CIEy.txt");
            cIE1976_CT_Std_CIEuv = new PairedFloatValueList(this);
            // The x and y standard curves are paired by index, so CT_Std_CIEy needs at least as
            // many entries as CT_Std_CIEx; each pair becomes one u, v point.
            for (int i = 0; i < cIE1931_CT_Std_CIEx.Count; i++)
            {
                cIE1976_CT_Std_CIEuv.Add(new PairedFloatValue(this.cIE1976_CT_Std_CIEuv, Calculate_cIEu_1976(cIE1931_CT_Std_CIEx[i].floatValue_2, cIE1931_CT_Std_CIEy[i].floatValue_2), Calculate_cIEv_1976(cIE1931_CT_Std_CIEx[i].floatValue_2, cIE1931_CT_Std_CIEy[i].floatValue_2)));
            }
            cIE1931_GAMUT = new PairedFloatValueList(this);
            cIE1976_GAMUT = new PairedFloatValueList(this);
            float Xg = 0;
            float Yg = 0;
            float Zg = 0;
            float cIEX = 0;
            float cIEY = 0;
            float cIEU = 0;
            float cIEV = 0;
            // For each wavelength step, each tristimulus value is the table entry plus 0.2 times
            // each neighbour; the first and last steps have only one neighbour. Example: X2 values
            // 1, 2, 3 give Xg of 1.4 (1+0.4), 2.8 (2+0.2+0.6) and 3.4 (3+0.4).
            for (int iLambda = 0; iLambda < cIE1931Observer_X2.Count; iLambda++)
            {
                Xg = cIE1931Observer_X2[iLambda].floatValue_2 * 1 ;
                if ((iLambda - 1) >= 0)
                {
                    Xg += cIE1931Observer_X2[iLambda - 1].floatValue_2 * 0.2f;
                }
                if ((iLambda + 1) < cIE1931Observer_X2.Count)
                {
                    Xg += cIE1931Observer_X2[iLambda + 1].floatValue_2 * 0.2f;
                }
                Yg = cIE1931Observer_Y2[iLambda].floatValue_2 * 1;
                if ((iLambda - 1) >= 0)
                {
                    Yg += cIE1931Observer_Y2[iLambda - 1].floatValue_2 * 0.2f;
                }
                if ((iLambda + 1) < cIE1931Observer_Y2.Count)
                {
                    Yg += cIE1931Observer_Y2[iLambda + 1].floatValue_2 * 0.2f;
                }
                Zg = cIE1931Observer_Z2[iLambda].floatValue_2 * 1;
                if ((iLambda - 1) >= 0)
                {
                    Zg += cIE1931Observer_Z2[iLambda - 1].floatValue_2 * 0.2f;
                }
                if ((iLambda + 1) < cIE1931Observer_Z2.Count)
                {
                    Zg += cIE1931Observer_Z2[iLambda + 1].floatValue_2 * 0.2f;
                }
                // Dividing by the sum gives chromaticity, e.g. Xg 1, Yg 1, Zg 2 give x 0.25 and y
                // 0.25; a step where all three sums are zero yields NaN in float arithmetic.
                cIEX = Xg / (Xg + Yg + Zg);
                cIEY = Yg / (Xg + Yg + Zg);
                cIE1931_GAMUT.Add(new PairedFloatValue(cIE1931_GAMUT, cIEX, cIEY));
                cIEU = Calculate_cIEu_1976 (cIEX, cIEY);
                cIEV = Calculate_cIEv_1976 (cIEX, cIEY);
                // The same x, y pair is converted to 1976 u, v for the second outline.
                cIE1976_GAMUT.Add(new PairedFloatValue(cIE1931_GAMUT, cIEU, cIEV));
            }
        } //public void ImportObserverData()
        /// <summary>
        /// Writes x, y, z, u, v and CCT into detectorData for the three supported device types,
        /// then power_Vis and lm; any other device type only gets the power and lumen step.
        /// </summary>
        public void Calculate_CIE1931Properties (DetectorData detectorData)
        {
            // MP9403 and OTO_Visible_1 data is integrated here from the response curve.
            // SMUSBSpecrometer values are read from the device instead.
            if (detectorData.device.type == Device.enum_Type.MP9403 || detectorData.device.type == Device.enum_Type.OTO_Visible_1)
            {
                float X = 0f;
                float Y = 0f;
                float Z = 0f; 
                float cIEx = 0f;
                float cIEy = 0f;
                float cIEz = 0f;
                float cIEu = 0f;
                float cIEv = 0f;
                int iLambda;
                // Observer step iLambda is read at 380 + 5·iLambda nm, e.g. step 10 is 430 nm;
                // GetPixelFromWaveLength maps that to a detector point, and its response weights
                // all three tables.
                for (iLambda = 0; iLambda < cIE1931Observer_X2.Count; iLambda++)
                {
                    int i_detectorPointList = detectorData.GetPixelFromWaveLength(380 + iLambda * 5);
                    float tempResponse = detectorData.detectorPointList[i_detectorPointList].response;

                    X += cIE1931Observer_X2[iLambda].floatValue_2 * tempResponse;
                    Y += cIE1931Observer_Y2[iLambda].floatValue_2 * tempResponse;
                    Z += cIE1931Observer_Z2[iLambda].floatValue_2 * tempResponse;
                }
                    // Normalised as in the outline above; z is the remainder 1 - x - y.
                    cIEx = X / (X + Y + Z);
                    cIEy = Y / (X + Y + Z);
                    cIEz = (1 - cIEx - cIEy);
                    cIEu = Calculate_cIEu_1976(cIEx, cIEy);
                    cIEv = Calculate_cIEv_1976(cIEx, cIEy);
                    float CCT = Calculate_CCT(cIEx, cIEy);
                   
                    detectorData.CIEx = cIEx;
                    detectorData.CIEy = cIEy;
                    detectorData.CIEz = cIEz;
                    detectorData.CIEu = cIEu;
                    detectorData.CIEv = cIEv;
                    detectorData.CCT = CCT;
            }
            else if (detectorData.device.type == Device.enum_Type.SMUSBSpecrometer)
            {
                SMUSBSpecrometer smUSBSpecrometer = (SMUSBSpecrometer)detectorData.device;
                double cIEx = 0.0;
                double cIEy = 0.0;
                // The device returns its results through ref parameters; u and v are still
                // computed here, from the values already cast to float.
                smUSBSpecrometer.xy(ref cIEx, ref cIEy);
                detectorData.CIEx = (float)cIEx;
                detectorData.CIEy = (float)cIEy;
                detectorData.CIEz = (float)(1.0 - cIEx - cIEy);
                detectorData.CIEu = Calculate_cIEu_1976(detectorData.CIEx, detectorData.CIEy);
                detectorData.CIEv = Calculate_cIEv_1976(detectorData.CIEx, detectorData.CIEy);
                double cct = 0.0;
                smUSBSpecrometer.TC(ref cct);
                detectorData.CCT = (float)cct;
                double purity = 0.0;
                smUSBSpecrometer.Purity(ref purity);
                detectorData.purity = (float)purity;
                double visiblePeak = 0.0;
                double IRPeak = 0.0;
                double mainWaveLengthValue = 0.0;
                double halfPeakHieghtWidth = 0.0;
                smUSBSpecrometer.LpLdLL(ref visiblePeak, ref IRPeak, ref mainWaveLengthValue, ref halfPeakHieghtWidth);
                detectorData.visiblePeak = (float)visiblePeak;
                detectorData.iRPeak = (float)IRPeak;
                detectorData.mainWaveLengthValue = (float)mainWaveLengthValue;
                detectorData.halfPeakHieghtWidth = (float)halfPeakHieghtWidth;
                double cRI = 0.0;
                smUSBSpecrometer.CRI(ref cRI);
                detectorData.cRI = (float)cRI;
                double lC_VF = 0.0;
                smUSBSpecrometer.CRI(ref lC_VF);
                // LC channel 1 goes to lC_VF and channel 2 to lC_E, using one variable that each
                // call overwrites before its value is cast.
                smUSBSpecrometer.LC(1, ref lC_VF);
                detectorData.lC_VF = (float)lC_VF;
                smUSBSpecrometer.LC(2, ref lC_VF);
                detectorData.lC_E = (float)lC_VF;
                double lx = 0.0;
                smUSBSpecrometer.Lx(ref lx);
                detectorData.lx = (float)lx;
            }  
            // Power and lumens are derived only when all five MainForm values are non-zero;
            // otherwise both are set to 0, so no value from an earlier call is left behind.
            if ((mainForm.power_Standard != 0) && (mainForm.current_Standard != 0) && (mainForm.voltage_Standard != 0) && (mainForm.lm_Standard != 0) && (mainForm.constant_power_Calibraion_Lm != 0))
            {
                // Integrates the detector voltage over 380 to 780 nm; lm scales detectorData.lx,
                // which only the device branch above refreshes, so the other branch uses whatever
                // lx already holds.
                double integratedVoltage = detectorData.IntegrateVoltage(380, 780);
                    detectorData.power_Vis = (float)(integratedVoltage * mainForm.constant_power_Calibraion_Vis);
                    detectorData.lm = (float)(detectorData.lx * mainForm.constant_power_Calibraion_Lm);
            }
            else
            {
                        detectorData.power_Vis = 0;
                        detectorData.lm = 0;
            }
        } //public void Calculate_CIE1931Properties (DetectorData detectorData)
        /// <summary>
        /// Fits CCT as a constant plus exponentials of n, the ratio of the x and y offsets from a
        /// fixed point (xe, ye). When x equals xe, n is 0 and each exponential is 1, giving
        /// A0+A1+A2+A3. A result above 50000 is recomputed with a second point and constant set
        /// that has only two exponential terms.
        /// </summary>
        public static float Calculate_CCT(float x, float y)
        {
            double xe = 0.3366;
            double ye = 0.1735;
            double A0 = -949.86315;
            double A1 = 6253.80338;
            double t1 = 0.92159;
            double A2 = 28.70599; double t2 = 0.20039;
            double A3 = 0.00004; double t3 = 0.07125;
            double n = (x - xe) / (y - ye);
            double CCT = A0 + A1 * Math.Exp(-n / t1) + A2 * Math.Exp(-n / t2) + A3 * Math.Exp(-n / t3);
            if (CCT > 50000)
            {
                xe = 0.3356;
                ye = 0.1691;
                A0 = 36284.48953;
                A1 = 0.00228; t1 = 0.07861;
                A2 = 5.4535 * Math.Pow(10, -36); t2 = 0.01543;
                n = (x - xe) / (y - ye);
                CCT = A0 + A1 * Math.Exp(-n / t1) + A2 * Math.Exp(-n / t2);
            }
            return (float)(CCT);
        }
        /// <summary>
        /// u = 4x / (-2x + 12y + 3); for x 0.3127 and y 0.3290 the denominator is 6.3226 and u is
        /// about 0.1978.
        /// </summary>
        public static float Calculate_cIEu_1976(float cIEx, float cIEy)
        {
            return ((4 * cIEx) / (-2 * cIEx + 12 * cIEy + 3));
        }
        public static float Calculate_cIEv_1976(float cIEx, float cIEy)
        {
            // Evaluated left to right, 6y/d/2*3 equals 9y/d; the same example gives v of about
            // 0.4683.
            return (6 * cIEy / (-2 * cIEx + 12 * cIEy + 3) / 2 * 3);
        }
        /// <summary>
        /// Inverse of the u, v conversion, with a shared denominator 6u - 16v + 12: u 0.1978 and v
        /// 0.4683 give 5.694 and x of about 0.3126.
        /// </summary>
        public static float Calculate_cIEx_1931(float cIEu, float cIEv)
        {
            return (9 * cIEu / (6 * cIEu - 16 * cIEv + 12));
        }
        public static float Calculate_cIEy_1931(float cIEu, float cIEv)
        {
            // With the same denominator, 4·0.4683/5.694 gives y of about 0.329, recovering the
            // example's input.
            return (4 * cIEv / (6 * cIEu - 16 * cIEv + 12));
        }
    }
}
