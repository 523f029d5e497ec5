/*
 * Edits the time-scan settings of a detector data list in a dialog: sampling rate, run time,
 * output file name and one wavelength per detector entry. The constructor copies the source list's
 * sampling rate and each entry's wavelength into a separate working list, and the grid binds to
 * that copy, so edits stay local. The combo boxes validate as soon as a choice is made and store
 * accepted values in the copy or in the runTime field; the file name comes only from a save dialog
 * opened by clicking its text box. OK requires a file name, then writes sampling rate and
 * wavelengths back to the source list, writes run time and file name to its parent SampleRun, and
 * refreshes the source's curves; Cancel writes nothing back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using System.Collections.Generic;

namespace Practice
{
    public class TimeScanSettingForm : System.Windows.Forms.Form
    {
       
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;

        /// <summary>
        /// Its device.waveLengthStart and waveLengthEnd bound both the wavelength choices and the
        /// accepted range, so it must be set before the grid asks for a wavelength editor.
        /// </summary>
        public GalmeLio.DetectorData detectorData_Device = null; /* 不能是 GalmeLio.Detector.Device, 因為要拿 repositoryItemComboBox_WaveLengthInTimeScan  */

        public SampleRun sampleRun = null;

        /// <summary>
        /// The caller's list, written back only in button_OK_Click.
        /// </summary>
        public DetectorDataList detectorDataList_Source = null;
        /// <summary>
        /// Working copy with a null parent, holding only the sampling rate and each entry's
        /// waveLengthInTimeScan; the grid edits this copy.
        /// </summary>
        public DetectorDataList detectorDataList = null;
        

        private DevExpress.XtraGrid.GridControl gridControl_TimeScanSetting;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_TimeScanSetting;
        
        private System.Windows.Forms.Label label_SamplingRate;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_SamplingRate;

        private System.Windows.Forms.Label label_FileName;
        private DevExpress.XtraEditors.TextEdit textEdit_FileName;

        private System.Windows.Forms.Label label_RunTime;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_RunTime;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public string fileName = "";
        /// <summary>
        /// Stays -1 only until the constructor copies sampleRun.runTime.
        /// </summary>
        public float runTime = -1f;
        /// <summary>
        /// Built on the first wavelength cell edit and shared by every row after that.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_WaveLengthInTimeScan = null;

        public TimeScanSettingForm(DetectorDataList detectorDataList_Source
            ,string fileName
            ,GalmeLio.DetectorData detectorData_Device
            )
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.detectorDataList_Source = detectorDataList_Source;
            // sampleRun is read on the next lines and written in OK, so a null result here fails
            // at the runTime read.
            this.sampleRun = (SampleRun)detectorDataList_Source.Get_ParentObject("SampleRun");
            this.detectorDataList = new DetectorDataList(null);
            this.detectorDataList.samplingRateInTimeScan = detectorDataList_Source.samplingRateInTimeScan;
            this.runTime = sampleRun.runTime;
            // One new entry per source entry in the same order, so index i matches between the two
            // lists when OK copies wavelengths back.
            for (int i = 0; i < detectorDataList_Source.Count; i++)
            {
                DetectorData data = new DetectorData(this.detectorDataList);
                data.waveLengthInTimeScan = detectorDataList_Source[i].waveLengthInTimeScan;
                this.detectorDataList.Add(data);
            }
            this.fileName = fileName;
            this.detectorData_Device = detectorData_Device;
        }

        /// <summary>
        /// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.gridControl_TimeScanSetting = new DevExpress.XtraGrid.GridControl();
            this.gridView_TimeScanSetting = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.label_SamplingRate = new System.Windows.Forms.Label();
            this.comboBoxEdit_SamplingRate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_FileName = new System.Windows.Forms.Label();
            this.textEdit_FileName = new DevExpress.XtraEditors.TextEdit();
            this.label_RunTime = new System.Windows.Forms.Label();
            this.comboBoxEdit_RunTime = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_TimeScanSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_TimeScanSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SamplingRate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_FileName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_RunTime.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(104, 336);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(88, 24);
            this.button_Cancel.TabIndex = 4;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(304, 328);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(120, 40);
            this.button_OK.TabIndex = 3;
            this.button_OK.Text = "OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // gridControl_TimeScanSetting
            // 
            this.gridControl_TimeScanSetting.EmbeddedNavigator.Name = "";
            this.gridControl_TimeScanSetting.Location = new System.Drawing.Point(24, 64);
            this.gridControl_TimeScanSetting.MainView = this.gridView_TimeScanSetting;
            this.gridControl_TimeScanSetting.Name = "gridControl_TimeScanSetting";
            this.gridControl_TimeScanSetting.Size = new System.Drawing.Size(464, 160);
            this.gridControl_TimeScanSetting.TabIndex = 6;
            this.gridControl_TimeScanSetting.Text = "gridControl1";
            // 
            // gridView_TimeScanSetting
            // 
            this.gridView_TimeScanSetting.GridControl = this.gridControl_TimeScanSetting;
            this.gridView_TimeScanSetting.Name = "gridView_TimeScanSetting";
            this.gridView_TimeScanSetting.OptionsView.ShowGroupPanel = false;
            this.gridView_TimeScanSetting.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView_TimeScanSetting_ValidatingEditor);
            this.gridView_TimeScanSetting.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView_TimeScanSetting_CustomRowCellEdit);
            // 
            // label_SamplingRate
            // 
            this.label_SamplingRate.Font = new System.Drawing.Font("PMingLiU", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            this.label_SamplingRate.Location = new System.Drawing.Point(72, 240);
            this.label_SamplingRate.Name = "label_SamplingRate";
            this.label_SamplingRate.Size = new System.Drawing.Size(184, 23);
            this.label_SamplingRate.TabIndex = 8;
            this.label_SamplingRate.Text = "取點數率(點/秒)";
            // 
            // comboBoxEdit_SamplingRate
            // 
            this.comboBoxEdit_SamplingRate.EditValue = "取點數率(點/秒)";
            this.comboBoxEdit_SamplingRate.Location = new System.Drawing.Point(272, 240);
            this.comboBoxEdit_SamplingRate.Name = "comboBoxEdit_SamplingRate";
            this.comboBoxEdit_SamplingRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_SamplingRate.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("PMingLiU", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_SamplingRate.Size = new System.Drawing.Size(160, 26);
            this.comboBoxEdit_SamplingRate.TabIndex = 7;
            this.comboBoxEdit_SamplingRate.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_SamplingRate_Validating);
            this.comboBoxEdit_SamplingRate.Validated += new System.EventHandler(this.comboBoxEdit_SamplingRate_Validated);
            this.comboBoxEdit_SamplingRate.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_SamplingRate_SelectedIndexChanged);
            // 
            // label_FileName
            // 
            this.label_FileName.Font = new System.Drawing.Font("PMingLiU", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            this.label_FileName.Location = new System.Drawing.Point(16, 0);
            this.label_FileName.Name = "label_FileName";
            this.label_FileName.Size = new System.Drawing.Size(112, 23);
            this.label_FileName.TabIndex = 9;
            this.label_FileName.Text = "檔案名稱";
            // 
            // textEdit_FileName
            // 
            this.textEdit_FileName.EditValue = "";
            this.textEdit_FileName.Location = new System.Drawing.Point(72, 32);
            this.textEdit_FileName.Name = "textEdit_FileName";
            this.textEdit_FileName.Size = new System.Drawing.Size(416, 21);
            this.textEdit_FileName.TabIndex = 10;
            this.textEdit_FileName.Click += new System.EventHandler(this.textEdit_FileName_Click);
            // 
            // label_RunTime
            // 
            this.label_RunTime.Font = new System.Drawing.Font("PMingLiU", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            this.label_RunTime.Location = new System.Drawing.Point(72, 280);
            this.label_RunTime.Name = "label_RunTime";
            this.label_RunTime.Size = new System.Drawing.Size(184, 23);
            this.label_RunTime.TabIndex = 12;
            this.label_RunTime.Text = "進行時間(分)";
            // 
            // comboBoxEdit_RunTime
            // 
            this.comboBoxEdit_RunTime.EditValue = "進行時間(分)";
            this.comboBoxEdit_RunTime.Location = new System.Drawing.Point(272, 280);
            this.comboBoxEdit_RunTime.Name = "comboBoxEdit_RunTime";
            this.comboBoxEdit_RunTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_RunTime.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("PMingLiU", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_RunTime.Size = new System.Drawing.Size(160, 26);
            this.comboBoxEdit_RunTime.TabIndex = 11;
            this.comboBoxEdit_RunTime.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_RunTime_Validating);
            this.comboBoxEdit_RunTime.Validated += new System.EventHandler(this.comboBoxEdit_RunTime_Validated);
            this.comboBoxEdit_RunTime.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_RunTime_SelectedIndexChanged);
            // 
            // TimeScanSettingForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(544, 398);
            this.ControlBox = false;
            this.Controls.Add(this.label_RunTime);
            this.Controls.Add(this.comboBoxEdit_RunTime);
            this.Controls.Add(this.textEdit_FileName);
            this.Controls.Add(this.label_FileName);
            this.Controls.Add(this.label_SamplingRate);
            this.Controls.Add(this.comboBoxEdit_SamplingRate);
            this.Controls.Add(this.gridControl_TimeScanSetting);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Name = "TimeScanSettingForm";
            this.Text = "時間掃描設定";
            this.Load += new System.EventHandler(this.TimeScanSettingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_TimeScanSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_TimeScanSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SamplingRate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_FileName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_RunTime.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void TimeScanSettingForm_Load(object sender, System.EventArgs e)
        {
            for (int i = 1; i <= 30; i++)
            {
                // Items are boxed ints 1 to 30; the Validating handler accepts only a value equal
                // to one of them.
                this.comboBoxEdit_SamplingRate.Properties.Items.Add(i);
            }
            this.comboBoxEdit_SamplingRate.EditValue = detectorDataList.samplingRateInTimeScan;

            for (int i = 1; i <= 10; i++)
            {
                // Run-time choices are 10, 20 … 100 and then 200, 300 … 1000, 19 items in all.
                this.comboBoxEdit_RunTime.Properties.Items.Add(i * 10);
            }
            for (int i = 2; i <= 10; i++)
            {
                this.comboBoxEdit_RunTime.Properties.Items.Add(i * 100);
            }
            // runTime may not be among the items; the run-time Validating handler parses the text
            // instead, so any value above 0 and up to 100000 is kept.
            this.comboBoxEdit_RunTime.EditValue = runTime;

            this.textEdit_FileName.Text = fileName;

            gridControl_TimeScanSetting.DataSource = detectorDataList;
            DO_Load_gridControl_TimeScanSetting();
        }

        private void DO_Load_gridControl_TimeScanSetting()
        {
            /* === View === */
            this.gridView_TimeScanSetting.OptionsCustomization.AllowSort = false;

            this.gridView_TimeScanSetting.OptionsSelection.MultiSelect = false;

            this.gridView_TimeScanSetting.GroupPanelText = "";
            this.gridView_TimeScanSetting.OptionsView.ColumnAutoWidth = true;
            this.gridView_TimeScanSetting.OptionsView.ShowGroupPanel = false;

            this.gridView_TimeScanSetting.OptionsView.ShowGroupPanel = false;

            this.gridView_TimeScanSetting.DetailHeight = 100;

            /* === Column === */
            for (int i = 0; i < gridView_TimeScanSetting.Columns.Count; i++)
            {
                // Every column built from the bound type is hidden first, so only the two set
                // below are shown.
                this.gridView_TimeScanSetting.Columns[i].VisibleIndex = -1;
            }

            /* ---> IndexInList */
            gridView_TimeScanSetting.Columns["IndexInList_1_Based"].VisibleIndex = 0;
            gridView_TimeScanSetting.Columns["IndexInList_1_Based"].Width = 40;
            gridView_TimeScanSetting.Columns["IndexInList_1_Based"].Caption = "#";

            /* ---> WaveLength */
            gridView_TimeScanSetting.Columns["WaveLengthInTimeScan"].VisibleIndex = 1;
            gridView_TimeScanSetting.Columns["WaveLengthInTimeScan"].Width = 120;
            gridView_TimeScanSetting.Columns["WaveLengthInTimeScan"].Caption = "時間掃描波長";

            return;
        }

        private void gridView_TimeScanSetting_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            // Only the wavelength column gets the combo editor; other columns keep their default
            // editor.
            if (e.Column.FieldName == "WaveLengthInTimeScan")
            {
                
                if (repositoryItemComboBox_WaveLengthInTimeScan == null)
                {
                    repositoryItemComboBox_WaveLengthInTimeScan = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();

                    // Steps by 50 from the start: start 200 and end 400 give 200, 250, 300, 350,
                    // 400; if the end is not on a step, the last choice is the largest step below
                    // it.
                    for (
                        float i = detectorData_Device.device.waveLengthStart; 
                        i <= detectorData_Device.device.waveLengthEnd;
                        i += 50f
                        )
                    {
                        repositoryItemComboBox_WaveLengthInTimeScan.Items.Add(i.ToString());
                    }
                }

                e.RepositoryItem = repositoryItemComboBox_WaveLengthInTimeScan;
            }

            return;
        }

        private void gridView_TimeScanSetting_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;

            // Negative handles are not data rows, so nothing is checked there.
            if (view.FocusedRowHandle < 0)
            {
                return;
            }

            if (view.FocusedColumn.FieldName == "WaveLengthInTimeScan")
            {
                float value;

                // Only the device range is checked, so a typed value between the 50 steps is
                // accepted; a text that is no number is refused the same way.
                if (!float.TryParse(Convert.ToString(e.Value), out value) || value < detectorData_Device.device.waveLengthStart || value > detectorData_Device.device.waveLengthEnd)
                {
                    // With start 200 and end 400, "175", "410" and "abc" all fail here and the
                    // editor keeps focus.
                    e.ErrorText = "The specified WaveLength not supported";
                    e.Valid = false;
                }
            }

            return;
        }

        private void comboBoxEdit_SamplingRate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Forces Validating and Validated at once, so a pick from the list is stored without
            // waiting for focus to leave the editor.
            comboBoxEdit_SamplingRate.DoValidate();
        }

        private void comboBoxEdit_SamplingRate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (comboBoxEdit_SamplingRate.Properties.Items.Contains(comboBoxEdit_SamplingRate.EditValue) == false)
            {
                System.Windows.Forms.MessageBox.Show("須使用選單有提供的數值");
                // Cancel also skips Validated, so samplingRateInTimeScan keeps its last accepted
                // value.
                e.Cancel = true;
            }
        }

        private void comboBoxEdit_SamplingRate_Validated(object sender, System.EventArgs e)
        {
            // Reached only after Validating passed, so the value is one of 1 to 30.
            detectorDataList.samplingRateInTimeScan = System.Convert.ToInt32(comboBoxEdit_SamplingRate.EditValue);
        }

        private void comboBoxEdit_RunTime_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            comboBoxEdit_RunTime.DoValidate();
        }

        private void comboBoxEdit_RunTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double parsedValue;
            // Going through the string accepts both the int items and the float runTime set in
            // Load, e.g. "12.5" parses to 12.5.
            if (double.TryParse(System.Convert.ToString(comboBoxEdit_RunTime.EditValue), out parsedValue) == false)
            {
                System.Windows.Forms.MessageBox.Show("須 > 0 及 <= 100000");
                e.Cancel = true;
                return;
            }
            float value = (float)parsedValue;
            // The check runs on the float: "0" and "-5" fail, "100000" passes, "100001" fails.
            if (value <= 0 || value > 100000)
            {
                System.Windows.Forms.MessageBox.Show("須 > 0 及 <= 100000");
                e.Cancel = true;
            }
        }

        private void comboBoxEdit_RunTime_Validated(object sender, System.EventArgs e)
        {
            // Stored only in this form; it reaches sampleRun only when OK is pressed.
            this.runTime = (float)System.Convert.ToDouble(comboBoxEdit_RunTime.EditValue);
        }

        private void textEdit_FileName_Click(object sender, System.EventArgs e)
        {
            // A new dialog opens on each click; closing it without OK leaves fileName as it was.
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "SampleRun files (*.sru)|*.sru";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.InitialDirectory = "c:\\";

            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.textEdit_FileName.Text = saveFileDialog.FileName;
                // fileName is set only here and in the constructor, so text typed straight into
                // the box is not what OK uses.
                this.fileName = textEdit_FileName.Text;
            }
        }

        private void button_Cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void button_OK_Click(object sender, System.EventArgs e)
        {
            // Stops before any write-back, so no setting reaches the source while no file name is
            // chosen.
            if (this.fileName == "")
            {
                System.Windows.Forms.MessageBox.Show("須設定儲存的檔名");
                return;
            }

            // Values move from the working copy to the source only at this point.
            detectorDataList_Source.samplingRateInTimeScan = detectorDataList.samplingRateInTimeScan;
            sampleRun.runTime = runTime; /* 只須設定 sampleRun 就好了 (因為前面已在 TimeScanSetting 限定一定要有有 SampleRun 存在 */
            sampleRun.fileName = fileName; /* 只須設定 sampleRun 就好了 (因為前面已在 TimeScanSetting 限定一定要有有 SampleRun 存在 */
            
            // Walks the copy's count and relies on the constructor having built one entry per
            // source entry in the same order.
            for (int i = 0; i < detectorDataList.Count; i++)
            {
                /* 因為進行 Scan, 所以只需設定 waveLengthInTimeScan */
                detectorDataList_Source[i].waveLengthInTimeScan = detectorDataList[i].waveLengthInTimeScan;
            }

            // Runs after all wavelengths are copied so the refresh sees the new values.
            detectorDataList_Source.Update_displayedCurveList();

            // Setting DialogResult closes a form shown with ShowDialog and reports OK to the
            // caller.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

      
    }
}
