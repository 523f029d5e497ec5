/*
 * Runs and shows a time scan in a window. The constructor builds a SampleRun with four
 * DetectorData entries, at 500, 550, 600 and 650 in that order, and binds the main form's device
 * data chosen by an index. The Load handler runs its body once, guarded by the `loaded` event. It
 * docks one panel holding a DetectorCurve_UserControl and creates the delegates other code uses to
 * update contents and the status text. Menu handlers start or stop acquisition on a high-priority
 * thread, save and reopen `.sru` files through BinaryFormatter, export one curve as text and open
 * the settings dialog. Static helpers draw a GraphicsPath through Win32 calls and build a
 * rectangle from two corners.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters;
using DevExpress.XtraBars;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.IO;
using GalmeLio;

namespace Practice
{
    /// <summary>
    /// SampleRunForm 的摘要描述。
    /// </summary>
    public class SampleRunForm : System.Windows.Forms.Form
    {

        /// <summary>
        /// Used as an index into both mainForm.CurDetectorDataList and sampleRun.detectorDataList.
        /// The constructor's list has four entries, so the value must be 0 to 3 for its lookup.
        /// </summary>
        public int detectorData_Device_IndexInList = 0; //對應DetectorDataDevice


        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;


        /// <summary>
        /// Source of the device detector data. It is also used to start or toggle the main form's
        /// continuous scan.
        /// </summary>
        public MainForm mainForm = null;

        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarManager bm;
        private DevExpress.XtraBars.BarSubItem File_barSubItem;
        private DevExpress.XtraBars.BarButtonItem Start_barButtonItem;
        private DevExpress.XtraBars.BarButtonItem Stop_barButtonItem;
        private DevExpress.XtraBars.BarButtonItem OpenNewFile;
        private DevExpress.XtraBars.BarButtonItem OpenFile;
        private DevExpress.XtraBars.BarButtonItem SaveFile;
        private DevExpress.XtraBars.BarSubItem RawData;
        private DevExpress.XtraBars.BarButtonItem SaveAs;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarButtonItem ExportRawDataByNote;
        private DevExpress.XtraBars.BarButtonItem ExportRawDataByExcel;
        private DevExpress.XtraBars.BarButtonItem Copy;
        private DevExpress.XtraBars.BarButtonItem SimplePrint;
        private DevExpress.XtraBars.BarEditItem progressbarControl_barEditItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        public DevExpress.XtraBars.BarStaticItem Status_barStaticItem;
        private DevExpress.XtraBars.BarSubItem View_barSubItem;
        private DevExpress.XtraBars.BarButtonItem originalRanges_barButtonItem;
        private DevExpress.XtraBars.Docking.DockManager dm;
        /// <summary>
        /// Null until Load creates the panel. SampleRunForm_SizeChanged checks for null before
        /// resizing it.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel detectorCurve_dP = null;
        /// <summary>
        /// Created in Load over detectorDataList[0], the 500 entry, whatever the device index is.
        /// </summary>
        public DetectorCurve_UserControl detectorCurve_UC = null;


        /// <summary>
        /// Entry of sampleRun.detectorDataList picked by detectorData_Device_IndexInList. The open
        /// handler also uses it as a loop cursor before resetting it.
        /// </summary>
        public DetectorData curDetectorData = null;


        /// <summary>
        /// Title captured at the end of Load, which MemberModified adds "*" to. Before Load it is
        /// null, and concatenating null gives an empty string, so the title would become just "*".
        /// </summary>
        private string originalText = null;


        /// <summary>
        /// Designer container. Dispose disposes it only when it is non-null.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The run whose detector list, file name and acquisition thread every handler reads.
        /// </summary>
        public SampleRun sampleRun = null;

        /// <summary>
        /// Starts unsignaled. Load sets it and tests it without waiting, so later Load calls return
        /// at once.
        /// </summary>
        public System.Threading.ManualResetEvent loaded = new System.Threading.ManualResetEvent(false);

        private DevExpress.XtraBars.BarButtonItem barButtonItem_OpenFile;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ExportRawData;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Settings;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Run;


        /// <summary>
        /// Builds the run and its four detector entries, then binds the device entry and
        /// curDetectorData by the given index.
        /// </summary>
        public SampleRunForm(MainForm mainForm, int detectorData_Device_IndexInList)
        {
            InitializeComponent();

            this.detectorData_Device_IndexInList = detectorData_Device_IndexInList;
            this.mainForm = mainForm;

            sampleRun = new SampleRun(mainForm);
            // Each DetectorData is given the list it is then added to. List order fixes the index:
            // 0 is 500, 3 is 650.
            DetectorData detectorData = new DetectorData(sampleRun.detectorDataList);
            detectorData.waveLengthInTimeScan = 500.0F;
            sampleRun.detectorDataList.Add(detectorData);
            detectorData = new DetectorData(sampleRun.detectorDataList);
            detectorData.waveLengthInTimeScan = 550.0F;
            sampleRun.detectorDataList.Add(detectorData);
            detectorData = new DetectorData(sampleRun.detectorDataList);
            detectorData.waveLengthInTimeScan = 600.0F;
            sampleRun.detectorDataList.Add(detectorData);
            detectorData = new DetectorData(sampleRun.detectorDataList);
            detectorData.waveLengthInTimeScan = 650.0F;
            sampleRun.detectorDataList.Add(detectorData);

            // Called only after all four entries are added, so the displayed curve list covers all
            // of them.
            sampleRun.detectorDataList.Update_displayedCurveList();

            // detectorCurve的資料都在detectorDataList中, 所以只要一個detectorCurve就可以控制所有curve,
            sampleRun.detectorDataList.detectorData_Device = mainForm.CurDetectorDataList[detectorData_Device_IndexInList];
            // Same index as the device lookup above. For example, index 2 selects the 600 entry.
            curDetectorData = sampleRun.detectorDataList[detectorData_Device_IndexInList];
            sampleRun.MemberModified = false; // nothing to save in a new run
        }



        /// <summary>
        /// Form-level flag, separate from sampleRun.MemberModified, which the open handler checks.
        /// </summary>
        private bool memberModified = false;

        /// <summary>
        /// The setter returns early when the value does not change, so the title is rewritten only
        /// on real transitions. For example, "時間掃描: a.sru" becomes "時間掃描: a.sru*" and back.
        /// </summary>
        public bool MemberModified
        {
            get { return memberModified; }
            set
            {
                if (MemberModified == value) return;
                memberModified = value;
                if (memberModified == true)
                {
                    this.Text = originalText + "*";
                }
                else
                {
                    this.Text = originalText;
                }
            }
        }

        /// <summary>
        /// Write-only alias that forwards to MemberModified.
        /// </summary>
        public bool MemberModified_InIndependentFiles
        {
            set
            {
                MemberModified = value;
            }
        }


        /// <summary>
        /// Clears the run's back reference while holding the detector list's exclusive-use mutex.
        /// Code that takes the same mutex sees the reference either set or null, never changing
        /// mid-use. WaitOne blocks until the mutex is free.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            sampleRun.detectorDataList.tobeExclusivelyUsed.WaitOne();

            sampleRun.sampleRunForm = null; //要自己釋放 sampleRunForm
            sampleRun.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();


            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼
        /// <summary>
        /// 此為設計工具支援所必須的方法 - 請不要使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.bm = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.File_barSubItem = new DevExpress.XtraBars.BarSubItem();
            this.SaveFile = new DevExpress.XtraBars.BarButtonItem();
            this.SaveAs = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_OpenFile = new DevExpress.XtraBars.BarButtonItem();
            this.RawData = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItem_ExportRawData = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Settings = new DevExpress.XtraBars.BarButtonItem();
            this.View_barSubItem = new DevExpress.XtraBars.BarSubItem();
            this.originalRanges_barButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.Status_barStaticItem = new DevExpress.XtraBars.BarStaticItem();
            this.progressbarControl_barEditItem = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.dm = new DevExpress.XtraBars.Docking.DockManager();
            this.Start_barButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.Stop_barButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.OpenNewFile = new DevExpress.XtraBars.BarButtonItem();
            this.OpenFile = new DevExpress.XtraBars.BarButtonItem();
            this.ExportRawDataByNote = new DevExpress.XtraBars.BarButtonItem();
            this.SimplePrint = new DevExpress.XtraBars.BarButtonItem();
            this.ExportRawDataByExcel = new DevExpress.XtraBars.BarButtonItem();
            this.Copy = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Run = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.bm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dm)).BeginInit();
            this.SuspendLayout();
            // 
            // bm
            // 
            this.bm.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2});
            this.bm.DockControls.Add(this.barDockControlTop);
            this.bm.DockControls.Add(this.barDockControlBottom);
            this.bm.DockControls.Add(this.barDockControlLeft);
            this.bm.DockControls.Add(this.barDockControlRight);
            this.bm.DockManager = this.dm;
            this.bm.Form = this;
            this.bm.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.File_barSubItem,
            this.Start_barButtonItem,
            this.Stop_barButtonItem,
            this.OpenNewFile,
            this.OpenFile,
            this.SaveFile,
            this.RawData,
            this.ExportRawDataByNote,
            this.SaveAs,
            this.Status_barStaticItem,
            this.SimplePrint,
            this.ExportRawDataByExcel,
            this.Copy,
            this.progressbarControl_barEditItem,
            this.View_barSubItem,
            this.originalRanges_barButtonItem,
            this.barButtonItem_OpenFile,
            this.barButtonItem_ExportRawData,
            this.barButtonItem_Settings,
            this.barButtonItem_Run});
            this.bm.MainMenu = this.bar1;
            this.bm.MaxItemId = 36;
            this.bm.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar1});
            this.bm.StatusBar = this.bar2;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.File_barSubItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Settings),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Run),
            new DevExpress.XtraBars.LinkPersistInfo(this.View_barSubItem)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // File_barSubItem
            // 
            this.File_barSubItem.Caption = "檔案";
            this.File_barSubItem.Id = 1;
            this.File_barSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.SaveFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.SaveAs),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_OpenFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.RawData)});
            this.File_barSubItem.Name = "File_barSubItem";
            // 
            // SaveFile
            // 
            this.SaveFile.Caption = "儲存";
            this.SaveFile.Id = 10;
            this.SaveFile.Name = "SaveFile";
            this.SaveFile.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.SaveFile.ItemClick += new ItemClickEventHandler(this.SaveFile_ItemClick);
            // 
            // SaveAs
            // 
            this.SaveAs.Caption = "另存";
            this.SaveAs.Id = 15;
            this.SaveAs.Name = "SaveAs";
            this.SaveAs.ItemClick += new ItemClickEventHandler(this.SaveAs_ItemClick);
            // 
            // barButtonItem_OpenFile
            // 
            this.barButtonItem_OpenFile.Caption = "開起舊檔";
            this.barButtonItem_OpenFile.Id = 28;
            this.barButtonItem_OpenFile.Name = "barButtonItem_OpenFile";
            this.barButtonItem_OpenFile.ItemClick += new ItemClickEventHandler(this.barButtonItem_OpenFile_ItemClick);
            // 
            // RawData
            // 
            this.RawData.Caption = "原始數據";
            this.RawData.Id = 12;
            this.RawData.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExportRawData)});
            this.RawData.Name = "RawData";
            // 
            // barButtonItem_ExportRawData
            // 
            this.barButtonItem_ExportRawData.Caption = "轉出原始數據";
            this.barButtonItem_ExportRawData.Id = 32;
            this.barButtonItem_ExportRawData.Name = "barButtonItem_ExportRawData";
            this.barButtonItem_ExportRawData.ItemClick += new ItemClickEventHandler(this.barButtonItem_ExportRawData_ItemClick);
            // 
            // barButtonItem_Settings
            // 
            this.barButtonItem_Settings.Caption = "設定";
            this.barButtonItem_Settings.Id = 33;
            this.barButtonItem_Settings.Name = "barButtonItem_Settings";
            this.barButtonItem_Settings.ItemClick += new ItemClickEventHandler(this.barButtonItem_Settings_ItemClick);
            // 
            // View_barSubItem
            // 
            this.View_barSubItem.Caption = "檢視";
            this.View_barSubItem.Id = 26;
            this.View_barSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.originalRanges_barButtonItem)});
            this.View_barSubItem.Name = "View_barSubItem";
            // 
            // originalRanges_barButtonItem
            // 
            this.originalRanges_barButtonItem.Caption = "顯示原始範圍";
            this.originalRanges_barButtonItem.Id = 27;
            this.originalRanges_barButtonItem.Name = "originalRanges_barButtonItem";
            this.originalRanges_barButtonItem.ItemClick += new ItemClickEventHandler(this.originalRanges_barButtonItem_ItemClick);
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 2";
            this.bar2.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.Status_barStaticItem),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.progressbarControl_barEditItem, "", false, true, true, 96)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Custom 2";
            // 
            // Status_barStaticItem
            // 
            this.Status_barStaticItem.Caption = "Status";
            this.Status_barStaticItem.Id = 16;
            this.Status_barStaticItem.Name = "Status_barStaticItem";
            this.Status_barStaticItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // progressbarControl_barEditItem
            // 
            this.progressbarControl_barEditItem.Caption = "ProgressBar";
            this.progressbarControl_barEditItem.Edit = this.repositoryItemProgressBar1;
            this.progressbarControl_barEditItem.Id = 24;
            this.progressbarControl_barEditItem.Name = "progressbarControl_barEditItem";
            // 
            // repositoryItemProgressBar1
            // 
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            // 
            // dm
            // 
            this.dm.Form = this;
            this.dm.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar"});
            // 
            // Start_barButtonItem
            // 
            this.Start_barButtonItem.Caption = "開始進行樣品測試";
            this.Start_barButtonItem.Id = 6;
            this.Start_barButtonItem.Name = "Start_barButtonItem";
            // 
            // Stop_barButtonItem
            // 
            this.Stop_barButtonItem.Caption = "停止進行樣品測試";
            this.Stop_barButtonItem.Id = 7;
            this.Stop_barButtonItem.Name = "Stop_barButtonItem";
            // 
            // OpenNewFile
            // 
            this.OpenNewFile.Caption = "新增";
            this.OpenNewFile.Id = 8;
            this.OpenNewFile.Name = "OpenNewFile";
            // 
            // OpenFile
            // 
            this.OpenFile.Caption = "開啟";
            this.OpenFile.Id = 9;
            this.OpenFile.Name = "OpenFile";
            // 
            // ExportRawDataByNote
            // 
            this.ExportRawDataByNote.Caption = ".txt 檔";
            this.ExportRawDataByNote.Id = 13;
            this.ExportRawDataByNote.Name = "ExportRawDataByNote";
            this.ExportRawDataByNote.ItemClick += new ItemClickEventHandler(this.ExportRawDataByNote_ItemClick);
            // 
            // SimplePrint
            // 
            this.SimplePrint.Caption = "簡單列印";
            this.SimplePrint.Id = 19;
            this.SimplePrint.Name = "SimplePrint";
            // 
            // ExportRawDataByExcel
            // 
            this.ExportRawDataByExcel.Caption = "Excel檔";
            this.ExportRawDataByExcel.Id = 21;
            this.ExportRawDataByExcel.Name = "ExportRawDataByExcel";
            this.ExportRawDataByExcel.ItemClick += new ItemClickEventHandler(this.ExportRawDataByExcel_ItemClick);
            // 
            // Copy
            // 
            this.Copy.Caption = "複製";
            this.Copy.Id = 22;
            this.Copy.Name = "Copy";
            // 
            // barButtonItem_Run
            // 
            this.barButtonItem_Run.Caption = "進行";
            this.barButtonItem_Run.Id = 35;
            this.barButtonItem_Run.Name = "barButtonItem_Run";
            this.barButtonItem_Run.ItemClick += new ItemClickEventHandler(this.barButtonItem_Run_ItemClick);
            // 
            // SampleRunForm
            // 
            this.AllowDrop = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ClientSize = new System.Drawing.Size(791, 466);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "SampleRunForm";
            this.Text = "時間掃描";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SampleRunForm_Closing);
            this.SizeChanged += new EventHandler(this.SampleRunForm_SizeChanged);
            this.Load += new EventHandler(this.SampleRunForm_Load);
            this.Closed += new EventHandler(this.SampleRunForm_Closed);
            ((System.ComponentModel.ISupportInitialize)(this.bm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dm)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        //use Win32
        [DllImport("Win32PInvoke.dll")]
        private static extern Int32 SetROP2_Win32PInvoke(IntPtr hdc, string fnDrawMode);
        /// <summary>
        /// The pen colour, style and drawing mode are passed as strings to the native helper.
        /// </summary>
        [DllImport("Win32PInvoke.dll")]
        public static extern bool LineTo_Win32PInvoke(IntPtr hdc, int nXEnd, int nYEnd, string penColor, string penStyle, int penWidth);
        [DllImport("Win32PInvoke.dll")]
        private static extern bool MoveToEx_Win32PInvoke(IntPtr hdc, int X, int Y, string penColor, string penStyle, int penWidth);


        /// <summary>
        /// Also public, so it can be called directly. The `loaded` check makes repeated calls
        /// harmless.
        /// </summary>
        public void SampleRunForm_Load(System.Object sender,
                                System.EventArgs e)
        {

            // A zero timeout makes this a non-blocking test of whether Load has already run.
            if (loaded.WaitOne(0, true) == true) return;

            // 以下會做 detectorDataList_dP.Text = "XXX"; 也是 Text reset; 所以上述 early return 必須保留;
            sampleRun.sampleRunForm = this;

            // Panel creation sits between BeginInit and EndInit, so the dock manager applies the
            // panel settings together.
            dm.Form = this;
            dm.BeginInit();
            // The panel is docked at the top.
            this.detectorCurve_dP = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);

            //for pin
            detectorCurve_dP.Text = "DetectorCurve";
            detectorCurve_dP.TabText = "DetectorCurve";
            // Height is the client height minus 24. SampleRunForm_SizeChanged applies the same
            // formula on every resize.
            detectorCurve_dP.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - 24);
            detectorCurve_dP.Location = new Point(0, 0);
            // Options remove floating, closing and auto-hide, and forbid docking at the bottom.
            detectorCurve_dP.Options.ShowAutoHideButton = false;
            detectorCurve_dP.Options.AllowFloating = false;
            detectorCurve_dP.Options.ShowCloseButton = false;
            detectorCurve_dP.Options.ShowAutoHideButton = false;
            detectorCurve_dP.Options.AllowDockBottom = false;
            detectorCurve_dP.Options.AllowDockFill = true;

            // The control receives entry 0 here, while the open handler later repoints its picture
            // box to curDetectorData.
            detectorCurve_UC = new DetectorCurve_UserControl(sampleRun.detectorDataList[0]);
            detectorCurve_UC.dockPanel = detectorCurve_dP;
            detectorCurve_UC.Size = new Size(detectorCurve_dP.ClientSize.Width, detectorCurve_dP.ClientSize.Height);
            detectorCurve_UC.Location = new Point(0, 0);
            detectorCurve_UC.Name = "DetectorCurve_UserControl";
            detectorCurve_UC.sampleRunForm = this;

            // Panel resizes are forwarded so the user control can resize itself.
            detectorCurve_dP.SizeChanged += detectorCurve_UC.detectorCurve_dP_SizeChanged;

            detectorCurve_dP.Controls.Add(detectorCurve_UC);
            // The delegate is created only here, so it stays null until the form has loaded.
            status_barStaticItemCaptionChange_Delegate = new Status_barStaticItemCaptionChange_Delegate(Status_barStaticItemCaptionChange);


            // The print button is handled by the user control, which owns the drawing.
            SimplePrint.ItemClick += new ItemClickEventHandler(detectorCurve_UC.SimplePrint_ItemClick);
            dm.EndInit();


            // Sets the title first, then copies it into originalText, so the "*" added by
            // MemberModified follows this text.
            this.Text = "時間掃描: " + sampleRun.fileName;
            originalText = this.Text;


            // When the run has a parent, the Save button is kept hidden.
            if (sampleRun.parent != null)
            {
                SaveFile.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }

            // Set directly rather than through Status_barStaticItemCaptionChange, so the Run
            // button keeps its "進行" caption.
            Status_barStaticItem.Caption = "準備";

            // Signals both the run's event and this form's `loaded` event, after all setup is
            // done.
            sampleRun.loaded_sampleRunForm.Set(); //通知既有的sampleRunList 被開啟了.
            loaded.Set();

            // Created last; before this point update_Contents_Delegate is null.
            update_Contents_Delegate = new Update_Contents_Delegate(UpdateContents);
            this.WindowState = FormWindowState.Maximized;
        }


        /// <summary>
        /// Signature of UpdateContents, so other code can invoke it through
        /// update_Contents_Delegate.
        /// </summary>
        public delegate void Update_Contents_Delegate();
        public Update_Contents_Delegate update_Contents_Delegate = null;

        /// <summary>
        /// Only forwards to the user control, which does the redraw.
        /// </summary>
        public void UpdateContents()
        {
            // 一定由 Main Thread的 TimerHandler來進行; previously 由 data I/O來進行,  會與 Main Therad 衝突.
            detectorCurve_UC.UpdateContents();
        }

        /// <summary>
        /// Keeps the docked panel filling the client area minus 24 pixels, the same formula Load
        /// uses.
        /// </summary>
        private void SampleRunForm_SizeChanged(object sender, System.EventArgs e)
        {
            // Resizes can occur before Load has created the panel.
            if (detectorCurve_dP == null) return;

            detectorCurve_dP.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - 24);
            detectorCurve_dP.Location = new Point(0, 0);
        }


        /// <summary>
        /// Refuses to close whenever the acquisition thread field is set, whether or not the thread
        /// is still alive. The Run handler waits for this field to become null after stopping.
        /// </summary>
        public void SampleRunForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            if (sampleRun.DetectorDataList.startToRun != null)
            {
                MessageBox.Show(" 樣品進行中 ");
                e.Cancel = true;
                return;
            }
        }

        private void barButtonItem_OpenFile_ItemClick(object sender, ItemClickEventArgs e)
        {

            // Here, unlike Closing, a finished thread that is still referenced does not block
            // opening.
            if (sampleRun.detectorDataList.startToRun != null && sampleRun.detectorDataList.startToRun.IsAlive)
            {
                MessageBox.Show("Running Data Collection");
                return;
            }


            // Only Yes saves. No and Cancel both go on to the open dialog.
            if (sampleRun.MemberModified == true)
            {
                DialogResult dr = DialogResult.None;
                dr = MessageBox.Show(this, "檔案已變更, 是否儲存 ?", "儲存檔案", MessageBoxButtons.YesNoCancel);
                if (dr == DialogResult.Yes)
                {
                    // Saves as File > Save does: to the run's file, or through Save As when it has none.
                    SaveFile_ItemClick(null, null);
                }
            }

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "SampleRun files (*.sru)|*.sru";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.InitialDirectory = "c:\\";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                Stream stream;
                if ((stream = openFileDialog.OpenFile()) != null)
                {

                    // Clears each entry's point and displayed-curve lists before the list itself
                    // is emptied, so the old entries hold no data.
                    for (int index = 0; index < sampleRun.detectorDataList.Count; index++)
                    {
                        curDetectorData = sampleRun.detectorDataList[index];
                        curDetectorData.detectorPointList.Clear();
                        curDetectorData.displayedCurveList.Clear();
                    }

                    sampleRun.detectorDataList.Clear();


                    // The binder is set on the formatter before DeSerialize reads the stream.
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Binder = new SpectrumFileBinder();
                    sampleRun.DeSerialize(stream, binaryFormatter);
                    stream.Close();
                    // Stores the chosen path, which Save then writes back to.
                    sampleRun.fileName = openFileDialog.FileName;

                    // After the list has been refilled, the device entry and curDetectorData are
                    // bound again with the constructor's index.
                    sampleRun.detectorDataList.detectorData_Device = mainForm.CurDetectorDataList[this.detectorData_Device_IndexInList];
                    curDetectorData = sampleRun.detectorDataList[detectorData_Device_IndexInList];

                    // Points the existing picture box and the time axis at the new current entry,
                    // so drawing uses the loaded data.
                    detectorCurve_UC.detectorCurve_DPB.detectorData = curDetectorData;
                    curDetectorData.displayedCurveList.displayedTimeAxis.detectorCurvePictureBox = detectorCurve_UC.detectorCurve_DPB;


                    this.Text = "時間掃描: " + openFileDialog.FileName;
                    // Ranges are taken from entry 0's displayed curve list. Peak paths are flagged
                    // for rebuild, and the layout flag is set before Refresh.
                    curDetectorData.InitialDisplayedRanges(sampleRun.DetectorDataList[0].displayedCurveList);
                    curDetectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
                    detectorCurve_UC.detectorCurve_DPB.haveToReArrangeLayOut.Set();
                    detectorCurve_UC.detectorCurve_DPB.Refresh();


                }
            }

        }

        /// <summary>
        /// Called with null arguments from the open and settings handlers. The sender and arguments
        /// are not read.
        /// </summary>
        public void SaveFile_ItemClick(object sender, ItemClickEventArgs e)
        {

            if (sampleRun.detectorDataList.startToRun != null && sampleRun.detectorDataList.startToRun.IsAlive)
            {
                MessageBox.Show(" 正在接收偵檢器訊號,無法儲存 ");
                return;
            }



            // An empty file name goes to Save As instead, which asks the user for a path.
            if (sampleRun.fileName != "")
            {
                // FileMode.Create truncates an existing file before Do_Save writes it.
                Stream stream = new FileStream(sampleRun.fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                Do_Save(stream);
                stream.Close();

            }
            else
            {
                Do_SaveAs();
            }

        }

        /// <summary>
        /// Same running-thread check as Save, but always asks for a path.
        /// </summary>
        private void SaveAs_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (sampleRun.detectorDataList.startToRun != null && sampleRun.detectorDataList.startToRun.IsAlive)
            {
                MessageBox.Show(" 正在接收偵檢器訊號,無法儲存 ");
                return;
            }


            Do_SaveAs();
        }


        /// <summary>
        /// Closes the stream it is given, so callers pass ownership of the stream. The title is
        /// reset to the plain name without "*".
        /// </summary>
        public void Do_Save(Stream stream)
        {

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            sampleRun.Serialize(stream, binaryFormatter);


            stream.Close();
            this.Text = "時間掃描: " + sampleRun.fileName;
        }


        /// <summary>
        /// If the dialog is cancelled or yields no stream, nothing changes and sampleRun.fileName
        /// keeps its old value.
        /// </summary>
        public void Do_SaveAs()
        {
            Stream stream = null;

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "SampleRun files (*.sru)|*.sru";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.InitialDirectory = "c:\\";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // retrieve the file stream
                stream = saveFileDialog.OpenFile();
                if (stream != null)
                {
                    // Set before Do_Save so the title it writes shows the new name.
                    sampleRun.fileName = saveFileDialog.FileName;

                    Do_Save(stream);
                    sampleRun.fileName = saveFileDialog.FileName;


                    this.Text = "時間掃描: " + sampleRun.fileName;

                }
            }


        }

        /// <summary>
        /// Signature for setting the status text, matching Status_barStaticItemCaptionChange.
        /// </summary>
        public delegate void Status_barStaticItemCaptionChange_Delegate(string str);


        /// <summary>
        /// Null until Load creates it.
        /// </summary>
        public Status_barStaticItemCaptionChange_Delegate status_barStaticItemCaptionChange_Delegate = null;

        /// <summary>
        /// Only the exact text "Ready" restores the Run caption "進行". Any other text, such as "準備",
        /// switches it to "停止".
        /// </summary>
        public void Status_barStaticItemCaptionChange(string str)
        {
            Status_barStaticItem.Caption = str;
            if (str == "Ready")
            {
                barButtonItem_Run.Caption = "進行";
            }
            else
            {
                barButtonItem_Run.Caption = "停止";
            }
        }

        private void ExportRawDataByNote_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {



        }

        private void ExportRawDataByExcel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Sets the layout flag, restores the initial ranges of the whole list, then repaints.
        /// </summary>
        private void originalRanges_barButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            detectorCurve_UC.detectorCurve_DPB.haveToReArrangeLayOut.Set();
            sampleRun.detectorDataList.InitialDisplayedRanges();
            detectorCurve_UC.detectorCurve_DPB.Refresh();
        }

        /// <summary>
        /// Toggles acquisition. It refuses to run without a file name, and first starts the main
        /// form's scan if that scan has no thread.
        /// </summary>
        private void barButtonItem_Run_ItemClick(object sender, ItemClickEventArgs e)
        {

            // 偵檢器未選擇檔名
            if (sampleRun.fileName == "")
            {
                MessageBox.Show("須設定儲存的檔名");
                return;
            }

            if (mainForm.CurDetectorDataList.startToRun == null)
            { //主畫偵檢器沒有進行, 進而使時間掃描無法進行
                mainForm.ContinuousScan();
            }



            // A set thread field means running, so this branch stops the run.
            if (sampleRun.DetectorDataList.startToRun != null)
            {
                sampleRun.DetectorDataList.StopToRun();

                // Polls every 100 ms on the calling thread until the run's field is cleared. It
                // then detaches from the main form and calls its continuous-scan button handler.
                while (sampleRun.DetectorDataList.startToRun != null)
                {
                    System.Threading.Thread.Sleep(100);
                }
                mainForm.sampleRunForm = null;
                mainForm.barButtonItem_ContinuousScan_ItemClick(null, null);
            }
            else
            {



                // Start path: the device entry is bound again, and ranges and layout are reset
                // before the new thread begins.
                sampleRun.detectorDataList.detectorData_Device = mainForm.CurDetectorDataList[detectorData_Device_IndexInList];
                sampleRun.DetectorDataList.InitialDisplayedRanges();
                detectorCurve_UC.detectorCurve_DPB.haveToReArrangeLayOut.Set();
                detectorCurve_UC.detectorCurve_DPB.Refresh();

                // StartToRun runs on a new thread at the highest priority. The thread is stored in
                // the field that the other handlers test.
                sampleRun.DetectorDataList.startToRun = new Thread(new ThreadStart(sampleRun.DetectorDataList.StartToRun));
                sampleRun.DetectorDataList.startToRun.Priority = ThreadPriority.Highest;
                sampleRun.DetectorDataList.startToRun.Start();
                Status_barStaticItem.Caption = "等待啟動訊號";

                this.Text = "時間掃描: " + sampleRun.fileName;
            }

        }

        /// <summary>
        /// Exports one entry's raw points to a text file chosen by the user, then opens that file.
        /// </summary>
        private void barButtonItem_ExportRawData_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (sampleRun.DetectorDataList.startToRun != null)
            {
                System.Windows.Forms.MessageBox.Show(" 正在接收訊號 ");
                return;
            }

            GenericListForMultiSelectionForm selectionForm = new GenericListForMultiSelectionForm();
            selectionForm.sampleRunForm = this;

            selectionForm.usage = GenericListForMultiSelectionForm.enum_Usage.DetectorDataList;
            selectionForm.dataSource = sampleRun.detectorDataList;

            // Cancel, an empty data source or no focused row all fall back to row 0, so the first
            // entry is exported.
            int focusedRowHandle = -1;//for GenericListForMultiSelectionForm focus row handle
            if ((selectionForm.dataSource != null) && (selectionForm.ShowDialog() == DialogResult.OK) && (selectionForm.focusedRowHandle >= 0))
            {
                focusedRowHandle = selectionForm.focusedRowHandle;
            }
            else
            {
                focusedRowHandle = 0;
            }



            // The row handle is used directly as an index into the detector list.
            DetectorData singleCurve = sampleRun.DetectorDataList[focusedRowHandle];

            SaveFileDialog saveFileDialog_forExportTxtFile = new SaveFileDialog();
            saveFileDialog_forExportTxtFile.DefaultExt = "txt";
            saveFileDialog_forExportTxtFile.Title = "Please keyin or select a text file(ASCII file) name to save the Raw Data Points";
            // Cancelling the save dialog ends the export without writing anything.
            if (saveFileDialog_forExportTxtFile.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
            {
                saveFileDialog_forExportTxtFile.Dispose();
                return;
            }
            singleCurve.ExportRawData_Txt(saveFileDialog_forExportTxtFile.FileName, GenericIOs.enum_FileFormats.TEXT);
            // Hands the written file to the shell so the program associated with it opens it.
            System.Diagnostics.Process.Start(saveFileDialog_forExportTxtFile.FileName);
            saveFileDialog_forExportTxtFile.Dispose();
        }

        /// <summary>
        /// After OK, saves the run (through Save As if it has no file name), then resets ranges and
        /// repaints as the open handler does.
        /// </summary>
        private void barButtonItem_Settings_ItemClick(object sender, ItemClickEventArgs e)
        {
            TimeScanSettingForm dialog = new TimeScanSettingForm(sampleRun.detectorDataList, sampleRun.fileName, mainForm.CurDetectorDataList[detectorData_Device_IndexInList]);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                SaveFile_ItemClick(null, null);
                curDetectorData.InitialDisplayedRanges(sampleRun.DetectorDataList[0].displayedCurveList);
                curDetectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
                detectorCurve_UC.detectorCurve_DPB.haveToReArrangeLayOut.Set();
                detectorCurve_UC.detectorCurve_DPB.Refresh();
            }
        }

        /// <summary>
        /// Clears the main form's reference only if it still points to this form.
        /// </summary>
        private void SampleRunForm_Closed(object sender, System.EventArgs e)
        {
            if (mainForm.sampleRunForm == this) mainForm.sampleRunForm = null;
        }

        //use Win32
        public static System.Drawing.Image Image_FromFile(string fileName)
        {
            // Any exception during loading, such as a missing or unreadable file, gives null, so
            // callers must check the result.
            try
            {
                return System.Drawing.Image.FromFile(fileName);
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Draws the path point by point with the NOTXOR raster operation. Drawing the same path
        /// twice restores the original pixels. Coordinates are cut to int, so 3.9 becomes 3.
        /// </summary>
        public static void Win32_DrawGraphicsPath(System.Drawing.Graphics g, System.Drawing.Drawing2D.GraphicsPath graphicsPath, bool toBeClosed, string penColor, string penStyle, int penWidth)
        {
            try
            {
                IntPtr hdc = g.GetHdc();

                SetROP2_Win32PInvoke(hdc, "R2_NOTXORPEN");

                // Moves to the first point. A path with one point draws no line.
                if (graphicsPath.PointCount > 0)
                {
                    PointF point = graphicsPath.PathPoints[0];
                    MoveToEx_Win32PInvoke(hdc, (int)point.X, (int)point.Y, penColor, penStyle, penWidth);


                }

                if (graphicsPath.PointCount > 1)
                {
                    // Draws a line to each later point in order.
                    for (int index = 1; index < graphicsPath.PathPoints.Length; index++)
                    {
                        PointF point = graphicsPath.PathPoints[index];
                        LineTo_Win32PInvoke(hdc, (int)point.X, (int)point.Y, penColor, penStyle, penWidth);
                    }

                }

                // Closing back to the first point happens only with three or more points and only
                // when toBeClosed is true.
                if (graphicsPath.PointCount > 2)
                {
                    if (toBeClosed)
                    {
                        PointF point = graphicsPath.PathPoints[0];
                        LineTo_Win32PInvoke(hdc, (int)point.X, (int)point.Y, penColor, penStyle, penWidth);
                    }
                }

                // Restores the copy-pen mode before the device context is released.
                SetROP2_Win32PInvoke(hdc, "R2_COPYPEN");

                g.ReleaseHdc(hdc);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Win32_DrawGraphicsPath Exception: " + ex.Message);
            }

        }

        /// <summary>
        /// Builds a rectangle from two corners given in any order. For example, (10,40) and (4,12)
        /// give x 4 to 10 and y 12 to 40, so Rectangle(4,12,6,28). Equal coordinates give zero
        /// width or height.
        /// </summary>
        public static System.Drawing.Rectangle GetNormalizedRectangle(int point0_X, int point0_Y, int point1_X, int point1_Y)
        {
            int xMin; int yMin; int xMax; int yMax;
            if (point0_X < point1_X)
            {
                xMin = point0_X;
                xMax = point1_X;
            }
            else
            {
                xMin = point1_X;
                xMax = point0_X;
            }

            if (point0_Y < point1_Y)
            {
                yMin = point0_Y;
                yMax = point1_Y;
            }
            else
            {
                yMin = point1_Y;
                yMax = point0_Y;
            }

            return new Rectangle(xMin, yMin, xMax - xMin, yMax - yMin);
        }
    }
}
