using System;

namespace GalmeLio
{
	public partial class MainForm
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.bar_ToolButtons = new DevExpress.XtraBars.Bar();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.bar3 = new DevExpress.XtraBars.Bar();
			this.bar_Transmittance = new DevExpress.XtraBars.Bar();
			this.bar4 = new DevExpress.XtraBars.Bar();
			this.barSubItem_File = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_New = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Open = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Save = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_SaveAs = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_RawData = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_RawData_Export = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_RawData_Import = new DevExpress.XtraBars.BarButtonItem();
			this.barCheckItem_ContinuousRawDataExportedToSameFile = new DevExpress.XtraBars.BarCheckItem();
			this.barButtonItem_DeviceFeaturesAndSettings_RawData = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Print = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Informations = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_PrintGraph = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Edit = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_CopyForCompare = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_PasteForCompare = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ClearAllCompred = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_View = new DevExpress.XtraBars.BarSubItem();
			this.barCheckItem_WavelengthAsXAxisUnit = new DevExpress.XtraBars.BarCheckItem();
			this.barCheckItem_SensorPixelAsXAxisUnit = new DevExpress.XtraBars.BarCheckItem();
			this.barButtonItem_InitialDisplayedRanges = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Acquisition = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_SingleScan = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ContinuousScan = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_TimScan = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_BackGroundSpectrum = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_SetAsBackGroundSpectrum = new DevExpress.XtraBars.BarButtonItem();
			this.barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction = new DevExpress.XtraBars.BarCheckItem();
			this.barButtonItem_Auto_Intervaled_Export = new DevExpress.XtraBars.BarButtonItem();
			this.barCheckItem_ByScanIntervals = new DevExpress.XtraBars.BarCheckItem();
			this.barCheckItem_ByTimeIntervals = new DevExpress.XtraBars.BarCheckItem();
			this.barButtonItem_DeviceFeaturesAndSettings_System = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_SpectrumFunctions = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_RecognizePeak = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ClearPeaks = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ManualRecognizeOnePeak = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem2 = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Contact = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_File_OpenButton = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_File_SaveButton = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Acquisition_ContinuousScanButton = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_LogoLarge = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem_Channel = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_Channel = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_Application = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_Application = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_IntegrationTime = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_IntegrationTime = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_ScansAveraged = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_ScansAveraged = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_BoxcarWidth = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_BoxcarWidth = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_doInternalBackGroundCorrection = new DevExpress.XtraBars.BarStaticItem();
			this.barButtonItem_doInternalBackGroundCorrection = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem_TransmittanceQCType = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_TransmittanceQCType = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_QCShortWaveLengthStart = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_QCShortWaveLengthStart = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_QCShortWaveLengthEnd = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_QCShortWaveLengthEnd = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_QCShortLimit = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_QCShortLimit = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_QCLongWaveLengthStart = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_QCLongWaveLengthStart = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_QCLongWaveLengthEnd = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_QCLongWaveLengthEnd = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_QCLongLimit = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_QCLongLimit = new DevExpress.XtraBars.BarEditItem();
			this.barStaticItem_OnOffLine = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_PixelIndex = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_SensorValue = new DevExpress.XtraBars.BarStaticItem();
			this.repositoryItemComboBox4 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox8 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox5 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox6 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox7 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox9 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox10 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox11 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox14 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox12 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox13 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox15 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.dm = new DevExpress.XtraBars.Docking.DockManager();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox8)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox9)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox10)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox11)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox14)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox12)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox13)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox15)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dm)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
			this.bar1,
			this.bar_ToolButtons,
			this.bar2,
			this.bar3,
			this.bar_Transmittance,
			this.bar4});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.DockManager = this.dm;
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.barSubItem_File,
			this.barButtonItem_New,
			this.barButtonItem_Open,
			this.barButtonItem_Save,
			this.barButtonItem_SaveAs,
			this.barSubItem_RawData,
			this.barButtonItem_RawData_Export,
			this.barButtonItem_RawData_Import,
			this.barCheckItem_ContinuousRawDataExportedToSameFile,
			this.barButtonItem_DeviceFeaturesAndSettings_RawData,
			this.barSubItem_Print,
			this.barButtonItem_Informations,
			this.barButtonItem_PrintGraph,
			this.barSubItem_Edit,
			this.barButtonItem_CopyForCompare,
			this.barButtonItem_PasteForCompare,
			this.barButtonItem_ClearAllCompred,
			this.barSubItem_View,
			this.barCheckItem_WavelengthAsXAxisUnit,
			this.barCheckItem_SensorPixelAsXAxisUnit,
			this.barButtonItem_InitialDisplayedRanges,
			this.barSubItem_Acquisition,
			this.barButtonItem_SingleScan,
			this.barButtonItem_ContinuousScan,
			this.barButtonItem_TimScan,
			this.barSubItem_BackGroundSpectrum,
			this.barButtonItem_SetAsBackGroundSpectrum,
			this.barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction,
			this.barButtonItem_Auto_Intervaled_Export,
			this.barCheckItem_ByScanIntervals,
			this.barCheckItem_ByTimeIntervals,
			this.barButtonItem_DeviceFeaturesAndSettings_System,
			this.barButtonItem_SpectrumFunctions,
			this.barButtonItem_RecognizePeak,
			this.barButtonItem_ClearPeaks,
			this.barButtonItem_ManualRecognizeOnePeak,
			this.barSubItem2,
			this.barButtonItem_Contact,
			this.barButtonItem_File_OpenButton,
			this.barButtonItem_File_SaveButton,
			this.barButtonItem_Acquisition_ContinuousScanButton,
			this.barButtonItem_LogoLarge,
			this.barStaticItem_Channel,
			this.barEditItem_Channel,
			this.barStaticItem_Application,
			this.barEditItem_Application,
			this.barStaticItem_IntegrationTime,
			this.barEditItem_IntegrationTime,
			this.barStaticItem_ScansAveraged,
			this.barEditItem_ScansAveraged,
			this.barStaticItem_BoxcarWidth,
			this.barEditItem_BoxcarWidth,
			this.barStaticItem_doInternalBackGroundCorrection,
			this.barButtonItem_doInternalBackGroundCorrection,
			this.barStaticItem_TransmittanceQCType,
			this.barEditItem_TransmittanceQCType,
			this.barStaticItem_QCShortWaveLengthStart,
			this.barEditItem_QCShortWaveLengthStart,
			this.barStaticItem_QCShortWaveLengthEnd,
			this.barEditItem_QCShortWaveLengthEnd,
			this.barStaticItem_QCShortLimit,
			this.barEditItem_QCShortLimit,
			this.barStaticItem_QCLongWaveLengthStart,
			this.barEditItem_QCLongWaveLengthStart,
			this.barStaticItem_QCLongWaveLengthEnd,
			this.barEditItem_QCLongWaveLengthEnd,
			this.barStaticItem_QCLongLimit,
			this.barEditItem_QCLongLimit,
			this.barStaticItem_OnOffLine,
			this.barStaticItem_PixelIndex,
			this.barStaticItem_SensorValue});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 71;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemComboBox4,
			this.repositoryItemComboBox8,
			this.repositoryItemComboBox5,
			this.repositoryItemComboBox6,
			this.repositoryItemComboBox7,
			this.repositoryItemComboBox9,
			this.repositoryItemComboBox10,
			this.repositoryItemComboBox11,
			this.repositoryItemComboBox14,
			this.repositoryItemComboBox12,
			this.repositoryItemComboBox13,
			this.repositoryItemComboBox15});
			this.barManager1.StatusBar = this.bar4;
			// 
			// bar1
			// 
			this.bar1.BarName = "Main menu";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_File),
			new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Edit),
			new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_View),
			new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Acquisition),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SpectrumFunctions),
			new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem2)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Main menu";
			// 
			// bar_ToolButtons
			// 
			this.bar_ToolButtons.BarName = "Tool Buttons";
			this.bar_ToolButtons.DockCol = 0;
			this.bar_ToolButtons.DockRow = 1;
			this.bar_ToolButtons.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar_ToolButtons.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_File_OpenButton),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_File_SaveButton),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Acquisition_ContinuousScanButton),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_LogoLarge)});
			this.bar_ToolButtons.Text = "Tool Buttons";
			// 
			// bar2
			// 
			this.bar2.BarName = "Channel and Application";
			this.bar2.DockCol = 1;
			this.bar2.DockRow = 1;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Channel),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_Channel),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Application),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_Application)});
			this.bar2.Text = "Channel and Application";
			// 
			// bar3
			// 
			this.bar3.BarName = "Acquisition Parameters";
			this.bar3.DockCol = 0;
			this.bar3.DockRow = 2;
			this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_IntegrationTime),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_IntegrationTime),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_ScansAveraged),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_ScansAveraged),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_BoxcarWidth),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_BoxcarWidth),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_doInternalBackGroundCorrection),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_doInternalBackGroundCorrection)});
			this.bar3.Text = "Acquisition Parameters";
			// 
			// bar_Transmittance
			// 
			this.bar_Transmittance.BarName = "Transmittance QC";
			this.bar_Transmittance.DockCol = 0;
			this.bar_Transmittance.DockRow = 3;
			this.bar_Transmittance.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar_Transmittance.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_TransmittanceQCType),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_TransmittanceQCType),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_QCShortWaveLengthStart),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_QCShortWaveLengthStart),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_QCShortWaveLengthEnd),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_QCShortWaveLengthEnd),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_QCShortLimit),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_QCShortLimit),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_QCLongWaveLengthStart),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_QCLongWaveLengthStart),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_QCLongWaveLengthEnd),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_QCLongWaveLengthEnd),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_QCLongLimit),
			new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_QCLongLimit)});
			this.bar_Transmittance.Text = "Transmittance QC";
			// 
			// bar4
			// 
			this.bar4.BarName = "Status bar";
			this.bar4.DockCol = 0;
			this.bar4.DockRow = 0;
			this.bar4.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this.bar4.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_OnOffLine),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_PixelIndex),
			new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_SensorValue)});
			this.bar4.OptionsBar.MultiLine = true;
			this.bar4.OptionsBar.UseWholeRow = true;
			this.bar4.Text = "Status bar";
			// 
			// barSubItem_File
			// 
			this.barSubItem_File.Caption = "File";
			this.barSubItem_File.Id = 0;
			this.barSubItem_File.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_New),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Open),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Save),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SaveAs),
			new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_RawData),
			new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Print)});
			this.barSubItem_File.Name = "barSubItem_File";
			// 
			// barButtonItem_New
			// 
			this.barButtonItem_New.Caption = "New";
			this.barButtonItem_New.Id = 1;
			this.barButtonItem_New.Name = "barButtonItem_New";
			this.barButtonItem_New.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_New_ItemClick);
			// 
			// barButtonItem_Open
			// 
			this.barButtonItem_Open.Caption = "Open";
			this.barButtonItem_Open.Id = 2;
			this.barButtonItem_Open.Name = "barButtonItem_Open";
			this.barButtonItem_Open.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Open_ItemClick);
			// 
			// barButtonItem_Save
			// 
			this.barButtonItem_Save.Caption = "Save";
			this.barButtonItem_Save.Id = 3;
			this.barButtonItem_Save.Name = "barButtonItem_Save";
			this.barButtonItem_Save.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Save_ItemClick);
			// 
			// barButtonItem_SaveAs
			// 
			this.barButtonItem_SaveAs.Caption = "Save As";
			this.barButtonItem_SaveAs.Id = 4;
			this.barButtonItem_SaveAs.Name = "barButtonItem_SaveAs";
			this.barButtonItem_SaveAs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SaveAs_ItemClick);
			// 
			// barSubItem_RawData
			// 
			this.barSubItem_RawData.Caption = "RawData";
			this.barSubItem_RawData.Id = 5;
			this.barSubItem_RawData.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RawData_Export),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RawData_Import),
			new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_ContinuousRawDataExportedToSameFile),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_DeviceFeaturesAndSettings_RawData)});
			this.barSubItem_RawData.Name = "barSubItem_RawData";
			// 
			// barButtonItem_RawData_Export
			// 
			this.barButtonItem_RawData_Export.Caption = "Export";
			this.barButtonItem_RawData_Export.Id = 6;
			this.barButtonItem_RawData_Export.Name = "barButtonItem_RawData_Export";
			this.barButtonItem_RawData_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RawData_Export_ItemClick);
			// 
			// barButtonItem_RawData_Import
			// 
			this.barButtonItem_RawData_Import.Caption = "Import";
			this.barButtonItem_RawData_Import.Id = 7;
			this.barButtonItem_RawData_Import.Name = "barButtonItem_RawData_Import";
			this.barButtonItem_RawData_Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RawData_Import_ItemClick_1);
			// 
			// barCheckItem_ContinuousRawDataExportedToSameFile
			// 
			this.barCheckItem_ContinuousRawDataExportedToSameFile.Caption = "Continuous RawData Exported To Same File";
			this.barCheckItem_ContinuousRawDataExportedToSameFile.Id = 8;
			this.barCheckItem_ContinuousRawDataExportedToSameFile.Name = "barCheckItem_ContinuousRawDataExportedToSameFile";
			this.barCheckItem_ContinuousRawDataExportedToSameFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem_ContinuousRawDataExportedToSameFile_ItemClick);
			// 
			// barButtonItem_DeviceFeaturesAndSettings_RawData
			// 
			this.barButtonItem_DeviceFeaturesAndSettings_RawData.Caption = "Device Features and Settings";
			this.barButtonItem_DeviceFeaturesAndSettings_RawData.Id = 9;
			this.barButtonItem_DeviceFeaturesAndSettings_RawData.Name = "barButtonItem_DeviceFeaturesAndSettings_RawData";
			this.barButtonItem_DeviceFeaturesAndSettings_RawData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_DeviceFeaturesAndSettings_RawData_ItemClick);
			// 
			// barSubItem_Print
			// 
			this.barSubItem_Print.Caption = "Print";
			this.barSubItem_Print.Id = 10;
			this.barSubItem_Print.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Informations),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_PrintGraph)});
			this.barSubItem_Print.Name = "barSubItem_Print";
			// 
			// barButtonItem_Informations
			// 
			this.barButtonItem_Informations.Caption = "Informations";
			this.barButtonItem_Informations.Id = 11;
			this.barButtonItem_Informations.Name = "barButtonItem_Informations";
			this.barButtonItem_Informations.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Informations_ItemClick);
			// 
			// barButtonItem_PrintGraph
			// 
			this.barButtonItem_PrintGraph.Caption = "Print Graph";
			this.barButtonItem_PrintGraph.Id = 12;
			this.barButtonItem_PrintGraph.Name = "barButtonItem_PrintGraph";
			this.barButtonItem_PrintGraph.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_PrintGraph_ItemClick);
			// 
			// barSubItem_Edit
			// 
			this.barSubItem_Edit.Caption = "Edit";
			this.barSubItem_Edit.Id = 13;
			this.barSubItem_Edit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_CopyForCompare),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_PasteForCompare),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ClearAllCompred)});
			this.barSubItem_Edit.Name = "barSubItem_Edit";
			// 
			// barButtonItem_CopyForCompare
			// 
			this.barButtonItem_CopyForCompare.Caption = "Copy";
			this.barButtonItem_CopyForCompare.Id = 14;
			this.barButtonItem_CopyForCompare.Name = "barButtonItem_CopyForCompare";
			this.barButtonItem_CopyForCompare.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_CopyForCompare_ItemClick);
			// 
			// barButtonItem_PasteForCompare
			// 
			this.barButtonItem_PasteForCompare.Caption = "Paste";
			this.barButtonItem_PasteForCompare.Id = 15;
			this.barButtonItem_PasteForCompare.Name = "barButtonItem_PasteForCompare";
			this.barButtonItem_PasteForCompare.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_PasteForCompare_ItemClick);
			// 
			// barButtonItem_ClearAllCompred
			// 
			this.barButtonItem_ClearAllCompred.Caption = "Clear All Compared";
			this.barButtonItem_ClearAllCompred.Id = 16;
			this.barButtonItem_ClearAllCompred.Name = "barButtonItem_ClearAllCompred";
			this.barButtonItem_ClearAllCompred.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ClearAllCompred_ItemClick);
			// 
			// barSubItem_View
			// 
			this.barSubItem_View.Caption = "View";
			this.barSubItem_View.Id = 17;
			this.barSubItem_View.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_WavelengthAsXAxisUnit),
			new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_SensorPixelAsXAxisUnit),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_InitialDisplayedRanges)});
			this.barSubItem_View.Name = "barSubItem_View";
			// 
			// barCheckItem_WavelengthAsXAxisUnit
			// 
			this.barCheckItem_WavelengthAsXAxisUnit.Caption = "Wavelength As X Axis Unit";
			this.barCheckItem_WavelengthAsXAxisUnit.Id = 18;
			this.barCheckItem_WavelengthAsXAxisUnit.Name = "barCheckItem_WavelengthAsXAxisUnit";
			this.barCheckItem_WavelengthAsXAxisUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem_WavelengthAsXAxisUnit_ItemClick);
			// 
			// barCheckItem_SensorPixelAsXAxisUnit
			// 
			this.barCheckItem_SensorPixelAsXAxisUnit.Caption = "Sensor Pixel As X Axis Unit";
			this.barCheckItem_SensorPixelAsXAxisUnit.Id = 19;
			this.barCheckItem_SensorPixelAsXAxisUnit.Name = "barCheckItem_SensorPixelAsXAxisUnit";
			this.barCheckItem_SensorPixelAsXAxisUnit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem_SensorPixelAsXAxisUnit_ItemClick);
			// 
			// barButtonItem_InitialDisplayedRanges
			// 
			this.barButtonItem_InitialDisplayedRanges.Caption = "Initial Displayed Ranges";
			this.barButtonItem_InitialDisplayedRanges.Id = 20;
			this.barButtonItem_InitialDisplayedRanges.Name = "barButtonItem_InitialDisplayedRanges";
			this.barButtonItem_InitialDisplayedRanges.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_InitialDisplayedRanges_ItemClick);
			// 
			// barSubItem_Acquisition
			// 
			this.barSubItem_Acquisition.Caption = "Acquisition";
			this.barSubItem_Acquisition.Id = 21;
			this.barSubItem_Acquisition.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SingleScan),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ContinuousScan),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_TimScan),
			new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_BackGroundSpectrum),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Auto_Intervaled_Export),
			new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_ByScanIntervals),
			new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_ByTimeIntervals),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_DeviceFeaturesAndSettings_System)});
			this.barSubItem_Acquisition.Name = "barSubItem_Acquisition";
			// 
			// barButtonItem_SingleScan
			// 
			this.barButtonItem_SingleScan.Caption = "Single Scan";
			this.barButtonItem_SingleScan.Id = 22;
			this.barButtonItem_SingleScan.Name = "barButtonItem_SingleScan";
			this.barButtonItem_SingleScan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SingleScan_ItemClick);
			// 
			// barButtonItem_ContinuousScan
			// 
			this.barButtonItem_ContinuousScan.Caption = "Continuous Scan";
			this.barButtonItem_ContinuousScan.Id = 23;
			this.barButtonItem_ContinuousScan.Name = "barButtonItem_ContinuousScan";
			this.barButtonItem_ContinuousScan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ContinuousScan_ItemClick);
			// 
			// barButtonItem_TimScan
			// 
			this.barButtonItem_TimScan.Caption = "Time Scan";
			this.barButtonItem_TimScan.Id = 24;
			this.barButtonItem_TimScan.Name = "barButtonItem_TimScan";
			this.barButtonItem_TimScan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_TimScan_ItemClick);
			// 
			// barSubItem_BackGroundSpectrum
			// 
			this.barSubItem_BackGroundSpectrum.Caption = "BackGround Spectrum";
			this.barSubItem_BackGroundSpectrum.Id = 25;
			this.barSubItem_BackGroundSpectrum.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SetAsBackGroundSpectrum),
			new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction)});
			this.barSubItem_BackGroundSpectrum.Name = "barSubItem_BackGroundSpectrum";
			// 
			// barButtonItem_SetAsBackGroundSpectrum
			// 
			this.barButtonItem_SetAsBackGroundSpectrum.Caption = "Set As BackGround Spectrum";
			this.barButtonItem_SetAsBackGroundSpectrum.Id = 26;
			this.barButtonItem_SetAsBackGroundSpectrum.Name = "barButtonItem_SetAsBackGroundSpectrum";
			this.barButtonItem_SetAsBackGroundSpectrum.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SetAsBackGroundSpectrum_ItemClick);
			// 
			// barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction
			// 
			this.barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction.Caption = "Acquisition With BackGround Spectrum Subtraction";
			this.barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction.Id = 27;
			this.barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction.Name = "barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction";
			this.barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction_ItemClick);
			// 
			// barButtonItem_Auto_Intervaled_Export
			// 
			this.barButtonItem_Auto_Intervaled_Export.Caption = "Auto Intervaled Export";
			this.barButtonItem_Auto_Intervaled_Export.Id = 28;
			this.barButtonItem_Auto_Intervaled_Export.Name = "barButtonItem_Auto_Intervaled_Export";
			this.barButtonItem_Auto_Intervaled_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Auto_Intervaled_Export_ItemClick);
			// 
			// barCheckItem_ByScanIntervals
			// 
			this.barCheckItem_ByScanIntervals.Caption = "By Scan Intervals";
			this.barCheckItem_ByScanIntervals.Id = 29;
			this.barCheckItem_ByScanIntervals.Name = "barCheckItem_ByScanIntervals";
			// 
			// barCheckItem_ByTimeIntervals
			// 
			this.barCheckItem_ByTimeIntervals.Caption = "By Time Intervals";
			this.barCheckItem_ByTimeIntervals.Id = 30;
			this.barCheckItem_ByTimeIntervals.Name = "barCheckItem_ByTimeIntervals";
			// 
			// barButtonItem_DeviceFeaturesAndSettings_System
			// 
			this.barButtonItem_DeviceFeaturesAndSettings_System.Caption = "Device Features and Settings";
			this.barButtonItem_DeviceFeaturesAndSettings_System.Id = 31;
			this.barButtonItem_DeviceFeaturesAndSettings_System.Name = "barButtonItem_DeviceFeaturesAndSettings_System";
			this.barButtonItem_DeviceFeaturesAndSettings_System.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_DeviceFeaturesAndSettings_System_ItemClick);
			// 
			// barButtonItem_SpectrumFunctions
			// 
			this.barButtonItem_SpectrumFunctions.Caption = "Spectrum Functions";
			this.barButtonItem_SpectrumFunctions.Id = 32;
			this.barButtonItem_SpectrumFunctions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RecognizePeak),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ClearPeaks),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ManualRecognizeOnePeak)});
			this.barButtonItem_SpectrumFunctions.Name = "barButtonItem_SpectrumFunctions";
			// 
			// barButtonItem_RecognizePeak
			// 
			this.barButtonItem_RecognizePeak.Caption = "Recognize Peak";
			this.barButtonItem_RecognizePeak.Id = 33;
			this.barButtonItem_RecognizePeak.Name = "barButtonItem_RecognizePeak";
			this.barButtonItem_RecognizePeak.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RecognizePeak_ItemClick);
			// 
			// barButtonItem_ClearPeaks
			// 
			this.barButtonItem_ClearPeaks.Caption = "Clear Peaks";
			this.barButtonItem_ClearPeaks.Id = 34;
			this.barButtonItem_ClearPeaks.Name = "barButtonItem_ClearPeaks";
			this.barButtonItem_ClearPeaks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ClearPeaks_ItemClick);
			// 
			// barButtonItem_ManualRecognizeOnePeak
			// 
			this.barButtonItem_ManualRecognizeOnePeak.Caption = "Manual Recognize One Peak";
			this.barButtonItem_ManualRecognizeOnePeak.Id = 35;
			this.barButtonItem_ManualRecognizeOnePeak.Name = "barButtonItem_ManualRecognizeOnePeak";
			this.barButtonItem_ManualRecognizeOnePeak.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ManualRecognizeOnePeak_ItemClick);
			// 
			// barSubItem2
			// 
			this.barSubItem2.Caption = "Help";
			this.barSubItem2.Id = 36;
			this.barSubItem2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Contact)});
			this.barSubItem2.Name = "barSubItem2";
			// 
			// barButtonItem_Contact
			// 
			this.barButtonItem_Contact.Caption = "Contact";
			this.barButtonItem_Contact.Id = 37;
			this.barButtonItem_Contact.Name = "barButtonItem_Contact";
			this.barButtonItem_Contact.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Contact_ItemClick);
			// 
			// barButtonItem_File_OpenButton
			// 
			this.barButtonItem_File_OpenButton.Caption = "Open";
			this.barButtonItem_File_OpenButton.Id = 38;
			this.barButtonItem_File_OpenButton.Name = "barButtonItem_File_OpenButton";
			this.barButtonItem_File_OpenButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_File_OpenButton_ItemClick);
			// 
			// barButtonItem_File_SaveButton
			// 
			this.barButtonItem_File_SaveButton.Caption = "Save";
			this.barButtonItem_File_SaveButton.Id = 39;
			this.barButtonItem_File_SaveButton.Name = "barButtonItem_File_SaveButton";
			this.barButtonItem_File_SaveButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_File_SaveButton_ItemClick);
			// 
			// barButtonItem_Acquisition_ContinuousScanButton
			// 
			this.barButtonItem_Acquisition_ContinuousScanButton.Caption = "Continuous Scan";
			this.barButtonItem_Acquisition_ContinuousScanButton.Id = 40;
			this.barButtonItem_Acquisition_ContinuousScanButton.Name = "barButtonItem_Acquisition_ContinuousScanButton";
			this.barButtonItem_Acquisition_ContinuousScanButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Acquisition_ContinuousScanButton_ItemClick);
			// 
			// barButtonItem_LogoLarge
			// 
			this.barButtonItem_LogoLarge.Id = 41;
			this.barButtonItem_LogoLarge.Name = "barButtonItem_LogoLarge";
			// 
			// barStaticItem_Channel
			// 
			this.barStaticItem_Channel.Caption = "Channel";
			this.barStaticItem_Channel.Id = 42;
			this.barStaticItem_Channel.Name = "barStaticItem_Channel";
			this.barStaticItem_Channel.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_Channel
			// 
			this.barEditItem_Channel.Caption = "Channel";
			this.barEditItem_Channel.Edit = this.repositoryItemComboBox4;
			this.barEditItem_Channel.Id = 43;
			this.barEditItem_Channel.Name = "barEditItem_Channel";
			this.barEditItem_Channel.EditValueChanged += new System.EventHandler(this.barEditItem_Channel_EditValueChanged);
			// 
			// barStaticItem_Application
			// 
			this.barStaticItem_Application.Caption = "Application";
			this.barStaticItem_Application.Id = 44;
			this.barStaticItem_Application.Name = "barStaticItem_Application";
			this.barStaticItem_Application.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_Application
			// 
			this.barEditItem_Application.Caption = "Application";
			this.barEditItem_Application.Edit = this.repositoryItemComboBox8;
			this.barEditItem_Application.Id = 45;
			this.barEditItem_Application.Name = "barEditItem_Application";
			this.barEditItem_Application.EditValueChanged += new System.EventHandler(this.barEditItem_Application_EditValueChanged);
			// 
			// barStaticItem_IntegrationTime
			// 
			this.barStaticItem_IntegrationTime.Caption = "Integration Time(ms)";
			this.barStaticItem_IntegrationTime.Id = 46;
			this.barStaticItem_IntegrationTime.Name = "barStaticItem_IntegrationTime";
			this.barStaticItem_IntegrationTime.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_IntegrationTime
			// 
			this.barEditItem_IntegrationTime.Caption = "Integration Time";
			this.barEditItem_IntegrationTime.Edit = this.repositoryItemComboBox5;
			this.barEditItem_IntegrationTime.Id = 47;
			this.barEditItem_IntegrationTime.Name = "barEditItem_IntegrationTime";
			this.barEditItem_IntegrationTime.EditValueChanged += new System.EventHandler(this.barEditItem_IntegrationTime_EditValueChanged);
			// 
			// barStaticItem_ScansAveraged
			// 
			this.barStaticItem_ScansAveraged.Caption = "Scans Averaged";
			this.barStaticItem_ScansAveraged.Id = 48;
			this.barStaticItem_ScansAveraged.Name = "barStaticItem_ScansAveraged";
			this.barStaticItem_ScansAveraged.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_ScansAveraged
			// 
			this.barEditItem_ScansAveraged.Caption = "Scans Averaged";
			this.barEditItem_ScansAveraged.Edit = this.repositoryItemComboBox6;
			this.barEditItem_ScansAveraged.Id = 49;
			this.barEditItem_ScansAveraged.Name = "barEditItem_ScansAveraged";
			this.barEditItem_ScansAveraged.EditValueChanged += new System.EventHandler(this.barEditItem_ScansAveraged_EditValueChanged);
			// 
			// barStaticItem_BoxcarWidth
			// 
			this.barStaticItem_BoxcarWidth.Caption = "Boxcar Width";
			this.barStaticItem_BoxcarWidth.Id = 50;
			this.barStaticItem_BoxcarWidth.Name = "barStaticItem_BoxcarWidth";
			this.barStaticItem_BoxcarWidth.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_BoxcarWidth
			// 
			this.barEditItem_BoxcarWidth.Caption = "Boxcar Width";
			this.barEditItem_BoxcarWidth.Edit = this.repositoryItemComboBox7;
			this.barEditItem_BoxcarWidth.Id = 51;
			this.barEditItem_BoxcarWidth.Name = "barEditItem_BoxcarWidth";
			this.barEditItem_BoxcarWidth.EditValueChanged += new System.EventHandler(this.barEditItem_BoxcarWidth_EditValueChanged);
			// 
			// barStaticItem_doInternalBackGroundCorrection
			// 
			this.barStaticItem_doInternalBackGroundCorrection.Caption = "Internal BackGround Correction";
			this.barStaticItem_doInternalBackGroundCorrection.Id = 52;
			this.barStaticItem_doInternalBackGroundCorrection.Name = "barStaticItem_doInternalBackGroundCorrection";
			this.barStaticItem_doInternalBackGroundCorrection.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barButtonItem_doInternalBackGroundCorrection
			// 
			this.barButtonItem_doInternalBackGroundCorrection.Id = 53;
			this.barButtonItem_doInternalBackGroundCorrection.Name = "barButtonItem_doInternalBackGroundCorrection";
			this.barButtonItem_doInternalBackGroundCorrection.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_doInternalBackGroundCorrection_ItemClick);
			// 
			// barStaticItem_TransmittanceQCType
			// 
			this.barStaticItem_TransmittanceQCType.Caption = "QC Type";
			this.barStaticItem_TransmittanceQCType.Id = 54;
			this.barStaticItem_TransmittanceQCType.Name = "barStaticItem_TransmittanceQCType";
			this.barStaticItem_TransmittanceQCType.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_TransmittanceQCType
			// 
			this.barEditItem_TransmittanceQCType.Caption = "QC Type";
			this.barEditItem_TransmittanceQCType.Edit = this.repositoryItemComboBox9;
			this.barEditItem_TransmittanceQCType.Id = 55;
			this.barEditItem_TransmittanceQCType.Name = "barEditItem_TransmittanceQCType";
			this.barEditItem_TransmittanceQCType.EditValueChanged += new System.EventHandler(this.barEditItem_TransmittanceQCType_EditValueChanged);
			// 
			// barStaticItem_QCShortWaveLengthStart
			// 
			this.barStaticItem_QCShortWaveLengthStart.Caption = "Short Start";
			this.barStaticItem_QCShortWaveLengthStart.Id = 56;
			this.barStaticItem_QCShortWaveLengthStart.Name = "barStaticItem_QCShortWaveLengthStart";
			this.barStaticItem_QCShortWaveLengthStart.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_QCShortWaveLengthStart
			// 
			this.barEditItem_QCShortWaveLengthStart.Caption = "Short Start";
			this.barEditItem_QCShortWaveLengthStart.Edit = this.repositoryItemComboBox10;
			this.barEditItem_QCShortWaveLengthStart.Id = 57;
			this.barEditItem_QCShortWaveLengthStart.Name = "barEditItem_QCShortWaveLengthStart";
			this.barEditItem_QCShortWaveLengthStart.EditValueChanged += new System.EventHandler(this.barEditItem_QCShortWaveLengthStart_EditValueChanged);
			// 
			// barStaticItem_QCShortWaveLengthEnd
			// 
			this.barStaticItem_QCShortWaveLengthEnd.Caption = "Short End";
			this.barStaticItem_QCShortWaveLengthEnd.Id = 58;
			this.barStaticItem_QCShortWaveLengthEnd.Name = "barStaticItem_QCShortWaveLengthEnd";
			this.barStaticItem_QCShortWaveLengthEnd.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_QCShortWaveLengthEnd
			// 
			this.barEditItem_QCShortWaveLengthEnd.Caption = "Short End";
			this.barEditItem_QCShortWaveLengthEnd.Edit = this.repositoryItemComboBox11;
			this.barEditItem_QCShortWaveLengthEnd.Id = 59;
			this.barEditItem_QCShortWaveLengthEnd.Name = "barEditItem_QCShortWaveLengthEnd";
			this.barEditItem_QCShortWaveLengthEnd.EditValueChanged += new System.EventHandler(this.barEditItem_QCShortWaveLengthEnd_EditValueChanged);
			// 
			// barStaticItem_QCShortLimit
			// 
			this.barStaticItem_QCShortLimit.Caption = "Short Limit(%)";
			this.barStaticItem_QCShortLimit.Id = 60;
			this.barStaticItem_QCShortLimit.Name = "barStaticItem_QCShortLimit";
			this.barStaticItem_QCShortLimit.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_QCShortLimit
			// 
			this.barEditItem_QCShortLimit.Caption = "Short Limit";
			this.barEditItem_QCShortLimit.Edit = this.repositoryItemComboBox14;
			this.barEditItem_QCShortLimit.Id = 61;
			this.barEditItem_QCShortLimit.Name = "barEditItem_QCShortLimit";
			this.barEditItem_QCShortLimit.EditValueChanged += new System.EventHandler(this.barEditItem_QCShortLimit_EditValueChanged);
			// 
			// barStaticItem_QCLongWaveLengthStart
			// 
			this.barStaticItem_QCLongWaveLengthStart.Caption = "Long Start";
			this.barStaticItem_QCLongWaveLengthStart.Id = 62;
			this.barStaticItem_QCLongWaveLengthStart.Name = "barStaticItem_QCLongWaveLengthStart";
			this.barStaticItem_QCLongWaveLengthStart.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_QCLongWaveLengthStart
			// 
			this.barEditItem_QCLongWaveLengthStart.Caption = "Long Start";
			this.barEditItem_QCLongWaveLengthStart.Edit = this.repositoryItemComboBox12;
			this.barEditItem_QCLongWaveLengthStart.Id = 63;
			this.barEditItem_QCLongWaveLengthStart.Name = "barEditItem_QCLongWaveLengthStart";
			this.barEditItem_QCLongWaveLengthStart.EditValueChanged += new System.EventHandler(this.barEditItem_QCLongWaveLengthStart_EditValueChanged);
			// 
			// barStaticItem_QCLongWaveLengthEnd
			// 
			this.barStaticItem_QCLongWaveLengthEnd.Caption = "Long End";
			this.barStaticItem_QCLongWaveLengthEnd.Id = 64;
			this.barStaticItem_QCLongWaveLengthEnd.Name = "barStaticItem_QCLongWaveLengthEnd";
			this.barStaticItem_QCLongWaveLengthEnd.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_QCLongWaveLengthEnd
			// 
			this.barEditItem_QCLongWaveLengthEnd.Caption = "Long End";
			this.barEditItem_QCLongWaveLengthEnd.Edit = this.repositoryItemComboBox13;
			this.barEditItem_QCLongWaveLengthEnd.Id = 65;
			this.barEditItem_QCLongWaveLengthEnd.Name = "barEditItem_QCLongWaveLengthEnd";
			this.barEditItem_QCLongWaveLengthEnd.EditValueChanged += new System.EventHandler(this.barEditItem_QCLongWaveLengthEnd_EditValueChanged);
			// 
			// barStaticItem_QCLongLimit
			// 
			this.barStaticItem_QCLongLimit.Caption = "Long Limit(%)";
			this.barStaticItem_QCLongLimit.Id = 66;
			this.barStaticItem_QCLongLimit.Name = "barStaticItem_QCLongLimit";
			this.barStaticItem_QCLongLimit.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_QCLongLimit
			// 
			this.barEditItem_QCLongLimit.Caption = "Long Limit";
			this.barEditItem_QCLongLimit.Edit = this.repositoryItemComboBox15;
			this.barEditItem_QCLongLimit.Id = 67;
			this.barEditItem_QCLongLimit.Name = "barEditItem_QCLongLimit";
			this.barEditItem_QCLongLimit.EditValueChanged += new System.EventHandler(this.barEditItem_QCLongLimit_EditValueChanged);
			// 
			// barStaticItem_OnOffLine
			// 
			this.barStaticItem_OnOffLine.Caption = "OffLine";
			this.barStaticItem_OnOffLine.Id = 68;
			this.barStaticItem_OnOffLine.Name = "barStaticItem_OnOffLine";
			this.barStaticItem_OnOffLine.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_PixelIndex
			// 
			this.barStaticItem_PixelIndex.Caption = "Pixel";
			this.barStaticItem_PixelIndex.Id = 69;
			this.barStaticItem_PixelIndex.Name = "barStaticItem_PixelIndex";
			this.barStaticItem_PixelIndex.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_SensorValue
			// 
			this.barStaticItem_SensorValue.Caption = "Sensor Value";
			this.barStaticItem_SensorValue.Id = 70;
			this.barStaticItem_SensorValue.Name = "barStaticItem_SensorValue";
			this.barStaticItem_SensorValue.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// repositoryItemComboBox4
			// 
			this.repositoryItemComboBox4.AutoHeight = false;
			this.repositoryItemComboBox4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox4.Name = "repositoryItemComboBox4";
			// 
			// repositoryItemComboBox8
			// 
			this.repositoryItemComboBox8.AutoHeight = false;
			this.repositoryItemComboBox8.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox8.Name = "repositoryItemComboBox8";
			// 
			// repositoryItemComboBox5
			// 
			this.repositoryItemComboBox5.AutoHeight = false;
			this.repositoryItemComboBox5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox5.Name = "repositoryItemComboBox5";
			// 
			// repositoryItemComboBox6
			// 
			this.repositoryItemComboBox6.AutoHeight = false;
			this.repositoryItemComboBox6.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox6.Name = "repositoryItemComboBox6";
			// 
			// repositoryItemComboBox7
			// 
			this.repositoryItemComboBox7.AutoHeight = false;
			this.repositoryItemComboBox7.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox7.Name = "repositoryItemComboBox7";
			// 
			// repositoryItemComboBox9
			// 
			this.repositoryItemComboBox9.AutoHeight = false;
			this.repositoryItemComboBox9.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox9.Name = "repositoryItemComboBox9";
			// 
			// repositoryItemComboBox10
			// 
			this.repositoryItemComboBox10.AutoHeight = false;
			this.repositoryItemComboBox10.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox10.Name = "repositoryItemComboBox10";
			// 
			// repositoryItemComboBox11
			// 
			this.repositoryItemComboBox11.AutoHeight = false;
			this.repositoryItemComboBox11.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox11.Name = "repositoryItemComboBox11";
			// 
			// repositoryItemComboBox14
			// 
			this.repositoryItemComboBox14.AutoHeight = false;
			this.repositoryItemComboBox14.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox14.Name = "repositoryItemComboBox14";
			// 
			// repositoryItemComboBox12
			// 
			this.repositoryItemComboBox12.AutoHeight = false;
			this.repositoryItemComboBox12.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox12.Name = "repositoryItemComboBox12";
			// 
			// repositoryItemComboBox13
			// 
			this.repositoryItemComboBox13.AutoHeight = false;
			this.repositoryItemComboBox13.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox13.Name = "repositoryItemComboBox13";
			// 
			// repositoryItemComboBox15
			// 
			this.repositoryItemComboBox15.AutoHeight = false;
			this.repositoryItemComboBox15.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox15.Name = "repositoryItemComboBox15";
			// 
			// dm
			// 
			this.dm.Form = this;
			this.dm.TopZIndexControls.AddRange(new string[] {
			"DevExpress.XtraBars.BarDockControl",
			"System.Windows.Forms.StatusBar"});
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(1024, 700);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "MainForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing_1);
			this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
			this.Load += new System.EventHandler(this.MainForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox8)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox9)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox10)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox11)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox14)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox12)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox13)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox15)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dm)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
