/*
 * Toolbar and menu handlers of the main form that start and stop spectrometer acquisition, edit
 * acquisition and QC settings, and copy curves for comparison. A scan runs on a worker thread
 * stored in CurDetectorDataList.startToRun: a non-null field means a run exists, and IsAlive means
 * it is still collecting. Settings live in availableDevices, are copied into CurDetectorDataList
 * by CopyFrom_AvailableDevices before a run starts, and are written out by SaveSystemSettings
 * after each edit. The flag isParametersChanged_CopyedTo_CurDetectorDataList records whether the
 * two lists agree. Background capture holds the tobeExclusivelyUsed mutexes of both lists, and
 * copy and paste for compare pass a curve through a binary file in systemDirectory.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Data.OleDb;
using System.Threading;
using Microsoft.DirectX.AudioVideoPlayback;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime;
using System.Diagnostics;


using DevExpress.XtraBars;


namespace GalmeLio
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The only use in this file is the test of curApplication against Intensity_Blank, which
        /// decides whether the CIE panel is shown when a scan starts.
        /// </summary>
        public enum enum_Applications
        {
            Intensity_Blank,
            Intensity_Sample,
            Transmittion,
            Absorption
        };        


		/// <summary>
		/// A new modal dialog is created on each click and kept in deviceFeaturesAndSettings_Form.
		/// It is given the available device list and this form before ShowDialog, so it has both
		/// while it is open.
		/// </summary>
		private void barButtonItem_DeviceFeaturesAndSettings_System_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            deviceFeaturesAndSettings_Form = new DeviceFeaturesAndSettings_Form();
            deviceFeaturesAndSettings_Form.detectorDataList = availableDevices;
            deviceFeaturesAndSettings_Form.mainForm = this;

            deviceFeaturesAndSettings_Form.ShowDialog(this);
        }

        /// <summary>
        /// Returns false only when an auto-export mode is on, application.Name is not an existing
        /// folder, and the user cancels the folder dialog. It returns true when neither auto-export
        /// mode is on or the folder already exists. A folder the user picks replaces
        /// application.Name, which holds a directory path here.
        /// </summary>
        public bool CheckIfValid_auto_Export_Folder()
        {
            if (application.auto_Export_ByScanIntervals || application.auto_Export_ByTimeIntervals)
            {
                if (!Directory.Exists(application.Name))
                {
                    // The dialog is disposed on both the cancel path and the accept path.
                    FolderBrowserDialog fBD = new FolderBrowserDialog();
                    fBD.Description = "Please create a new folder and select it to save all files for Continuous Scan";
                    fBD.ShowNewFolderButton = true;
                    if (fBD.ShowDialog() == DialogResult.OK)
                    {
                        application.Name = fBD.SelectedPath;
                    }
                    else
                    {
                        fBD.Dispose();
                        return false;
                    }
                    fBD.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Works as a start/stop toggle. After the guards, a run thread together with the exact
        /// caption "Stop Continuous Scan" selects the stop path, and anything else starts a run.
        /// The caption strings set here and in ContinuousScan must stay identical, or the toggle
        /// will never reach the stop path.
        /// </summary>
        public void barButtonItem_ContinuousScan_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (CurDetectorDataList.IsAllDeviceOpened() == false)
            {
                MessageBox.Show("One or more Spectrometer can not be opened");
                return;
            }
            // sampleRunForm is assigned by the time-scan button and is not cleared anywhere in
            // this file.
            if (sampleRunForm != null) /// TimeScan is running, startToRun should use by TimeScan run
            {
                MessageBox.Show("Running TimeScan");
                return;
            }
            // The stop path undoes what ContinuousScan changed: the caption, the Stop glyph and
            // the disabled application selector.
            if (CurDetectorDataList.startToRun != null && barButtonItem_ContinuousScan.Caption == "Stop Continuous Scan")
            {
                CurDetectorDataList.StopToRun();   
                barButtonItem_ContinuousScan.Caption = "Continuous Scan";
                barButtonItem_Acquisition_ContinuousScanButton.Glyph = Image_FromFile(systemDirectory + @"\Images\Start.jpg");
                barEditItem_Application.Enabled = true;
                return;
            }

            // The export folder is checked only when starting. Cancelling the folder dialog leaves
            // everything unchanged and starts no run.
            if (CheckIfValid_auto_Export_Folder() == false) return;

            ContinuousScan();
            
        }
        /// <summary>
        /// Opens the time-scan form without blocking and keeps it in sampleRunForm. While that
        /// field is non-null, both the continuous and single scan handlers refuse to start.
        /// </summary>
        private void barButtonItem_TimScan_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            sampleRunForm = new Practice.SampleRunForm(this,0);
            sampleRunForm.Show();
        }
        public delegate void ContinuousScan_Delegate();
        /// <summary>
        /// The preparation runs in this order: hide the other panels, copy device settings, select
        /// channel 1, refresh the panels, mark the settings as copied, then start the worker. After
        /// that the toolbar switches to its stop state. ContinuousScan_Delegate has the matching
        /// signature.
        /// </summary>
        public void ContinuousScan()
        {
            rawData_UserControl.Visible = false;
            pRCS_UserControl.Visible = false;
            noiseLevels_PRCS_UserControl.Visible = false;
            detectorPeak_UserControl.Visible = false;
            // The CIE panel is shown only for the blank-intensity application and hidden for every
            // other one.
            if (curApplication == enum_Applications.Intensity_Blank)
            {
                cIE_UserControl.Visible = true;
            }
            else
            {
                cIE_UserControl.Visible = false;
            }

            // This runs before the panels are refreshed and before the worker starts. Both then
            // work on a list that holds the current device settings.
            CopyFrom_AvailableDevices();

            // set to the first Channel of available devices
            curChannel = 1; // channel start with index1 instead of index0
            // The flag is lowered only around the programmatic EditValue assignment and raised
            // again right after. The change caused by this assignment is therefore flagged as one
            // not to be processed by the channel editor's handler.
            process_barEditItem_Channel_EditValueChanged = false;
            barEditItem_Channel.EditValue = curChannel;
            process_barEditItem_Channel_EditValueChanged = true;
            // This event is set again whenever collection begins.
            // barButtonItem_InitialDisplayedRanges_ItemClick resets it when the user asks for the
            // initial ranges.
            CurDetectorDataList.useDynamicRangesWhenCollectingData.Set();

            UpdateAllPanelsForNew_CurDetectorData();
            // True here means availableDevices and CurDetectorDataList agree. The parameter edit
            // handlers set it back to false.
            availableDevices.isParametersChanged_CopyedTo_CurDetectorDataList = true;
            // The worker runs CurDetectorDataList.StartToRun. The thread object stays in
            // startToRun, which the other handlers test to detect a run.
            CurDetectorDataList.startToRun = new Thread(new ThreadStart(CurDetectorDataList.StartToRun));
            CurDetectorDataList.startToRun.Start();
            barButtonItem_ContinuousScan.Caption = "Stop Continuous Scan";
            barButtonItem_Acquisition_ContinuousScanButton.Glyph = Image_FromFile(systemDirectory + @"\Images\Stop.jpg");
            barEditItem_Application.Enabled = false;
            
        }
        /// <summary>
        /// Single scan does the same preparation as ContinuousScan, then blocks the UI thread until
        /// one scan arrives or the timeout passes. After that it stops the worker and restores the
        /// toolbar.
        /// </summary>
        public void barButtonItem_SingleScan_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (CurDetectorDataList.IsAllDeviceOpened() == false)
            {
                MessageBox.Show("One or more Spectrometer can not be opened");
                return;
            }
            if (sampleRunForm != null) /// TimeScan is running, startToRun should use by TimeScan run
            {
                MessageBox.Show("Running TimeScan");
                return;
            }

            // Unlike the continuous handler, this guard also checks IsAlive. A thread that has
            // already finished but is still held in startToRun does not block a single scan.
            if ((CurDetectorDataList.startToRun != null) && CurDetectorDataList.startToRun.IsAlive)
            {
                MessageBox.Show("Running Data Collection");
                return;
            }

            barButtonItem_SingleScan.Caption = "Stop Single Scan";
            rawData_UserControl.Visible = false;
            pRCS_UserControl.Visible = false;
            noiseLevels_PRCS_UserControl.Visible = false;
            detectorPeak_UserControl.Visible = false;

            if (curApplication == enum_Applications.Intensity_Blank)
            {
                cIE_UserControl.Visible = true;
            }
            else
            {
                cIE_UserControl.Visible = false;
            }

            // Same setup steps as ContinuousScan, so both modes start from identical list and
            // panel state.
            CopyFrom_AvailableDevices();
            // set to the first Channel of available devices
            curChannel = 1; // channel start with index1 instead of index0
            process_barEditItem_Channel_EditValueChanged = false;
            barEditItem_Channel.EditValue = curChannel;
            process_barEditItem_Channel_EditValueChanged = true;
            CurDetectorDataList.useDynamicRangesWhenCollectingData.Set();
            UpdateAllPanelsForNew_CurDetectorData();
            availableDevices.isParametersChanged_CopyedTo_CurDetectorDataList = true;
            // The event is reset before the thread starts. Resetting it afterwards could erase a
            // signal the worker had already raised, which would make the wait below run into its
            // timeout.
            CurDetectorDataList.atleastOneScanAcquired.Reset();
            CurDetectorDataList.startToRun = new Thread(new ThreadStart(CurDetectorDataList.StartToRun));
            CurDetectorDataList.startToRun.Start();
            barEditItem_Application.Enabled = false;
            // Blocks the UI thread for up to 30000 ms until the worker signals that at least one
            // scan was acquired, then stops the run. If the wait times out and startToRun is still
            // set, the run is asked to stop as well and the failure is shown.
            if (CurDetectorDataList.atleastOneScanAcquired.WaitOne(30000, true))
            {
                CurDetectorDataList.StopToRun();   
            }
            else
            {
                if (CurDetectorDataList.startToRun != null)
                {
                    CurDetectorDataList.StopToRun();
                    MessageBox.Show("StopToRun failed");
                }
            }
            // The caption and the application selector are restored on both the success and the
            // timeout paths.
            barButtonItem_SingleScan.Caption = "Single Scan";
            barEditItem_Application.Enabled = true;
        }
        /// <summary>
        /// Runs while the form is closing. It first drops any keep-awake request, then cancels the
        /// close if a run is still alive, after asking that run to stop.
        /// </summary>
        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // In the Win32 SetThreadExecutionState call, passing ES_CONTINUOUS with no other bits
            // clears system or display requirements set earlier through that API.
            const UInt32 ES_CONTINUOUS = 0x80000000;
            UInt32 esFlags = 0;
            esFlags |= ES_CONTINUOUS;
            SetThreadExecutionState(esFlags);

            if ((CurDetectorDataList.startToRun != null) && CurDetectorDataList.startToRun.IsAlive)
            {
                // isNotAskedToBeClosed is reset before StopToRun is called, so the event is
                // already lowered when the run begins to stop.
                isNotAskedToBeClosed.Reset();
                CurDetectorDataList.StopToRun();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Changes the x axis to wavelength. InitialDisplayedRanges recomputes the ranges for the
        /// new unit before the redraw, and the two check items are kept mutually exclusive by hand.
        /// </summary>
        private void barCheckItem_WavelengthAsXAxisUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CurDetectorDataList.axisUnit = DetectorDataList.enum_AxisUnit.WavelengthAsXAxisUnit;            
            CurDetectorDataList.InitialDisplayedRanges();
            barCheckItem_WavelengthAsXAxisUnit.Checked = true;
            barCheckItem_SensorPixelAsXAxisUnit.Checked = false;
            UpdateDetectorCurve_UserControl();
        }

        /// <summary>
        /// The sensor-pixel counterpart of the wavelength handler. It has the same order of steps
        /// with the check states swapped.
        /// </summary>
        public void barCheckItem_SensorPixelAsXAxisUnit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CurDetectorDataList.axisUnit = DetectorDataList.enum_AxisUnit.SensorPixelAsXAxisUnit;
            CurDetectorDataList.InitialDisplayedRanges();
            barCheckItem_WavelengthAsXAxisUnit.Checked = false;
            barCheckItem_SensorPixelAsXAxisUnit.Checked = true;
            UpdateDetectorCurve_UserControl();
        }

        /// <summary>
        /// Copies the responses of the displayed spectrum into each device's background point list
        /// and saves the settings. It refuses while a run thread is alive.
        /// </summary>
        private void barButtonItem_SetAsBackGroundSpectrum_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if ((CurDetectorDataList.startToRun != null) && CurDetectorDataList.startToRun.IsAlive)
            {
                MessageBox.Show("Running Data Collection");
                return;
            }
            // The mutexes are taken with availableDevices first and released in the reverse order
            // in finally. Any other code that holds both should use the same order, or two threads
            // could each wait for the mutex the other holds.
            availableDevices.tobeExclusivelyUsed.WaitOne();
            CurDetectorDataList.tobeExclusivelyUsed.WaitOne();
            try
            {
                // Only channels and points present in both lists are copied, so a size mismatch
                // copies the shorter range rather than throwing.
                for (int ch = 0; (ch < CurDetectorDataList.Count && ch < availableDevices.Count); ch++)
                {
                    // Points are copied by index, so point i of the background list takes the
                    // response of point i in the current curve of the same channel.
                    for (int i = 0; (i < availableDevices[ch].detectorPointList_BackGround.Count && i < CurDetectorDataList[ch].detectorPointList.Count); i++)
                    {
                        availableDevices[ch].detectorPointList_BackGround[i].response = CurDetectorDataList[ch].detectorPointList[i].response;
                    }
                }
                // Saving happens while both mutexes are still held, so the background lists cannot
                // change between the copy and the save.
                SaveSystemSettings();
            }
            finally
            {
                CurDetectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                availableDevices.tobeExclusivelyUsed.ReleaseMutex();
            }
            MessageBox.Show("This spectrum have been saved for Electronic Dark Current Siganl background subtraction, use Acquisition with  Back Ground Spectrum Subtraction menu selecion for Back Ground Spectrum Subtraction purpose");
        }

        /// <summary>
        /// Flips the subtraction setting. The caption update is queued with BeginInvoke through
        /// updateControlCaption_Delegate, passing the control name and the text "true" or "false",
        /// so it runs on the UI thread after this handler returns.
        /// </summary>
        private void barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            availableDevices.acquisitionWithBackGroundSpectrumSubtraction = !availableDevices.acquisitionWithBackGroundSpectrumSubtraction;
            if (availableDevices.acquisitionWithBackGroundSpectrumSubtraction)
            {
                BeginInvoke(updateControlCaption_Delegate, new object[] { "barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction", "true" });
            }
            else
            {
                BeginInvoke(updateControlCaption_Delegate, new object[] { "barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction", "false" });
            }
            // The save here is done while holding the availableDevices mutex, as in the
            // background-capture handler.
            availableDevices.tobeExclusivelyUsed.WaitOne();
            SaveSystemSettings();
            availableDevices.tobeExclusivelyUsed.ReleaseMutex();
        }

        /// <summary>
        /// Integration time accepts any value from 1 to 1000, and above 1000 only the whole
        /// thousands from 2000 to 24000. For example, 500 and 3000 are accepted, while 1500 and
        /// 25000 are rejected. -1 marks a rejected or unparsable value, and in that case the editor
        /// is reset to the stored setting.
        /// </summary>
        private void barEditItem_IntegrationTime_EditValueChanged(object sender, EventArgs e)
        {
            // updating_acquisitionParameters_ToolBar being set means the toolbar is being filled
            // from code. Those changes are not validated or saved.
            if (updating_acquisitionParameters_ToolBar)
                return;
            float integrationTime = -1;
            try
            {
                integrationTime = (float)Convert.ToDouble(barEditItem_IntegrationTime.EditValue);
                // Setting -1 here also keeps the value out of the thousands test below, so an
                // out-of-range entry such as 25000 shows only one message.
                if (integrationTime < 1 || integrationTime > 24000)
                {
                    MessageBox.Show("The Integration Time is not supported(<1 or > 24000 are not valid)");
                    integrationTime = -1;
                }
                if (integrationTime > 1000)
                {
                    bool supported = false;
                    // The loop compares against the 23 values 2000, 3000, and so on up to 24000.
                    // Whole numbers in this range are exact in float, so the equality test matches
                    // them. 1000 itself never reaches this loop.
                    for (int i = 2; i <= 24; i++)
                    {
                        if (integrationTime == i * 1000)
                        {
                            supported = true;
                            break;
                        }
                    }
                    if (!supported)
                    {
                        // Builds the list "2000, 3000, ..., 24000" with a comma only before every
                        // value after the first.
                        string supportedIntegrationTimes = "";
                        for (int i = 2; i <= 24; i++)
                        {
                            if (i == 2)
                            {
                                supportedIntegrationTimes += (i * 1000).ToString();
                            }
                            else
                            {
                                supportedIntegrationTimes += ", "+(i * 1000).ToString();
                            }
                        }
                        MessageBox.Show("The Integration Time is not supported(" + supportedIntegrationTimes + " is valid)");
                        integrationTime = -1;
                    }
                }
            }
            catch
            {
                MessageBox.Show("invalid value");
                integrationTime = -1;
            }
            if (integrationTime != -1)
            {
                // curChannel counts from 1, so curChannel - 1 selects the device in
                // availableDevices.
                availableDevices[curChannel - 1].acquisitionParameters.IntegrationTime = integrationTime;
                // Once a run list exists, the new value is also written straight into the matching
                // CurDetectorDataList entry, found through IndexInList, without another full copy.
                if (CurDetectorDataList.startToRun != null)
                {
                    CurDetectorDataList[availableDevices[curChannel - 1].IndexInList].acquisitionParameters.integrationTime = availableDevices[curChannel - 1].acquisitionParameters.integrationTime;
                }
                // False records that availableDevices now holds a change that
                // CopyFrom_AvailableDevices has not yet carried over.
                availableDevices.isParametersChanged_CopyedTo_CurDetectorDataList = false;
                SaveSystemSettings();
                // Only integration time and the internal background toggle set this event again.
                // Scans averaged and boxcar width do not.
                CurDetectorDataList.useDynamicRangesWhenCollectingData.Set();


            }
            else
            {
                barEditItem_IntegrationTime.EditValue = availableDevices[curChannel - 1].acquisitionParameters.IntegrationTime;
            }
        }

        /// <summary>
        /// Scans averaged accepts whole numbers from 1 to 100. On success it follows the same
        /// store, propagate, flag and save steps as integration time. On failure the editor is
        /// reset to the stored value.
        /// </summary>
        private void barEditItem_ScansAveraged_EditValueChanged(object sender, EventArgs e)
        {
            if (updating_acquisitionParameters_ToolBar)
                return;
            int scansAveraged = -1;
            try
            {
                scansAveraged = Convert.ToInt32(barEditItem_ScansAveraged.EditValue);
                if (scansAveraged < 1 || scansAveraged > 100)
                {
                    MessageBox.Show("The Scans Averaged is not supported(<1 or > 100 are not valid)");
                    scansAveraged = -1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value");
                scansAveraged = -1;
            }
            if (scansAveraged != -1)
            {
                availableDevices[curChannel - 1].acquisitionParameters.ScansAveraged = scansAveraged;
                if (CurDetectorDataList.startToRun != null)
                {
                    CurDetectorDataList[availableDevices[curChannel - 1].IndexInList].acquisitionParameters.ScansAveraged = availableDevices[curChannel - 1].acquisitionParameters.ScansAveraged;
                }
                availableDevices.isParametersChanged_CopyedTo_CurDetectorDataList = false;
                SaveSystemSettings();
            }
            else
            {
                barEditItem_ScansAveraged.EditValue = availableDevices[curChannel - 1].acquisitionParameters.ScansAveraged;
            }
        }

        /// <summary>
        /// Boxcar width accepts 0 to 25, so 0 is a valid width. The rest of the handler mirrors
        /// scans averaged.
        /// </summary>
        private void barEditItem_BoxcarWidth_EditValueChanged(object sender, EventArgs e)
        {
            if (updating_acquisitionParameters_ToolBar)
                return;
            int boxcarWidth = -1;
            try
            {
                boxcarWidth = Convert.ToInt32(barEditItem_BoxcarWidth.EditValue);
                if (boxcarWidth < 0 || boxcarWidth > 25)
                {
                    MessageBox.Show("The Boxcar Width is not supported(<0 or > 25 are not valid)");
                    boxcarWidth = -1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value");
                boxcarWidth = -1;
            }
            if (boxcarWidth != -1)
            {
                availableDevices[curChannel - 1].acquisitionParameters.BoxcarWidth = boxcarWidth;
                if (CurDetectorDataList.startToRun != null)
                {
                    CurDetectorDataList[availableDevices[curChannel - 1].IndexInList].acquisitionParameters.BoxcarWidth = availableDevices[curChannel - 1].acquisitionParameters.BoxcarWidth;
                }
                availableDevices.isParametersChanged_CopyedTo_CurDetectorDataList = false;
                SaveSystemSettings();
            }
            else
            {
                barEditItem_BoxcarWidth.EditValue = availableDevices[curChannel - 1].acquisitionParameters.BoxcarWidth;
            }
        }

        /// <summary>
        /// Flips internal background correction for the current channel and shows its state through
        /// the glyph. The new value is pushed into the run list when one exists, and the change is
        /// saved. This is a click, so there is no toolbar-updating guard.
        /// </summary>
        private void barButtonItem_doInternalBackGroundCorrection_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            availableDevices[curChannel - 1].acquisitionParameters.doInternalBackGroundCorrection = !availableDevices[curChannel - 1].acquisitionParameters.doInternalBackGroundCorrection;
            if (availableDevices[curChannel - 1].acquisitionParameters.doInternalBackGroundCorrection)
            {
                barButtonItem_doInternalBackGroundCorrection.Glyph = Image_FromFile(systemDirectory + @"\Images\CHECKMRK.bmp");
            }
            else
            {
                barButtonItem_doInternalBackGroundCorrection.Glyph = Image_FromFile(systemDirectory + @"\Images\Not_Checked.bmp");
            }
            if (CurDetectorDataList.startToRun != null)
            {
                CurDetectorDataList[availableDevices[curChannel - 1].IndexInList].acquisitionParameters.doInternalBackGroundCorrection = availableDevices[curChannel - 1].acquisitionParameters.doInternalBackGroundCorrection;
            }
            availableDevices.isParametersChanged_CopyedTo_CurDetectorDataList = false;
            SaveSystemSettings();
            CurDetectorDataList.useDynamicRangesWhenCollectingData.Set();
        }

        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }
               
        /// <summary>
        /// Refuses while startToRun holds a thread. Otherwise it shows the export settings form
        /// modally, giving it this form, and disposes of it afterwards.
        /// </summary>
        private void barButtonItem_Auto_Intervaled_Export_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (CurDetectorDataList.startToRun != null)
            {
                MessageBox.Show("Running Data Collection");
                return;
            }

            Auto_Intervaled_Export_Form auto_Intervaled_Export_Form = new Auto_Intervaled_Export_Form();
            auto_Intervaled_Export_Form.mainForm = this;
            auto_Intervaled_Export_Form.ShowDialog();
            auto_Intervaled_Export_Form.Dispose();
        }

        private void barCheckItem_ContinuousRawDataExportedToSameFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The check item is set from the field after the flip, so the two always agree. The
            // export folder is created on every click in either direction, and the call does
            // nothing if the folder already exists.
            continuousRawDataExportedToSameFile = !continuousRawDataExportedToSameFile;
            // The scans write Spectrum_RawData_Channel_N.txt into this folder.
            Directory.CreateDirectory(systemDirectory + @"\ExportedRawDataFiles_TXT");
            barCheckItem_ContinuousRawDataExportedToSameFile.Checked = continuousRawDataExportedToSameFile;
        }

        /// <summary>
        /// Restores the initial displayed ranges of the list that owns the current curve. The list
        /// is found through Get_ParentObject rather than CurDetectorDataList.
        /// </summary>
        private void barButtonItem_InitialDisplayedRanges_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DetectorData detectorData = CurDetectorData;
            DetectorDataList detectorDataList = (DetectorDataList)detectorData.Get_ParentObject("DetectorDataList");
            // Resetting the event comes before the ranges are recomputed. Collection then no
            // longer adjusts the ranges until a scan or parameter change sets the event again.
            detectorDataList.useDynamicRangesWhenCollectingData.Reset();

            detectorDataList.InitialDisplayedRanges();

            // The layout is forced to be rearranged before the refresh, so the picture box redraws
            // with the new ranges.
            detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
            detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
            UpdateDetectorCurve_UserControl();
        }

        /// <summary>
        /// Opens a contact page in the default handler, chosen by the type of the first device. Any
        /// other device type does nothing.
        /// </summary>
        private void barButtonItem_Contact_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (availableDevices[0].device.type == Device.enum_Type.MP9403)
            {
                System.Diagnostics.Process.Start("http://www.vendor-one.example/");
            }
            else if (availableDevices[0].device.type == Device.enum_Type.SMUSBSpecrometer)
            {
                System.Diagnostics.Process.Start("http://www.vendor-two.example");
            }
        }

        private void barButtonItem_Manual_1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonItem_Manual_2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonItem_Test4_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonItem3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonItem2_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonItem_Test_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void MainForm_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The devices are unloaded only when the close goes ahead. A close that the other
            // Closing handler cancels to stop a run first leaves them to the run, which closes
            // the form again when it ends.
            if (!e.Cancel) availableDevices.UnLoadAvailableDevices();              
        }

        private void dm_ActivePanelChanged(object sender, DevExpress.XtraBars.Docking.ActivePanelChangedEventArgs e)
        {

        }

        /// <summary>
        /// Writes CurveCopied.bin in systemDirectory with two records in order: the file name of
        /// the current list and then the current curve, both through one BinaryFormatter.
        /// FileMode.Create replaces any earlier copy, so only the last copied curve is kept.
        /// </summary>
        private void barButtonItem_CopyForCompare_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            System.IO.Stream stream = null;
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            String curveCopiedFilePathNameTemp = systemDirectory + @"\CurveCopied.bin";
            stream = new FileStream(curveCopiedFilePathNameTemp, FileMode.Create, FileAccess.Write, FileShare.Read);
            binaryFormatter.Serialize(stream, Path.GetFileName(CurDetectorDataList_FilePathName));

            CurDetectorData.Serialize(stream, binaryFormatter);
            stream.Close();
        }

        /// <summary>
        /// Reads CurveCopied.bin back in the order it was written: the name first, then the curve.
        /// It appends the curve as a Compared curve that remembers its source file name. The file
        /// is left in place, so each further paste adds another copy.
        /// </summary>
        private void barButtonItem_PasteForCompare_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            System.IO.Stream stream = null;
            BinaryFormatter binaryFormatter = null;
            String curveCopiedFilePathNameTemp = systemDirectory + @"\CurveCopied.bin";
            // Nothing to paste before a curve has been copied.
            if (!File.Exists(curveCopiedFilePathNameTemp)) return;
            stream = new FileStream(curveCopiedFilePathNameTemp, FileMode.Open, FileAccess.Read, FileShare.Read);
            binaryFormatter = new BinaryFormatter();
            // Uses the device type of the first curve, so this needs at least one curve already in
            // CurDetectorDataList.
            DetectorData detectorData = new DetectorData(CurDetectorDataList, CurDetectorDataList[0].device.type);
            String copiedFileName = (String)binaryFormatter.Deserialize(stream);
            detectorData.DeSerialize(stream, binaryFormatter);
            detectorData.purposes = DetectorData.enum_Purposes.Compared;
            detectorData.fileName_Compared = copiedFileName;

            CurDetectorDataList.Add(detectorData);
            stream.Close();

            // After the list grows, the displayed curves, the ranges and the panels are rebuilt in
            // that order.
            CurDetectorDataList.Update_displayedCurveList();
            CurDetectorDataList.InitialDisplayedRanges();
            UpdateAllPanelsForNew_CurDetectorData();
        }

        /// <summary>
        /// Removes every curve marked Compared and keeps the rest.
        /// </summary>
        private void barButtonItem_ClearAllCompred_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            for (int curveIdx = 0; curveIdx < CurDetectorDataList.Count; curveIdx++)
            {
                if (CurDetectorDataList[curveIdx].purposes == DetectorData.enum_Purposes.Compared)
                {
                    (CurDetectorDataList[curveIdx]).detectorPointList.Clear();
                    CurDetectorDataList.RemoveAt(curveIdx);
                    // Stepping back after RemoveAt rechecks the slot the next curve moved into.
                    // For example, in the list A, C1, C2, B, removing C1 at index 1 puts C2 at
                    // index 1, which is then tested and removed, leaving A and B.
                    curveIdx--;
                }
            }
            CurDetectorDataList.Update_displayedCurveList();
            CurDetectorDataList.InitialDisplayedRanges();

            UpdateAllPanelsForNew_CurDetectorData();
        }

        /// <summary>
        /// The toolbar buttons forward to the menu handlers with null sender and args, so those
        /// handlers must not read either argument.
        /// </summary>
        private void barButtonItem_File_OpenButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            barButtonItem_Open_ItemClick(null, null);
        }

        private void barButtonItem_File_SaveButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            barButtonItem_Save_ItemClick(null,null);
        }

        private void barButtonItem_Acquisition_ContinuousScanButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            barButtonItem_ContinuousScan_ItemClick(null, null);
        }

        /// <summary>
        /// Accepts only a value listed in the combo box and otherwise restores the stored type. On
        /// success it shows every QC wavelength and limit editor, whatever type was chosen.
        /// </summary>
        private void barEditItem_TransmittanceQCType_EditValueChanged(object sender, EventArgs e)
        {
            if (!repositoryItemComboBox_TransmittanceQCType.Items.Contains(barEditItem_TransmittanceQCType.EditValue))
            {
                MessageBox.Show("invalid value");

                barEditItem_TransmittanceQCType.EditValue = application.transmittanceQCTypes;
                return;
            }

            application.transmittanceQCTypes = (Application.enum_TransmittanceQCTypes)barEditItem_TransmittanceQCType.EditValue;

            barStaticItem_QCShortWaveLengthStart.Visibility= BarItemVisibility.Always;
            barEditItem_QCShortWaveLengthStart.Visibility = BarItemVisibility.Always;

            barStaticItem_QCShortWaveLengthEnd.Visibility = BarItemVisibility.Always;
            barEditItem_QCShortWaveLengthEnd.Visibility = BarItemVisibility.Always;

            barStaticItem_QCLongWaveLengthStart.Visibility = BarItemVisibility.Always;
            barEditItem_QCLongWaveLengthStart.Visibility = BarItemVisibility.Always;

            barStaticItem_QCLongWaveLengthEnd.Visibility = BarItemVisibility.Always;
            barEditItem_QCLongWaveLengthEnd.Visibility = BarItemVisibility.Always;


            barStaticItem_QCShortLimit.Visibility = BarItemVisibility.Always;
            barEditItem_QCShortLimit.Visibility = BarItemVisibility.Always;

            barStaticItem_QCLongLimit.Visibility = BarItemVisibility.Always;
            barEditItem_QCLongLimit.Visibility = BarItemVisibility.Always;
        }

        /// <summary>
        /// Short start must be below short end and below long start, and within the first device's
        /// wavelength range. These checks keep the order short start &lt; short end &lt; long start
        /// &lt; long end. For example, with short 450–500 and long 600–700, 480 is accepted and 520
        /// is rejected. A parse failure leaves the value marked invalid and restores the stored
        /// start.
        /// </summary>
        private void barEditItem_QCShortWaveLengthStart_EditValueChanged(object sender, EventArgs e)
        {
            bool valid = true;
            float valueFloat = 0;
            try
            {
                valueFloat = (float)Convert.ToDouble(barEditItem_QCShortWaveLengthStart.EditValue);
            }
            catch
            {
                valid = false;
            }

            if (valueFloat >= application.qCShortEnd || valueFloat >= application.qCLongStart || valueFloat < availableDevices[0].device.waveLengthStart || valueFloat > availableDevices[0].device.waveLengthEnd)
            {
                valid = false;
            }
            if (valid)
            {
                application.qCShortStart = (float)Convert.ToDouble(barEditItem_QCShortWaveLengthStart.EditValue);
                detectorCurve_UserControl.Refresh();
            }
            else
            {
                MessageBox.Show("invalid value");
                barEditItem_QCShortWaveLengthStart.EditValue = application.qCShortStart;
            }
        }

        /// <summary>
        /// Short end must lie above short start and below long start, and inside the first device's
        /// wavelength range. The curve is redrawn when it changes.
        /// </summary>
        private void barEditItem_QCShortWaveLengthEnd_EditValueChanged(object sender, EventArgs e)
        {
            bool valid = true;
            float valueFloat = 0;
            try
            {
                valueFloat = (float)Convert.ToDouble(barEditItem_QCShortWaveLengthEnd.EditValue);
            }
            catch
            {
                valid = false;
            }

            if (valueFloat <= application.qCShortStart || valueFloat >= application.qCLongStart || valueFloat < availableDevices[0].device.waveLengthStart || valueFloat > availableDevices[0].device.waveLengthEnd)
            {
                valid = false;
            }
            if (valid)
            {
                application.qCShortEnd = (float)Convert.ToDouble(barEditItem_QCShortWaveLengthEnd.EditValue);
                detectorCurve_UserControl.Refresh();
            }
            else
            {
                MessageBox.Show("invalid value");
                barEditItem_QCShortWaveLengthEnd.EditValue = application.qCShortEnd;
            }
        }

        /// <summary>
        /// The short limit is accepted from -20 to 120 inclusive. It only changes the stored value,
        /// with no redraw.
        /// </summary>
        private void barEditItem_QCShortLimit_EditValueChanged(object sender, EventArgs e)
        {
            bool valid = true;
            float valueFloat = 0;
            try
            {
                valueFloat = (float)Convert.ToDouble(barEditItem_QCShortLimit.EditValue);
            }
            catch
            {
                valid = false;
            }

            if (valueFloat < -20 || valueFloat > 120)
            {
                valid = false;
            }
            if (valid)
            {
                application.qCShortLimit = (float)Convert.ToDouble(barEditItem_QCShortLimit.EditValue);
            }
            else
            {
                MessageBox.Show("invalid value");
                barEditItem_QCShortLimit.EditValue = application.qCShortLimit;
            }
        }

        /// <summary>
        /// Long start must be below long end and above short end, and inside the first device's
        /// range, which keeps the two QC windows from overlapping.
        /// </summary>
        private void barEditItem_QCLongWaveLengthStart_EditValueChanged(object sender, EventArgs e)
        {
            bool valid = true;
            float valueFloat = 0;
            try
            {
                valueFloat = (float)Convert.ToDouble(barEditItem_QCLongWaveLengthStart.EditValue);
            }
            catch
            {
                valid = false;
            }

            if (valueFloat >= application.qCLongEnd || valueFloat <= application.qCShortEnd || valueFloat < availableDevices[0].device.waveLengthStart || valueFloat > availableDevices[0].device.waveLengthEnd)
            {
                valid = false;
            }
            if (valid)
            {
                application.qCLongStart = (float)Convert.ToDouble(barEditItem_QCLongWaveLengthStart.EditValue);
                detectorCurve_UserControl.Refresh();
            }
            else
            {
                MessageBox.Show("invalid value");
                barEditItem_QCLongWaveLengthStart.EditValue = application.qCLongStart;
            }
        }

        /// <summary>
        /// Long end must exceed both long start and short end, and stay inside the first device's
        /// wavelength range.
        /// </summary>
        private void barEditItem_QCLongWaveLengthEnd_EditValueChanged(object sender, EventArgs e)
        {
            bool valid = true;
            float valueFloat = 0;
            try
            {
                valueFloat = (float)Convert.ToDouble(barEditItem_QCLongWaveLengthEnd.EditValue);
            }
            catch
            {
                valid = false;
            }

            if (valueFloat <= application.qCLongStart || valueFloat <= application.qCShortEnd || valueFloat < availableDevices[0].device.waveLengthStart || valueFloat > availableDevices[0].device.waveLengthEnd)
            {
                valid = false;
            }
            if (valid)
            {
                application.qCLongEnd = (float)Convert.ToDouble(barEditItem_QCLongWaveLengthEnd.EditValue);
                detectorCurve_UserControl.Refresh();
            }
            else
            {
                MessageBox.Show("invalid value");
                barEditItem_QCLongWaveLengthEnd.EditValue = application.qCLongEnd;
            }
        }

        /// <summary>
        /// The long limit uses the same -20 to 120 inclusive range as the short limit, with no
        /// redraw.
        /// </summary>
        private void barEditItem_QCLongLimit_EditValueChanged(object sender, EventArgs e)
        {
            bool valid = true;
            float valueFloat = 0;
            try
            {
                valueFloat = (float)Convert.ToDouble(barEditItem_QCLongLimit.EditValue);
            }
            catch
            {
                valid = false;
            }

            if (valueFloat < -20 || valueFloat > 120)
            {
                valid = false;
            }
            if (valid)
            {
                application.qCLongLimit = (float)Convert.ToDouble(barEditItem_QCLongLimit.EditValue);
            }
            else
            {
                MessageBox.Show("invalid value");
                barEditItem_QCLongLimit.EditValue = application.qCLongLimit;
            }
        }

        /// <summary>
        /// Delegate types that match the form's update methods. A call can then be passed to the
        /// form with Invoke or BeginInvoke.
        /// </summary>
        public delegate void SetAllDockPanel_Visible_Delegate();
        public delegate void UpdateAllPanelsForNew_CurDetectorData_Delegate();
        public delegate void UpdateDetectorCurve_UserControl_Delegate();
        public delegate void Update_PixelIndexCaption_Delegate(String newValue);
        public delegate void Update_SensorValueCaption_Delegate(String newValue);
        #region "API Declarations"
        /// <summary>
        /// FlagsAttribute lets these values be combined with bitwise OR into a single flags
        /// argument.
        /// </summary>
        [System.FlagsAttribute]
        public enum PlaySoundFlags: int
        {
            SND_SYNC = 0x0000, // play synchronously (default) 
            SND_ASYNC = 0x0001, // play asynchronously 
            SND_NODEFAULT = 0x0002, // silence (!default) if sound not found 
            SND_LOOP = 0x0008, // loop the sound until next sndPlaySound 
            SND_NOSTOP = 0x0010, // don't stop any currently playing sound 
            SND_NOWAIT = 0x00002000, // don't wait if the driver is busy 
            SND_FILENAME = 0x00020000,
            SND_RESOURCE = 0x00040004
        }
        #endregion

        /// <summary>
        /// Used with BeginInvoke to update a control named by string with a new caption, for
        /// example the background-subtraction check item with "true" or "false".
        /// </summary>
        public delegate void UpdateControlCaption_Delegate(string controlName,string caption);

    }
}
