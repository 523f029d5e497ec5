/*
 * Shows the colour and light measurements for one detector's spectrum as two CIE_PictureBox plots
 * side by side, under four docked toolbars of caption and value pairs, plus editable standard-lamp
 * inputs. The constructor binds detectorData to mainForm's current detector and creates both
 * plots, each tied to mainForm.cIE's list entry at that detector's IndexInList. On Load,
 * DO_CIE_UserControl_Load sizes the plots once and UpdateUsedDetectorData pushes the spectrum into
 * them and writes rounded results into the captions. The edit handlers parse typed values back
 * into mainForm's standard fields. The measure button runs a scan and uses those fields to derive
 * calibration constants.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GalmeLio
{
	public class CIE_UserControl : System.Windows.Forms.UserControl
	{
		DevExpress.XtraBars.BarManager barManager1;
		DevExpress.XtraBars.BarDockControl barDockControlTop;
		DevExpress.XtraBars.BarDockControl barDockControlBottom;
		DevExpress.XtraBars.BarDockControl barDockControlLeft;
		DevExpress.XtraBars.BarDockControl barDockControlRight;
		DevExpress.XtraBars.Bar bar1;
		DevExpress.XtraBars.BarStaticItem barStaticItem_cIEx;
		DevExpress.XtraBars.BarStaticItem barStaticItem_cIEx_Value;
		DevExpress.XtraBars.BarStaticItem barStaticItem_cIEy;
		DevExpress.XtraBars.BarStaticItem barStaticItem_cIEy_Value;
		DevExpress.XtraBars.BarStaticItem barStaticItem_cIEz;
		DevExpress.XtraBars.BarStaticItem barStaticItem_cIEz_Value;
		DevExpress.XtraBars.BarStaticItem barStaticItem_cIEu;
		DevExpress.XtraBars.BarStaticItem barStaticItem_cIEu_Value;
		DevExpress.XtraBars.BarStaticItem barStaticItem_cIEv;
		DevExpress.XtraBars.BarStaticItem barStaticItem_cIEv_Value;
		DevExpress.XtraBars.BarStaticItem barStaticItem1_cCT;
		DevExpress.XtraBars.BarStaticItem barStaticItem_cCT_Value;
		DevExpress.XtraBars.BarStaticItem barStaticItem_Purity;
		DevExpress.XtraBars.BarStaticItem barStaticItem_Purity_Value;
		DevExpress.XtraBars.BarStaticItem barStaticItem_VisiblePeak;
		DevExpress.XtraBars.BarStaticItem barStaticItem_VisiblePeak_Value;
		DevExpress.XtraBars.BarStaticItem barStaticItem_IRPeak;
		DevExpress.XtraBars.BarStaticItem barStaticItem_IRPeak_Value;
		DevExpress.XtraBars.BarStaticItem barStaticItem_MainWaveLength;
		DevExpress.XtraBars.BarStaticItem barStaticItem_MainWaveLengthValue;
		DevExpress.XtraBars.BarStaticItem barStaticItem_HalfPeakHieghtWidth;
		DevExpress.XtraBars.BarStaticItem barStaticItem_HalfPeakHieghtWidth_Value;
		DevExpress.XtraBars.Bar bar3;
        DevExpress.XtraBars.BarStaticItem barStaticItem_CRI;
        DevExpress.XtraBars.BarStaticItem barStaticItem_CRI_Value;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Lx;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Lx_Value;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Power_Standard;
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        DevExpress.XtraBars.BarEditItem barEditItem_Power_Standard_Value;
        DevExpress.XtraBars.BarStaticItem barStaticItem_LC_VF;
        DevExpress.XtraBars.BarStaticItem barStaticItem_LC_VF_Value;
        DevExpress.XtraBars.BarStaticItem barStaticItem_LC_E;
        DevExpress.XtraBars.BarStaticItem barStaticItem_LC_E_Value;
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Power_Visible;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Power_IR;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Power_IR_Value;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Power_Visible_Value;
        DevExpress.XtraBars.BarButtonItem barButtonItem_MeasurePowerStandard;
        DevExpress.XtraBars.Bar bar4;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Current_Standard;
        DevExpress.XtraBars.BarEditItem barEditItem_Current_Standard_Value;
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Voltage_Standard;
        DevExpress.XtraBars.BarEditItem barEditItem_Voltage_Standard_Value;
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit4;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Lm;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Lm_Value;
        DevExpress.XtraBars.BarStaticItem barStaticItem_Lm_Standard;
        DevExpress.XtraBars.BarEditItem barEditItem_Lm_Standard_Value;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;		

		/// <summary>
		/// The spectrum this control reports on. It is assigned only in the constructor,
		/// UpdateUsedDetectorData reads every displayed value from it, and the measure button
		/// overwrites some of its results.
		/// </summary>
		public DetectorData		detectorData				= null	;
		public DetectorDataList	detectorDataList			= null	;
 		public MainForm			mainForm					= null	;
		/// <summary>
		/// Read only by On_SizeChanged_DockPanel, so it must be assigned before that handler is
		/// attached.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockPanel dockPanel		= null;
		DevExpress.XtraBars.Bar bar2;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The constructor needs mainForm.cIE's CIEXYZ and CIELUV lists to hold an entry at
		/// detectorData.IndexInList, or indexing throws.
		/// </summary>
		public CIE_UserControl(MainForm mainForm)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.mainForm = mainForm;
			// Bound once at construction. If CurDetectorData is null, reading its IndexInList below
			// fails before the Load handler's null check is ever reached.
			detectorData	= mainForm.CurDetectorData;


			// InitializeComponent sets Size before it attaches the SizeChanged handler, so
			// Do_SizeChanged cannot run before these boxes exist. They are only positioned when
			// Do_SizeChanged later runs.
			cIE_PictureBox_CIEXYZ				= new CIE_PictureBox();
			cIE_PictureBox_CIEXYZ.Name			= "cIE_PictureBox_CIEXYZ";		
			cIE_PictureBox_CIEXYZ.detectorData	= mainForm.cIE.cIE_CIEXYZ_DetectorDataList[detectorData.IndexInList];
			cIE_PictureBox_CIEXYZ.mainForm		= mainForm;							
			this.Controls.Add(cIE_PictureBox_CIEXYZ);				

			cIE_PictureBox_CIELUV				= new CIE_PictureBox();
			cIE_PictureBox_CIELUV.Name			= "cIE_PictureBox_CIELUV";		
			cIE_PictureBox_CIELUV.detectorData	= mainForm.cIE.cIE_CIELUV_DetectorDataList[detectorData.IndexInList];															
			cIE_PictureBox_CIELUV.mainForm		= mainForm;															
			this.Controls.Add(cIE_PictureBox_CIELUV);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Null until the constructor runs, and every sizing and update method below dereferences
		/// them.
		/// </summary>
		public CIE_PictureBox cIE_PictureBox_CIEXYZ=null;
		public CIE_PictureBox cIE_PictureBox_CIELUV=null;

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barStaticItem_cIEx = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_cIEx_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_cIEy = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_cIEy_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_cIEz = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_cIEz_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_cIEu = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_cIEu_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_cIEv = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_cIEv_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem1_cCT = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_cCT_Value = new DevExpress.XtraBars.BarStaticItem();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.barStaticItem_Purity = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_Purity_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_VisiblePeak = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_VisiblePeak_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_IRPeak = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_IRPeak_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_MainWaveLength = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_MainWaveLengthValue = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_HalfPeakHieghtWidth = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_HalfPeakHieghtWidth_Value = new DevExpress.XtraBars.BarStaticItem();
			this.bar3 = new DevExpress.XtraBars.Bar();
			this.barStaticItem_CRI = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_CRI_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_LC_VF = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_LC_VF_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_LC_E = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_LC_E_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_Power_Visible = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_Power_Visible_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_Power_IR = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_Power_IR_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_Lx = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_Lx_Value = new DevExpress.XtraBars.BarStaticItem();
			this.bar4 = new DevExpress.XtraBars.Bar();
			this.barStaticItem_Power_Standard = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_Power_Standard_Value = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barStaticItem_Current_Standard = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_Current_Standard_Value = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barStaticItem_Voltage_Standard = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_Voltage_Standard_Value = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barButtonItem_MeasurePowerStandard = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barStaticItem_Lm = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_Lm_Value = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem_Lm_Standard = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_Lm_Standard_Value = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																			 this.bar1,
                                                                             this.bar2,
																			 this.bar3,
																			 this.bar4});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																				  this.barStaticItem_cIEx,
																				  this.barStaticItem_cIEx_Value,
																				  this.barStaticItem_cIEy,
																				  this.barStaticItem_cIEy_Value,
																				  this.barStaticItem_cIEz,
																				  this.barStaticItem_cIEz_Value,
																				  this.barStaticItem_cIEu,
																				  this.barStaticItem_cIEu_Value,
																				  this.barStaticItem_cIEv,
																				  this.barStaticItem_cIEv_Value,
																				  this.barStaticItem1_cCT,
																				  this.barStaticItem_cCT_Value,
                                                                                  this.barStaticItem_Purity,
                                                                                  this.barStaticItem_Purity_Value,
                                                                                  this.barStaticItem_VisiblePeak,
                                                                                  this.barStaticItem_VisiblePeak_Value,
                                                                                  this.barStaticItem_IRPeak,
                                                                                  this.barStaticItem_IRPeak_Value,
																				  this.barStaticItem_MainWaveLength,
																				  this.barStaticItem_MainWaveLengthValue,
																				  this.barStaticItem_HalfPeakHieghtWidth,
																				  this.barStaticItem_HalfPeakHieghtWidth_Value,
            																	  this.barStaticItem_CRI,
            																	  this.barStaticItem_CRI_Value,
            																	  this.barStaticItem_LC_VF,
            																	  this.barStaticItem_LC_VF_Value,
            																	  this.barStaticItem_Lx,
            																	  this.barStaticItem_Lx_Value,
            																	  this.barStaticItem_Power_Visible,
            																	  this.barStaticItem_Power_Visible_Value,
            																	  this.barStaticItem_Power_Standard,
            																	  this.barEditItem_Power_Standard_Value,
            																	  this.barStaticItem_LC_E,
            																	  this.barStaticItem_LC_E_Value,
            																	  this.barStaticItem_Power_IR,
            																	  this.barStaticItem_Power_IR_Value,
            																	  this.barButtonItem_MeasurePowerStandard,
																				  this.barStaticItem_Current_Standard,
																				  this.barEditItem_Current_Standard_Value,
																				  this.barStaticItem_Voltage_Standard,
																				  this.barEditItem_Voltage_Standard_Value,
            																	  this.barStaticItem_Lm,
            																	  this.barStaticItem_Lm_Value,
            																	  this.barStaticItem_Lm_Standard,
            																	  this.barEditItem_Lm_Standard_Value});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 52;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																												this.repositoryItemTextEdit1,
            																									this.repositoryItemTextEdit2,
            																									this.repositoryItemTextEdit3,
            																									this.repositoryItemTextEdit4,
            																									this.repositoryItemComboBox1});
			// 
			// bar1
			// 
            this.bar1.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bar1.Appearance.Options.UseFont = true;
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_cIEx),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_cIEx_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_cIEy),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_cIEy_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_cIEz),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_cIEz_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_cIEu),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_cIEu_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_cIEv),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_cIEv_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1_cCT),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_cCT_Value)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barStaticItem_cIEx
			// 
			this.barStaticItem_cIEx.Caption = "CIEx";
			this.barStaticItem_cIEx.Id = 0;
			this.barStaticItem_cIEx.Name = "barStaticItem_cIEx";
            this.barStaticItem_cIEx.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_cIEx_Value
			// 
			this.barStaticItem_cIEx_Value.Caption = "cIEx_Value";
			this.barStaticItem_cIEx_Value.Id = 1;
			this.barStaticItem_cIEx_Value.Name = "barStaticItem_cIEx_Value";
            this.barStaticItem_cIEx_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_cIEy
			// 
			this.barStaticItem_cIEy.Caption = "CIEy";
			this.barStaticItem_cIEy.Id = 2;
			this.barStaticItem_cIEy.Name = "barStaticItem_cIEy";
            this.barStaticItem_cIEy.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_cIEy_Value
			// 
			this.barStaticItem_cIEy_Value.Caption = "cIEy_Value";
			this.barStaticItem_cIEy_Value.Id = 3;
			this.barStaticItem_cIEy_Value.Name = "barStaticItem_cIEy_Value";
            this.barStaticItem_cIEy_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_cIEz
			// 
			this.barStaticItem_cIEz.Caption = "CIEz";
			this.barStaticItem_cIEz.Id = 4;
			this.barStaticItem_cIEz.Name = "barStaticItem_cIEz";
            this.barStaticItem_cIEz.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_cIEz_Value
			// 
			this.barStaticItem_cIEz_Value.Caption = "cIEz_Value";
			this.barStaticItem_cIEz_Value.Id = 5;
			this.barStaticItem_cIEz_Value.Name = "barStaticItem_cIEz_Value";
            this.barStaticItem_cIEz_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_cIEu
			// 
			this.barStaticItem_cIEu.Caption = "CIEu";
			this.barStaticItem_cIEu.Id = 7;
			this.barStaticItem_cIEu.Name = "barStaticItem_cIEu";
            this.barStaticItem_cIEu.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_cIEu_Value
			// 
			this.barStaticItem_cIEu_Value.Caption = "cIEu_Value";
			this.barStaticItem_cIEu_Value.Id = 8;
			this.barStaticItem_cIEu_Value.Name = "barStaticItem_cIEu_Value";
            this.barStaticItem_cIEu_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_cIEv
			// 
			this.barStaticItem_cIEv.Caption = "CIEv";
			this.barStaticItem_cIEv.Id = 9;
			this.barStaticItem_cIEv.Name = "barStaticItem_cIEv";
            this.barStaticItem_cIEv.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_cIEv_Value
			// 
			this.barStaticItem_cIEv_Value.Caption = "cIEv_Value";
			this.barStaticItem_cIEv_Value.Id = 10;
			this.barStaticItem_cIEv_Value.Name = "barStaticItem_cIEv_Value";
            this.barStaticItem_cIEv_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem1_cCT
			// 
            this.barStaticItem1_cCT.Caption = "色溫";
			this.barStaticItem1_cCT.Id = 11;
			this.barStaticItem1_cCT.Name = "barStaticItem1_cCT";
            this.barStaticItem1_cCT.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_cCT_Value
			// 
			this.barStaticItem_cCT_Value.Caption = "cCT_Value";
			this.barStaticItem_cCT_Value.Id = 12;
			this.barStaticItem_cCT_Value.Name = "barStaticItem_cCT_Value";
            this.barStaticItem_cCT_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
            // bar2
			// 
            this.bar2.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bar2.Appearance.Options.UseFont = true;
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			  																				  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Purity),
			  																				  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Purity_Value),
			  																				  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_VisiblePeak),
			  																				  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_VisiblePeak_Value),
			  																				  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_IRPeak),
			  																				  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_IRPeak_Value),
			  																				  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_MainWaveLength),
			  																				  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_MainWaveLengthValue),
			  																				  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_HalfPeakHieghtWidth),
			  																				  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_HalfPeakHieghtWidth_Value)});
            this.bar2.Text = "Custom 2";
			// 
			// barStaticItem_Purity
			// 
            this.barStaticItem_Purity.Caption = "純度";
			this.barStaticItem_Purity.Id = 14;
			this.barStaticItem_Purity.Name = "barStaticItem_Purity";
            this.barStaticItem_Purity.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_Purity_Value
			// 
			this.barStaticItem_Purity_Value.Caption = "_Purity_Value";
			this.barStaticItem_Purity_Value.Id = 15;
			this.barStaticItem_Purity_Value.Name = "barStaticItem_Purity_Value";
            this.barStaticItem_Purity_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_VisiblePeak
			// 
			this.barStaticItem_VisiblePeak.Caption = "可見光波峰值";
			this.barStaticItem_VisiblePeak.Id = 16;
			this.barStaticItem_VisiblePeak.Name = "barStaticItem_VisiblePeak";
            this.barStaticItem_VisiblePeak.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_VisiblePeak_Value
			// 
			this.barStaticItem_VisiblePeak_Value.Caption = "VP_Value";
			this.barStaticItem_VisiblePeak_Value.Id = 17;
			this.barStaticItem_VisiblePeak_Value.Name = "barStaticItem_VisiblePeak_Value";
            this.barStaticItem_VisiblePeak_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_IRPeak
			// 
			this.barStaticItem_IRPeak.Caption = "紅外線波峰值";
			this.barStaticItem_IRPeak.Id = 18;
			this.barStaticItem_IRPeak.Name = "barStaticItem_IRPeak";
            this.barStaticItem_IRPeak.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_IRPeak_Value
			// 
			this.barStaticItem_IRPeak_Value.Caption = "IP_Value";
			this.barStaticItem_IRPeak_Value.Id = 19;
			this.barStaticItem_IRPeak_Value.Name = "barStaticItem_IRPeak_Value";
            this.barStaticItem_IRPeak_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_MainWaveLength
			// 
            this.barStaticItem_MainWaveLength.Caption = "主波長";
			this.barStaticItem_MainWaveLength.Id = 20;
			this.barStaticItem_MainWaveLength.Name = "barStaticItem_MainWaveLength";
            this.barStaticItem_MainWaveLength.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_MainWaveLengthValue
			// 
			this.barStaticItem_MainWaveLengthValue.Caption = "MW_Value";
			this.barStaticItem_MainWaveLengthValue.Id = 21;
			this.barStaticItem_MainWaveLengthValue.Name = "barStaticItem_MainWaveLengthValue";
            this.barStaticItem_MainWaveLengthValue.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_HalfPeakHieghtWidth
			// 
			this.barStaticItem_HalfPeakHieghtWidth.Caption = "半波寬";
			this.barStaticItem_HalfPeakHieghtWidth.Id = 22;
			this.barStaticItem_HalfPeakHieghtWidth.Name = "barStaticItem_HalfPeakHieghtWidth";
            this.barStaticItem_HalfPeakHieghtWidth.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_HalfPeakHieghtWidth_Value
			// 
			this.barStaticItem_HalfPeakHieghtWidth_Value.Caption = "HPHW_Value";
			this.barStaticItem_HalfPeakHieghtWidth_Value.Id = 23;
			this.barStaticItem_HalfPeakHieghtWidth_Value.Name = "barStaticItem_HalfPeakHieghtWidth_Value";
            this.barStaticItem_HalfPeakHieghtWidth_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// bar3
			// 
			this.bar3.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bar3.Appearance.Options.UseFont = true;
			this.bar3.BarName = "Custom 3";
			this.bar3.DockCol = 0;
			this.bar3.DockRow = 2;
			this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_CRI),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_CRI_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_LC_VF),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_LC_VF_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_LC_E),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_LC_E_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Power_Visible),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Power_Visible_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Power_IR),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Power_IR_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Lx),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Lx_Value)});
			this.bar3.Text = "Custom 3";
			// 
			// barStaticItem_CRI
			// 
			this.barStaticItem_CRI.Caption = "顯色指數";
			this.barStaticItem_CRI.Id = 24;
			this.barStaticItem_CRI.Name = "barStaticItem_CRI";
            this.barStaticItem_CRI.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_CRI_Value
			// 
			this.barStaticItem_CRI_Value.Caption = "CRI_Value";
			this.barStaticItem_CRI_Value.Id = 25;
			this.barStaticItem_CRI_Value.Name = "barStaticItem_CRI_Value";
            this.barStaticItem_CRI_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_LC_VF
			// 
			this.barStaticItem_LC_VF.Caption = "重心波長_視函數";
			this.barStaticItem_LC_VF.Id = 26;
			this.barStaticItem_LC_VF.Name = "barStaticItem_LC_VF";
            this.barStaticItem_LC_VF.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_LC_VF_Value
			// 
			this.barStaticItem_LC_VF_Value.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.barStaticItem_LC_VF_Value.Caption = "LC_VF_Value";
			this.barStaticItem_LC_VF_Value.Id = 27;
			this.barStaticItem_LC_VF_Value.Name = "barStaticItem_LC_VF_Value";
            this.barStaticItem_LC_VF_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_LC_E
			// 
			this.barStaticItem_LC_E.Caption = "重心波長_能量";
			this.barStaticItem_LC_E.Id = 35;
			this.barStaticItem_LC_E.Name = "barStaticItem_LC_E";
            this.barStaticItem_LC_E.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_LC_E_Value
			// 
			this.barStaticItem_LC_E_Value.Caption = "LC_E_V";
			this.barStaticItem_LC_E_Value.Id = 36;
			this.barStaticItem_LC_E_Value.Name = "barStaticItem_LC_E_Value";
            this.barStaticItem_LC_E_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_Power_Visible
			// 
			this.barStaticItem_Power_Visible.Caption = "可見光功率(Watt)";
			this.barStaticItem_Power_Visible.Id = 30;
			this.barStaticItem_Power_Visible.Name = "barStaticItem_Power_Visible";
            this.barStaticItem_Power_Visible.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_Power_Visible_Value
			// 
			this.barStaticItem_Power_Visible_Value.Caption = "Value";
			this.barStaticItem_Power_Visible_Value.Id = 31;
			this.barStaticItem_Power_Visible_Value.Name = "barStaticItem_Power_Visible_Value";
            this.barStaticItem_Power_Visible_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_Power_IR
			// 
			this.barStaticItem_Power_IR.Caption = "紅外光功率(Watt)";
			this.barStaticItem_Power_IR.Id = 38;
			this.barStaticItem_Power_IR.Name = "barStaticItem_Power_IR";
            this.barStaticItem_Power_IR.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_Power_IR_Value
			// 
			this.barStaticItem_Power_IR_Value.Caption = "Value";
			this.barStaticItem_Power_IR_Value.Id = 39;
			this.barStaticItem_Power_IR_Value.Name = "barStaticItem_Power_IR_Value";
            this.barStaticItem_Power_IR_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_Lx
			// 
			this.barStaticItem_Lx.Caption = "照度";
			this.barStaticItem_Lx.Id = 28;
			this.barStaticItem_Lx.Name = "barStaticItem_Lx";
            this.barStaticItem_Lx.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_Lx_Value
			// 
			this.barStaticItem_Lx_Value.Caption = "Lx_Value";
			this.barStaticItem_Lx_Value.Id = 29;
			this.barStaticItem_Lx_Value.Name = "barStaticItem_Lx_Value";
            this.barStaticItem_Lx_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// bar4
			// 
			this.bar4.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bar4.Appearance.Options.UseFont = true;
			this.bar4.BarName = "Custom 4";
			this.bar4.DockCol = 0;
			this.bar4.DockRow = 3;
			this.bar4.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar4.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Lm),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Lm_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Power_Standard),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_Power_Standard_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Current_Standard),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_Current_Standard_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Voltage_Standard),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_Voltage_Standard_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Lm_Standard),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_Lm_Standard_Value),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_MeasurePowerStandard)});
			this.bar4.Text = "Custom 4";
			// 
			// barStaticItem_Power_Standard
			// 
			this.barStaticItem_Power_Standard.Caption = "標準功率(Watt)";
			this.barStaticItem_Power_Standard.Id = 32;
			this.barStaticItem_Power_Standard.Name = "barStaticItem_Power_Standard";
            this.barStaticItem_Power_Standard.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_Power_Standard_Value
			// 
			this.barEditItem_Power_Standard_Value.Edit = this.repositoryItemTextEdit1;
			this.barEditItem_Power_Standard_Value.Id = 34;
			this.barEditItem_Power_Standard_Value.Name = "barEditItem_Power_Standard_Value";
			this.barEditItem_Power_Standard_Value.OwnFont = new System.Drawing.Font("PMingLiU", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.barEditItem_Power_Standard_Value.UseOwnFont = true;
            this.barEditItem_Power_Standard_Value.EditValueChanged += new System.EventHandler(this.barEditItem_Power_Standard_Value_EditValueChanged);
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// barStaticItem_Current_Standard
			// 
			this.barStaticItem_Current_Standard.Caption = "標準電流(A)";
			this.barStaticItem_Current_Standard.Id = 41;
			this.barStaticItem_Current_Standard.Name = "barStaticItem_Current_Standard";
            this.barStaticItem_Current_Standard.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_Current_Standard_Value
			// 
			this.barEditItem_Current_Standard_Value.Edit = this.repositoryItemTextEdit3;
			this.barEditItem_Current_Standard_Value.Id = 42;
			this.barEditItem_Current_Standard_Value.Name = "barEditItem_Current_Standard_Value";
			this.barEditItem_Current_Standard_Value.OwnFont = new System.Drawing.Font("PMingLiU", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.barEditItem_Current_Standard_Value.UseOwnFont = true;
            this.barEditItem_Current_Standard_Value.EditValueChanged += new System.EventHandler(this.barEditItem_Current_Standard_Value_EditValueChanged);
			// 
			// repositoryItemTextEdit3
			// 
			this.repositoryItemTextEdit3.AutoHeight = false;
			this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
			// 
			// barStaticItem_Voltage_Standard
			// 
			this.barStaticItem_Voltage_Standard.Caption = "標準電壓(V)";
			this.barStaticItem_Voltage_Standard.Id = 43;
			this.barStaticItem_Voltage_Standard.Name = "barStaticItem_Voltage_Standard";
            this.barStaticItem_Voltage_Standard.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_Voltage_Standard_Value
			// 
			this.barEditItem_Voltage_Standard_Value.Edit = this.repositoryItemTextEdit4;
			this.barEditItem_Voltage_Standard_Value.Id = 44;
			this.barEditItem_Voltage_Standard_Value.Name = "barEditItem_Voltage_Standard_Value";
			this.barEditItem_Voltage_Standard_Value.OwnFont = new System.Drawing.Font("PMingLiU", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.barEditItem_Voltage_Standard_Value.UseOwnFont = true;
            this.barEditItem_Voltage_Standard_Value.EditValueChanged += new System.EventHandler(this.barEditItem_Voltage_Standard_Value_EditValueChanged);
			// 
			// repositoryItemTextEdit4
			// 
			this.repositoryItemTextEdit4.AutoHeight = false;
			this.repositoryItemTextEdit4.Name = "repositoryItemTextEdit4";
			// 
			// barButtonItem_MeasurePowerStandard
			// 
			this.barButtonItem_MeasurePowerStandard.Caption = "量測標準燈光譜圖";
			this.barButtonItem_MeasurePowerStandard.Id = 40;
			this.barButtonItem_MeasurePowerStandard.Name = "barButtonItem_MeasurePowerStandard";
            this.barButtonItem_MeasurePowerStandard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_MeasurePowerStandard_ItemClick);
			// 
			// repositoryItemTextEdit2
			// 
			this.repositoryItemTextEdit2.AutoHeight = false;
			this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
			// 
			// barStaticItem_Lm
			// 
			this.barStaticItem_Lm.Caption = "光通量";
			this.barStaticItem_Lm.Id = 48;
			this.barStaticItem_Lm.Name = "barStaticItem_Lm";
			this.barStaticItem_Lm.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_Lm_Value
			// 
			this.barStaticItem_Lm_Value.Caption = "Lm_Value";
			this.barStaticItem_Lm_Value.Id = 49;
			this.barStaticItem_Lm_Value.Name = "barStaticItem_Lm_Value";
			this.barStaticItem_Lm_Value.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem_Lm_Standard
			// 
			this.barStaticItem_Lm_Standard.Caption = "標準光通量(Lm)";
			this.barStaticItem_Lm_Standard.Id = 50;
			this.barStaticItem_Lm_Standard.Name = "barStaticItem_Lm_Standard";
			this.barStaticItem_Lm_Standard.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_Lm_Standard_Value
			// 
			this.barEditItem_Lm_Standard_Value.Caption = "barEditItem1";
			this.barEditItem_Lm_Standard_Value.Edit = this.repositoryItemComboBox1;
			this.barEditItem_Lm_Standard_Value.Id = 51;
			this.barEditItem_Lm_Standard_Value.Name = "barEditItem_Lm_Standard_Value";
			this.barEditItem_Lm_Standard_Value.EditValueChanged += new System.EventHandler(this.barEditItem_Lm_Standard_Value_EditValueChanged);
			// 
			// repositoryItemComboBox1
			// 
			this.repositoryItemComboBox1.AutoHeight = false;
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			// 
			// CIE_UserControl
			// 
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "CIE_UserControl";
			this.Size = new System.Drawing.Size(1280, 456);
			this.Load += new System.EventHandler(this.CIE_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.CIE_UserControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Setting Size raises SizeChanged, which reaches Do_SizeChanged, so the plots follow the
		/// dock panel's client area.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender, EventArgs e)
		{
			Size = new Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}

		private void CIE_UserControl_SizeChanged(object sender, System.EventArgs e)
		{

			Do_SizeChanged();
		}

		/// <summary>
		/// Splits the area below the top toolbars into two halves. For a 1280x456 control with a
		/// 120-pixel top dock, each box is 640x336, placed at (0,120) and (640,120). With an odd
		/// width, integer division leaves the last pixel column uncovered.
		/// </summary>
		public void Do_SizeChanged()
		{
			int _top = barDockControlTop.Size.Height;
			cIE_PictureBox_CIEXYZ.Location  = new Point(0, _top);
			cIE_PictureBox_CIEXYZ.Size		= new Size(Size.Width/2, Size.Height - _top);
			cIE_PictureBox_CIELUV.Location  = new Point(Size.Width/2, _top);
			cIE_PictureBox_CIELUV.Size		= new Size(Size.Width/2, Size.Height - _top);
		}

		/// <summary>
		/// The order matters. The plots get the spectrum, then each resets the displayed ranges of
		/// its own CIE data, then the layout is recomputed, and only then are they repainted.
		/// </summary>
		public void UpdateUsedDetectorData()
		{
			cIE_PictureBox_CIEXYZ.detectorData_Spectrum	= detectorData;		
			cIE_PictureBox_CIELUV.detectorData_Spectrum	= detectorData;										

			cIE_PictureBox_CIEXYZ.detectorData.InitialDisplayedRanges(cIE_PictureBox_CIEXYZ.detectorData.displayedCurveList);
			cIE_PictureBox_CIELUV.detectorData.InitialDisplayedRanges(cIE_PictureBox_CIELUV.detectorData.displayedCurveList);


			Do_SizeChanged();

			// The re-arrange flag is set before Refresh, so it is already signalled when the
			// repaint runs.
			cIE_PictureBox_CIEXYZ.haveToReArrangeLayOut.Set();
			cIE_PictureBox_CIELUV.haveToReArrangeLayOut.Set();
			cIE_PictureBox_CIEXYZ.Refresh();
			cIE_PictureBox_CIELUV.Refresh();

			// Math.Round rounds midpoints to even, and Convert.ToString formats with the current
			// culture. Chromaticity values keep 3 decimals, while CCT, purity, the peaks and the
			// LC values are whole numbers, so a CCT of 5634.7 shows as "5635".
			barStaticItem_cIEx_Value.Caption					= Convert.ToString(Math.Round(detectorData.cIEx									,  3));
			barStaticItem_cIEy_Value.Caption					= Convert.ToString(Math.Round(detectorData.cIEy									,  3));
			barStaticItem_cIEz_Value.Caption					= Convert.ToString(Math.Round(detectorData.cIEz									,  3));
			barStaticItem_cIEu_Value.Caption					= Convert.ToString(Math.Round(detectorData.cIEu									,  3));
			barStaticItem_cIEv_Value.Caption					= Convert.ToString(Math.Round(detectorData.cIEv									,  3));
			barStaticItem_cCT_Value .Caption					= Convert.ToString(Math.Round(detectorData.cCT									,  0));
			barStaticItem_Purity_Value.Caption					= Convert.ToString(Math.Round(detectorData.purity								,  0));
			barStaticItem_VisiblePeak_Value.Caption				= Convert.ToString(Math.Round(detectorData.visiblePeak							,  0));
			barStaticItem_IRPeak_Value.Caption					= Convert.ToString(Math.Round(detectorData.iRPeak								,  0));
			barStaticItem_MainWaveLengthValue.Caption			= Convert.ToString(Math.Round(detectorData.mainWaveLengthValue					,  1));
			barStaticItem_HalfPeakHieghtWidth_Value.Caption		= Convert.ToString(Math.Round(detectorData.halfPeakHieghtWidth					,  1));
			barStaticItem_CRI_Value.Caption						= Convert.ToString(Math.Round(detectorData.cRI									,  1));
			barStaticItem_LC_VF_Value.Caption					= Convert.ToString(Math.Round(detectorData.lC_VF								,  0));
			barStaticItem_LC_E_Value.Caption						= Convert.ToString(Math.Round(detectorData.lC_E								,  0));
 			barStaticItem_Lx_Value.Caption						= Convert.ToString(Math.Round(detectorData.lx									,  3));																			
 			barStaticItem_Lm_Value.Caption						= Convert.ToString(Math.Round(detectorData.lm									,  3));																			
 			barStaticItem_Power_Visible_Value.Caption			= Convert.ToString(Math.Round(detectorData.power_Vis							,  1));
  			barStaticItem_Power_IR_Value.Caption				= Convert.ToString(Math.Round(detectorData.power_IR								,  1));

			// Assigning EditValue raises the EditValueChanged handlers below when the value
			// changes. They parse the rounded string back into mainForm, so a power_Standard of
			// 1.23456 is stored again as 1.235.
			barEditItem_Power_Standard_Value.EditValue				= Convert.ToString(Math.Round(mainForm.power_Standard		,  3));																			
			barEditItem_Current_Standard_Value.EditValue			= Convert.ToString(Math.Round(mainForm.current_Standard		,  3));																			
			barEditItem_Voltage_Standard_Value.EditValue			= Convert.ToString(Math.Round(mainForm.voltage_Standard		,  3));																			
			barEditItem_Lm_Standard_Value.EditValue					= Convert.ToString(Math.Round(mainForm.lm_Standard			,  3));																			
		}

		/// <summary>
		/// Returning early on a null detector leaves the plots unsized and the captions at their
		/// designer text.
		/// </summary>
		public void CIE_UserControl_Load(object sender, System.EventArgs e)
		{
			if(detectorData == null)return;
			DO_CIE_UserControl_Load();
			UpdateUsedDetectorData();
		}

		/// <summary>
		/// Guards only the one-time sizing. Every Load still calls UpdateUsedDetectorData.
		/// </summary>
		public bool loaded = false;
		public void DO_CIE_UserControl_Load()
		{
			if(loaded)return;
			loaded = true;
			Do_SizeChanged();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{

			
		}



		/// <summary>
		/// If startToRun is non-null, this calls the continuous-scan handler, otherwise the
		/// single-scan handler. It then sleeps this thread in 100 ms steps until startToRun is
		/// null, so it returns only after the scan run ends.
		/// </summary>
		private void barButtonItem_MeasurePowerStandard_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(!mainForm.CurDetectorDataList.IsAllDeviceOpened()){MessageBox.Show("One or more Spectrometer can not be opened");return;}

			if(mainForm.CurDetectorDataList.startToRun != null)mainForm.barButtonItem_ContinuousScan_ItemClick(null, null);
			else mainForm.barButtonItem_SingleScan_ItemClick(null, null);
			while(mainForm.CurDetectorDataList.startToRun != null)System.Threading.Thread.Sleep(100);

			// Calibration runs only when power, current and voltage are all nonzero; each constant
			// is replaced only when its measured value (and lm_Standard for flux) is nonzero too.
			// SavePowerStandardData and the "OK" message run either way.
			if(mainForm.power_Standard != 0 && mainForm.current_Standard != 0 && mainForm.voltage_Standard != 0)
			{
				// Visible-power constant is the standard power divided by the 380 to 780 integral.
				// For example, 10 W over an integral of 2000 gives 0.005. The flux constant works
				// the same way: 800 lm over an lx of 400 gives 2.
				double _intensity						= detectorData.IntegrateVoltage(380, 780);
				if(_intensity != 0)
					mainForm.constant_power_Calibraion_Vis	= mainForm.power_Standard / _intensity;
				if(mainForm.lm_Standard != 0 && detectorData.lx != 0)
					mainForm.constant_power_Calibraion_Lm	= mainForm.lm_Standard/detectorData.lx;
				// Recomputes the CIE 1931 results with the constants just set. The detector's
				// displayed power and flux are then overwritten with the standard values, and both
				// the visible and IR power take power_Standard.
				mainForm.cIE.Calculate_CIE1931Properties(detectorData);
				detectorData.power_Vis					= (float)mainForm.power_Standard;
				detectorData.power_IR					= (float)mainForm.power_Standard;
				detectorData.lm							= (float)mainForm.lm_Standard;
			}
			mainForm.SavePowerStandardData();
			MessageBox.Show("OK");



		}

		/// <summary>
		/// Unlike the other three handlers, invalid text here is ignored silently and mainForm
		/// keeps its old value. A null EditValue converts to 0, which turns off the calibration
		/// block in the measure handler.
		/// </summary>
		private void barEditItem_Power_Standard_Value_EditValueChanged(object sender, System.EventArgs e)
		{
			try
			{
                Convert.ToDouble(barEditItem_Power_Standard_Value.EditValue);
			}
			catch
			{
			    return;
			}

			// The value is stored as float, so digits beyond float precision are lost.
			mainForm.power_Standard = (float)Convert.ToDouble(barEditItem_Power_Standard_Value.EditValue);

		}

		/// <summary>
		/// The test conversion only checks that the text parses. Its result is discarded and the
		/// parse is repeated below.
		/// </summary>
		private void barEditItem_Current_Standard_Value_EditValueChanged(object sender, System.EventArgs e)
		{
			try
			{
                Convert.ToDouble(barEditItem_Current_Standard_Value.EditValue);
			}
			catch
			{
			    MessageBox.Show("Error Value");
                // Writing the stored float back raises this handler again, and that second pass
                // parses successfully and stores the same value.
                barEditItem_Current_Standard_Value.EditValue = mainForm.current_Standard;
			    return;
			}

			mainForm.current_Standard = (float)Convert.ToDouble(barEditItem_Current_Standard_Value.EditValue);

		}

		/// <summary>
		/// Same parse, warn and restore pattern as the current handler, applied to
		/// voltage_Standard.
		/// </summary>
		private void barEditItem_Voltage_Standard_Value_EditValueChanged(object sender, System.EventArgs e)
		{
			try
			{
                Convert.ToDouble(barEditItem_Voltage_Standard_Value.EditValue);
			}
			catch
			{
			    MessageBox.Show("Error Value");
                barEditItem_Voltage_Standard_Value.EditValue = mainForm.voltage_Standard;
			    return;
			}

			mainForm.voltage_Standard = (float)Convert.ToDouble(barEditItem_Voltage_Standard_Value.EditValue);

		}

		/// <summary>
		/// The combo box's text is validated like the others. Since lm_Standard of 0 makes the
		/// measure handler skip the flux constant, entering 0 leaves that constant as it was.
		/// </summary>
		private void barEditItem_Lm_Standard_Value_EditValueChanged(object sender, System.EventArgs e)
		{
			try
			{
                Convert.ToDouble(barEditItem_Lm_Standard_Value.EditValue);
			}
			catch
			{
			    MessageBox.Show("Error Value");
				barEditItem_Lm_Standard_Value.EditValue = mainForm.lm_Standard;
			    return;
			}

			mainForm.lm_Standard = (float)Convert.ToDouble(barEditItem_Lm_Standard_Value.EditValue);
		}





	}
}
