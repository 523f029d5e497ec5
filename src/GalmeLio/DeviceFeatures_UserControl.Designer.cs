namespace GalmeLio
{
    partial class DeviceFeatures_UserControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxEdit_PixelEnd = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_PixelEnd = new System.Windows.Forms.Label();
            this.comboBoxEdit_PixelStart = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_PixelStart = new System.Windows.Forms.Label();
            this.comboBoxEdit_WaveLengthStart = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_WaveLengthStart = new System.Windows.Forms.Label();
            this.comboBoxEdit_WaveLengthEnd = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_WaveLengthEnd = new System.Windows.Forms.Label();
            this.label_deviceID = new System.Windows.Forms.Label();
            this.label_DeviceNameAndVersion = new System.Windows.Forms.Label();
            this.textEdit_deviceID = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_DeviceNameAndVersion = new DevExpress.XtraEditors.TextEdit();
            this.label_CurveColor = new System.Windows.Forms.Label();
            this.label_CurveColorText = new System.Windows.Forms.Label();
            this.comboBoxEdit_PixelForOneFrame = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_PixelForOneFrame = new System.Windows.Forms.Label();
            this.textEdit_DeviceFirmWareVersion = new DevExpress.XtraEditors.TextEdit();
            this.label_DeviceFirmWareVersion = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_PixelEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_PixelStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_WaveLengthStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_WaveLengthEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_deviceID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DeviceNameAndVersion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_PixelForOneFrame.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DeviceFirmWareVersion.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxEdit_PixelEnd
            // 
            this.comboBoxEdit_PixelEnd.EditValue = "PixelEnd";
            this.comboBoxEdit_PixelEnd.Location = new System.Drawing.Point(216, 128);
            this.comboBoxEdit_PixelEnd.Name = "comboBoxEdit_PixelEnd";
            this.comboBoxEdit_PixelEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_PixelEnd.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_PixelEnd.TabIndex = 38;
            this.comboBoxEdit_PixelEnd.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_PixelEnd_Validating);
            this.comboBoxEdit_PixelEnd.Validated += new System.EventHandler(this.comboBoxEdit_PixelEnd_Validated);
            this.comboBoxEdit_PixelEnd.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_PixelEnd_SelectedValueChanged);
            this.comboBoxEdit_PixelEnd.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_PixelEnd_KeyUp);
            // 
            // label_PixelEnd
            // 
            this.label_PixelEnd.Location = new System.Drawing.Point(16, 128);
            this.label_PixelEnd.Name = "label_PixelEnd";
            this.label_PixelEnd.Size = new System.Drawing.Size(176, 23);
            this.label_PixelEnd.TabIndex = 37;
            this.label_PixelEnd.Text = "Pixel End";
            // 
            // comboBoxEdit_PixelStart
            // 
            this.comboBoxEdit_PixelStart.EditValue = "Pixel Start";
            this.comboBoxEdit_PixelStart.Location = new System.Drawing.Point(216, 104);
            this.comboBoxEdit_PixelStart.Name = "comboBoxEdit_PixelStart";
            this.comboBoxEdit_PixelStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_PixelStart.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_PixelStart.TabIndex = 40;
            this.comboBoxEdit_PixelStart.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_PixelStart_Validating);
            this.comboBoxEdit_PixelStart.Validated += new System.EventHandler(this.comboBoxEdit_PixelStart_Validated);
            this.comboBoxEdit_PixelStart.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_PixelStart_SelectedValueChanged);
            this.comboBoxEdit_PixelStart.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_PixelStart_KeyUp);
            // 
            // label_PixelStart
            // 
            this.label_PixelStart.Location = new System.Drawing.Point(16, 104);
            this.label_PixelStart.Name = "label_PixelStart";
            this.label_PixelStart.Size = new System.Drawing.Size(176, 23);
            this.label_PixelStart.TabIndex = 39;
            this.label_PixelStart.Text = "Pixel Start";
            // 
            // comboBoxEdit_WaveLengthStart
            // 
            this.comboBoxEdit_WaveLengthStart.EditValue = "Wave Length Start";
            this.comboBoxEdit_WaveLengthStart.Location = new System.Drawing.Point(216, 152);
            this.comboBoxEdit_WaveLengthStart.Name = "comboBoxEdit_WaveLengthStart";
            this.comboBoxEdit_WaveLengthStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_WaveLengthStart.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_WaveLengthStart.TabIndex = 42;
            this.comboBoxEdit_WaveLengthStart.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_WaveLengthStart_Validating);
            this.comboBoxEdit_WaveLengthStart.Validated += new System.EventHandler(this.comboBoxEdit_WaveLengthStart_Validated);
            this.comboBoxEdit_WaveLengthStart.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_WaveLengthStart_SelectedValueChanged);
            this.comboBoxEdit_WaveLengthStart.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_WaveLengthStart_KeyUp);
            // 
            // label_WaveLengthStart
            // 
            this.label_WaveLengthStart.Location = new System.Drawing.Point(16, 152);
            this.label_WaveLengthStart.Name = "label_WaveLengthStart";
            this.label_WaveLengthStart.Size = new System.Drawing.Size(176, 23);
            this.label_WaveLengthStart.TabIndex = 41;
            this.label_WaveLengthStart.Text = "Wave Length Start";
            // 
            // comboBoxEdit_WaveLengthEnd
            // 
            this.comboBoxEdit_WaveLengthEnd.EditValue = "WaveLengthEnd";
            this.comboBoxEdit_WaveLengthEnd.Location = new System.Drawing.Point(216, 176);
            this.comboBoxEdit_WaveLengthEnd.Name = "comboBoxEdit_WaveLengthEnd";
            this.comboBoxEdit_WaveLengthEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_WaveLengthEnd.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_WaveLengthEnd.TabIndex = 44;
            this.comboBoxEdit_WaveLengthEnd.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_WaveLengthEnd_Validating);
            this.comboBoxEdit_WaveLengthEnd.Validated += new System.EventHandler(this.comboBoxEdit_WaveLengthEnd_Validated);
            this.comboBoxEdit_WaveLengthEnd.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_WaveLengthEnd_SelectedValueChanged);
            this.comboBoxEdit_WaveLengthEnd.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_WaveLengthEnd_KeyUp);
            // 
            // label_WaveLengthEnd
            // 
            this.label_WaveLengthEnd.Location = new System.Drawing.Point(16, 176);
            this.label_WaveLengthEnd.Name = "label_WaveLengthEnd";
            this.label_WaveLengthEnd.Size = new System.Drawing.Size(176, 23);
            this.label_WaveLengthEnd.TabIndex = 43;
            this.label_WaveLengthEnd.Text = "Wave Length End";
            // 
            // label_deviceID
            // 
            this.label_deviceID.Location = new System.Drawing.Point(16, 32);
            this.label_deviceID.Name = "label_deviceID";
            this.label_deviceID.Size = new System.Drawing.Size(176, 23);
            this.label_deviceID.TabIndex = 45;
            this.label_deviceID.Text = "device ID";
            // 
            // label_DeviceNameAndVersion
            // 
            this.label_DeviceNameAndVersion.Location = new System.Drawing.Point(16, 8);
            this.label_DeviceNameAndVersion.Name = "label_DeviceNameAndVersion";
            this.label_DeviceNameAndVersion.Size = new System.Drawing.Size(176, 23);
            this.label_DeviceNameAndVersion.TabIndex = 46;
            this.label_DeviceNameAndVersion.Text = "Device Name and Version";
            // 
            // textEdit_deviceID
            // 
            this.textEdit_deviceID.EditValue = "device ID";
            this.textEdit_deviceID.Location = new System.Drawing.Point(216, 32);
            this.textEdit_deviceID.Name = "textEdit_deviceID";
            this.textEdit_deviceID.Properties.Enabled = false;
            this.textEdit_deviceID.Size = new System.Drawing.Size(200, 21);
            this.textEdit_deviceID.TabIndex = 47;
            this.textEdit_deviceID.EditValueChanged += new System.EventHandler(this.textEdit_deviceID_EditValueChanged);
            // 
            // textEdit_DeviceNameAndVersion
            // 
            this.textEdit_DeviceNameAndVersion.EditValue = "DeviceNameAndVersion";
            this.textEdit_DeviceNameAndVersion.Location = new System.Drawing.Point(216, 8);
            this.textEdit_DeviceNameAndVersion.Name = "textEdit_DeviceNameAndVersion";
            this.textEdit_DeviceNameAndVersion.Size = new System.Drawing.Size(200, 21);
            this.textEdit_DeviceNameAndVersion.TabIndex = 48;
            this.textEdit_DeviceNameAndVersion.EditValueChanged += new System.EventHandler(this.textEdit_DeviceNameAndVersion_EditValueChanged);
            // 
            // label_CurveColor
            // 
            this.label_CurveColor.Location = new System.Drawing.Point(176, 208);
            this.label_CurveColor.Name = "label_CurveColor";
            this.label_CurveColor.Size = new System.Drawing.Size(64, 23);
            this.label_CurveColor.TabIndex = 49;
            this.label_CurveColor.Click += new System.EventHandler(this.label_CurveColor_Click);
            // 
            // label_CurveColorText
            // 
            this.label_CurveColorText.Location = new System.Drawing.Point(32, 208);
            this.label_CurveColorText.Name = "label_CurveColorText";
            this.label_CurveColorText.Size = new System.Drawing.Size(128, 23);
            this.label_CurveColorText.TabIndex = 50;
            this.label_CurveColorText.Text = "Curve Color:";
            // 
            // comboBoxEdit_PixelForOneFrame
            // 
            this.comboBoxEdit_PixelForOneFrame.EditValue = "PixelForOneFrame";
            this.comboBoxEdit_PixelForOneFrame.Location = new System.Drawing.Point(216, 80);
            this.comboBoxEdit_PixelForOneFrame.Name = "comboBoxEdit_PixelForOneFrame";
            this.comboBoxEdit_PixelForOneFrame.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_PixelForOneFrame.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_PixelForOneFrame.TabIndex = 52;
            this.comboBoxEdit_PixelForOneFrame.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_PixelForOneFrame_Validating);
            this.comboBoxEdit_PixelForOneFrame.Validated += new System.EventHandler(this.comboBoxEdit_PixelForOneFrame_Validated);
            this.comboBoxEdit_PixelForOneFrame.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_PixelForOneFrame_SelectedValueChanged);
            this.comboBoxEdit_PixelForOneFrame.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_PixelForOneFrame_KeyUp);
            // 
            // label_PixelForOneFrame
            // 
            this.label_PixelForOneFrame.Location = new System.Drawing.Point(16, 80);
            this.label_PixelForOneFrame.Name = "label_PixelForOneFrame";
            this.label_PixelForOneFrame.Size = new System.Drawing.Size(176, 23);
            this.label_PixelForOneFrame.TabIndex = 51;
            this.label_PixelForOneFrame.Text = "Pixels for One Frame";
            // 
            // textEdit_DeviceFirmWareVersion
            // 
            this.textEdit_DeviceFirmWareVersion.EditValue = "DeviceFirmWareVersion";
            this.textEdit_DeviceFirmWareVersion.Location = new System.Drawing.Point(216, 56);
            this.textEdit_DeviceFirmWareVersion.Name = "textEdit_DeviceFirmWareVersion";
            this.textEdit_DeviceFirmWareVersion.Properties.Enabled = false;
            this.textEdit_DeviceFirmWareVersion.Size = new System.Drawing.Size(200, 21);
            this.textEdit_DeviceFirmWareVersion.TabIndex = 54;
            this.textEdit_DeviceFirmWareVersion.EditValueChanged += new System.EventHandler(this.textEdit_DeviceFirmWareVersion_EditValueChanged);
            // 
            // label_DeviceFirmWareVersion
            // 
            this.label_DeviceFirmWareVersion.Location = new System.Drawing.Point(16, 56);
            this.label_DeviceFirmWareVersion.Name = "label_DeviceFirmWareVersion";
            this.label_DeviceFirmWareVersion.Size = new System.Drawing.Size(176, 23);
            this.label_DeviceFirmWareVersion.TabIndex = 53;
            this.label_DeviceFirmWareVersion.Text = "Device FirmWare Version";
            // 
            // DeviceFeatures_UserControl
            // 
            this.Controls.Add(this.textEdit_DeviceFirmWareVersion);
            this.Controls.Add(this.label_DeviceFirmWareVersion);
            this.Controls.Add(this.comboBoxEdit_PixelForOneFrame);
            this.Controls.Add(this.label_PixelForOneFrame);
            this.Controls.Add(this.label_CurveColorText);
            this.Controls.Add(this.label_CurveColor);
            this.Controls.Add(this.textEdit_DeviceNameAndVersion);
            this.Controls.Add(this.textEdit_deviceID);
            this.Controls.Add(this.label_DeviceNameAndVersion);
            this.Controls.Add(this.label_deviceID);
            this.Controls.Add(this.comboBoxEdit_WaveLengthEnd);
            this.Controls.Add(this.label_WaveLengthEnd);
            this.Controls.Add(this.comboBoxEdit_WaveLengthStart);
            this.Controls.Add(this.label_WaveLengthStart);
            this.Controls.Add(this.comboBoxEdit_PixelStart);
            this.Controls.Add(this.label_PixelStart);
            this.Controls.Add(this.comboBoxEdit_PixelEnd);
            this.Controls.Add(this.label_PixelEnd);
            this.Name = "DeviceFeatures_UserControl";
            this.Size = new System.Drawing.Size(592, 360);
            this.Load += new System.EventHandler(this.DeviceFeatures_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.DeviceFeatures_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_PixelEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_PixelStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_WaveLengthStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_WaveLengthEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_deviceID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DeviceNameAndVersion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_PixelForOneFrame.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DeviceFirmWareVersion.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label_PixelEnd;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_PixelEnd;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_PixelStart;
        private System.Windows.Forms.Label label_PixelStart;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_WaveLengthStart;
        private System.Windows.Forms.Label label_WaveLengthStart;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_WaveLengthEnd;
        private System.Windows.Forms.Label label_WaveLengthEnd;
        private System.Windows.Forms.Label label_CurveColor;
        private System.Windows.Forms.Label label_CurveColorText;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_PixelForOneFrame;
        private System.Windows.Forms.Label label_PixelForOneFrame;
        private DevExpress.XtraEditors.TextEdit textEdit_deviceID;
        private System.Windows.Forms.Label label_deviceID;
        private System.Windows.Forms.Label label_DeviceNameAndVersion;
        private DevExpress.XtraEditors.TextEdit textEdit_DeviceNameAndVersion;
        private DevExpress.XtraEditors.TextEdit textEdit_DeviceFirmWareVersion;
        private System.Windows.Forms.Label label_DeviceFirmWareVersion;
    }
}
