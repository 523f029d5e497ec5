/*
 * Shows intervaled response data read from a folder in a banded grid and exports it as a padded
 * text file or an Excel sheet. The caller must set mainForm before the form loads, because Load
 * takes application from it, and application.Name is then used as the folder path the data is read
 * from. Data flows from the folder into intervaledResponseList_AllSelected, then into
 * intervaledResponseList through RetrieveFrom_AllSelected.
 * DO_Load_gridControl__Auto_Intervaled_Export then rebuilds the grid bands from that list,
 * starting at the scroll bar's position and showing at most six intervals at a time. The third
 * toolbar row edits the application's automatic export settings, guarded by
 * updating_acquisitionParameters_ToolBar so that filling the editors does not write back.
 */
using System ;
using System.Drawing ;
using System.ComponentModel ;
using System.Windows.Forms ;

using System.IO ;

using System.Reflection ;


using DevExpress.XtraEditors.Repository ;
using DevExpress.XtraGrid.Columns ;
using DevExpress.XtraGrid.Views.BandedGrid ;


namespace GalmeLio
{
	/// <summary>
	/// Summary description for Auto_Intervaled_Export_Form.
	/// </summary>
	public class Auto_Intervaled_Export_Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns the three top bars, every bar item and the repository editors they use.
		/// </summary>
		private DevExpress.XtraBars.BarManager barManager1;

		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		/// <summary>
		/// Bound to intervaledResponseList; its rows stay bound while the bands and columns are
		/// rebuilt on each scroll or reload.
		/// </summary>
		private DevExpress.XtraGrid.GridControl gridControl__Auto_Intervaled_Export;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_FolderToSaveIntervaledFiles;
		private DevExpress.XtraBars.BarEditItem barEditItem_FolderToSaveIntervaledFiles;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UpdateDataFromFiles;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SelectDisplayedWaveLengths;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SelectDisplayedIntervals;
		private DevExpress.XtraBars.BarSubItem barSubItem_ExportData;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ExcelFile;
		private DevExpress.XtraBars.BarStaticItem barStaticItem1;
		/// <summary>
		/// Its Value is the index of the first interval shown, copied into the list's position
		/// field on every scroll.
		/// </summary>
		private DevExpress.XtraEditors.HScrollBar hScrollBar_Auto_Intervaled_Export;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView_Auto_Intervaled_Export;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_TextFile_ItemClick;
		private DevExpress.XtraBars.Bar bar3;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_ByScanIntervals;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ByTimeIntervals;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_ByTimeIntervals;
		private DevExpress.XtraBars.BarEditItem barEditItem_ScanInterval;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;
		private DevExpress.XtraBars.BarEditItem barEditItem_TimeInterval;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox4;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ByScanIntervals;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_TotalIntervals;
		private DevExpress.XtraBars.BarStaticItem barStaticItem2;
		private DevExpress.XtraBars.BarEditItem barEditItem_TotalIntervals;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox5;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_TotalSeconds;
		private DevExpress.XtraBars.BarEditItem barEditItem_TotalSeconds;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox6;
		//
		public MainForm	mainForm = null ;
		/// <summary>
		/// Taken from mainForm in Load. Its Name holds the data folder path, and its auto-export
		/// flags and interval values are what the third toolbar row shows and edits.
		/// </summary>
		public Application application = null ;
		//
		public IntervaledResponseList				intervaledResponseList_AllSelected = null ;
		/// <summary>
		/// The list bound to the grid and exported. It is replaced by a new instance built from
		/// intervaledResponseList_AllSelected, which holds everything read from the folder,
		/// whenever the folder exists and the data or selections change.
		/// </summary>
		public IntervaledResponseList				intervaledResponseList = null ;	
		//
		private System.ComponentModel.Container components = null;
		//

		//
		//
		public bool	updating_acquisitionParameters_ToolBar = false ;
		//
		private RepositoryItemComboBox repositoryItemComboBox_ScanInterval = null ;
		/// <summary>
		/// These replace the designer combo boxes of the interval editors in Load. Their items are
		/// boxed integers, so the change handlers read EditValue through Convert.ToInt32.
		/// </summary>
		private RepositoryItemComboBox repositoryItemComboBox_TimeInterval = null ;
		private RepositoryItemComboBox repositoryItemComboBox_TotalIntervals = null ;
		private RepositoryItemComboBox repositoryItemComboBox_TotalSeconds = null ;

