/*
 * A WinForms user control that shows and edits the processing parameters held in a PRCS object,
 * which it takes from its DetectorData. On its first Load it finds the parent list and the PRCS,
 * then calls UpdateControls to fill each DevExpress combo box with choices and the current PRCS
 * value. Each combo box follows the same cycle: a change of selection (or Enter, in some boxes)
 * calls DoValidate. Validating then parses and range-checks EditValue, and cancels with a message
 * box when the check fails. Validated writes the value back into PRCS. Most editors start hidden,
 * and the smooth-enable check box is only filled from PRCS; it is never written back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GalmeLio {
	/// <summary>
	/// Summary description for NoiseLevels_PRCS_UserControl.
	/// </summary>
	public class NoiseLevels_PRCS_UserControl : System.Windows.Forms.UserControl {
		#region winform controls

		private System.Windows.Forms.Label label_NoiseAmplititude;
		private System.Windows.Forms.Label label_NoiseFrequency;
		private System.Windows.Forms.Label label_BaseLineDrift;

		private System.Windows.Forms.Label label_NoiseFrequency_Unit;
		private System.Windows.Forms.Label label_BaseLineDrift_Unit;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_NoiseAmplititude;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_NoiseFrequency;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_BaseLineDrift;
		private System.Windows.Forms.Label label_BaseLineLevel;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_BaseLineLevel;
		private System.Windows.Forms.CheckBox checkBox_SmoothEnable;
		private System.Windows.Forms.GroupBox groupBox_SmoothEnable;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_SmoothPoints;
		private System.Windows.Forms.Label label_SmoothPoints;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_SearchPeakNumber;
		private System.Windows.Forms.Label label_SearchPeakNumber;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_FitPeakFunction;
		private System.Windows.Forms.Label label_FitPeakFunction;
		#endregion
		/// <summary>
		/// Must be set by the owner before the control loads, because Load reads both the parent
		/// list and the PRCS from it.
		/// </summary>
		public DetectorData detectorData = null;
		public DetectorDataList detectorDataList = null;
		/// <summary>
		/// Target of every Validated handler; assigned in Load, so the edit handlers assume Load
		/// has already run.
		/// </summary>
		public PRCS pRCS = null;
		public MainForm mainForm = null;
		/// <summary>
		/// Read only by On_SizeChanged_DockPanel, which this class does not subscribe to any event
		/// itself.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
		/// <summary>
		/// Created in Load and bound to UpdateControls, so other code can ask this control to
		/// refresh through the delegate.
		/// </summary>
		public UpdateControls_Delegate updateControls_Delegate = null;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set on the first Load so the lookup and list filling run once even if Load is raised
		/// again.
		/// </summary>
		public bool loaded = false;

		public NoiseLevels_PRCS_UserControl() {
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing );
		}

		private void InitializeComponent() {
			this.label_NoiseAmplititude = new System.Windows.Forms.Label();
			this.label_NoiseFrequency = new System.Windows.Forms.Label();
			this.label_BaseLineDrift = new System.Windows.Forms.Label();
			this.label_NoiseFrequency_Unit = new System.Windows.Forms.Label();
			this.label_BaseLineDrift_Unit = new System.Windows.Forms.Label();
			this.comboBoxEdit_NoiseAmplititude = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxEdit_NoiseFrequency = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxEdit_BaseLineDrift = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_BaseLineLevel = new System.Windows.Forms.Label();
			this.comboBoxEdit_BaseLineLevel = new DevExpress.XtraEditors.ComboBoxEdit();
			this.checkBox_SmoothEnable = new System.Windows.Forms.CheckBox();
			this.groupBox_SmoothEnable = new System.Windows.Forms.GroupBox();
			this.comboBoxEdit_SmoothPoints = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_SmoothPoints = new System.Windows.Forms.Label();
			this.comboBoxEdit_SearchPeakNumber = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_SearchPeakNumber = new System.Windows.Forms.Label();
			this.comboBoxEdit_FitPeakFunction = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_FitPeakFunction = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseAmplititude.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseFrequency.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaseLineDrift.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaseLineLevel.Properties)).BeginInit();
			this.groupBox_SmoothEnable.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SmoothPoints.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SearchPeakNumber.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_FitPeakFunction.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// label_NoiseAmplititude
			// 
			this.label_NoiseAmplititude.Location = new System.Drawing.Point(96, 128);
			this.label_NoiseAmplititude.Name = "label_NoiseAmplititude";
			this.label_NoiseAmplititude.Size = new System.Drawing.Size(264, 23);
			this.label_NoiseAmplititude.TabIndex = 10;
			this.label_NoiseAmplititude.Text = "Noise Amplititude ( Intensity(counts) )";
			// 
			// label_NoiseFrequency
			// 
			this.label_NoiseFrequency.Location = new System.Drawing.Point(480, 176);
			this.label_NoiseFrequency.Name = "label_NoiseFrequency";
			this.label_NoiseFrequency.Size = new System.Drawing.Size(128, 23);
			this.label_NoiseFrequency.TabIndex = 11;
			this.label_NoiseFrequency.Text = "Noise Frequency";
			this.label_NoiseFrequency.Visible = false;
			// 
			// label_BaseLineDrift
			// 
			this.label_BaseLineDrift.Location = new System.Drawing.Point(480, 208);
			this.label_BaseLineDrift.Name = "label_BaseLineDrift";
			this.label_BaseLineDrift.Size = new System.Drawing.Size(128, 23);
			this.label_BaseLineDrift.TabIndex = 12;
			this.label_BaseLineDrift.Text = "Base Line Drift";
			this.label_BaseLineDrift.Visible = false;
			// 
			// label_NoiseFrequency_Unit
			// 
			this.label_NoiseFrequency_Unit.Location = new System.Drawing.Point(712, 176);
			this.label_NoiseFrequency_Unit.Name = "label_NoiseFrequency_Unit";
			this.label_NoiseFrequency_Unit.Size = new System.Drawing.Size(64, 16);
			this.label_NoiseFrequency_Unit.TabIndex = 14;
			this.label_NoiseFrequency_Unit.Text = "(counts/min)";
			this.label_NoiseFrequency_Unit.Visible = false;
			// 
			// label_BaseLineDrift_Unit
			// 
			this.label_BaseLineDrift_Unit.Location = new System.Drawing.Point(712, 208);
			this.label_BaseLineDrift_Unit.Name = "label_BaseLineDrift_Unit";
			this.label_BaseLineDrift_Unit.Size = new System.Drawing.Size(64, 16);
			this.label_BaseLineDrift_Unit.TabIndex = 15;
			this.label_BaseLineDrift_Unit.Text = "(mV/min)";
			this.label_BaseLineDrift_Unit.Visible = false;
			// 
			// comboBoxEdit_NoiseAmplititude
			// 
			this.comboBoxEdit_NoiseAmplititude.EditValue = "NoiseAmplititude";
			this.comboBoxEdit_NoiseAmplititude.Location = new System.Drawing.Point(384, 128);
			this.comboBoxEdit_NoiseAmplititude.Name = "comboBoxEdit_NoiseAmplititude";
			this.comboBoxEdit_NoiseAmplititude.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_NoiseAmplititude.Size = new System.Drawing.Size(80, 21);
			this.comboBoxEdit_NoiseAmplititude.TabIndex = 27;
			this.comboBoxEdit_NoiseAmplititude.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_NoiseAmplititude_Validating);
			this.comboBoxEdit_NoiseAmplititude.Validated += new System.EventHandler(this.comboBoxEdit_NoiseAmplititude_Validated);
			this.comboBoxEdit_NoiseAmplititude.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_NoiseAmplititude_SelectedValueChanged);
			this.comboBoxEdit_NoiseAmplititude.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_NoiseAmplititude_KeyUp);
			// 
			// comboBoxEdit_NoiseFrequency
			// 
			this.comboBoxEdit_NoiseFrequency.EditValue = "NoiseFrequency";
			this.comboBoxEdit_NoiseFrequency.Location = new System.Drawing.Point(616, 176);
			this.comboBoxEdit_NoiseFrequency.Name = "comboBoxEdit_NoiseFrequency";
			this.comboBoxEdit_NoiseFrequency.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_NoiseFrequency.Size = new System.Drawing.Size(80, 21);
			this.comboBoxEdit_NoiseFrequency.TabIndex = 28;
			this.comboBoxEdit_NoiseFrequency.Visible = false;
			this.comboBoxEdit_NoiseFrequency.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_NoiseFrequency_Validating);
			this.comboBoxEdit_NoiseFrequency.Validated += new System.EventHandler(this.comboBoxEdit_NoiseFrequency_Validated);
			this.comboBoxEdit_NoiseFrequency.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_NoiseFrequency_SelectedValueChanged);
			this.comboBoxEdit_NoiseFrequency.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_NoiseFrequency_KeyUp);
			// 
			// comboBoxEdit_BaseLineDrift
			// 
			this.comboBoxEdit_BaseLineDrift.EditValue = "BaseLineDrift";
			this.comboBoxEdit_BaseLineDrift.Location = new System.Drawing.Point(616, 208);
			this.comboBoxEdit_BaseLineDrift.Name = "comboBoxEdit_BaseLineDrift";
			this.comboBoxEdit_BaseLineDrift.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_BaseLineDrift.Size = new System.Drawing.Size(80, 21);
			this.comboBoxEdit_BaseLineDrift.TabIndex = 29;
			this.comboBoxEdit_BaseLineDrift.Visible = false;
			this.comboBoxEdit_BaseLineDrift.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_BaseLineDrift_Validating);
			this.comboBoxEdit_BaseLineDrift.Validated += new System.EventHandler(this.comboBoxEdit_BaseLineDrift_Validated);
			this.comboBoxEdit_BaseLineDrift.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_BaseLineDrift_SelectedValueChanged);
			this.comboBoxEdit_BaseLineDrift.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_BaseLineDrift_KeyUp);
			// 
			// label_BaseLineLevel
			// 
			this.label_BaseLineLevel.Location = new System.Drawing.Point(96, 24);
			this.label_BaseLineLevel.Name = "label_BaseLineLevel";
			this.label_BaseLineLevel.Size = new System.Drawing.Size(264, 23);
			this.label_BaseLineLevel.TabIndex = 30;
			this.label_BaseLineLevel.Text = "Base Line Level ( Intensity(counts) )";
			this.label_BaseLineLevel.Visible = false;
			// 
			// comboBoxEdit_BaseLineLevel
			// 
			this.comboBoxEdit_BaseLineLevel.EditValue = "BaseLineLevel";
			this.comboBoxEdit_BaseLineLevel.Location = new System.Drawing.Point(384, 24);
			this.comboBoxEdit_BaseLineLevel.Name = "comboBoxEdit_BaseLineLevel";
			this.comboBoxEdit_BaseLineLevel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_BaseLineLevel.Size = new System.Drawing.Size(80, 21);
			this.comboBoxEdit_BaseLineLevel.TabIndex = 32;
			this.comboBoxEdit_BaseLineLevel.Visible = false;
			this.comboBoxEdit_BaseLineLevel.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_BaseLineLevel_Validating);
			this.comboBoxEdit_BaseLineLevel.Validated += new System.EventHandler(this.comboBoxEdit_BaseLineLevel_Validated);
			this.comboBoxEdit_BaseLineLevel.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_BaseLineLevel_SelectedValueChanged);
			// 
			// checkBox_SmoothEnable
			// 
			this.checkBox_SmoothEnable.Location = new System.Drawing.Point(8, 16);
			this.checkBox_SmoothEnable.Name = "checkBox_SmoothEnable";
			this.checkBox_SmoothEnable.TabIndex = 33;
			this.checkBox_SmoothEnable.Text = "SmoothEnable";
			// 
			// groupBox_SmoothEnable
			// 
			this.groupBox_SmoothEnable.Controls.Add(this.comboBoxEdit_SmoothPoints);
			this.groupBox_SmoothEnable.Controls.Add(this.label_SmoothPoints);
			this.groupBox_SmoothEnable.Controls.Add(this.checkBox_SmoothEnable);
			this.groupBox_SmoothEnable.Location = new System.Drawing.Point(96, 56);
			this.groupBox_SmoothEnable.Name = "groupBox_SmoothEnable";
			this.groupBox_SmoothEnable.Size = new System.Drawing.Size(384, 48);
			this.groupBox_SmoothEnable.TabIndex = 34;
			this.groupBox_SmoothEnable.TabStop = false;
			this.groupBox_SmoothEnable.Visible = false;
			// 
			// comboBoxEdit_SmoothPoints
			// 
			this.comboBoxEdit_SmoothPoints.EditValue = "SmoothPoints";
			this.comboBoxEdit_SmoothPoints.Location = new System.Drawing.Point(288, 16);
			this.comboBoxEdit_SmoothPoints.Name = "comboBoxEdit_SmoothPoints";
			this.comboBoxEdit_SmoothPoints.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_SmoothPoints.Size = new System.Drawing.Size(80, 21);
			this.comboBoxEdit_SmoothPoints.TabIndex = 35;
			this.comboBoxEdit_SmoothPoints.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_SmoothPoints_Validating);
			this.comboBoxEdit_SmoothPoints.Validated += new System.EventHandler(this.comboBoxEdit_SmoothPoints_Validated);
			this.comboBoxEdit_SmoothPoints.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_SmoothPoints_SelectedValueChanged);
			// 
			// label_SmoothPoints
			// 
			this.label_SmoothPoints.Location = new System.Drawing.Point(160, 16);
			this.label_SmoothPoints.Name = "label_SmoothPoints";
			this.label_SmoothPoints.Size = new System.Drawing.Size(104, 23);
			this.label_SmoothPoints.TabIndex = 34;
			this.label_SmoothPoints.Text = "Smooth Points";
			this.label_SmoothPoints.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxEdit_SearchPeakNumber
			// 
			this.comboBoxEdit_SearchPeakNumber.EditValue = "SearchPeakNumber";
			this.comboBoxEdit_SearchPeakNumber.Location = new System.Drawing.Point(384, 168);
			this.comboBoxEdit_SearchPeakNumber.Name = "comboBoxEdit_SearchPeakNumber";
			this.comboBoxEdit_SearchPeakNumber.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																													new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_SearchPeakNumber.Size = new System.Drawing.Size(80, 21);
			this.comboBoxEdit_SearchPeakNumber.TabIndex = 36;
			this.comboBoxEdit_SearchPeakNumber.Visible = false;
			this.comboBoxEdit_SearchPeakNumber.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_SearchPeakNumber_Validating);
			this.comboBoxEdit_SearchPeakNumber.Validated += new System.EventHandler(this.comboBoxEdit_SearchPeakNumber_Validated);
			this.comboBoxEdit_SearchPeakNumber.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_SearchPeakNumber_SelectedValueChanged);
			// 
			// label_SearchPeakNumber
			// 
			this.label_SearchPeakNumber.Location = new System.Drawing.Point(96, 168);
			this.label_SearchPeakNumber.Name = "label_SearchPeakNumber";
			this.label_SearchPeakNumber.Size = new System.Drawing.Size(264, 23);
			this.label_SearchPeakNumber.TabIndex = 35;
			this.label_SearchPeakNumber.Text = "Search Peak Number";
			this.label_SearchPeakNumber.Visible = false;
			// 
			// comboBoxEdit_FitPeakFunction
			// 
			this.comboBoxEdit_FitPeakFunction.EditValue = "FitPeakFunction";
			this.comboBoxEdit_FitPeakFunction.Location = new System.Drawing.Point(384, 208);
			this.comboBoxEdit_FitPeakFunction.Name = "comboBoxEdit_FitPeakFunction";
			this.comboBoxEdit_FitPeakFunction.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_FitPeakFunction.Size = new System.Drawing.Size(80, 21);
			this.comboBoxEdit_FitPeakFunction.TabIndex = 38;
			this.comboBoxEdit_FitPeakFunction.Visible = false;
			this.comboBoxEdit_FitPeakFunction.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_FitPeakFunction_Validating);
			this.comboBoxEdit_FitPeakFunction.Validated += new System.EventHandler(this.comboBoxEdit_FitPeakFunction_Validated);
			this.comboBoxEdit_FitPeakFunction.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_FitPeakFunction_SelectedValueChanged);
			// 
			// label_FitPeakFunction
			// 
			this.label_FitPeakFunction.Location = new System.Drawing.Point(96, 208);
			this.label_FitPeakFunction.Name = "label_FitPeakFunction";
			this.label_FitPeakFunction.Size = new System.Drawing.Size(264, 23);
			this.label_FitPeakFunction.TabIndex = 37;
			this.label_FitPeakFunction.Text = "Fit Peak Function";
			this.label_FitPeakFunction.Visible = false;
			// 
			// NoiseLevels_PRCS_UserControl
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.comboBoxEdit_FitPeakFunction);
			this.Controls.Add(this.label_FitPeakFunction);
			this.Controls.Add(this.comboBoxEdit_SearchPeakNumber);
			this.Controls.Add(this.label_SearchPeakNumber);
			this.Controls.Add(this.groupBox_SmoothEnable);
			this.Controls.Add(this.comboBoxEdit_BaseLineLevel);
			this.Controls.Add(this.label_BaseLineLevel);
			this.Controls.Add(this.comboBoxEdit_BaseLineDrift);
			this.Controls.Add(this.comboBoxEdit_NoiseFrequency);
			this.Controls.Add(this.comboBoxEdit_NoiseAmplititude);
			this.Controls.Add(this.label_BaseLineDrift_Unit);
			this.Controls.Add(this.label_NoiseFrequency_Unit);
			this.Controls.Add(this.label_BaseLineDrift);
			this.Controls.Add(this.label_NoiseFrequency);
			this.Controls.Add(this.label_NoiseAmplititude);
			this.Name = "NoiseLevels_PRCS_UserControl";
			this.Size = new System.Drawing.Size(816, 264);
			this.Load += new System.EventHandler(this.NoiseLevels_PRCS_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.NoiseLevels_PRCS_UserControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseAmplititude.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseFrequency.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaseLineDrift.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaseLineLevel.Properties)).EndInit();
			this.groupBox_SmoothEnable.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SmoothPoints.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SearchPeakNumber.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_FitPeakFunction.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Copies both client dimensions of the dock panel, so a 800x300 client area gives a
		/// control of exactly 800x300.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender, EventArgs e) {
			Size = new Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}

		private void NoiseLevels_PRCS_UserControl_Load(object sender, System.EventArgs e) {
			// The flag is set before the lookups, and UpdateControls comes last because it reads
			// pRCS.
			if (loaded) {return;}

			loaded = true;

			detectorDataList = (DetectorDataList)detectorData.Get_ParentObject("DetectorDataList");
			pRCS = detectorData.pRCS;
			updateControls_Delegate = new UpdateControls_Delegate(UpdateControls);
			UpdateControls();
		}

		public delegate void UpdateControls_Delegate();
		/// <summary>
		/// Each list is cleared before it is filled so that repeated calls do not pile up duplicate
		/// entries; the editor value is then set from the PRCS field.
		/// </summary>
		public void UpdateControls() {
			// Noise Amplititude
			int s_a;
			comboBoxEdit_NoiseAmplititude.Properties.Items.Clear();
			// Offers 10, 20, ... 1000, which is 100 entries matching the 10 to 1000 range that
			// Validating accepts.
			for (s_a=1;s_a<=100;s_a++) {
                comboBoxEdit_NoiseAmplititude.Properties.Items.Add(s_a * 10);
			}
			comboBoxEdit_NoiseAmplititude.EditValue = pRCS.NoiseAmplititude;

			// Noise Frequency
			int s_b;
			comboBoxEdit_NoiseFrequency.Properties.Items.Clear();
			// Same 10 to 1000 list; Validating also accepts values down to 0.01, but those can
			// only be typed.
			for (s_b=1;s_b<=100;s_b++) {
                comboBoxEdit_NoiseFrequency.Properties.Items.Add(s_b * 10);
			}
			comboBoxEdit_NoiseFrequency.EditValue = pRCS.NoiseFrequency;

			// Base Line Drift
			int s_c;
			comboBoxEdit_BaseLineDrift.Properties.Items.Clear();
			// Adds the entries in pairs: -10, 10, -20, 20, ... -100, 100. That is 20 entries, all
			// inside the plus or minus 250 check.
			for (s_c=1;s_c<=10;s_c++) {
                comboBoxEdit_BaseLineDrift.Properties.Items.Add(s_c * -10);
                comboBoxEdit_BaseLineDrift.Properties.Items.Add(s_c * 10);
			}
			comboBoxEdit_BaseLineDrift.EditValue = pRCS.BaseLineDrift;

			// Base Line Level
			int s_d;
			comboBoxEdit_BaseLineLevel.Properties.Items.Clear();
			// The list stops at 1000, while Validating allows up to 8000 by typing.
			for (s_d=1;s_d<=100;s_d++) {
                comboBoxEdit_BaseLineLevel.Properties.Items.Add(s_d * 10);
			}
			comboBoxEdit_BaseLineLevel.EditValue = pRCS.baseLineLevel;

			// SmoothPoints
			int s_e;
			comboBoxEdit_SmoothPoints.Properties.Items.Clear();
			// Offers 0 to 50 inclusive, 51 entries, the same range Validating checks.
			for (s_e=0;s_e<=50;s_e++) {comboBoxEdit_SmoothPoints.Properties.Items.Add(s_e);}
			comboBoxEdit_SmoothPoints.EditValue = pRCS.smoothPoints;

			// SearchPeakNumber
			int s_f;
			comboBoxEdit_SearchPeakNumber.Properties.Items.Clear();
			// Offers 1 to 25, the same range Validating checks.
			for (s_f=1;s_f<=25;s_f++) {comboBoxEdit_SearchPeakNumber.Properties.Items.Add(s_f);}
			comboBoxEdit_SearchPeakNumber.EditValue = pRCS.searchPeakNumber;

			// fitPeakFunction
			comboBoxEdit_FitPeakFunction.Properties.Items.Clear();
			// Items are the enum names as strings, so Validating and Validated compare text, not
			// enum values.
			comboBoxEdit_FitPeakFunction.Properties.Items.Add(PRCS.enum_FitPeakFunction.GaussAmp.ToString());
			comboBoxEdit_FitPeakFunction.Properties.Items.Add(PRCS.enum_FitPeakFunction.Lorentz.ToString());
			comboBoxEdit_FitPeakFunction.Properties.Items.Add(PRCS.enum_FitPeakFunction.NotFit.ToString());
			// ToString yields the same name text as the items, so the current function shows as a
			// list entry.
			comboBoxEdit_FitPeakFunction.EditValue = pRCS.fitPeakFunction.ToString();
			// smoothEnable
			checkBox_SmoothEnable.Checked = pRCS.smoothEnable;
		}

		private void NoiseLevels_PRCS_UserControl_SizeChanged(object sender, EventArgs e) {

		}

		private void comboBoxEdit_NoiseAmplititude_KeyUp(object sender, KeyEventArgs e) {
			// A typed value is validated on Enter (and when the box loses focus), not after each
			// key: the first digit of 50 alone is below the limit.
			if (e.KeyCode == Keys.Enter)
				comboBoxEdit_NoiseAmplititude.DoValidate();
		}

		/// <summary>
		/// Picking from the list validates at once instead of waiting for the box to lose focus.
		/// </summary>
		private void comboBoxEdit_NoiseAmplititude_SelectedValueChanged(object sender, System.EventArgs e) {
			comboBoxEdit_NoiseAmplititude.DoValidate();
		}

		private void comboBoxEdit_NoiseAmplititude_Validating(object sender, CancelEventArgs e) {
			float value = 0;

			try {
				value = (float)Convert.ToDouble(comboBoxEdit_NoiseAmplititude.EditValue);
			}
			catch {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}

			if (value<10 || value>1000) {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}
		}

		private void comboBoxEdit_NoiseAmplititude_Validated(object sender, System.EventArgs e) {
			// Runs only when Validating did not cancel, so this second parse gets a value already
			// checked to be in range.
			pRCS.NoiseAmplititude = (float)Convert.ToDouble(comboBoxEdit_NoiseAmplititude.EditValue);
		}

		private void comboBoxEdit_NoiseFrequency_KeyUp(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Enter)
				comboBoxEdit_NoiseFrequency.DoValidate();
		}

		private void comboBoxEdit_NoiseFrequency_SelectedValueChanged(object sender, System.EventArgs e) {
			comboBoxEdit_NoiseFrequency.DoValidate();
		}

		private void comboBoxEdit_NoiseFrequency_Validating(object sender, CancelEventArgs e) {
			float value = 0;

			try {
				value = (float)Convert.ToDouble(comboBoxEdit_NoiseFrequency.EditValue);
			}
			catch {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}

			// The lower bound is 0.01, not 10, so typed fractions such as 0.5 pass.
			if (value<0.01 || value>1000) {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}
		}

		private void comboBoxEdit_NoiseFrequency_Validated(object sender, System.EventArgs e) {
			pRCS.NoiseFrequency = (float)Convert.ToDouble(comboBoxEdit_NoiseFrequency.EditValue);
		}

		private void comboBoxEdit_BaseLineDrift_KeyUp(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Enter)
				comboBoxEdit_BaseLineDrift.DoValidate();
		}

		private void comboBoxEdit_BaseLineDrift_SelectedValueChanged(object sender, System.EventArgs e) {
			comboBoxEdit_BaseLineDrift.DoValidate();
		}

		private void comboBoxEdit_BaseLineDrift_Validating(object sender, CancelEventArgs e) {
			float value = 0;

			try {
				value = (float)Convert.ToDouble(comboBoxEdit_BaseLineDrift.EditValue);
			}
			catch {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}

			// The range is symmetric: -250 and 250 both pass, while -251 is rejected.
			if (value < -250 || value > 250) {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}
		}

		private void comboBoxEdit_BaseLineDrift_Validated(object sender, System.EventArgs e) {
			pRCS.BaseLineDrift = (float)Convert.ToDouble(comboBoxEdit_BaseLineDrift.EditValue);
		}

		private void comboBoxEdit_BaseLineLevel_SelectedValueChanged(object sender, System.EventArgs e) {
			comboBoxEdit_BaseLineLevel.DoValidate();
		}

		private void comboBoxEdit_BaseLineLevel_Validating(object sender, CancelEventArgs e) {
			float value = 0;

			try {
				value = (float)Convert.ToDouble(comboBoxEdit_BaseLineLevel.EditValue);
			}
			catch {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}

			// Accepts 10 to 8000, wider than the offered list.
			if (value<10 || value>8000) {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}
		}

		private void comboBoxEdit_BaseLineLevel_Validated(object sender, System.EventArgs e) {
			pRCS.baseLineLevel = (float)Convert.ToDouble(comboBoxEdit_BaseLineLevel.EditValue);
		}

		private void comboBoxEdit_SmoothPoints_SelectedValueChanged(object sender, System.EventArgs e) {
			comboBoxEdit_SmoothPoints.DoValidate();
		}

		private void comboBoxEdit_SmoothPoints_Validating(object sender, CancelEventArgs e) {
			int value = 0;
			try {
				// Convert.ToInt32 throws on text such as "2.5", which lands in the catch and is
				// rejected.
				value = Convert.ToInt32(comboBoxEdit_SmoothPoints.EditValue);
			}
			catch {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}

			if (value<0 || value>50) {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}
		}

		private void comboBoxEdit_SmoothPoints_Validated(object sender, System.EventArgs e) {
			pRCS.smoothPoints = Convert.ToInt32(comboBoxEdit_SmoothPoints.EditValue);
		}

		private void comboBoxEdit_SearchPeakNumber_SelectedValueChanged(object sender, System.EventArgs e) {
			comboBoxEdit_SearchPeakNumber.DoValidate();
		}

		private void comboBoxEdit_SearchPeakNumber_Validating(object sender, CancelEventArgs e) {
			int value = 0;
			try {
				value = Convert.ToInt32(comboBoxEdit_SearchPeakNumber.EditValue);
			}
			catch {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}

			// Accepts 1 to 25; 0 peaks is rejected.
			if (value<1 || value>25) {
				e.Cancel=true;
				MessageBox.Show("The value is out of limits");
				return;
			}
		}

		private void comboBoxEdit_SearchPeakNumber_Validated(object sender, System.EventArgs e) {
			pRCS.searchPeakNumber = Convert.ToInt32(comboBoxEdit_SearchPeakNumber.EditValue);
		}

		private void comboBoxEdit_FitPeakFunction_SelectedValueChanged(object sender, System.EventArgs e) {
			comboBoxEdit_FitPeakFunction.DoValidate();
		}

		private void comboBoxEdit_FitPeakFunction_Validating(object sender, CancelEventArgs e) {
			// Contains compares EditValue against the item strings, so typed text must equal an
			// enum name exactly, including case.
			if (! comboBoxEdit_FitPeakFunction.Properties.Items.Contains(comboBoxEdit_FitPeakFunction.EditValue)) {
				e.Cancel=true;
				MessageBox.Show("The value is not valid");
			}
		}

		private void comboBoxEdit_FitPeakFunction_Validated(object sender, System.EventArgs e) {
			// Maps the text back to the enum member; text matching none of the three leaves
			// fitPeakFunction unchanged.
			string selectedText = Convert.ToString(comboBoxEdit_FitPeakFunction.EditValue);
			if (selectedText == PRCS.enum_FitPeakFunction.GaussAmp.ToString()) {pRCS.fitPeakFunction = PRCS.enum_FitPeakFunction.GaussAmp;}
			else if (selectedText == PRCS.enum_FitPeakFunction.Lorentz.ToString()) {pRCS.fitPeakFunction = PRCS.enum_FitPeakFunction.Lorentz;}
			else if (selectedText == PRCS.enum_FitPeakFunction.NotFit.ToString()) {pRCS.fitPeakFunction = PRCS.enum_FitPeakFunction.NotFit;}
		}
	}
}
