/*
 * Starts the program, builds the main window once, and loads and saves the settings files. Main
 * runs the form, and MainForm_Load does its setup in a fixed order: it keeps the system awake,
 * picks branding from the first available device, and may restore a saved spectrum into
 * CurDetectorData. It then docks five tabbed panels that all share CurDetectorData, fills the
 * toolbar combo boxes, and creates the delegates used for cross-thread updates before setting
 * loaded. The other methods write and read BinaryFormatter files under systemDirectory in a fixed
 * field order, and peak recognition is refused while a collection thread runs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Runtime;
using System.Threading;

using System.IO;
using System.IO.Ports;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;



using DevExpress.XtraEditors.Repository;


namespace GalmeLio
{
	/// <summary>
	/// The form used to control detector.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// WinForms needs the UI thread in a single-threaded apartment for COM-based features such
        /// as dialogs and the clipboard.
        /// </summary>
        [STAThread]
        static void Main(String[] args)
        {
            
            // Application.Run blocks here, running the message loop until the form closes; the
            // command-line args go to the constructor unchanged.
            System.Windows.Forms.Application.Run(new MainForm(args));
        }
 
		/// <summary>
		/// Handles the Load event of the MainForm control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Because loaded is set only on the last line, a Load that runs again skips all panel
			// and editor creation. If an exception escaped partway through, a later Load would
			// build everything a second time.
			if (loaded)
				return;



            //Set the Thread execution state to prevent the Hibernation operation
            //Reference:https://learn.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-setthreadexecutionstate
            uint ES_CONTINUOUS = 0x80000000;
            // ES_CONTINUOUS makes the request persist instead of resetting the idle timer only
            // once.
            uint ES_SYSTEM_REQUIRED = 0x00000001;
            uint ES_CONTINUOUS_SYSTEM_REQUIRED = ES_CONTINUOUS | ES_SYSTEM_REQUIRED;
            // Combined, the flags keep the system from sleeping until the thread calls again
            // without ES_SYSTEM_REQUIRED; no call here clears it, so the request lasts while the
            // thread lives.
            SetThreadExecutionState(ES_CONTINUOUS_SYSTEM_REQUIRED);


            // UserPaint is combined below with standard click, double-click and notify-message
            // handling.
            ControlStyles cs = ControlStyles.UserPaint;
            GetStyle(cs);



            SetStyle(cs
                    | ControlStyles.StandardClick
                    | ControlStyles.StandardDoubleClick
                    | ControlStyles.EnableNotifyMessage
                    , true);

            // UpdateStyles makes the styles set just above take effect on the existing window
            // handle.
            UpdateStyles();



			// Branding depends only on the type of the first entry, so availableDevices must
			// already hold at least one entry or this indexing throws.
			if (availableDevices[0].device.type == Device.enum_Type.SMUSBSpecrometer)
			{
				product_Company = "可見光譜儀_示範科技有限公司";
				// Image and icon paths are built from systemDirectory; a missing file throws
				// during Load.
				barButtonItem_LogoLarge.Glyph = Image_FromFile(systemDirectory + "\\DORVOZA\\logo.jpg");
				this.Icon = new Icon(systemDirectory + "\\DORVOZA\\liionsp_logo.ico");				
			}
			else
			{
				Image_FromFile(systemDirectory + "\\Images\\ChromManager60.jpg");
				product_Company = "紫外可見光譜儀_OBVENOR";
			}

			// An empty path means no spectrum to restore, and the title shows the product string
			// followed by New.
			if (spectrum_FilePathName_ChromManager == "")
				this.Text = product_Company + " : New";
			else
			{
				// The wavelength-calibration peaks are rebuilt from two parallel lists indexed by
				// the same i, so standardWaveLength_PDA_AR must be at least as long as
				// centralPixel_PDA_AR.
				PeakList peakList = CurDetectorData.peakList_WLCali;
				peakList.Clear();

				for (int i = 0; i < centralPixel_PDA_AR.Count; i ++)
				{
					Peak peak = new Peak(peakList);
					peak.centralPixel = (float)centralPixel_PDA_AR[i];
					peak.standardWaveLength = (float)standardWaveLength_PDA_AR[i];									

					peakList.Add(peak);
				}

				// Each channel's wavelength and intensity-calibration factors are cleared before
				// the stored responses are read into the current data.
				for (int i = 0; i < CurDetectorDataList.Count; i ++)
				{
					CurDetectorDataList[i].ClearAll_WaveLengthAndFactor_Factor_IntensityCalibration();
				}

									

				// FileShare.None opens the file exclusively, so the open fails if another handle
				// on it is already open.
				System.IO.FileStream fs = new System.IO.FileStream(spectrum_FilePathName_ChromManager, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
				BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				// The binder controls how type names stored in the file are resolved during
				// Deserialize.
				formatter.Binder = new SpectrumFileBinder();

				// The layout is a DateTime, then an int count, then that many floats, and it must
				// be read in exactly this order.
				DateTime dt = (DateTime)formatter.Deserialize(fs);
				int pixelCountCurved = (int)formatter.Deserialize(fs);
				
				// The loop stops at the smaller of the stored count and the detector point count.
				// For example, 2048 stored values and 1024 points fill all 1024 and leave the rest
				// unread. A file with 500 values leaves points 500 onward with their previous
				// response.
				for (int i = 0; i < pixelCountCurved && i < CurDetectorData.detectorPointList.Count; i ++)
				{
					CurDetectorData.detectorPointList[i].response = (float)formatter.Deserialize(fs);
				}

				fs.Close();




				// Displayed ranges are recomputed because every restored response may have
				// changed.
				CurDetectorData.InitialDisplayedRanges(null);
			}

		
			// The docking manager needs its host form before panels are added to it.
			dm.Form = this;						
			// The curve panel is docked left first, and each later panel is added and then docked
			// as a tab into it at indices 1 to 4. All five therefore share one tab container, with
			// tabs in that order.
			dockPanel_DetectorCurve = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Left);
			dockPanel_DetectorCurve.Text = "Detector Signal Curve";
			dockPanel_DetectorCurve.TabText = "Detector Curve";
			dockPanel_DetectorCurve.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
			dockPanel_DetectorCurve.Options.ShowAutoHideButton = false;
			dockPanel_DetectorCurve.Options.AllowFloating = false;
			dockPanel_DetectorCurve.Options.ShowCloseButton = false;
			dockPanel_DetectorCurve.Tag = CurDetectorData;

            	
			dockPanel_RawData = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
			dockPanel_RawData.Text = "RawData points List";
			dockPanel_RawData.TabText = "RawData";
			dockPanel_RawData.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
			dockPanel_RawData.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Left;
			dockPanel_RawData.Options.ShowAutoHideButton = false;
			dockPanel_RawData.Options.AllowFloating = false;
			dockPanel_RawData.Options.ShowCloseButton = false;
			dockPanel_RawData.Tag = CurDetectorData;
			// DockAsTab moves this panel into a container shared with the curve panel, so the Top
			// docking style given to AddPanel does not decide where it ends up.
			dockPanel_RawData.DockAsTab(dockPanel_DetectorCurve, 1);



			dockPanel_PRCS = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
			dockPanel_PRCS.Text = "Peak Integration and Recognition filters";
			dockPanel_PRCS.TabText = "Peak filters";
			dockPanel_PRCS.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
			dockPanel_PRCS.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Left;
			dockPanel_PRCS.Options.ShowAutoHideButton = false;
			dockPanel_PRCS.Options.AllowFloating = false;
			dockPanel_PRCS.Options.ShowCloseButton = false;
			dockPanel_PRCS.Tag = CurDetectorData;
			dockPanel_PRCS.DockAsTab(dockPanel_DetectorCurve, 2);


			dockPanel_DetectorPeak = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
			dockPanel_DetectorPeak.Text = "Recognized Detector Peak";
			dockPanel_DetectorPeak.TabText = "Detector Peak";
			dockPanel_DetectorPeak.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
			dockPanel_DetectorPeak.Options.ShowAutoHideButton = false;
			dockPanel_DetectorPeak.Options.AllowFloating = false;
			dockPanel_DetectorPeak.Options.ShowCloseButton = false;
			dockPanel_DetectorPeak.Tag = CurDetectorData;
			dockPanel_DetectorPeak.DockAsTab(dockPanel_DetectorCurve, 3);

			dockPanel_CIE = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
			dockPanel_CIE.Text = "CIE Data ";
			dockPanel_CIE.TabText = "CIE Data";
			dockPanel_CIE.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
			dockPanel_CIE.Options.ShowAutoHideButton = false;
			dockPanel_CIE.Options.AllowFloating = false;
			dockPanel_CIE.Options.ShowCloseButton = false;
			dockPanel_CIE.Tag = CurDetectorData;
			dockPanel_CIE.DockAsTab(dockPanel_DetectorCurve, 4);


		
			// Tabbing creates a parent container, which gets the same restrictions as its tabs so
			// the group cannot float, auto-hide or close.
			DevExpress.XtraBars.Docking.DockPanel panel = dockPanel_DetectorCurve.ParentPanel;
			panel.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
			panel.Options.ShowAutoHideButton = false;
			panel.Options.AllowFloating = false;
			panel.Options.ShowCloseButton = false;



			//1.检测的重点页面，是检测谱图的,
			detectorCurve_UserControl = new DetectorCurve_UserControl();

			// Each hosted control starts at the panel's client size and gets its dock panel, this
			// form and CurDetectorData.
			this.detectorCurve_UserControl.Location = new System.Drawing.Point(0, 0);			
			this.detectorCurve_UserControl.Size = new System.Drawing.Size(dockPanel_DetectorCurve.ClientSize.Width, dockPanel_DetectorCurve.ClientSize.Height);
			this.detectorCurve_UserControl.Name = "DetectorCurve_UserControl";
			this.detectorCurve_UserControl.dockPanel = dockPanel_DetectorCurve;
			this.detectorCurve_UserControl.mainForm = this;
			this.detectorCurve_UserControl.detectorData = CurDetectorData;

            

			// Later panel resizes reach the control only through this handler; the initial size is
			// set by hand above.
			this.dockPanel_DetectorCurve.SizeChanged += new System.EventHandler(this.detectorCurve_UserControl.On_SizeChanged_DockPanel);
			this.dockPanel_DetectorCurve.Controls.Add(this.detectorCurve_UserControl);
			//---------------------------------



			//2.RawData,页面
			rawData_UserControl = new RawData_UserControl();

			// The raw data control is wired the same way as the curve control, bound to the same
			// CurDetectorData.
			this.rawData_UserControl.Location = new System.Drawing.Point(0, 0);			
			this.rawData_UserControl.Size = new System.Drawing.Size(dockPanel_RawData.ClientSize.Width, dockPanel_RawData.ClientSize.Height);
			this.rawData_UserControl.Name = "DetectorCurve_UserControl";
			this.rawData_UserControl.dockPanel = dockPanel_RawData;
			this.rawData_UserControl.mainForm = this;
			this.rawData_UserControl.detectorData = CurDetectorData;



			this.dockPanel_RawData.SizeChanged += new System.EventHandler(this.rawData_UserControl.On_SizeChanged_DockPanel);
			this.dockPanel_RawData.Controls.Add(this.rawData_UserControl);
			//---------------------------------



			//3.阀值设置界面
			pRCS_UserControl = new NoiseLevels_PRCS_UserControl();
			// Both fields refer to one control instance, so changes made through either name
			// affect the same object.
			noiseLevels_PRCS_UserControl = pRCS_UserControl;
			this.pRCS_UserControl.Location = new System.Drawing.Point(0, 0);
			this.pRCS_UserControl.Size = new System.Drawing.Size(dockPanel_PRCS.ClientSize.Width, dockPanel_PRCS.ClientSize.Height);
			
			this.pRCS_UserControl.Name = "PRCS_UserControl";
			this.pRCS_UserControl.dockPanel = dockPanel_PRCS;
			this.pRCS_UserControl.detectorData = CurDetectorData;
			this.pRCS_UserControl.mainForm = this;
			

			// The filter panel's resize handler is hooked before the control is added, as with the
			// other panels.
			this.dockPanel_PRCS.SizeChanged += new System.EventHandler(this.pRCS_UserControl.On_SizeChanged_DockPanel);
			this.dockPanel_PRCS.Controls.Add(this.pRCS_UserControl);	
			//---------------------------------



			//4.检测到的Peaks列表页面
			detectorPeak_UserControl = new DetectorPeak_UserControl();
			
			this.detectorPeak_UserControl.Location = new System.Drawing.Point(0, 0);			
			this.detectorPeak_UserControl.Size = new System.Drawing.Size(dockPanel_DetectorPeak.ClientSize.Width, dockPanel_DetectorPeak.ClientSize.Height);
			
			this.detectorPeak_UserControl.Name = "DetectorPeak_UserControl";
			this.detectorPeak_UserControl.dockPanel = dockPanel_DetectorPeak;
			this.detectorPeak_UserControl.detectorData = CurDetectorData;
			this.detectorPeak_UserControl.mainForm = this;
			

			// The peak list control follows its panel's size through this handler, like the other
			// panels.
			this.dockPanel_DetectorPeak.SizeChanged += new System.EventHandler(this.detectorPeak_UserControl.On_SizeChanged_DockPanel);
			this.dockPanel_DetectorPeak.Controls.Add(this.detectorPeak_UserControl);
			//---------------------------------


			//5.CIE界面
			cIE_UserControl = new CIE_UserControl(this);
			// The CIE control gets this form through its constructor, and no detectorData is
			// assigned here.
			this.cIE_UserControl.Location = new System.Drawing.Point(0, 0);			
			this.cIE_UserControl.Size = new System.Drawing.Size(dockPanel_CIE.ClientSize.Width, dockPanel_CIE.ClientSize.Height);						
			this.cIE_UserControl.Name = "CIE_UserControl";
			this.cIE_UserControl.dockPanel = dockPanel_CIE;			

			this.dockPanel_CIE.SizeChanged += new System.EventHandler(this.cIE_UserControl.On_SizeChanged_DockPanel);
			this.dockPanel_CIE.Controls.Add(this.cIE_UserControl);
			//---------------------------------



			dm.ActivePanel = dockPanel_DetectorCurve;


            // The handler is attached after ActivePanel is set, so the initial activation is not
            // passed to dm_ActivePanelChanged.
            dm.ActivePanelChanged += new DevExpress.XtraBars.Docking.ActivePanelChangedEventHandler(dm_ActivePanelChanged);
	

			// Both export check states come from the stored application settings.
			this.barCheckItem_ByScanIntervals.Checked = application.auto_Export_ByScanIntervals;
			this.barCheckItem_ByTimeIntervals.Checked = application.auto_Export_ByTimeIntervals;


			// Channels are listed from 1 to Count; with three data sets the items are 1, 2 and 3.
			this.repositoryItemComboBox_Channel = new RepositoryItemComboBox();
			this.repositoryItemComboBox_Channel.Items.Clear();

			for (int i = 0; i < CurDetectorDataList.Count; i ++)
				repositoryItemComboBox_Channel.Items.Add(i + 1);
			
			this.barEditItem_Channel.Edit = repositoryItemComboBox_Channel;			
			// The flag is lowered only while the startup value is written, so code reading it can
			// tell this assignment from a user edit.
			process_barEditItem_Channel_EditValueChanged = false;
			this.barEditItem_Channel.EditValue = curChannel;
			process_barEditItem_Channel_EditValueChanged = true;




			this.repositoryItemComboBox_Application = new RepositoryItemComboBox();
			this.repositoryItemComboBox_Application.Items.Clear();
			
			// These four entries are the only choices offered for the application mode.
			this.repositoryItemComboBox_Application.Items.Add(enum_Applications.Intensity_Blank);
			this.repositoryItemComboBox_Application.Items.Add(enum_Applications.Intensity_Sample);
			this.repositoryItemComboBox_Application.Items.Add(enum_Applications.Transmittion);
			this.repositoryItemComboBox_Application.Items.Add(enum_Applications.Absorption);

			this.barEditItem_Application.Edit = repositoryItemComboBox_Application;	
			
			process_barEditItem_Application_EditValueChanged = false;		
			this.barEditItem_Application.EditValue = curApplication;
			process_barEditItem_Application_EditValueChanged = true;




			// The list holds 1 to 9, 10 to 90, 100 to 1000 and 2000 to 24000, which makes 51
			// entries. The last loop starts at 2 so that 1000 is not listed twice.
			this.repositoryItemComboBox_IntegrationTime = new RepositoryItemComboBox();
			this.repositoryItemComboBox_IntegrationTime.Items.Clear();

			for (int i = 1; i < 10; i ++)
				repositoryItemComboBox_IntegrationTime.Items.Add(i);

			for (int i = 1; i < 10; i ++)
				repositoryItemComboBox_IntegrationTime.Items.Add(i * 10);

			for (int i = 1; i <= 10; i ++)
				repositoryItemComboBox_IntegrationTime.Items.Add(i * 100);

			for (int i = 2; i <= 24; i ++)
				repositoryItemComboBox_IntegrationTime.Items.Add(i * 1000);

			// Integration time, scans averaged and boxcar width receive only their item lists
			// here; Update_acquisitionParameters_ToolBar is called after all three editors are
			// assigned.
			this.barEditItem_IntegrationTime.Edit = repositoryItemComboBox_IntegrationTime;	


			this.repositoryItemComboBox_ScansAveraged = new RepositoryItemComboBox();
			this.repositoryItemComboBox_ScansAveraged.Items.Clear();

			// Offers the values 1 to 100, which makes 100 entries.
			for (int i = 1; i <= 100; i++)
				repositoryItemComboBox_ScansAveraged.Items.Add(i);

			this.barEditItem_ScansAveraged.Edit = repositoryItemComboBox_ScansAveraged;
			


			this.repositoryItemComboBox_BoxcarWidth = new RepositoryItemComboBox();
			this.repositoryItemComboBox_BoxcarWidth.Items.Clear();

			// Zero is included, giving 26 entries from 0 to 25.
			for (int i = 0; i <= 25; i ++)
				repositoryItemComboBox_BoxcarWidth.Items.Add(i);

			this.barEditItem_BoxcarWidth.Edit = repositoryItemComboBox_BoxcarWidth;	



			Update_acquisitionParameters_ToolBar();		



			this.repositoryItemComboBox_TransmittanceQCType = new RepositoryItemComboBox();	
			this.repositoryItemComboBox_TransmittanceQCType.Items.Clear();
			// The four QC types are listed in this fixed order, and the current value comes from
			// application.transmittanceQCTypes.
			this.repositoryItemComboBox_TransmittanceQCType.Items.Add(Application.enum_TransmittanceQCTypes.BandPass);
			this.repositoryItemComboBox_TransmittanceQCType.Items.Add(Application.enum_TransmittanceQCTypes.ShortPass);
			this.repositoryItemComboBox_TransmittanceQCType.Items.Add(Application.enum_TransmittanceQCTypes.LongPass);	
			this.repositoryItemComboBox_TransmittanceQCType.Items.Add(Application.enum_TransmittanceQCTypes.SidesPass);					

			this.barEditItem_TransmittanceQCType.Edit = repositoryItemComboBox_TransmittanceQCType;
			this.barEditItem_TransmittanceQCType.EditValue = application.transmittanceQCTypes;

			this.repositoryItemComboBox_QCShortWaveLengthStart = new RepositoryItemComboBox();
			this.repositoryItemComboBox_QCShortWaveLengthStart.Items.Clear();

			// Items step by 10 from the first device's start wavelength. The end is included only
			// when the span is a multiple of 10; for example, 380 to 785 lists 380 through 780.
			for (int i = availableDevices[0].device.waveLengthStart; i <= availableDevices[0].device.waveLengthEnd; i += 10)
				repositoryItemComboBox_QCShortWaveLengthStart.Items.Add(i);

			this.barEditItem_QCShortWaveLengthStart.Edit = repositoryItemComboBox_QCShortWaveLengthStart;	
			this.barEditItem_QCShortWaveLengthStart.EditValue = application.qCShortStart;

			
			this.repositoryItemComboBox_QCShortWaveLengthEnd = new RepositoryItemComboBox();
			this.repositoryItemComboBox_QCShortWaveLengthEnd.Items.Clear();

			// Each of the four wavelength editors gets its own repository item, filled with the
			// same stepped list.
			for (int i = availableDevices[0].device.waveLengthStart; i <= availableDevices[0].device.waveLengthEnd; i += 10)
				repositoryItemComboBox_QCShortWaveLengthEnd.Items.Add(i);

			this.barEditItem_QCShortWaveLengthEnd.Edit = repositoryItemComboBox_QCShortWaveLengthEnd;	
			this.barEditItem_QCShortWaveLengthEnd.EditValue = application.qCShortEnd;

			this.repositoryItemComboBox_QCShortLimit = new RepositoryItemComboBox();
			this.repositoryItemComboBox_QCShortLimit.Items.Clear();

			// Limits run from 0 to 100 in steps of 10, which makes 11 entries.
			for (int i = 0; i <= 100; i += 10)
				repositoryItemComboBox_QCShortLimit.Items.Add(i);

			this.barEditItem_QCShortLimit.Edit = repositoryItemComboBox_QCShortLimit;	
			this.barEditItem_QCShortLimit.EditValue = application.qCShortLimit;



			this.repositoryItemComboBox_QCLongWaveLengthStart = new RepositoryItemComboBox();
			this.repositoryItemComboBox_QCLongWaveLengthStart.Items.Clear();

			for (int i = availableDevices[0].device.waveLengthStart; i <= availableDevices[0].device.waveLengthEnd; i += 10)
				repositoryItemComboBox_QCLongWaveLengthStart.Items.Add(i);

			this.barEditItem_QCLongWaveLengthStart.Edit = repositoryItemComboBox_QCLongWaveLengthStart;	
			// As with the short-pass editors, the long-pass start, end and limit values are taken
			// straight from the application settings.
			this.barEditItem_QCLongWaveLengthStart.EditValue = application.qCLongStart;

			
			this.repositoryItemComboBox_QCLongWaveLengthEnd = new RepositoryItemComboBox();
			this.repositoryItemComboBox_QCLongWaveLengthEnd.Items.Clear();

			for (int i = availableDevices[0].device.waveLengthStart; i <= availableDevices[0].device.waveLengthEnd; i += 10)
				repositoryItemComboBox_QCLongWaveLengthEnd.Items.Add(i);

			this.barEditItem_QCLongWaveLengthEnd.Edit = repositoryItemComboBox_QCLongWaveLengthEnd;	
			this.barEditItem_QCLongWaveLengthEnd.EditValue = application.qCLongEnd;

			
			this.repositoryItemComboBox_QCLongLimit = new RepositoryItemComboBox();
			this.repositoryItemComboBox_QCLongLimit.Items.Clear();

			for (int i = 0; i <= 100; i += 10)
				repositoryItemComboBox_QCLongLimit.Items.Add(i);

			this.barEditItem_QCLongLimit.Edit = repositoryItemComboBox_QCLongLimit;	
			this.barEditItem_QCLongLimit.EditValue = application.qCLongLimit;
        
                       



            // These delegates are created only here, so nothing may invoke through them before
            // Load has reached this point; LoadAvailableDevices checks loaded for that reason.
            updateAllPanelsForNew_CurDetectorData_Delegate = new UpdateAllPanelsForNew_CurDetectorData_Delegate(UpdateAllPanelsForNew_CurDetectorData);

            updateDetectorCurve_UserControl_Delegate = new UpdateDetectorCurve_UserControl_Delegate(UpdateDetectorCurve_UserControl);
            setAllDockPanel_Visible_Delegate = new SetAllDockPanel_Visible_Delegate(SetAllDockPanel_Visible);

            update_PixelIndexCaption_Delegate = new Update_PixelIndexCaption_Delegate(Update_PixelIndexCaption);
            update_SensorValueCaption_Delegate = new Update_SensorValueCaption_Delegate(Update_SensorValueCaption);

            continuousScan_Delegate = new ContinuousScan_Delegate(ContinuousScan);
            updateControlCaption_Delegate = new UpdateControlCaption_Delegate(UpdateControlCaption);


            // BeginInvoke posts the update to the message loop, so the checkbox caption changes
            // after Load returns. The control name and "true" or "false" are the arguments.
            if (availableDevices.acquisitionWithBackGroundSpectrumSubtraction)
                this.BeginInvoke(updateControlCaption_Delegate, "barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction", "true");
            else
                this.BeginInvoke(updateControlCaption_Delegate, "barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction", "false");


            // The transmittance toolbar is shown only for the Transmittion and Absorption modes.
            if (curApplication == MainForm.enum_Applications.Transmittion || curApplication == MainForm.enum_Applications.Absorption)
                bar_Transmittance.Visible = true;
            else
                bar_Transmittance.Visible = false;


            // Setting loaded last marks Load as complete, which both the guard above and
            // LoadAvailableDevices rely on.
            loaded = true;
        }




        public void LoadAvailableDevices()
        {
            // Any previous list is replaced by a new object, so references to the old
            // availableDevices held elsewhere keep the old data.
            availableDevices = new DetectorDataList(this, DetectorDataList.enum_Usage.AvailableDevices);

            availableDevices.LoadAvailableDevices();
            // The freshly loaded device list is written straight back to availableDevices.bin.
            SaveSystemSettings();


            // Only once Load has finished is updateControlCaption_Delegate assigned, so the
            // caption refresh is posted only then.
            if (loaded)
            {
                if (availableDevices.acquisitionWithBackGroundSpectrumSubtraction)
                    this.BeginInvoke(updateControlCaption_Delegate, "barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction", "true");
                else
                    this.BeginInvoke(updateControlCaption_Delegate, "barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction", "false");              
            }
        }




        public void LoadPowerStandardData()
        {
            // Seven doubles make up this file, stored in a fixed order that SavePowerStandardData
            // writes the same way.
            string filePathName_PowerStandardData = systemDirectory + "\\powerStandardData.bin";
            Stream stream = null;

            BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();


            // When the file is missing, it is created from the current in-memory values, which
            // become the stored defaults.
            if (!System.IO.File.Exists(filePathName_PowerStandardData))
            {
                stream = new System.IO.FileStream(filePathName_PowerStandardData, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
                formatter.Serialize(stream, power_Standard);
                formatter.Serialize(stream, current_Standard);
                formatter.Serialize(stream, voltage_Standard);			
                formatter.Serialize(stream, lm_Standard);       		
                formatter.Serialize(stream, constant_power_Calibraion_Vis);          			
                formatter.Serialize(stream, constant_power_Calibraion_IR);
                formatter.Serialize(stream, constant_power_Calibraion_Lm);
            }
            else
            {
                // Values are read in write order, and each cast requires that a double was stored
                // at that position.
                stream = new System.IO.FileStream(filePathName_PowerStandardData, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                power_Standard = (double)formatter.Deserialize(stream);
                current_Standard = (double)formatter.Deserialize(stream);
                voltage_Standard = (double)formatter.Deserialize(stream);
                lm_Standard = (double)formatter.Deserialize(stream);
                constant_power_Calibraion_Vis = (double)formatter.Deserialize(stream);
                constant_power_Calibraion_IR = (double)formatter.Deserialize(stream);                
                constant_power_Calibraion_Lm = (double)formatter.Deserialize(stream);
            }

            // One Close covers both branches, since each one opens the stream before reaching this
            // line.
            stream.Close();
        }




        public void SavePowerStandardData()
        {
            string filePathName_PowerStandardData = systemDirectory + "\\powerStandardData.bin";
            Stream stream = null;

            BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            // FileMode.Create truncates any existing file, so the seven values fully replace the
            // previous contents.
            stream = new System.IO.FileStream(filePathName_PowerStandardData, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
            formatter.Serialize(stream, power_Standard);
            formatter.Serialize(stream, current_Standard);
            formatter.Serialize(stream, voltage_Standard);
            formatter.Serialize(stream, lm_Standard);       
            formatter.Serialize(stream, constant_power_Calibraion_Vis);                   			
            formatter.Serialize(stream, constant_power_Calibraion_IR);
            formatter.Serialize(stream, constant_power_Calibraion_Lm);
            stream.Close();
        }




        public void SaveSystemSettings()
        {
            // The device list is stored on its own here, separately from the power standard file.
            string filePathName_AvailableDevices = systemDirectory + "\\availableDevices.bin";
			
            Stream stream = null;

            BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();


            // The wait is at most 5 seconds; on timeout the method returns without writing and
            // without any notice.
            if (toUse_SystemSettings.WaitOne(5 * 1000, true))
            {
                stream = new System.IO.FileStream(filePathName_AvailableDevices, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
                // The device list writes itself, using the formatter passed in.
                availableDevices.Serialize(stream, formatter);
                stream.Close();

                // The mutex is released on the same thread that acquired it, after the stream is
                // closed.
                toUse_SystemSettings.ReleaseMutex();
            }
        }



        private void barButtonItem_RecognizePeak_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // A null startToRun means collection never started; a live thread means it is still
            // running, and the message box blocks recognition.
            if (CurDetectorDataList.startToRun != null
                && CurDetectorDataList.startToRun.IsAlive)
            {
                System.Windows.Forms.MessageBox.Show("Running Data Collection");
                return;
            }

            // The device belongs to the entry in availableDevices; the peaks are searched in the
            // current data, whose pRCS the Peak filters panel edits.
            CurDetectorData.UpdatePeakIdentification();
            // After new peaks are found, the curve control is updated from its detector data.
            detectorCurve_UserControl.UpdateUsedDetectorData();

            // RefreshDataSource makes the peak grid re-read its bound data and show the new peaks.
            detectorPeak_UserControl.gridControl_DetectorPeak.RefreshDataSource();
        }
	}
}