		//
		public Auto_Intervaled_Export_Form()
		{
			// Only builds the controls; no data is read until Load runs, after mainForm has been
			// set.
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the designer container's components; the controls added to the form are
		/// disposed by the base Form.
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
		/// Designer setup. Three bars are docked at the top: bar1 in row 0 holds the folder, bar3
		/// in row 1 holds the interval settings, and bar2 in row 2 holds the commands. The "By Scan
		/// Intervals" and "By Time Intervals" captions are wired to the same handlers as their "By"
		/// buttons, so clicking either one toggles the mode. The grid and scroll bar positions set
		/// here are overwritten in Load and SizeChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barStaticItem_FolderToSaveIntervaledFiles = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_FolderToSaveIntervaledFiles = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.barButtonItem_UpdateDataFromFiles = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_SelectDisplayedWaveLengths = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_SelectDisplayedIntervals = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_ExportData = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_ExcelFile = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_TextFile_ItemClick = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.gridControl__Auto_Intervaled_Export = new DevExpress.XtraGrid.GridControl();
			this.bandedGridView_Auto_Intervaled_Export = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
			this.hScrollBar_Auto_Intervaled_Export = new DevExpress.XtraEditors.HScrollBar();
			this.bar3 = new DevExpress.XtraBars.Bar();
			this.barStaticItem_ByScanIntervals = new DevExpress.XtraBars.BarStaticItem();
			this.barButtonItem_ByTimeIntervals = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem_ByTimeIntervals = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_ScanInterval = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBox3 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barEditItem_TimeInterval = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBox4 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barButtonItem_ByScanIntervals = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem_TotalIntervals = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_TotalIntervals = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBox5 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barStaticItem_TotalSeconds = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_TotalSeconds = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBox6 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl__Auto_Intervaled_Export)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bandedGridView_Auto_Intervaled_Export)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox6)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																			 this.bar1,
																			 this.bar2,
																			 this.bar3});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																				  this.barStaticItem_FolderToSaveIntervaledFiles,
																				  this.barEditItem_FolderToSaveIntervaledFiles,
																				  this.barButtonItem_UpdateDataFromFiles,
																				  this.barButtonItem_SelectDisplayedWaveLengths,
																				  this.barButtonItem_SelectDisplayedIntervals,
																				  this.barSubItem_ExportData,
																				  this.barButtonItem_ExcelFile,
																				  this.barStaticItem1,
																				  this.barButtonItem_TextFile_ItemClick,
																				  this.barStaticItem_ByScanIntervals,
																				  this.barButtonItem_ByTimeIntervals,
																				  this.barStaticItem_ByTimeIntervals,
																				  this.barEditItem_ScanInterval,
																				  this.barEditItem_TimeInterval,
																				  this.barButtonItem_ByScanIntervals,
																				  this.barStaticItem_TotalIntervals,
																				  this.barStaticItem2,
																				  this.barEditItem_TotalIntervals,
																				  this.barStaticItem_TotalSeconds,
																				  this.barEditItem_TotalSeconds});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 30;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																												this.repositoryItemTextEdit1,
																												this.repositoryItemComboBox1,
																												this.repositoryItemComboBox2,
																												this.repositoryItemComboBox3,
																												this.repositoryItemComboBox4,
																												this.repositoryItemComboBox5,
																												this.repositoryItemComboBox6});
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_FolderToSaveIntervaledFiles),
																							  new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barEditItem_FolderToSaveIntervaledFiles, "", false, true, true, 339)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barStaticItem_FolderToSaveIntervaledFiles
			// 
			this.barStaticItem_FolderToSaveIntervaledFiles.Caption = "Folder To Save Intervaled Files";
			this.barStaticItem_FolderToSaveIntervaledFiles.Id = 0;
			this.barStaticItem_FolderToSaveIntervaledFiles.Name = "barStaticItem_FolderToSaveIntervaledFiles";
			this.barStaticItem_FolderToSaveIntervaledFiles.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_FolderToSaveIntervaledFiles
			// 
			this.barEditItem_FolderToSaveIntervaledFiles.Caption = "barEditItem1";
			this.barEditItem_FolderToSaveIntervaledFiles.Edit = this.repositoryItemTextEdit1;
			this.barEditItem_FolderToSaveIntervaledFiles.Id = 1;
			this.barEditItem_FolderToSaveIntervaledFiles.Name = "barEditItem_FolderToSaveIntervaledFiles";
			this.barEditItem_FolderToSaveIntervaledFiles.ShowingEditor += new DevExpress.XtraBars.ItemCancelEventHandler(this.barEditItem_FolderToSaveIntervaledFiles_ShowingEditor);
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// repositoryItemComboBox1
			// 
			this.repositoryItemComboBox1.AutoHeight = false;
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			// 
			// repositoryItemComboBox2
			// 
			this.repositoryItemComboBox2.AutoHeight = false;
			this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
			// 
			// bar2
			// 
			this.bar2.BarName = "Custom 2";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 2;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_UpdateDataFromFiles),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SelectDisplayedWaveLengths),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SelectDisplayedIntervals),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_ExportData),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1)});
			this.bar2.Text = "Custom 2";
			// 
			// barButtonItem_UpdateDataFromFiles
			// 
			this.barButtonItem_UpdateDataFromFiles.Caption = "Update Data From Files";
			this.barButtonItem_UpdateDataFromFiles.Id = 9;
			this.barButtonItem_UpdateDataFromFiles.Name = "barButtonItem_UpdateDataFromFiles";
			this.barButtonItem_UpdateDataFromFiles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_UpdateDataFromFiles_ItemClick);
			// 
			// barButtonItem_SelectDisplayedWaveLengths
			// 
			this.barButtonItem_SelectDisplayedWaveLengths.Caption = "Select Displayed WaveLengths";
			this.barButtonItem_SelectDisplayedWaveLengths.Id = 10;
			this.barButtonItem_SelectDisplayedWaveLengths.Name = "barButtonItem_SelectDisplayedWaveLengths";
			this.barButtonItem_SelectDisplayedWaveLengths.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SelectDisplayedWaveLengths_ItemClick);
			// 
			// barButtonItem_SelectDisplayedIntervals
			// 
			this.barButtonItem_SelectDisplayedIntervals.Caption = "Select Displayed Intervals";
			this.barButtonItem_SelectDisplayedIntervals.Id = 11;
			this.barButtonItem_SelectDisplayedIntervals.Name = "barButtonItem_SelectDisplayedIntervals";
			this.barButtonItem_SelectDisplayedIntervals.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SelectDisplayedIntervals_ItemClick);
			// 
			// barSubItem_ExportData
			// 
			this.barSubItem_ExportData.Caption = "Export Data";
			this.barSubItem_ExportData.Id = 13;
			this.barSubItem_ExportData.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																											   new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExcelFile),
																											   new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_TextFile_ItemClick)});
			this.barSubItem_ExportData.Name = "barSubItem_ExportData";
			// 
			// barButtonItem_ExcelFile
			// 
			this.barButtonItem_ExcelFile.Caption = "Excel File";
			this.barButtonItem_ExcelFile.Id = 15;
			this.barButtonItem_ExcelFile.Name = "barButtonItem_ExcelFile";
			this.barButtonItem_ExcelFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExcelFile_ItemClick);
			// 
			// barButtonItem_TextFile_ItemClick
			// 
			this.barButtonItem_TextFile_ItemClick.Caption = "Text File";
			this.barButtonItem_TextFile_ItemClick.Id = 17;
			this.barButtonItem_TextFile_ItemClick.Name = "barButtonItem_TextFile_ItemClick";
			this.barButtonItem_TextFile_ItemClick.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_TextFile_ItemClick_ItemClick);
			// 
			// barStaticItem1
			// 
			this.barStaticItem1.Id = 16;
			this.barStaticItem1.Name = "barStaticItem1";
			this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// gridControl__Auto_Intervaled_Export
			// 
			// 
			// gridControl__Auto_Intervaled_Export.EmbeddedNavigator
			// 
			this.gridControl__Auto_Intervaled_Export.EmbeddedNavigator.Name = "";
			this.gridControl__Auto_Intervaled_Export.Location = new System.Drawing.Point(8, 72);
			this.gridControl__Auto_Intervaled_Export.MainView = this.bandedGridView_Auto_Intervaled_Export;
			this.gridControl__Auto_Intervaled_Export.Name = "gridControl__Auto_Intervaled_Export";
			this.gridControl__Auto_Intervaled_Export.Size = new System.Drawing.Size(552, 248);
			this.gridControl__Auto_Intervaled_Export.TabIndex = 4;
			this.gridControl__Auto_Intervaled_Export.Text = "gridControl1";
			// 
			// bandedGridView_Auto_Intervaled_Export
			// 
			this.bandedGridView_Auto_Intervaled_Export.GridControl = this.gridControl__Auto_Intervaled_Export;
			this.bandedGridView_Auto_Intervaled_Export.Name = "bandedGridView_Auto_Intervaled_Export";
			this.bandedGridView_Auto_Intervaled_Export.OptionsView.ShowFilterPanel = false;
			this.bandedGridView_Auto_Intervaled_Export.OptionsView.ShowGroupedColumns = false;
			this.bandedGridView_Auto_Intervaled_Export.OptionsView.ShowGroupPanel = false;
			// 
			// hScrollBar_Auto_Intervaled_Export
			// 
			this.hScrollBar_Auto_Intervaled_Export.Location = new System.Drawing.Point(0, 328);
			this.hScrollBar_Auto_Intervaled_Export.Name = "hScrollBar_Auto_Intervaled_Export";
			this.hScrollBar_Auto_Intervaled_Export.Size = new System.Drawing.Size(504, 23);
			this.hScrollBar_Auto_Intervaled_Export.TabIndex = 5;
			this.hScrollBar_Auto_Intervaled_Export.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Auto_Intervaled_Export_Scroll);
			// 
			// bar3
			// 
			this.bar3.BarName = "Custom 3";
			this.bar3.DockCol = 0;
			this.bar3.DockRow = 1;
			this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ByScanIntervals),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_ByScanIntervals),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_ScanInterval),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_TotalIntervals),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_TotalIntervals),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem2),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ByTimeIntervals),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_ByTimeIntervals),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_TimeInterval),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_TotalSeconds),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_TotalSeconds)});
			this.bar3.Offset = 1;
			this.bar3.Text = "Custom 3";
			// 
			// barStaticItem_ByScanIntervals
			// 
			this.barStaticItem_ByScanIntervals.Caption = "By Scan Intervals";
			this.barStaticItem_ByScanIntervals.Id = 19;
			this.barStaticItem_ByScanIntervals.Name = "barStaticItem_ByScanIntervals";
			this.barStaticItem_ByScanIntervals.TextAlignment = System.Drawing.StringAlignment.Near;
			this.barStaticItem_ByScanIntervals.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ByScanIntervals_ItemClick);
			// 
			// barButtonItem_ByTimeIntervals
			// 
			this.barButtonItem_ByTimeIntervals.Caption = "By";
			this.barButtonItem_ByTimeIntervals.Id = 20;
			this.barButtonItem_ByTimeIntervals.Name = "barButtonItem_ByTimeIntervals";
			this.barButtonItem_ByTimeIntervals.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ByTimeIntervals_ItemClick);
			// 
			// barStaticItem_ByTimeIntervals
			// 
			this.barStaticItem_ByTimeIntervals.Caption = "By Time Intervals";
			this.barStaticItem_ByTimeIntervals.Id = 21;
			this.barStaticItem_ByTimeIntervals.Name = "barStaticItem_ByTimeIntervals";
			this.barStaticItem_ByTimeIntervals.TextAlignment = System.Drawing.StringAlignment.Near;
			this.barStaticItem_ByTimeIntervals.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ByTimeIntervals_ItemClick);
			// 
			// barEditItem_ScanInterval
			// 
			this.barEditItem_ScanInterval.Caption = "barEditItem1";
			this.barEditItem_ScanInterval.Edit = this.repositoryItemComboBox3;
			this.barEditItem_ScanInterval.Id = 22;
			this.barEditItem_ScanInterval.Name = "barEditItem_ScanInterval";
			this.barEditItem_ScanInterval.EditValueChanged += new System.EventHandler(this.barEditItem_ScanInterval_EditValueChanged);
			// 
			// repositoryItemComboBox3
			// 
			this.repositoryItemComboBox3.AutoHeight = false;
			this.repositoryItemComboBox3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox3.Name = "repositoryItemComboBox3";
			// 
			// barEditItem_TimeInterval
			// 
			this.barEditItem_TimeInterval.Caption = "barEditItem1";
			this.barEditItem_TimeInterval.Edit = this.repositoryItemComboBox4;
			this.barEditItem_TimeInterval.Id = 23;
			this.barEditItem_TimeInterval.Name = "barEditItem_TimeInterval";
			this.barEditItem_TimeInterval.EditValueChanged += new System.EventHandler(this.barEditItem_TimeInterval_EditValueChanged);
			// 
			// repositoryItemComboBox4
			// 
			this.repositoryItemComboBox4.AutoHeight = false;
			this.repositoryItemComboBox4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox4.Name = "repositoryItemComboBox4";
			// 
			// barButtonItem_ByScanIntervals
			// 
			this.barButtonItem_ByScanIntervals.Caption = "By";
			this.barButtonItem_ByScanIntervals.Id = 24;
			this.barButtonItem_ByScanIntervals.Name = "barButtonItem_ByScanIntervals";
			this.barButtonItem_ByScanIntervals.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ByScanIntervals_ItemClick);
			// 
			// barStaticItem_TotalIntervals
			// 
			this.barStaticItem_TotalIntervals.Caption = "Total Intervals";
			this.barStaticItem_TotalIntervals.Id = 25;
			this.barStaticItem_TotalIntervals.Name = "barStaticItem_TotalIntervals";
			this.barStaticItem_TotalIntervals.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem2
			// 
			this.barStaticItem2.Caption = "           ,     ";
			this.barStaticItem2.Id = 26;
			this.barStaticItem2.Name = "barStaticItem2";
			this.barStaticItem2.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_TotalIntervals
			// 
			this.barEditItem_TotalIntervals.Caption = "TotalIntervals";
			this.barEditItem_TotalIntervals.Edit = this.repositoryItemComboBox5;
			this.barEditItem_TotalIntervals.Id = 27;
			this.barEditItem_TotalIntervals.Name = "barEditItem_TotalIntervals";
			this.barEditItem_TotalIntervals.EditValueChanged += new System.EventHandler(this.barEditItem_TotalIntervals_EditValueChanged);
			// 
			// repositoryItemComboBox5
			// 
			this.repositoryItemComboBox5.AutoHeight = false;
			this.repositoryItemComboBox5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox5.Name = "repositoryItemComboBox5";
			// 
			// barStaticItem_TotalSeconds
			// 
			this.barStaticItem_TotalSeconds.Caption = "Total Seconds";
			this.barStaticItem_TotalSeconds.Id = 28;
			this.barStaticItem_TotalSeconds.Name = "barStaticItem_TotalSeconds";
			this.barStaticItem_TotalSeconds.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_TotalSeconds
			// 
			this.barEditItem_TotalSeconds.Caption = "TotalSeconds";
			this.barEditItem_TotalSeconds.Edit = this.repositoryItemComboBox6;
			this.barEditItem_TotalSeconds.Id = 29;
			this.barEditItem_TotalSeconds.Name = "barEditItem_TotalSeconds";
			this.barEditItem_TotalSeconds.EditValueChanged += new System.EventHandler(this.barEditItem_TotalSeconds_EditValueChanged);
			// 
			// repositoryItemComboBox6
			// 
			this.repositoryItemComboBox6.AutoHeight = false;
			this.repositoryItemComboBox6.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox6.Name = "repositoryItemComboBox6";
			// 
			// Auto_Intervaled_Export_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(960, 438);
			this.Controls.Add(this.hScrollBar_Auto_Intervaled_Export);
			this.Controls.Add(this.gridControl__Auto_Intervaled_Export);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "Auto_Intervaled_Export_Form";
			this.Text = "Auto_Intervaled_Export_Form";
			this.SizeChanged += new System.EventHandler(this.Auto_Intervaled_Export_Form_SizeChanged);
			this.Load += new System.EventHandler(this.Auto_Intervaled_Export_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl__Auto_Intervaled_Export)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bandedGridView_Auto_Intervaled_Export)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox6)).EndInit();
			this.ResumeLayout(false);

		}

		//
		//
		private void Auto_Intervaled_Export_Form_Load(object sender, System.EventArgs e)
		{
			//
			application = mainForm.application ;
			//
			intervaledResponseList_AllSelected = new IntervaledResponseList( mainForm );
			// Both lists start empty, so the grid can still bind when the folder does not exist.
			intervaledResponseList = new IntervaledResponseList( mainForm );

			//
			repositoryItemComboBox_ScanInterval = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			// Scan interval choices run from 1 to 50.
			repositoryItemComboBox_ScanInterval.Items.Clear() ;
			for( int n = 0 ; n < 50 ; n ++ )
			{
				repositoryItemComboBox_ScanInterval.Items.Add( n + 1 ) ;
			}
			barEditItem_ScanInterval.Edit = repositoryItemComboBox_ScanInterval ;
			//
			repositoryItemComboBox_TimeInterval = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			repositoryItemComboBox_TimeInterval.Items.Clear() ;
			// Time interval choices are 1 to 10, followed by 10, 20 and so on up to 100.
			for( int n = 0 ; n < 10 ; n ++ )
			{
				repositoryItemComboBox_TimeInterval.Items.Add( n + 1 ) ;
			}
			for( int n = 0 ; n < 10 ; n ++ )
			{
				repositoryItemComboBox_TimeInterval.Items.Add( ( ( n + 1 ) * 10 ) ) ;
			}
			barEditItem_TimeInterval.Edit = repositoryItemComboBox_TimeInterval ;
			//
			repositoryItemComboBox_TotalIntervals = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			repositoryItemComboBox_TotalIntervals.Items.Clear() ;
			// Total interval choices run from 1 to 100.
			for( int n = 0 ; n < 100 ; n ++ )
			{
				repositoryItemComboBox_TotalIntervals.Items.Add( n + 1 ) ;
			}
			barEditItem_TotalIntervals.Edit = repositoryItemComboBox_TotalIntervals ;
			//
			repositoryItemComboBox_TotalSeconds = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			repositoryItemComboBox_TotalSeconds.Items.Clear() ;
			// Total seconds choices run from 1 to 1000.
			for( int n = 0 ; n < 1000 ; n ++ )
			{
				repositoryItemComboBox_TotalSeconds.Items.Add( n + 1 ) ;
			}
			barEditItem_TotalSeconds.Edit = repositoryItemComboBox_TotalSeconds ;
			//
			barEditItem_FolderToSaveIntervaledFiles.EditValue = application.Name ;
			//
			Update_acquisitionParameters_ToolBar() ;
			//
			//
			int	startingTopBar_Y = barDockControlTop.Height ;
			//
			gridControl__Auto_Intervaled_Export.Size = new Size( base.ClientSize.Width, base.ClientSize.Height - startingTopBar_Y - hScrollBar_Auto_Intervaled_Export.Height ) ;
            // The grid fills the width below the top dock area and leaves room for the scroll bar.
            // With a 960 x 438 client area, a 70-pixel top dock and a 23-pixel bar, the grid is
            // 960 x 345 at y = 70.
            gridControl__Auto_Intervaled_Export.Location = new Point( 0, startingTopBar_Y ) ;

			// The scroll bar sits directly below the grid at the same width; in the example above
			// that is y = 415.
			hScrollBar_Auto_Intervaled_Export.Location = new Point( 0, gridControl__Auto_Intervaled_Export.Location.Y + gridControl__Auto_Intervaled_Export.Size.Height ) ;
            hScrollBar_Auto_Intervaled_Export.Width = gridControl__Auto_Intervaled_Export.Width ;

			//
			if( Directory.Exists( application.Name ) == true )
			{
				// Files are read only when the folder exists; otherwise the all-selected list
				// keeps what it had, which is empty on the first load.
				intervaledResponseList_AllSelected.RetrieveFromFiles( application ) ;
			}
			//
			RetrieveFrom_AllSelected() ;
			//
			DO_Load_gridControl__Auto_Intervaled_Export() ;
			//
			this.WindowState = FormWindowState.Maximized ;
			//
		}

		/// <summary>
		/// Rebuilds intervaledResponseList from the all-selected list and resets the scroll bar to
		/// the first interval, but only when the data folder exists. Otherwise the previous list
		/// and scroll settings stay. In both cases the grid's DataSource is set again, and callers
		/// follow this with DO_Load_gridControl__Auto_Intervaled_Export to rebuild the bands.
		/// </summary>
		private void RetrieveFrom_AllSelected()
		{
			//
			if( Directory.Exists( application.Name ) == true )
			{
				//
				intervaledResponseList = new IntervaledResponseList( mainForm ) ;
				intervaledResponseList.RetrieveFrom_AllSelected( intervaledResponseList_AllSelected ) ;
				//
				hScrollBar_Auto_Intervaled_Export.Minimum = 0 ;
				// Maximum is the last interval index plus 6, the same count as the interval bands
				// shown at once. With 10 intervals it is 10 - 1 + 6 = 15.
				hScrollBar_Auto_Intervaled_Export.Maximum = intervaledResponseList.responseDateTimeList.Count - 1  + 6 ;
				//
				hScrollBar_Auto_Intervaled_Export.Value = 0 ;
				// The list keeps its own copy of the position, which DO_Load reads for band
				// captions and times; the scroll handler keeps it in step.
				intervaledResponseList.position_hScrollBar_Auto_Intervaled_Export = hScrollBar_Auto_Intervaled_Export.Value ;
				//
			}
			//
			gridControl__Auto_Intervaled_Export.DataSource = intervaledResponseList ;
			//
		}

		/// <summary>
		/// Rebuilds every band from scratch: a fixed-left Common band holding Pixel and WaveLength,
		/// then one band per interval starting at position_hScrollBar_Auto_Intervaled_Export.
		/// Sorting and multi-select are turned off, and no column can be edited.
		/// </summary>
		private void DO_Load_gridControl__Auto_Intervaled_Export()
		{
			//
			bandedGridView_Auto_Intervaled_Export.ColumnPanelRowHeight = 20 ;		
			//
			bandedGridView_Auto_Intervaled_Export.OptionsCustomization.AllowSort = false ;
			bandedGridView_Auto_Intervaled_Export.OptionsSelection.MultiSelect = false ;
			bandedGridView_Auto_Intervaled_Export.GroupPanelText = "" ;
			//
			bandedGridView_Auto_Intervaled_Export.OptionsView.ColumnAutoWidth = true ;
			bandedGridView_Auto_Intervaled_Export.OptionsView.ShowGroupPanel = false ;		
			//
			bandedGridView_Auto_Intervaled_Export.OptionsView.ColumnAutoWidth = false ;
			// The second pair of settings is the one that stays, so columns keep their set widths
			// instead of being fitted to the grid width.
			bandedGridView_Auto_Intervaled_Export.OptionsView.ShowGroupPanel = false ;		
			//
			bandedGridView_Auto_Intervaled_Export.RowHeight = 20 ;		
			//


			//
			bandedGridView_Auto_Intervaled_Export.Bands.Clear() ;
			//
			GridBand gridBand ;
			//
			//
			gridBand = new GridBand();
			// Fixing the band to the left keeps Pixel and WaveLength in view while the interval
			// bands change.
			gridBand.Fixed = FixedStyle.Left ;
			gridBand.MinWidth = 0 ;
			gridBand.Caption = "Common" ;
			//
			//
			bandedGridView_Auto_Intervaled_Export.Bands.Add( gridBand );
			//
			//
			int columnVisibleIndex = 0 ;
			columnVisibleIndex += 1 ;
			//
			BandedGridColumn bandedGridColumn ;
			//
			bandedGridColumn = new BandedGridColumn() ;
			bandedGridColumn.FieldName = "Pixel" ;
            bandedGridColumn.VisibleIndex = columnVisibleIndex ;
			bandedGridColumn.MinWidth = 10 ;
			bandedGridColumn.Width = 30 ;
			bandedGridColumn.Caption = "Pixel" ;
            bandedGridColumn.OptionsColumn.AllowEdit = false ;

			gridBand.Columns.Add( bandedGridColumn );

            // Each band's MinWidth is the sum of its columns' widths; the Common band ends at 30 +
            // 60 = 90.
            gridBand.MinWidth += bandedGridColumn.Width;
            //
			bandedGridColumn = new BandedGridColumn() ;
			bandedGridColumn.FieldName = "WaveLength" ;
			columnVisibleIndex += 1 ;
            bandedGridColumn.VisibleIndex = columnVisibleIndex ;
			bandedGridColumn.MinWidth = 60 ;
			bandedGridColumn.Width = 60 ;
			bandedGridColumn.Caption = "WaveLength" ;
            bandedGridColumn.OptionsColumn.AllowEdit = false ;

			gridBand.Columns.Add( bandedGridColumn );

            // Interval bands are built only when the list has rows, because the loop reads the
            // first row's responseAr count.
            gridBand.MinWidth += bandedGridColumn.Width;
            //
            if (intervaledResponseList.Count > 0)
            {
                //
                for (int n = 0; n < 6 && ( n + intervaledResponseList.position_hScrollBar_Auto_Intervaled_Export < intervaledResponseList.responseDateTimeList.Count ) && ( n < intervaledResponseList[ 0 ].responseAr.Count ) ; n++)
                {
                    //
                    gridBand = new GridBand();
                    // Up to six interval bands are built. The loop also stops at the end of
                    // responseDateTimeList counted from the scroll position, and at the first
                    // row's responseAr count. With 10 intervals and position 7, only n = 0, 1 and
                    // 2 are built.
                    gridBand.MinWidth = 0;
                    // The band caption is the 1-based interval number: position 3 with n = 0 gives
                    // "4".
                    gridBand.Caption = ( n + intervaledResponseList.position_hScrollBar_Auto_Intervaled_Export + 1 ).ToString() ;
                    //
                    bandedGridView_Auto_Intervaled_Export.Bands.Add(gridBand);
                    //
                    bandedGridColumn = new BandedGridColumn() ;
                    // Field names count from the first shown band, SummaryReport_0 to
                    // SummaryReport_5, not from interval 0.
                    bandedGridColumn.FieldName = "SummaryReport_" + ( n  ).ToString() ;
                    bandedGridColumn.VisibleIndex = columnVisibleIndex;
                    bandedGridColumn.Width = 120;
                    bandedGridColumn.MinWidth = 120;
                    // The column caption is the time since interval 0, rounded to two places: an
                    // interval 1.234 s after the first shows as "1.23(sec)".
                    bandedGridColumn.OptionsColumn.AllowEdit = false;
					//                      
					TimeSpan	timeSpan = intervaledResponseList.responseDateTimeList[ n + intervaledResponseList.position_hScrollBar_Auto_Intervaled_Export ].dateTime_Response - intervaledResponseList.responseDateTimeList[ 0 ].dateTime_Response ;
                    //
                    bandedGridColumn.Caption = ( (float)System.Math.Round( timeSpan.TotalSeconds, 2 ) ).ToString() + "(sec)" ;
                    //
                    gridBand.Columns.Add( bandedGridColumn );
                    //
                    gridBand.MinWidth += bandedGridColumn.Width ;
                    //
                }
                //
            }


			//
		}
		//
		//
		public void Update_acquisitionParameters_ToolBar()
		{
			//
			updating_acquisitionParameters_ToolBar = true ;
			//
			if( application.auto_Export_ByScanIntervals == true )
			{
				// Glyphs are loaded from image files under mainForm.systemDirectory on every
				// refresh; the check mark shows which export mode is on.
				barButtonItem_ByScanIntervals.Glyph = MainForm.Image_FromFile( mainForm.systemDirectory + "\\Images\\CHECKMRK.bmp" ) ;
			}
			else
			{
				barButtonItem_ByScanIntervals.Glyph = MainForm.Image_FromFile( mainForm.systemDirectory + "\\Images\\Not_Checked.bmp" ) ;
			}
			//
			if( application.auto_Export_ByTimeIntervals == true )
			{
				barButtonItem_ByTimeIntervals.Glyph = MainForm.Image_FromFile( mainForm.systemDirectory + "\\Images\\CHECKMRK.bmp" ) ;
			}
			else
			{
				barButtonItem_ByTimeIntervals.Glyph = MainForm.Image_FromFile( mainForm.systemDirectory + "\\Images\\Not_Checked.bmp" ) ;
			}
			//
			//
			//
			//
			barEditItem_ScanInterval.EditValue = application.scanIntervals ;
			// Each of these assignments, like the scan interval one above, raises
			// EditValueChanged. The handlers see the flag set at the start of this method and
			// return, so the values are not written back into application.
			barEditItem_TimeInterval.EditValue = application.timeIntervals ;
			barEditItem_TotalIntervals.EditValue = application.totalIntervals ;
			barEditItem_TotalSeconds.EditValue = application.totalSeconds ;
			//
			updating_acquisitionParameters_ToolBar = false ;
			//
		}
		//
		//
		private void Auto_Intervaled_Export_Form_SizeChanged(object sender, System.EventArgs e)
		{
			//
			int	startingTopBar_Y = 0 ;
			//
			startingTopBar_Y = barDockControlTop.Size.Height ;
			//

			gridControl__Auto_Intervaled_Export.Location = new Point( 0, startingTopBar_Y ) ;
			// Same layout as in Load. It also runs when Load maximizes the window.
			gridControl__Auto_Intervaled_Export.Size = new Size( base.ClientSize.Width, base.ClientSize.Height - startingTopBar_Y - hScrollBar_Auto_Intervaled_Export.Height ) ;

			hScrollBar_Auto_Intervaled_Export.Location = new Point( 0, gridControl__Auto_Intervaled_Export.Location.Y + gridControl__Auto_Intervaled_Export.Size.Height ) ;
			// The scroll bar follows the grid's width and bottom edge.
			hScrollBar_Auto_Intervaled_Export.Width = gridControl__Auto_Intervaled_Export.Width ;

		}
		//
		//
		//
		private void barEditItem_FolderToSaveIntervaledFiles_ShowingEditor(object sender, DevExpress.XtraBars.ItemCancelEventArgs e)
		{
			//
			FolderBrowserDialog	dialog = new FolderBrowserDialog() ;
			//
			dialog.Description = "Please create a new folder and select it to save all files for Continuous Scan";
			// The folder browser opens each time the editor is about to show, so the path is
			// chosen by dialog. On Cancel, application.Name stays as it was.
			dialog.ShowNewFolderButton = true ;
			//
			if( dialog.ShowDialog() == DialogResult.OK )
			{
				//
				//
				application.Name = dialog.SelectedPath ;
				//
				barEditItem_FolderToSaveIntervaledFiles.EditValue = application.Name ;
				//
				//
			}
			//
			dialog.Dispose() ;
			//
		}

		//
		//
		private void barButtonItem_ByScanIntervals_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			//
			//
			application.auto_Export_ByScanIntervals = !application.auto_Export_ByScanIntervals ;
			// The two export modes exclude each other: switching one on clears the other, and
			// switching it off leaves both off.
			if( application.auto_Export_ByScanIntervals == true )
			{
				application.auto_Export_ByTimeIntervals = false ;
			}
			//
			Update_acquisitionParameters_ToolBar() ;
			//
		}

		/// <summary>
		/// Calls the button handler with null arguments, which that handler does not read.
		/// </summary>
		private void barStaticItem_ByScanIntervals_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			//
			barButtonItem_ByScanIntervals_ItemClick( null, null ) ;
			//
		}

		/// <summary>
		/// Writes the chosen scan interval back to application unless the toolbar is being filled
		/// from it. Convert.ToInt32 gives 0 for a null EditValue and throws on text that is not a
		/// number.
		/// </summary>
		private void barEditItem_ScanInterval_EditValueChanged(object sender, System.EventArgs e)
		{
			//
			if( updating_acquisitionParameters_ToolBar == true )
			{
				return ;
			}
			//
			application.scanIntervals = System.Convert.ToInt32( barEditItem_ScanInterval.EditValue ) ;
			//
			//
		}

		/// <summary>
		/// Same guard and conversion as the scan interval handler, applied to totalIntervals.
		/// </summary>
		private void barEditItem_TotalIntervals_EditValueChanged(object sender, System.EventArgs e)
		{
			//
			if( updating_acquisitionParameters_ToolBar == true )
			{
				return ;
			}
			//
			application.totalIntervals = System.Convert.ToInt32( barEditItem_TotalIntervals.EditValue ) ;
			//
			//
		}

		/// <summary>
		/// Mirror of the scan intervals toggle: turning time intervals on clears scan intervals.
		/// </summary>
		private void barButtonItem_ByTimeIntervals_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			//
			//
			application.auto_Export_ByTimeIntervals  = !application.auto_Export_ByTimeIntervals  ;
			if( application.auto_Export_ByTimeIntervals == true )
			{
				application.auto_Export_ByScanIntervals = false ;
			} 
			//
			Update_acquisitionParameters_ToolBar() ;
			//

		}

		/// <summary>
		/// Calls the time intervals button handler, which ignores its null arguments.
		/// </summary>
		private void barStaticItem_ByTimeIntervals_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			//
			barButtonItem_ByTimeIntervals_ItemClick( null, null ) ;
			//
		}

		/// <summary>
		/// Same guard and conversion as the scan interval handler, applied to timeIntervals.
		/// </summary>
		private void barEditItem_TimeInterval_EditValueChanged(object sender, System.EventArgs e)
		{
			//
			if( updating_acquisitionParameters_ToolBar == true )
			{
				return ;
			}
			//
			application.timeIntervals = System.Convert.ToInt32( barEditItem_TimeInterval.EditValue ) ;
			//
			//
		}

		/// <summary>
		/// Same guard and conversion as the scan interval handler, applied to totalSeconds.
		/// </summary>
		private void barEditItem_TotalSeconds_EditValueChanged(object sender, System.EventArgs e)
		{
			//
			if( updating_acquisitionParameters_ToolBar == true )
			{
				return ;
			}
			//
			application.totalSeconds = System.Convert.ToInt32( barEditItem_TotalSeconds.EditValue ) ;
			//
			//
		}
		//
		//
		//
		private void barButtonItem_UpdateDataFromFiles_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			//
			if( Directory.Exists( application.Name ) == true )
			{
				// Same reload sequence as Load: read the files if the folder exists, rebuild the
				// displayed list, then rebuild the bands.
				intervaledResponseList_AllSelected.RetrieveFromFiles( application ) ;
			}
			//
			RetrieveFrom_AllSelected() ;
			//
			DO_Load_gridControl__Auto_Intervaled_Export() ;
			//
		}

		/// <summary>
		/// Every row's Selected flag is cleared before the dialog gets the list. On OK, the
		/// displayed list and bands are rebuilt; on Cancel, the flags stay cleared and the grid is
		/// not rebuilt.
		/// </summary>
		private void barButtonItem_SelectDisplayedWaveLengths_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			//
			GenericListForMultiSelectionForm	dialog = new GenericListForMultiSelectionForm() ;
			//
			dialog.mainForm = mainForm ;
			dialog.usage = GenericListForMultiSelectionForm.enum_Usage.SelectDisplayedWaveLengths ;
			dialog.dataSource = intervaledResponseList_AllSelected ;
			for( int n = 0 ; n < intervaledResponseList_AllSelected.Count ; n ++ )
			{
				intervaledResponseList_AllSelected[ n ].Selected = false ;
			}
			dialog.dataSource = intervaledResponseList_AllSelected ;
			//
			if( dialog.dataSource != null )
			{
				//
				//				
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    //
                    RetrieveFrom_AllSelected();
                    // The new list starts at the first interval again, so the band captions are
                    // rebuilt with it.
                    DO_Load_gridControl__Auto_Intervaled_Export();
                    //
                }
                //
			}
			//
			//
		}

		/// <summary>
		/// Same flow as the wavelength selection, but over the interval entries of
		/// responseDateTimeList.
		/// </summary>
		private void barButtonItem_SelectDisplayedIntervals_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			//
			GenericListForMultiSelectionForm	dialog = new GenericListForMultiSelectionForm() ;
			//
			dialog.mainForm = mainForm ;
			dialog.usage = GenericListForMultiSelectionForm.enum_Usage.SelectDisplayedIntervals ;
			//
			for( int n = 0 ; n < intervaledResponseList_AllSelected.responseDateTimeList.Count ; n ++ )
			{
				// Clears the Selected flag on every interval entry before the dialog opens.
				intervaledResponseList_AllSelected.responseDateTimeList[ n ].Selected = false ;
			}
			//
			dialog.dataSource = intervaledResponseList_AllSelected.responseDateTimeList ;
			//
			if( dialog.dataSource != null )
			{
				//
				//				
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    //
                    RetrieveFrom_AllSelected();
                    //
                    DO_Load_gridControl__Auto_Intervaled_Export();
                    //
                }
                //
			}
			//
			//
		}

		//
		private void hScrollBar_Auto_Intervaled_Export_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			//
			intervaledResponseList.position_hScrollBar_Auto_Intervaled_Export = hScrollBar_Auto_Intervaled_Export.Value ;
			// The grid rows stay bound; only the bands and columns are rebuilt for the new first
			// interval.
			DO_Load_gridControl__Auto_Intervaled_Export() ;
		}
		//
		//
		//
		public static string GetASCIIChar( int columnIndex )
		{
			//
			string	charString = "ABCDEFGHIJKLMNOPQRSTUVWXYZ" ;

			// Maps a 0-based column index to its column letters, 0 to "A", 25 to "Z", 26 to "AA"
			// and 27 to "AB".
			if( columnIndex < charString.Length )
			{

				// Single letters cover indexes 0 to 25; a negative index makes Substring throw.
				return charString.Substring( columnIndex, 1 ) ;

			}

			// Recurses on the leading letters. 701 gives 701 / 26 - 1 = 25, "Z", plus 701 % 26 =
			// 25, "Z", for "ZZ". 702 gives "AA" plus "A", for "AAA".
			return GetASCIIChar( columnIndex / charString.Length - 1 ) + charString.Substring( columnIndex % charString.Length, 1 ) ;
			//
		}
		//
		public static bool WriteExcelCell( object objSheet_Late, int cellColumnIndex, int cellRowIndex, string cellContent )
		{
			//
			object[]	Parameters ;
			// Writes one cell through late-bound calls on a worksheet object: it looks up Range
			// with an A1 address, then sets the range's Value. Column and row are 0-based, so (0,
			// 0) writes A1 and (27, 3) writes AB4. Any exception is caught and turned into false,
			// and ExportData does not read the result.
			object		objRange ;

			try
			{
				//
				Parameters = new Object[ 2 ] ;
				Parameters[0] = GetASCIIChar( cellColumnIndex ) + ( cellRowIndex + 1 ).ToString() ;
				// Range takes two arguments; Missing.Value leaves out the second, so the single
				// address is used alone.
				Parameters[1] = Missing.Value ;
				//
				objRange = objSheet_Late.GetType().InvokeMember( "Range", BindingFlags.GetProperty, null, objSheet_Late, Parameters ) ;
				//
				Parameters = new Object[ 1 ] ;
				Parameters[ 0 ] = cellContent ;
				//
				objRange.GetType().InvokeMember( "Value", BindingFlags.SetProperty, null, objRange, Parameters ) ;
				//				
			}
			catch
			{
				//
				return false ;
				//
			}
			//
			return true ;
			//			
		}
		//
		public void ExportData( enum_FileFormats fileFormat, string filePathName )
		{
			//			
			StreamWriter		streamWriter = null ;
			// Writes the same table to either target. Row 0 holds a title with the folder path,
			// row 1 is blank, row 2 holds interval indexes from 0, and row 3 holds the headers
			// with elapsed seconds. After that comes one row per list item with its pixel,
			// wavelength and one response per interval. Every interval in the list is written, not
			// only the six on screen.
			System.IO.Stream	fileStream = null ;
			//
			object	objExcel = new object() ;
            object objWorkBooks = new object();
            object objWorkBook = new object();
            object objSheet = new object();
            //         
			if( fileFormat == enum_FileFormats.ASCII )
			{
				//
				fileStream = new FileStream( filePathName, System.IO.FileMode.Create, FileAccess.Write, FileShare.Read );
				// FileMode.Create overwrites an existing file; FileShare.Read lets others read it
				// while it is being written.
				streamWriter = new StreamWriter( fileStream );
				//
			}
			else if( fileFormat == enum_FileFormats.Excel )
			{
				//
				try
				{
					//
					System.Type excelType = Type.GetTypeFromProgID( "Excel.Application" ) ;
					// Excel is started through its ProgID and driven with InvokeMember. If Excel
					// is not registered, GetTypeFromProgID returns null and CreateInstance throws,
					// which lands in the catch below.
					objExcel = Activator.CreateInstance( excelType ) ;
					//
					objWorkBooks = objExcel.GetType().InvokeMember( "Workbooks", BindingFlags.GetProperty, null, objExcel, null ) ;
					objWorkBook = objWorkBooks.GetType().InvokeMember( "Add", BindingFlags.InvokeMethod, null, objWorkBooks, null ) ;
					object objWorkSheets = objWorkBook.GetType().InvokeMember( "Worksheets", BindingFlags.GetProperty, null, objWorkBook, null ) ;
					object[] Parameters = new Object[1] ;          
					// Worksheets.Item(1) is the first sheet of the new workbook, since Excel
					// collections are 1-based.
					Parameters[ 0 ] = 1 ;
					//
					objSheet = objWorkSheets.GetType().InvokeMember( "Item", BindingFlags.GetProperty, null, objWorkSheets, Parameters ) ;
					//
				}
				catch( Exception ex )
				{
					//
					string errorMessage = "Error: " ;
					// On any failure the error text is shown and the export ends before anything
					// is written.
					errorMessage += ex.Message ;
					errorMessage += " Line: " ;
					errorMessage += ex.Source ;
					MessageBox.Show( errorMessage, "Error" ) ;
					return ;
					//
				}
				//
			}
			//

            //
            //Write Title Lines
            //
            int excelColIndex = -1 ;
            // Both indexes start at -1 and are incremented before each use, so the first row and
            // column are 0, which WriteExcelCell turns into A1.
            int excelRowIndex = -1 ;

            string strMessage = "";
            string strLine = "";
            //
            strMessage += "Summary Report: " ;
            strMessage += application.Name ;
			//
			excelRowIndex ++ ;
			//
            if (fileFormat == enum_FileFormats.ASCII)
            {
                streamWriter.WriteLine("{0}", strMessage);
            }
            else if (fileFormat == enum_FileFormats.Excel)
            {
                WriteExcelCell(objSheet, 0, excelRowIndex, strMessage);
            }
			//
			strMessage = "";
			//
			excelRowIndex ++ ;
			//
			if (fileFormat == enum_FileFormats.ASCII)
			{
				streamWriter.WriteLine("{0}", strMessage);
			}
			else if (fileFormat == enum_FileFormats.Excel)
			{
				WriteExcelCell(objSheet, 0, excelRowIndex, strMessage);
			}
			//
			strLine = "";
			//

			excelRowIndex++;
			//
			excelColIndex = -1 ;
			// Text fields are right-aligned to this width. Longer text is cut from the front by
			// Substring, and shorter text gets leading spaces until
			// STRING.GetLength_UnicodeCategory reports 12. Fields are joined with ", ". Excel
			// cells are written without padding.
			int columnWidth = 12;

            // The first two cells of the interval-index row are blank, above the Pixel and
            // WaveLength columns.
            excelColIndex++;
            strMessage = "";
            if (fileFormat == enum_FileFormats.ASCII)
            {
                int messageLength = STRING.GetLength_UnicodeCategory(strMessage);
                if (messageLength > columnWidth)
                {
                    strMessage = strMessage.Substring(messageLength - columnWidth);
                }
                while (STRING.GetLength_UnicodeCategory(strMessage) < columnWidth)
                {
                    strMessage = " " + strMessage;
                }
            }
            else if (fileFormat == enum_FileFormats.Excel)
            {
                WriteExcelCell(objSheet, excelColIndex, excelRowIndex, strMessage);
            }
			if( strLine == "" )
			{
				strLine += strMessage ;
			}
			else
			{
				strLine += ", " + strMessage ;
			} 
			//
			excelColIndex++ ;
			strMessage = "" ;
			if( fileFormat == enum_FileFormats.ASCII )
			{
				int	messageLength = STRING.GetLength_UnicodeCategory( strMessage ) ;
				if( messageLength > columnWidth )
				{
					strMessage = strMessage.Substring( messageLength - columnWidth ) ;
				}
				while( STRING.GetLength_UnicodeCategory( strMessage ) < columnWidth )
				{
					strMessage = " " + strMessage ;
				}
			}
			else if( fileFormat == enum_FileFormats.Excel )
			{
				WriteExcelCell( objSheet, excelColIndex, excelRowIndex, strMessage ) ;
			}
			if( strLine == "" )
			{
				strLine += strMessage ;
			}
			else
			{
				strLine += ", " + strMessage ;
			} 
			//
			for( int n = 0 ; n < intervaledResponseList.responseDateTimeList.Count ; n ++ )
			{
				//
				excelColIndex++ ;
				strMessage = "" ;
				// Interval indexes start at 0 here, while the grid band captions start at 1.
				strMessage += n ;
				if( fileFormat == enum_FileFormats.ASCII )
				{
					int	messageLength = STRING.GetLength_UnicodeCategory( strMessage ) ;
					if( messageLength > columnWidth )
					{
						strMessage = strMessage.Substring( messageLength - columnWidth ) ;
					}
					while( STRING.GetLength_UnicodeCategory( strMessage ) < columnWidth )
					{
						strMessage = " " + strMessage ;
					}
				}
				else if( fileFormat == enum_FileFormats.Excel )
				{
					WriteExcelCell( objSheet, excelColIndex, excelRowIndex, strMessage ) ;
				}
				if( strLine == "" )
				{
					strLine += strMessage ;
				}
				else
				{
					strLine += ", " + strMessage ;
				} 
				//
			}
            // Only the text writer receives strLine; in Excel mode the cells were already written
            // one by one above.
            if (fileFormat == enum_FileFormats.ASCII)
            {
                streamWriter.WriteLine("{0}", strLine);
            }
			//
			//
			excelRowIndex ++ ;
            //
			excelColIndex = -1 ;
			strLine = "" ;
			//
			excelColIndex ++ ;
			// With padding, "Pixel" becomes seven spaces followed by "Pixel", and "WaveLength"
			// gets two leading spaces.
			strMessage = "Pixel" ;
			if( fileFormat == enum_FileFormats.ASCII )
			{
				int	messageLength = STRING.GetLength_UnicodeCategory( strMessage ) ;
				if( messageLength > columnWidth )
				{
					strMessage = strMessage.Substring( messageLength - columnWidth ) ;
				}
				while( STRING.GetLength_UnicodeCategory( strMessage ) < columnWidth )
				{
					strMessage = " " + strMessage ;
				}
			}
			else if( fileFormat == enum_FileFormats.Excel )
			{
				WriteExcelCell( objSheet, excelColIndex, excelRowIndex, strMessage ) ;
			}
			if( strLine == "" )
			{
				strLine += strMessage ;
			}
			else
			{
				strLine += ", " + strMessage ;
			} 
			//
			excelColIndex ++ ;
			strMessage = "WaveLength" ;
			if( fileFormat == enum_FileFormats.ASCII )
			{
				int	messageLength = STRING.GetLength_UnicodeCategory( strMessage ) ;
				if( messageLength > columnWidth )
				{
					strMessage = strMessage.Substring( messageLength - columnWidth ) ;
				}
				while( STRING.GetLength_UnicodeCategory( strMessage ) < columnWidth )
				{
					strMessage = " " + strMessage ;
				}
			}
			else if( fileFormat == enum_FileFormats.Excel )
			{
				WriteExcelCell( objSheet, excelColIndex, excelRowIndex, strMessage ) ;
			}
			if( strLine == "" )
			{
				strLine += strMessage ;
			}
			else
			{
				strLine += ", " + strMessage ;
			} 
			//
			for( int n = 0 ; n < intervaledResponseList.responseDateTimeList.Count ; n ++ )
			{
				//
				excelColIndex ++ ;
				// Elapsed seconds from interval 0, rounded and formatted the same way as the grid
				// column captions.
				strMessage = ((float) System.Math.Round( ( intervaledResponseList.responseDateTimeList[ n ].dateTime_Response - intervaledResponseList.responseDateTimeList[ 0 ].dateTime_Response ).TotalSeconds, 2 ) ).ToString() + "(sec)";
				if( fileFormat == enum_FileFormats.ASCII )
				{
					int	messageLength = STRING.GetLength_UnicodeCategory( strMessage ) ;
					if( messageLength > columnWidth )
					{
						strMessage = strMessage.Substring( messageLength - columnWidth ) ;
					}
					while( STRING.GetLength_UnicodeCategory( strMessage ) < columnWidth )
					{
						strMessage = " " + strMessage ;
					}
				}
				else if( fileFormat == enum_FileFormats.Excel )
				{
					WriteExcelCell( objSheet, excelColIndex, excelRowIndex, strMessage ) ;
				}
				if( strLine == "" )
				{
					strLine += strMessage ;
				}
				else
				{
					strLine += ", " + strMessage ;
				} 
				//
			}
            if (fileFormat == enum_FileFormats.ASCII)
            {
                streamWriter.WriteLine("{0}", strLine);
            }
			//
			//
			for( int n = 0 ; n < intervaledResponseList.Count ; n ++ )
			{
				//
				excelRowIndex ++ ;
				// One output row per item in the displayed list, in list order; each row restarts
				// at column 0.
				excelColIndex = -1 ;
				strLine = "" ;
				//
				excelColIndex ++ ;
				strMessage = Convert.ToString( intervaledResponseList[ n ].pixel ) ;
				if( fileFormat == enum_FileFormats.ASCII )
				{
					int	messageLength = STRING.GetLength_UnicodeCategory( strMessage ) ;
					if( messageLength > columnWidth )
					{
						strMessage = strMessage.Substring( messageLength - columnWidth ) ;
					}
					while( STRING.GetLength_UnicodeCategory( strMessage ) < columnWidth )
					{
						strMessage = " " + strMessage ;
					}
				}
				else if( fileFormat == enum_FileFormats.Excel )
				{
					WriteExcelCell( objSheet, excelColIndex, excelRowIndex, strMessage ) ;
				}
				if( strLine == "" )
				{
					strLine += strMessage ;
				}
				else
				{
					strLine += ", " + strMessage ;
				} 
				//
				//
				excelColIndex ++ ;
				strMessage = Convert.ToString( intervaledResponseList[ n ].waveLength ) ;
				if( fileFormat == enum_FileFormats.ASCII )
				{
					int	messageLength = STRING.GetLength_UnicodeCategory( strMessage ) ;
					if( messageLength > columnWidth )
					{
						strMessage = strMessage.Substring( messageLength - columnWidth ) ;
					}
					while( STRING.GetLength_UnicodeCategory( strMessage ) < columnWidth )
					{
						strMessage = " " + strMessage ;
					}
				}
				else if( fileFormat == enum_FileFormats.Excel )
				{
					WriteExcelCell( objSheet, excelColIndex, excelRowIndex, strMessage ) ;
				}
				if( strLine == "" )
				{
					strLine += strMessage ;
				}
				else
				{
					strLine += ", " + strMessage ;
				} 
				//
				for( int m = 0 ; m < intervaledResponseList.responseDateTimeList.Count ; m ++ )
				{
					//
					excelColIndex ++ ;				
					// Reads responseAr by interval index up to responseDateTimeList.Count, so each
					// row's responseAr must have at least that many entries.
					strMessage = ((float) intervaledResponseList[ n ].responseAr[ m ]).ToString() ;
					if( fileFormat == enum_FileFormats.ASCII )
					{
						int	messageLength = STRING.GetLength_UnicodeCategory( strMessage ) ;
						if( messageLength > columnWidth )
						{
							strMessage = strMessage.Substring( messageLength - columnWidth ) ;
						}
						while( STRING.GetLength_UnicodeCategory( strMessage ) < columnWidth )
						{
							strMessage = " " + strMessage ;
						}
					}
					else if( fileFormat == enum_FileFormats.Excel )
					{
						WriteExcelCell( objSheet, excelColIndex, excelRowIndex, strMessage ) ;
					}
					if( strLine == "" )
					{
						strLine += strMessage ;
					}
					else
					{
						strLine += ", " + strMessage ;
					} 
					//
				}
				if( fileFormat == enum_FileFormats.ASCII )
				{
					streamWriter.WriteLine("{0}", strLine);
				}
				//
			}
			//
			//
			if( fileFormat == enum_FileFormats.ASCII )
			{
				// The writer is closed before its stream.
				streamWriter.Close();
				fileStream.Close() ;
			}
			else if( fileFormat == enum_FileFormats.Excel )
			{
				//
				object[] Parameters = new Object[1] ;
				// Excel is left open and visible with the user in control. The workbook is not
				// saved here, and filePathName plays no part in Excel output.
				Parameters[ 0 ] = true ;
				//
				objExcel.GetType().InvokeMember( "Visible", BindingFlags.SetProperty, null, objExcel, Parameters ) ;
				objExcel.GetType().InvokeMember( "UserControl", BindingFlags.SetProperty, null, objExcel, Parameters ) ;
				//
			}
			//
		}
		//
		private void barButtonItem_ExcelFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			//
			ExportData( enum_FileFormats.Excel, "" ) ;
		}
		//

		public enum enum_FileFormats
		{
			/// <summary>
			/// Selects the padded, comma-joined text file written through a StreamWriter.
			/// </summary>
			ASCII,
			/// <summary>
			/// Selects output to a new Excel workbook created through late-bound calls.
			/// </summary>
			Excel,
		}
		//
		private void barButtonItem_TextFile_ItemClick_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			//
			SaveFileDialog	dialog = new SaveFileDialog() ;
			//
			dialog.DefaultExt = "txt" ;
			// DefaultExt appends .txt when the typed name has no extension; ExportData runs only
			// after OK, and the dialog is disposed either way.
			dialog.Title = "Please keyin or select a text file(ASCII file) name to save the Data" ;
			//
			if( dialog.ShowDialog( this ) == DialogResult.OK )
			{
				//
				ExportData( enum_FileFormats.ASCII, dialog.FileName ) ;
				//
			}
			//
			dialog.Dispose() ;
			//
		}
		//
		//
	}
}
