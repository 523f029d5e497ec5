/*
 * Builds and runs a window for viewing and editing the settings of every detector channel in a
 * shared DetectorDataList, one channel at a time. Load reads the list's usage mode, fills the
 * channel combo, picks the channel entry and builds a tab group of docked panels, each hosting a
 * user control that gets the same mainForm, list and DetectorData. Choosing another channel or
 * pressing Confirm Change sends the edited values through CheckToStoreParameters, which writes
 * them back into the DetectorData. For live devices it also mirrors them into the main form's
 * running list, saves system settings and writes every channel to its hardware. mainForm and
 * detectorDataList must be set before the form is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;

namespace GalmeLio
{
    /// <summary>
    /// Settings window whose behaviour follows detectorDataList.usage: AvailableDevices allows
    /// toggling monitoring, searching devices and writing to hardware, while DataSavedInFile hides
    /// those actions and adds an acquisition parameters tab.
    /// </summary>
    public class DeviceFeaturesAndSettings_Form : System.Windows.Forms.Form
    {
        /// <summary>
        /// Toolbar host; it owns bar1 and its items, and is linked to the dock manager dm so that
        /// bars and docked panels share the form.
        /// </summary>
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        /// <summary>
        /// Channel selector; its editor is replaced in Load by a combo holding the numbers
        /// 1..Count, and its EditValueChanged drives the channel switch.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barEditItem_Channel;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem_Channel;
        private DevExpress.XtraBars.Docking.DockManager dm;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        /// <summary>
        /// Both this check item and barButtonItem_DataMonmitored are wired to the same click
        /// handler, so each toggles the same dataMonmitored flag.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem barCheckItem_DataMonmitored;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_SearchAvailableDevices;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_DataMonmitored;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ConfirmChange;

        /// <summary>
        /// Owner window; read for systemDirectory, the running list CurDetectorDataList, available
        /// devices and settings saving, so it must be assigned before Load runs.
        /// </summary>
        public MainForm mainForm = null;
        /// <summary>
        /// Channels shown here; indexed with curChannel - 1, so a channel number n maps to entry n
        /// - 1.
        /// </summary>
        public DetectorDataList detectorDataList = null;

        /// <summary>
        /// Current channel's entry; Load and the channel handler set it, and it is handed to every
        /// panel and control through Tag and detectorData.
        /// </summary>
        public DetectorData detectorData = null;  // changed when barEditItem_Channel.valueChanged
        
        /// <summary>
        /// Working copy of the monitoring flag for the shown channel; the toolbar toggle flips only
        /// this field, and it reaches detectorData.DataMonmitored only inside
        /// CheckToStoreParameters.
        /// </summary>
        public bool dataMonmitored = true;
        
        /// <summary>
        /// Set to true whenever the monitoring toggle is used in AvailableDevices mode.
        /// </summary>
        public bool isParametersChanged = false;
        /// <summary>
        /// One-based channel number; starts at 1, so Load shows the first entry unless a caller
        /// sets another value first.
        /// </summary>
        public int curChannel = 1;  // changed when barEditItem_Channel.valueChanged
        /// <summary>
        /// Combo built in Load with one item per list entry, replacing repositoryItemComboBox1 as
        /// the channel editor.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Channel = null;
        
        // for docking operations
        public DevExpress.XtraBars.Docking.DockPanel dockPanel_DeviceFeatures = null;
        /// <summary>
        /// These three panels are docked as tabs onto dockPanel_DeviceFeatures in Load.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel dockPanel_WLCali = null;
        public DevExpress.XtraBars.Docking.DockPanel dockPanel_BG_CaliPixelPos = null;
        /// <summary>
        /// Created only in DataSavedInFile mode; stays null otherwise.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel dockPanel_AcquisitionParameters = null;
   
        /// <summary>
        /// Container disposed in Dispose; it stays null here, so the null check skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Controls hosted in the panels; null until Load builds them, and
        /// UpdateAllPanelsForNew_detectorData tests deviceFeatures_UserControl to know whether they
        /// exist.
        /// </summary>
        public DeviceFeatures_UserControl deviceFeatures_UserControl = null;
        public WLCali_UserControl wLCali_UserControl = null;
        public BG_CaliPixelPos_UserControl bG_CaliPixelPos_UserControl = null;
        /// <summary>
        /// Created only in DataSavedInFile mode, matching its dock panel.
        /// </summary>
        public AcquisitionParameters_UserControl acquisitionParameters_UserControl = null;

        /// <summary>
        /// Only lays out the toolbar; panels and controls wait for Load because they depend on
        /// detectorDataList and mainForm, which the caller sets after construction.
        /// </summary>
        public DeviceFeaturesAndSettings_Form()
        {
            InitializeComponent();
        
        }

        /// <summary>
        /// Standard dispose pattern: managed components are released only when disposing is true,
        /// then the base form cleans up.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Builds the toolbar: a label, the channel combo, the monitoring check item and glyph
        /// button, Confirm Change and Search Available Devices, in that order on one full-width
        /// multi-line top bar. BeginInit and EndInit bracket the setup so the components apply
        /// their settings together. Events for Load, Closing and SizeChanged are wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager (typeof (DeviceFeaturesAndSettings_Form));
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barStaticItem_Channel = new DevExpress.XtraBars.BarStaticItem();
            this.barEditItem_Channel = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barCheckItem_DataMonmitored = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonItem_DataMonmitored = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_SearchAvailableDevices = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.dm = new DevExpress.XtraBars.Docking.DockManager();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.barButtonItem_ConfirmChange = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockManager = this.dm;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barEditItem_Channel,
            this.barStaticItem_Channel,
            this.barCheckItem_DataMonmitored,
            this.barButtonItem_SearchAvailableDevices,
            this.barButtonItem_DataMonmitored,
            this.barButtonItem_ConfirmChange});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 15;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2,
            this.repositoryItemCheckEdit1});
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Channel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_Channel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_DataMonmitored),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_DataMonmitored),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ConfirmChange),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SearchAvailableDevices)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barStaticItem_Channel
            // 
            this.barStaticItem_Channel.Caption = "Channel";
            this.barStaticItem_Channel.Id = 1;
            this.barStaticItem_Channel.Name = "barStaticItem_Channel";
            this.barStaticItem_Channel.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barEditItem_Channel
            // 
            this.barEditItem_Channel.Caption = "barEditItem1";
            this.barEditItem_Channel.Edit = this.repositoryItemComboBox1;
            this.barEditItem_Channel.Id = 0;
            this.barEditItem_Channel.Name = "barEditItem_Channel";
            this.barEditItem_Channel.EditValueChanged += new System.EventHandler(barEditItem_Channel_EditValueChanged);
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // barCheckItem_DataMonmitored
            // 
            this.barCheckItem_DataMonmitored.Caption = "Data Monmitored(YES)";
            this.barCheckItem_DataMonmitored.Id = 6;
            this.barCheckItem_DataMonmitored.Name = "barCheckItem_DataMonmitored";
            this.barCheckItem_DataMonmitored.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_DataMonmitored_ItemClick);
            // 
            // barButtonItem_DataMonmitored
            // 
            this.barButtonItem_DataMonmitored.Glyph = ((System.Drawing.Image)(resources.GetObject ("barButtonItem_DataMonmitored.Glyph")));
            this.barButtonItem_DataMonmitored.Id = 13;
            this.barButtonItem_DataMonmitored.Name = "barButtonItem_DataMonmitored";
            this.barButtonItem_DataMonmitored.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_DataMonmitored_ItemClick);
       
            this.barButtonItem_SearchAvailableDevices.Caption = "        Search Available Devices";
            this.barButtonItem_SearchAvailableDevices.Id = 7;
            this.barButtonItem_SearchAvailableDevices.Name = "barButtonItem_SearchAvailableDevices";
            this.barButtonItem_SearchAvailableDevices.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SearchAvailableDevices_ItemClick);
            // 
            // dm
            // 
            this.dm.Form = this;
            this.dm.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar"});
            // 
            // repositoryItemComboBox2
            // 
            this.repositoryItemComboBox2.AutoHeight = false;
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // barButtonItem_ConfirmChange
            // 
            this.barButtonItem_ConfirmChange.Caption = "Confirm Change";
            this.barButtonItem_ConfirmChange.Id = 14;
            this.barButtonItem_ConfirmChange.Name = "barButtonItem_ConfirmChange";
            this.barButtonItem_ConfirmChange.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ConfirmChange_ItemClick);
            // 
            // DeviceFeaturesAndSettings_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(784, 462);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "DeviceFeaturesAndSettings_Form";
            this.Text = "DeviceFeaturesAndSettings_Form";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DeviceFeaturesAndSettings_Form_Closing);
            this.SizeChanged += new System.EventHandler(this.DeviceFeaturesAndSettings_Form_SizeChanged);
            this.Load += new System.EventHandler(this.DeviceFeaturesAndSettings_Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);

        }


        
        /// <summary>
        /// Configures the window for the list's usage, selects the entry for curChannel, then
        /// builds the dock panels and their controls. Neither mode-specific branch runs for other
        /// usage values, so the title and toolbar keep their designer settings. It needs at least
        /// curChannel entries in the list.
        /// </summary>
        private void DeviceFeaturesAndSettings_Form_Load(object sender, System.EventArgs e)
        {
            // In AvailableDevices mode the confirm button also writes to hardware, so its caption
            // says so.
            if (detectorDataList.usage == DetectorDataList.enum_Usage.AvailableDevices)
            {
                this.Text = "Device Feaures and Settings(Available Devices)";
                barButtonItem_ConfirmChange.Caption = "Stored into Device(s)";                
            }
            else if (detectorDataList.usage == DetectorDataList.enum_Usage.DataSavedInFile)
            {
                // File data is not tied to hardware, so the monitoring, search and confirm actions
                // are hidden.
                this.Text = "Device Feaures and Settings(Data Saved In File)";
                barCheckItem_DataMonmitored.Visibility = BarItemVisibility.Never;
                barButtonItem_DataMonmitored.Visibility = BarItemVisibility.Never;
                barButtonItem_SearchAvailableDevices.Visibility = BarItemVisibility.Never;
                barButtonItem_ConfirmChange.Visibility = BarItemVisibility.Never;
            }

            this.repositoryItemComboBox_Channel = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            // One item per entry, numbered from 1; a list of 3 gives items 1, 2 and 3.
            for (int i = 0; i < detectorDataList.Count; i++)
            {
                repositoryItemComboBox_Channel.Items.Add(i + 1);
            }
            barEditItem_Channel.Edit = repositoryItemComboBox_Channel;
            // Assigned before the controls exist; if this raises EditValueChanged, the handler's
            // null check on bG_CaliPixelPos_UserControl stops it.
            barEditItem_Channel.EditValue = curChannel;


            // With curChannel 2 this reads entry 1.
            detectorData = detectorDataList[curChannel - 1];

            dataMonmitored = detectorData.DataMonmitored;
            // The caption and glyph show the stored monitoring state; glyphs are loaded from the
            // Images folder under mainForm.systemDirectory.
            if (detectorDataList.usage == DetectorDataList.enum_Usage.AvailableDevices)
            {
                if (dataMonmitored)
                {
                    barCheckItem_DataMonmitored.Caption = "Data Monmitored(YES)";
                    barButtonItem_DataMonmitored.Glyph = MainForm.Image_FromFile(mainForm.systemDirectory + "\\Images\\CHECKMRK.bmp");
                }
                else
                {
                    barCheckItem_DataMonmitored.Caption = "Data NOT Monmitored";
                    barButtonItem_DataMonmitored.Glyph = MainForm.Image_FromFile(mainForm.systemDirectory + "\\Images\\Not_Checked.bmp");
                }
            }


  

            this.dm.Form = this;

            // dockPanel_DeviceFeatures
			this.dockPanel_DeviceFeatures = this.dm.AddPanel(DockingStyle.Fill);
			this.dockPanel_DeviceFeatures.Text = "Device Features";
            this.dockPanel_DeviceFeatures.TabText = this.dockPanel_DeviceFeatures.Text;
			this.dockPanel_DeviceFeatures.Size = new System.Drawing.Size(ClientSize.Width, ClientSize.Height);
            this.dockPanel_DeviceFeatures.Options.ShowAutoHideButton = false;
            this.dockPanel_DeviceFeatures.Options.AllowFloating = false;
            this.dockPanel_DeviceFeatures.Options.ShowCloseButton = false;
            // Every panel carries the current DetectorData in Tag.
            this.dockPanel_DeviceFeatures.Tag = detectorData;

            // dockPanel_WLCali
			this.dockPanel_WLCali = this.dm.AddPanel(DockingStyle.Bottom);
			this.dockPanel_WLCali.Text = "WaveLenth Calibration standards";
			this.dockPanel_WLCali.TabText = this.dockPanel_WLCali.Text;
			this.dockPanel_WLCali.Size = new System.Drawing.Size(ClientSize.Width, ClientSize.Height);
            this.dockPanel_WLCali.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Bottom;
			this.dockPanel_WLCali.Options.ShowAutoHideButton = false;
			this.dockPanel_WLCali.Options.AllowFloating = false;
            this.dockPanel_WLCali.Options.ShowCloseButton = false;
            this.dockPanel_WLCali.Tag = detectorData;
            // Docking as a tab onto the fill panel puts both inside a tab container, which becomes
            // dockPanel_DeviceFeatures.ParentPanel.
            this.dockPanel_WLCali.DockAsTab(this.dockPanel_DeviceFeatures, 1);

            // dockPanel_BG_CaliPixelPos
            this.dockPanel_BG_CaliPixelPos = this.dm.AddPanel(DockingStyle.Bottom);
            this.dockPanel_BG_CaliPixelPos.Text = "BackGround_CalibrationPixelPositions";
            this.dockPanel_BG_CaliPixelPos.TabText = "BG_CaliPixelPos";
            this.dockPanel_BG_CaliPixelPos.Size = new System.Drawing.Size(ClientSize.Width, ClientSize.Height);
            this.dockPanel_BG_CaliPixelPos.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Bottom;
			this.dockPanel_BG_CaliPixelPos.Options.ShowAutoHideButton = false;
			this.dockPanel_BG_CaliPixelPos.Options.AllowFloating = false;
            this.dockPanel_BG_CaliPixelPos.Options.ShowCloseButton = false;
            this.dockPanel_BG_CaliPixelPos.Tag = detectorData;
            this.dockPanel_BG_CaliPixelPos.DockAsTab(this.dockPanel_DeviceFeatures, 2);

            // The acquisition parameters tab exists only for data loaded from a file.
            if (detectorDataList.usage == DetectorDataList.enum_Usage.DataSavedInFile)
            {
                // dockPanel_AcquisitionParameters
                this.dockPanel_AcquisitionParameters = this.dm.AddPanel(DockingStyle.Bottom);
                this.dockPanel_AcquisitionParameters.Text = "Acquisition Parameters";
                this.dockPanel_AcquisitionParameters.TabText = this.dockPanel_AcquisitionParameters.Text;
                this.dockPanel_AcquisitionParameters.Size = new System.Drawing.Size(ClientSize.Width, ClientSize.Height);
                this.dockPanel_AcquisitionParameters.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Bottom;
                this.dockPanel_AcquisitionParameters.Options.ShowAutoHideButton = false;
                this.dockPanel_AcquisitionParameters.Options.AllowFloating = false;
                this.dockPanel_AcquisitionParameters.Options.ShowCloseButton = false;
                this.dockPanel_AcquisitionParameters.Tag = detectorData;
                this.dockPanel_AcquisitionParameters.DockAsTab(this.dockPanel_DeviceFeatures, 2);

            }

       
         

            #region set sizes for panels
            // The tab container exists only after the DockAsTab calls above, so this step must
            // follow them; it is sized to the client area and locked the same way as its tabs.
            DockPanel dockPanel_TabContainer = this.dockPanel_DeviceFeatures.ParentPanel;
            dockPanel_TabContainer.Size = new System.Drawing.Size(ClientSize.Width, ClientSize.Height);
            dockPanel_TabContainer.Options.ShowAutoHideButton = false;
            dockPanel_TabContainer.Options.AllowFloating = false;
            dockPanel_TabContainer.Options.ShowCloseButton = false;

            // Each control is placed in its panel at full client size, given the panel, list,
            // current data and main form, and subscribed to the panel's SizeChanged so it can
            // follow resizing.
            this.deviceFeatures_UserControl = new DeviceFeatures_UserControl();
            this.deviceFeatures_UserControl.Location = new System.Drawing.Point(0, 0);
            this.deviceFeatures_UserControl.Size = new System.Drawing.Size(dockPanel_DeviceFeatures.ClientRectangle.Width, dockPanel_DeviceFeatures.ClientRectangle.Height);
            this.deviceFeatures_UserControl.Name = "DeviceFeatures_UserControl";
            this.deviceFeatures_UserControl.dockPanel = this.dockPanel_DeviceFeatures;
            this.deviceFeatures_UserControl.detectorDataList = this.detectorDataList;
            this.deviceFeatures_UserControl.detectorData = this.detectorData;
            this.deviceFeatures_UserControl.mainForm = mainForm;
            this.dockPanel_DeviceFeatures.SizeChanged += this.deviceFeatures_UserControl.On_SizeChanged_DockPanel;
            this.dockPanel_DeviceFeatures.Controls.Add(this.deviceFeatures_UserControl);
            // CreateControl forces the control's handle into existence, and then its load routine
            // is called directly with null arguments, after all its fields are assigned.
            this.deviceFeatures_UserControl.CreateControl();
            this.deviceFeatures_UserControl.DeviceFeatures_UserControl_Load(null, null);

            this.wLCali_UserControl = new WLCali_UserControl();
            this.wLCali_UserControl.Location = new System.Drawing.Point(0, 0);
            this.wLCali_UserControl.Size = new System.Drawing.Size(dockPanel_WLCali.ClientRectangle.Width, dockPanel_WLCali.ClientRectangle.Height);
            this.wLCali_UserControl.Name = "DeviceFeatures_UserControl";
            this.wLCali_UserControl.dockPanel = this.dockPanel_WLCali;
            this.wLCali_UserControl.detectorDataList = this.detectorDataList;
            this.wLCali_UserControl.detectorData = this.detectorData;
            this.wLCali_UserControl.mainForm = mainForm;
            this.dockPanel_WLCali.SizeChanged += this.wLCali_UserControl.On_SizeChanged_DockPanel;
            this.dockPanel_WLCali.Controls.Add(this.wLCali_UserControl);
            this.wLCali_UserControl.CreateControl();
            this.wLCali_UserControl.WLCali_UserControl_Load(null, null);

            this.bG_CaliPixelPos_UserControl = new BG_CaliPixelPos_UserControl();
            this.bG_CaliPixelPos_UserControl.Location = new System.Drawing.Point(0, 0);
            this.bG_CaliPixelPos_UserControl.Size = new System.Drawing.Size(dockPanel_BG_CaliPixelPos.ClientRectangle.Width, dockPanel_BG_CaliPixelPos.ClientRectangle.Height);
            this.bG_CaliPixelPos_UserControl.Name = "DeviceFeatures_UserControl";
            this.bG_CaliPixelPos_UserControl.dockPanel = this.dockPanel_BG_CaliPixelPos;
            this.bG_CaliPixelPos_UserControl.detectorDataList = this.detectorDataList;
            this.bG_CaliPixelPos_UserControl.detectorData = this.detectorData;
            this.bG_CaliPixelPos_UserControl.mainForm = mainForm;
            this.dockPanel_BG_CaliPixelPos.SizeChanged += this.bG_CaliPixelPos_UserControl.On_SizeChanged_DockPanel;
            this.dockPanel_BG_CaliPixelPos.Controls.Add(this.bG_CaliPixelPos_UserControl);
            this.bG_CaliPixelPos_UserControl.CreateControl();
            this.bG_CaliPixelPos_UserControl.BG_CaliPixelPos_UserControl_Load(null,null);


            // The device features and background pixel position controls get references to each
            // other.
            this.deviceFeatures_UserControl.bG_CaliPixelPos_UserControl = this.bG_CaliPixelPos_UserControl;
            this.bG_CaliPixelPos_UserControl.deviceFeatures_UserControl = this.deviceFeatures_UserControl;

            // Unlike the other three, this control's load routine is not called here.
            if (detectorDataList.usage == DetectorDataList.enum_Usage.DataSavedInFile)
            {
                this.acquisitionParameters_UserControl = new AcquisitionParameters_UserControl();
                this.acquisitionParameters_UserControl.Location = new System.Drawing.Point(0, 0);
                this.acquisitionParameters_UserControl.Size = new System.Drawing.Size(dockPanel_AcquisitionParameters.ClientRectangle.Width, dockPanel_AcquisitionParameters.ClientRectangle.Height);
                this.acquisitionParameters_UserControl.Name = "AcquisitionParameters_UserControl";
                this.acquisitionParameters_UserControl.dockPanel = this.dockPanel_AcquisitionParameters;
                this.acquisitionParameters_UserControl.mainForm = mainForm;
                this.acquisitionParameters_UserControl.detectorDataList = detectorDataList;
                this.acquisitionParameters_UserControl.detectorData = this.detectorData;
                this.dockPanel_AcquisitionParameters.SizeChanged += this.acquisitionParameters_UserControl.On_SizeChanged_DockPanel;
                this.dockPanel_AcquisitionParameters.Controls.Add(this.acquisitionParameters_UserControl);
                // In file mode the acquisition parameters tab is the one shown first.
                this.dm.ActivePanel = dockPanel_AcquisitionParameters;
            }

            #endregion set sizes for panels

        }

        private void DeviceFeaturesAndSettings_Form_SizeChanged(object sender, System.EventArgs e)
        {
            // Resizes the tab container built in Load. The single fill panel tracks the form's
            // client area. Mono sizes the window once before Load has built the panels.
            if (this.dockPanel_DeviceFeatures == null) return;
            this.dockPanel_DeviceFeatures.ParentPanel.Size = new System.Drawing.Size(ClientSize.Width, ClientSize.Height);
        }

        /// <summary>
        /// Pushes this.detectorData into every hosted control and asks each to refresh. Only
        /// deviceFeatures_UserControl is tested for null, so the others are assumed to exist
        /// whenever it does, which Load guarantees; the acquisition control is touched only in
        /// DataSavedInFile mode.
        /// </summary>
        public void UpdateAllPanelsForNew_detectorData()
        {
            if (this.deviceFeatures_UserControl != null)
            {
                this.deviceFeatures_UserControl.detectorData = this.detectorData;
                this.deviceFeatures_UserControl.UpdateUsedDetectorData();

                this.wLCali_UserControl.detectorData = this.detectorData;
                this.wLCali_UserControl.UpdateUsedDetectorData();

                this.bG_CaliPixelPos_UserControl.detectorData = this.detectorData;
                this.bG_CaliPixelPos_UserControl.UpdateUsedDetectorData();

                if (detectorDataList.usage == DetectorDataList.enum_Usage.DataSavedInFile)
                {
                    this.acquisitionParameters_UserControl.detectorData = this.detectorData;
                    this.acquisitionParameters_UserControl.UpdateUsedDetectorData();
                }
            }

        }

        /// <summary>
        /// Switches the shown channel. The guard skips calls made while Load is still building the
        /// window.
        /// </summary>
        private void barEditItem_Channel_EditValueChanged(object sender, System.EventArgs e)
        {
            if (this.bG_CaliPixelPos_UserControl == null) return;

            // The save offer comes before detectorData is reassigned, so CheckToStoreParameters
            // writes the panels' edits into the previous channel's entry rather than the new one.
            if (System.Windows.Forms.MessageBox.Show("Will you save changed settings ?", "confirm changes", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.CheckToStoreParameters("barEditItem_Channel_EditValueChanged");
            }


            // The combo holds the numbers 1..Count, so choosing 3 gives curChannel 3 and entry
            // index 2.
            this.curChannel = System.Convert.ToInt32(this.barEditItem_Channel.EditValue);
            this.detectorData = this.detectorDataList[curChannel - 1];

            if (detectorDataList.usage == DetectorDataList.enum_Usage.AvailableDevices)
            {

                // The monitoring flag is reloaded from the new entry, dropping any toggle not yet
                // stored for the previous one.
                this.dataMonmitored = this.detectorData.DataMonmitored;
                if (this.dataMonmitored)
                {
                    this.barCheckItem_DataMonmitored.Caption = "Data Monmitored(YES)";
                    this.barButtonItem_DataMonmitored.Glyph = MainForm.Image_FromFile(mainForm.systemDirectory + "\\Images\\CHECKMRK.bmp");
                }
                else
                {
                    this.barCheckItem_DataMonmitored.Caption = "Data NOT Monmitored";
                    this.barButtonItem_DataMonmitored.Glyph = MainForm.Image_FromFile(mainForm.systemDirectory + "\\Images\\Not_Checked.bmp");
                }

            }


            // Done last so the panels reload from the entry just selected.
            this.UpdateAllPanelsForNew_detectorData();
        }

        /// <summary>
        /// Toggles only the form's working flag and the toolbar caption and glyph; nothing reaches
        /// DetectorData until CheckToStoreParameters runs. In DataSavedInFile mode the click does
        /// nothing.
        /// </summary>
        private void barButtonItem_DataMonmitored_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

            if (detectorDataList.usage == DetectorDataList.enum_Usage.AvailableDevices)
            {
                this.dataMonmitored = !(this.dataMonmitored);
                this.isParametersChanged = true;
         
                if (this.dataMonmitored)
                {
                    this.barCheckItem_DataMonmitored.Caption = "Data Monmitored(YES)";
                    this.barButtonItem_DataMonmitored.Glyph = MainForm.Image_FromFile(mainForm.systemDirectory + "\\Images\\CHECKMRK.bmp");
                }
                else
                {
                    this.barCheckItem_DataMonmitored.Caption = "Data NOT Monmitored";
                    this.barButtonItem_DataMonmitored.Glyph = MainForm.Image_FromFile(mainForm.systemDirectory + "\\Images\\Not_Checked.bmp");
                }
            }




        }

        /// <summary>
        /// Reloads the device list through the main form, refusing while the collection thread in
        /// the running list is alive.
        /// </summary>
        private void barButtonItem_SearchAvailableDevices_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if ((mainForm.CurDetectorDataList.startToRun != null) && (mainForm.CurDetectorDataList.startToRun.IsAlive))
            {
                System.Windows.Forms.MessageBox.Show("Running Data Collection");
                return;
            }
            // LoadAvailableDevices reports whether any device was found; on success the panels are
            // refreshed from the current detectorData and the device count is shown.
            if (mainForm.availableDevices.LoadAvailableDevices())
            {

                this.UpdateAllPanelsForNew_detectorData();

                System.Windows.Forms.MessageBox.Show(mainForm.availableDevices.Count.ToString()+ " Device(s) Available");
               

            }
            else
            {
                System.Windows.Forms.MessageBox.Show("No Device Available");
            	
            }
  
        }
        /// <summary>
        /// Clears the main form's reference to this window so it no longer points at a closing
        /// form.
        /// </summary>
        private void DeviceFeaturesAndSettings_Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.mainForm.deviceFeaturesAndSettings_Form = null;
        }

        /// <summary>
        /// Writes every channel in the list, not only the one shown. A handle of -1 means the
        /// device is not open. A device opened here is closed again after writing (its handle back
        /// to -1), while an already open handle is left open.
        /// </summary>
        public void StoredIntoDevices()
        {
            for (int i = 0; i < detectorDataList.Count; i++)
            {
                DetectorData curDetectorData = detectorDataList[i];

                // MP9403 devices: features and wavelength calibration are saved, then the device
                // is marked calibrated.
                if (curDetectorData.device.type == Device.enum_Type.MP9403)
                {
                    MP9403 mP9403 = (MP9403)curDetectorData.device;
                    if (mP9403.hDevice != -1)
                    {
                        mP9403.Save_DeviceFeatures();
                        mP9403.Save_WL_CalibrationData_To_Device();
                        mP9403.SetDeviceCalibrated(true);
                    }
                    else
                    {
                        // The handle comes from opening at pCInterfacePos; if opening fails, this
                        // device is skipped without any message.
                        mP9403.hDevice = MP9403.MP9403_OpenDevice(mP9403.pCInterfacePos);
                        if (mP9403.hDevice != -1)
                        {
                            mP9403.Save_DeviceFeatures();
                            mP9403.Save_WL_CalibrationData_To_Device();
                            mP9403.SetDeviceCalibrated(true);
                            MP9403.MP9403_CloseDevice(mP9403.hDevice);
                            mP9403.hDevice = -1;
                        }
                    }
                }
                else if (curDetectorData.device.type == Device.enum_Type.OTO_Visible_1)
                {
                    OTO_Visible_1 oTO_Visible_1 = (OTO_Visible_1)curDetectorData.device;
                    if (oTO_Visible_1.hDevice != -1)
                    {
                        oTO_Visible_1.OTO_Save_DeviceFeatures_ThreadSyn();
                        oTO_Visible_1.OTO_Read_DeviceFeatures_ThreadSyn();  // correct device's features
                        oTO_Visible_1.OTO_Save_BackGround_CalibrationPixelPositions_To_Device_ThreadSyn();
                        oTO_Visible_1.OTO_Read_BackGround_CalibrationPixelPositions_From_Device_ThreadSyn();
                        oTO_Visible_1.OTO_Save_WL_CalibrationData_To_Device_ThreadSyn();
                        oTO_Visible_1.OTO_Read_WL_CalibrationData_From_Device_DotNet_ThreadSyn();
                    }
                    else
                    {
                        // Open_Device_ThreadSyn sets hDevice; a value of -1 afterwards means
                        // opening failed and nothing is written.
                        oTO_Visible_1.Open_Device_ThreadSyn();
                        if (oTO_Visible_1.hDevice != -1)
                        {
                            oTO_Visible_1.OTO_Save_DeviceFeatures_ThreadSyn();
                            oTO_Visible_1.OTO_Read_DeviceFeatures_ThreadSyn();  // correct device's features
                            oTO_Visible_1.OTO_Save_BackGround_CalibrationPixelPositions_To_Device_ThreadSyn();
                            oTO_Visible_1.OTO_Save_BackGround_CalibrationPixelPositions_To_Device_ThreadSyn();
                            oTO_Visible_1.OTO_Save_WL_CalibrationData_To_Device_ThreadSyn();
                            oTO_Visible_1.OTO_Read_WL_CalibrationData_From_Device_DotNet_ThreadSyn();
                            oTO_Visible_1.Close_Device_ThreadSyn();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Moves the edited values from the hosted controls into detectorData, then, in
        /// AvailableDevices mode, mirrors them into the main form's running list, saves settings
        /// and writes all channels to hardware. In file mode only the confirm button's call
        /// refreshes the panels; the channel handler refreshes them itself after switching.
        /// </summary>
        public void CheckToStoreParameters(string callingFunction)
        {

            // Feature values come from deviceFeatures_UserControl;
            // CheckAndCorrectErrorFeaturesSetting is applied after all of them are set.
            detectorData.device.deviceNameAndVersion = this.deviceFeatures_UserControl.deviceNameAndVersion;
            detectorData.device.deviceID = this.deviceFeatures_UserControl.deviceID;
            detectorData.device.deviceFirmWareVersion = this.deviceFeatures_UserControl.deviceFirmWareVersion;
            detectorData.device.pixelForOneFrame = this.deviceFeatures_UserControl.pixelForOneFrame;
            detectorData.device.PixelStart = this.deviceFeatures_UserControl.pixelStart;
            detectorData.device.PixelEnd = this.deviceFeatures_UserControl.pixelEnd;
            detectorData.device.WaveLengthStart = this.deviceFeatures_UserControl.waveLengthStart;
            detectorData.device.WaveLengthEnd = this.deviceFeatures_UserControl.waveLengthEnd;
            detectorData.device.curveColor = this.deviceFeatures_UserControl.curveColor;
            detectorData.device.CheckAndCorrectErrorFeaturesSetting();

            // copy peakList_WLCali_UserControl to detectorData.peakListCali_WL
            detectorData.peakList_WLCali.Clear();
            // The calibration peaks are copied over and the control's list is then emptied, so the
            // control holds no peaks until it is given data again.
            for (int i = 0; i < this.wLCali_UserControl.peakList_WLCali.Count; i++)
            {
                Peak peak = this.wLCali_UserControl.peakList_WLCali[i];
                detectorData.peakList_WLCali.Add(peak);
            }
            this.wLCali_UserControl.peakList_WLCali.Clear();
            detectorData.CheckToCorrect_peakList_WLCali();

            // copy bG_CaliPixelPos_s
            detectorData.bG_CaliPixelPos_s.Clear();
            // Each position is rebuilt as a new IndexedFloatValue owned by the target list,
            // keeping only floatValue; the control's list is then emptied.
            for (int i = 0; i < this.bG_CaliPixelPos_UserControl.bG_CaliPixelPos_s.Count; i++)
            {
                detectorData.bG_CaliPixelPos_s.Add(new IndexedFloatValue(detectorData.bG_CaliPixelPos_s,this.bG_CaliPixelPos_UserControl.bG_CaliPixelPos_s[i].floatValue));
            }
            this.bG_CaliPixelPos_UserControl.bG_CaliPixelPos_s.Clear();
            detectorData.CheckToCorrect_bG_CaliPixelPos_s();

            // Called after the calibration inputs have been replaced.
            detectorData.ClearAll_WaveLengthAndFactor_Factor_IntensityCalibration();

            if (detectorDataList.usage == DetectorDataList.enum_Usage.AvailableDevices)
            {
                detectorData.DataMonmitored = this.dataMonmitored;

                // A non-null startToRun means collection has been started, so the matching entry
                // in the running list, found by IndexInList, gets the pixel range, wavelength
                // range, curve color, peaks and background positions.
                if (mainForm.CurDetectorDataList.startToRun != null)
                {
                    // sync _WL_CalibrationPoints  curDetectorDataList, because The CollectingData thread is active
                    DetectorData curDetectorDataList_detectorData = mainForm.CurDetectorDataList[detectorData.IndexInList];

                    detectorData.device.deviceNameAndVersion = this.deviceFeatures_UserControl.deviceNameAndVersion;
                    detectorData.device.deviceID = this.deviceFeatures_UserControl.deviceID;
                    detectorData.device.deviceFirmWareVersion = this.deviceFeatures_UserControl.deviceFirmWareVersion;
                    detectorData.device.pixelForOneFrame = this.deviceFeatures_UserControl.pixelForOneFrame;
                    curDetectorDataList_detectorData.device.PixelStart = this.deviceFeatures_UserControl.pixelStart;
                    curDetectorDataList_detectorData.device.PixelEnd = this.deviceFeatures_UserControl.pixelEnd;
                    curDetectorDataList_detectorData.device.WaveLengthStart = this.deviceFeatures_UserControl.waveLengthStart;
                    curDetectorDataList_detectorData.device.WaveLengthEnd = this.deviceFeatures_UserControl.waveLengthEnd;
                    curDetectorDataList_detectorData.device.curveColor = this.deviceFeatures_UserControl.curveColor;
                    detectorData.device.CheckAndCorrectErrorFeaturesSetting();

                    // copy detectorData.peakList_WLCali to curDetectorDataList_detectorData.peakList_WLCali
                    curDetectorDataList_detectorData.peakList_WLCali.Clear();
                    for (int i = 0; i < detectorData.peakList_WLCali.Count; i++)
                    {
                        Peak peak = detectorData.peakList_WLCali[i];
                        curDetectorDataList_detectorData.peakList_WLCali.Add(peak);
                    }
                    curDetectorDataList_detectorData.CheckToCorrect_peakList_WLCali();
                    


                    // copy bG_CaliPixelPos_s
                    curDetectorDataList_detectorData.bG_CaliPixelPos_s.Clear();
                    for (int i = 0; i < detectorData.bG_CaliPixelPos_s.Count; i++)
                    {
                        curDetectorDataList_detectorData.bG_CaliPixelPos_s.Add(new IndexedFloatValue(curDetectorDataList_detectorData.bG_CaliPixelPos_s, detectorData.bG_CaliPixelPos_s[i].floatValue));
                    }
                    curDetectorDataList_detectorData.CheckToCorrect_bG_CaliPixelPos_s();

                    mainForm.CurDetectorDataList[detectorData.IndexInList].ClearAll_WaveLengthAndFactor_Factor_IntensityCalibration();
                }

                // Settings are saved before hardware writing, and StoredIntoDevices writes every
                // channel in the list, not only the one edited.
                detectorDataList.isParametersChanged_CopyedTo_CurDetectorDataList = false;
                this.mainForm.SaveSystemSettings();
                this.StoredIntoDevices();

            }
            else if (detectorDataList.usage == DetectorDataList.enum_Usage.DataSavedInFile)
            {
                // The string is compared literally, so only the exact caller name
                // "barButtonItem_ConfirmChange" triggers the refresh.
                if (callingFunction== "barButtonItem_ConfirmChange")
                {
                    this.UpdateAllPanelsForNew_detectorData();
                }
            }
        }




        /// <summary>
        /// Sets DialogResult to Abort.
        /// </summary>
        private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Abort;
        }




        /// <summary>
        /// Requires a password, validates the calibration peaks, stores the parameters and closes
        /// with OK. A cancelled password dialog or a wrong password stops before anything is
        /// stored.
        /// </summary>
        private void barButtonItem_ConfirmChange_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PassWordForm passWordForm = new PassWordForm();
            if (passWordForm.ShowDialog() == DialogResult.OK)
            {
                string pswd = System.Convert.ToString(passWordForm.textEdit_PassWord.EditValue);
                // The entry is upper-cased and then compared against fixed strings.
                pswd = pswd.ToUpper();
                if ((pswd != "PASSWORD_PLACEHOLDER") && (pswd != "password_placeholder"))
                {
                    System.Windows.Forms.MessageBox.Show("Correct PassWord is necessary");
                    return;
                }

            }
            else
            {
                return;
            }

            // Peaks are sorted by central pixel before the reasonableness check; if the check
            // fails the handler returns without storing or closing.
            this.wLCali_UserControl.peakList_WLCali.Sort_CentralPixels();
            if (!this.wLCali_UserControl.peakList_WLCali.IsStandardWaveLengthsReasonableForCalibration())
            {
                return;
            }

            this.CheckToStoreParameters("barButtonItem_ConfirmChange");

            // For file data the main form also refreshes its own panels from its current data.
            if (detectorDataList.usage == DetectorDataList.enum_Usage.DataSavedInFile)
            {
                this.mainForm.UpdateAllPanelsForNew_CurDetectorData();
            }

            // Calls Set on the running list's useDynamicRangesWhenCollectingData after storing.
            this.mainForm.CurDetectorDataList.useDynamicRangesWhenCollectingData.Set();



            // Setting DialogResult ends the dialog when the form was opened with ShowDialog.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;



        }


    }
}
