/*
 * Lets the user view and edit four acquisition settings for one detector: integration time in
 * milliseconds, scans averaged, boxcar width and dark electrical correction. On load, the combo
 * boxes get their preset lists. The current values are then copied from detectorData into the
 * public fields and the editors, and all editors are disabled when detectorDataList's usage is
 * DataSavedInFile. Each combo box re-validates on key-up or on selection change. Its Validating
 * handler shows a message and cancels for out-of-range or non-numeric input, and its Validated
 * handler copies the accepted value into the matching field and sets isParametersChanged.
 * detectorData and detectorDataList must be assigned before the control loads.
 */
namespace GalmeLio
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using GalmeLio;
    using System.Runtime.Serialization.Formatters.Binary;
    using DevExpress.XtraBars.Docking;
    using DevExpress.XtraEditors;

	public class AcquisitionParameters_UserControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label label_IntegrationTime;
        private ComboBoxEdit comboBoxEdit_IntegrationTime;
        private ComboBoxEdit comboBoxEdit_ScansAveraged;
        private System.Windows.Forms.Label label_ScansAveraged;
        private ComboBoxEdit comboBoxEdit_BoxcarWidth;
        private System.Windows.Forms.Label label_BoxcarWidth;
        private CheckEdit checkEdit_CorrectDarkElectrical;
        private System.Windows.Forms.Label label_IntegrationTime_Unit;
        private System.Windows.Forms.Label label_BoxcarWidth_Unit;
        /// <summary>
        /// Set to true by every Validated handler and by the check box click, and never reset
        /// inside this control.
        /// </summary>
        public bool isParametersChanged = false;
        public MainForm mainForm = null;
        public DockPanel dockPanel = null;
        public DetectorDataList detectorDataList = null;
        public DetectorData detectorData = null;
        /// <summary>
        /// Milliseconds, per the label; these defaults are replaced from detectorData when the
        /// control loads.
        /// </summary>
        public float integrationTime = 50;
        public int scansAveraged = 1;
        public bool correctDarkElectrical = false;
        public int boxcarWidth = 1;
        
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AcquisitionParameters_UserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

	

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.comboBoxEdit_BoxcarWidth = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_ScansAveraged = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_IntegrationTime = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_BoxcarWidth = new System.Windows.Forms.Label();
            this.label_ScansAveraged = new System.Windows.Forms.Label();
            this.label_IntegrationTime = new System.Windows.Forms.Label();
            this.checkEdit_CorrectDarkElectrical = new DevExpress.XtraEditors.CheckEdit();
            this.label_IntegrationTime_Unit = new System.Windows.Forms.Label();
            this.label_BoxcarWidth_Unit = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BoxcarWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ScansAveraged.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_IntegrationTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CorrectDarkElectrical.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxEdit_BoxcarWidth
            // 
            this.comboBoxEdit_BoxcarWidth.EditValue = "BoxcarWidth";
            this.comboBoxEdit_BoxcarWidth.Location = new System.Drawing.Point(216, 88);
            this.comboBoxEdit_BoxcarWidth.Name = "comboBoxEdit_BoxcarWidth";
            this.comboBoxEdit_BoxcarWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_BoxcarWidth.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_BoxcarWidth.TabIndex = 47;
            this.comboBoxEdit_BoxcarWidth.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_BoxcarWidth_Validating);
            this.comboBoxEdit_BoxcarWidth.Validated += new System.EventHandler(this.comboBoxEdit_BoxcarWidth_Validated);
            this.comboBoxEdit_BoxcarWidth.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_BoxcarWidth_SelectedValueChanged);
            this.comboBoxEdit_BoxcarWidth.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_BoxcarWidth_KeyUp);
            // 
            // comboBoxEdit_ScansAveraged
            // 
            this.comboBoxEdit_ScansAveraged.EditValue = "ScansAveraged";
            this.comboBoxEdit_ScansAveraged.Location = new System.Drawing.Point(216, 56);
            this.comboBoxEdit_ScansAveraged.Name = "comboBoxEdit_ScansAveraged";
            this.comboBoxEdit_ScansAveraged.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_ScansAveraged.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_ScansAveraged.TabIndex = 46;
            this.comboBoxEdit_ScansAveraged.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_ScansAveraged_Validating);
            this.comboBoxEdit_ScansAveraged.Validated += new System.EventHandler(this.comboBoxEdit_ScansAveraged_Validated);
            this.comboBoxEdit_ScansAveraged.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_ScansAveraged_SelectedValueChanged);
            this.comboBoxEdit_ScansAveraged.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_ScansAveraged_KeyUp);
            // 
            // comboBoxEdit_IntegrationTime
            // 
            this.comboBoxEdit_IntegrationTime.EditValue = "IntegrationTime";
            this.comboBoxEdit_IntegrationTime.Location = new System.Drawing.Point(216, 24);
            this.comboBoxEdit_IntegrationTime.Name = "comboBoxEdit_IntegrationTime";
            this.comboBoxEdit_IntegrationTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_IntegrationTime.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_IntegrationTime.TabIndex = 45;
            this.comboBoxEdit_IntegrationTime.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_IntegrationTime_Validating);
            this.comboBoxEdit_IntegrationTime.Validated += new System.EventHandler(this.comboBoxEdit_IntegrationTime_Validated);
            this.comboBoxEdit_IntegrationTime.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_IntegrationTime_SelectedValueChanged);
            this.comboBoxEdit_IntegrationTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_IntegrationTime_KeyUp);
            // 
            // label_BoxcarWidth
            // 
            this.label_BoxcarWidth.Location = new System.Drawing.Point(24, 88);
            this.label_BoxcarWidth.Name = "label_BoxcarWidth";
            this.label_BoxcarWidth.Size = new System.Drawing.Size(176, 23);
            this.label_BoxcarWidth.TabIndex = 41;
            this.label_BoxcarWidth.Text = "Boxcar Width";
            // 
            // label_ScansAveraged
            // 
            this.label_ScansAveraged.Location = new System.Drawing.Point(24, 56);
            this.label_ScansAveraged.Name = "label_ScansAveraged";
            this.label_ScansAveraged.Size = new System.Drawing.Size(176, 23);
            this.label_ScansAveraged.TabIndex = 40;
            this.label_ScansAveraged.Text = "Scans Averaged";
            // 
            // label_IntegrationTime
            // 
            this.label_IntegrationTime.Location = new System.Drawing.Point(24, 24);
            this.label_IntegrationTime.Name = "label_IntegrationTime";
            this.label_IntegrationTime.Size = new System.Drawing.Size(176, 23);
            this.label_IntegrationTime.TabIndex = 39;
            this.label_IntegrationTime.Text = "IntegrationTime(ms)";
            // 
            // checkEdit_CorrectDarkElectrical
            // 
            this.checkEdit_CorrectDarkElectrical.Location = new System.Drawing.Point(24, 128);
            this.checkEdit_CorrectDarkElectrical.Name = "checkEdit_CorrectDarkElectrical";
            this.checkEdit_CorrectDarkElectrical.Properties.Caption = "Correct Dark Electrical";
            this.checkEdit_CorrectDarkElectrical.Size = new System.Drawing.Size(272, 19);
            this.checkEdit_CorrectDarkElectrical.TabIndex = 50;
            this.checkEdit_CorrectDarkElectrical.Click += new System.EventHandler(this.checkEdit_CorrectDarkElectrical_Click);
            // 
            // label_IntegrationTime_Unit
            // 
            this.label_IntegrationTime_Unit.Location = new System.Drawing.Point(312, 24);
            this.label_IntegrationTime_Unit.Name = "label_IntegrationTime_Unit";
            this.label_IntegrationTime_Unit.Size = new System.Drawing.Size(128, 23);
            this.label_IntegrationTime_Unit.TabIndex = 51;
            this.label_IntegrationTime_Unit.Text = "(mini-seconds)";
            // 
            // label_BoxcarWidth_Unit
            // 
            this.label_BoxcarWidth_Unit.Location = new System.Drawing.Point(312, 88);
            this.label_BoxcarWidth_Unit.Name = "label_BoxcarWidth_Unit";
            this.label_BoxcarWidth_Unit.Size = new System.Drawing.Size(120, 23);
            this.label_BoxcarWidth_Unit.TabIndex = 52;
            this.label_BoxcarWidth_Unit.Text = "(sensor pixels)";
            // 
            // AcquisitionParameters_UserControl
            // 
            this.Controls.Add(this.label_BoxcarWidth_Unit);
            this.Controls.Add(this.label_IntegrationTime_Unit);
            this.Controls.Add(this.checkEdit_CorrectDarkElectrical);
            this.Controls.Add(this.comboBoxEdit_BoxcarWidth);
            this.Controls.Add(this.comboBoxEdit_ScansAveraged);
            this.Controls.Add(this.comboBoxEdit_IntegrationTime);
            this.Controls.Add(this.label_BoxcarWidth);
            this.Controls.Add(this.label_ScansAveraged);
            this.Controls.Add(this.label_IntegrationTime);
            this.Name = "AcquisitionParameters_UserControl";
            this.Size = new System.Drawing.Size(464, 168);
            this.Load += new System.EventHandler(this.AcquisitionParameters_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.AcquisitionParameters_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BoxcarWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ScansAveraged.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_IntegrationTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CorrectDarkElectrical.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
        public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
        {
            // Makes the control fill the dock panel's client area, so dockPanel must be set first;
            // this handler is not attached in InitializeComponent and runs only where it is
            // subscribed to a size event.
            Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
        }

        private void AcquisitionParameters_UserControl_Load(object sender, System.EventArgs e)
        {
            
            // Builds the integration time list as 10 to 90 in steps of 10, 100 to 1000 in steps of
            // 100, then 2000 to 24000 in steps of 1000, which is 42 items; the last part matches
            // the whole-thousand rule in the Validating handler.
            for (int i = 1; i < 10; i++)
            {
                comboBoxEdit_IntegrationTime.Properties.Items.Add(i*10);
            }
            for (int i = 1; i <= 10; i++)
            {
                comboBoxEdit_IntegrationTime.Properties.Items.Add(i * 100);
            }
            for (int i = 2; i <= 24; i++)
            {
                comboBoxEdit_IntegrationTime.Properties.Items.Add(i * 1000);
            }
            // This 1 to 10 list and the 1 to 50 boxcar list below span exactly the ranges their
            // Validating handlers accept.
            for(int i=1;i<=10;i++)
            {
                comboBoxEdit_ScansAveraged.Properties.Items.Add(i);
            }
            for (int i = 1; i <= 50; i++)
            {
                comboBoxEdit_BoxcarWidth.Properties.Items.Add(i);
            }
            // Runs after the lists are filled, so the stored values go into combo boxes that
            // already hold their items; detectorData must be non-null here.
            UpdateUsedDetectorData();
            // detectorDataList must also be set before load; for data loaded from a file the
            // editors only display the stored settings.
            if (detectorDataList.usage == DetectorDataList.enum_Usage.DataSavedInFile)
            {

                comboBoxEdit_IntegrationTime.Enabled = false;
                comboBoxEdit_ScansAveraged.Enabled = false;
                comboBoxEdit_BoxcarWidth.Enabled = false;
                checkEdit_CorrectDarkElectrical.Enabled = false;
            }
        }
        /// <summary>
        /// Copies the four settings from detectorData.acquisitionParameters into the public fields,
        /// then shows them in the editors; it can be called again to refresh the display after
        /// detectorData changes.
        /// </summary>
        public void UpdateUsedDetectorData()
        {
            integrationTime = detectorData.acquisitionParameters.IntegrationTime;
            scansAveraged = detectorData.acquisitionParameters.ScansAveraged;
            boxcarWidth = detectorData.acquisitionParameters.BoxcarWidth;
            correctDarkElectrical = detectorData.acquisitionParameters.CorrectDarkElectrical;


            this.comboBoxEdit_IntegrationTime.EditValue = integrationTime;
            this.comboBoxEdit_ScansAveraged.EditValue = scansAveraged;
            this.comboBoxEdit_BoxcarWidth.EditValue = boxcarWidth;
            this.checkEdit_CorrectDarkElectrical.Checked = correctDarkElectrical;
        }

        private void AcquisitionParameters_UserControl_SizeChanged(object sender, System.EventArgs e)
        {
          

        }

        private void comboBoxEdit_IntegrationTime_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // A typed value is validated on Enter (and when the box loses focus), not after each
            // digit: the first digit of 50 alone is below the limit.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
                comboBoxEdit_IntegrationTime.DoValidate();
        }

        private void comboBoxEdit_IntegrationTime_SelectedValueChanged(object sender, System.EventArgs e)
        {
            comboBoxEdit_IntegrationTime.DoValidate();
        }

        private void comboBoxEdit_IntegrationTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The accepted range of 10 to 24000 is inclusive. A null EditValue converts to 0
                // and fails here, while non-numeric text makes ToDecimal throw and lands in the
                // catch below.
                if (System.Convert.ToDecimal(comboBoxEdit_IntegrationTime.EditValue) < 10
                || System.Convert.ToDecimal(comboBoxEdit_IntegrationTime.EditValue) > 24000)
                {
                    System.Windows.Forms.MessageBox.Show("The Integration Time is not supported(<10 or > 24000 are not valid)");
                    e.Cancel = true;
                }

                // Above 1000 only whole thousands from 2000 to 24000 pass. For example, 1500
                // matches no i*1000, so the message lists 2000, 3000 and so on up to 24000, and
                // the edit is cancelled; 1000 itself and any value from 10 to 1000, such as 55,
                // pass even when not in the list.
                if (System.Convert.ToDecimal(comboBoxEdit_IntegrationTime.EditValue) > 1000)
                {
                    bool ok = false;
                    for (int i = 2; i <= 24; i++)
                    {
                        if (System.Convert.ToDecimal(comboBoxEdit_IntegrationTime.EditValue) == (decimal)(i * 1000))
                        {
                            ok = true;
                            break;
                        }
                    }
                    if (!ok)
                    {
                        // Puts a separator before every entry except the first.
                        String supportedValues = "";
                        for (int i = 2; i <= 24; i++)
                        {
                            if (i == 2)
                            {
                                supportedValues = supportedValues + (i * 1000).ToString();
                            }
                            else
                            {
                                supportedValues = supportedValues + ", " + (i * 1000).ToString();
                            }
                        }
                        System.Windows.Forms.MessageBox.Show("The Integration Time is not supported(" + supportedValues + " is valid)");
                        e.Cancel = true;
                    }
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("The Integration Time is not supported(<10 or > 24000 are not valid)");
                e.Cancel = true;
            }

        }

        private void comboBoxEdit_IntegrationTime_Validated(object sender, System.EventArgs e)
        {
            // Validated follows only a Validating that was not cancelled, so the value here is
            // numeric and in range; it is converted through double to float.
            integrationTime = (float)System.Convert.ToDouble(comboBoxEdit_IntegrationTime.EditValue);
            isParametersChanged = true;
        }

        private void comboBoxEdit_ScansAveraged_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Validates after every key, so typing 10 passes at 1 and stores 1, then stores 10.
            comboBoxEdit_ScansAveraged.DoValidate();

        }

        private void comboBoxEdit_ScansAveraged_SelectedValueChanged(object sender, System.EventArgs e)
        {
            comboBoxEdit_ScansAveraged.DoValidate();
        }

        private void comboBoxEdit_ScansAveraged_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (System.Convert.ToDecimal(comboBoxEdit_ScansAveraged.EditValue) < 1
                || System.Convert.ToDecimal(comboBoxEdit_ScansAveraged.EditValue) > 10)
                {
                    System.Windows.Forms.MessageBox.Show("The Scans Averaged is not supported(<1 or > 10 are not valid)");
                    e.Cancel = true;
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("The Scans Averaged is not supported(<1 or > 10 are not valid)");
                e.Cancel = true;
            }

        }

        private void comboBoxEdit_ScansAveraged_Validated(object sender, System.EventArgs e)
        {
            // Converting a decimal to int rounds ties to the nearest even number: a typed 2.5
            // passes the 1 to 10 check and is stored as 2, while 3.5 becomes 4.
            scansAveraged = System.Convert.ToInt32(System.Convert.ToDecimal(comboBoxEdit_ScansAveraged.EditValue));
            isParametersChanged = true;

        }

        private void comboBoxEdit_BoxcarWidth_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Validates on every key, so typing 25 is checked and stored at 2 and again at 25.
            comboBoxEdit_BoxcarWidth.DoValidate();

        }

        private void comboBoxEdit_BoxcarWidth_SelectedValueChanged(object sender, System.EventArgs e)
        {
            comboBoxEdit_BoxcarWidth.DoValidate();

        }

        private void comboBoxEdit_BoxcarWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (System.Convert.ToDecimal(comboBoxEdit_BoxcarWidth.EditValue) < 1
                || System.Convert.ToDecimal(comboBoxEdit_BoxcarWidth.EditValue) > 50)
                {
                    System.Windows.Forms.MessageBox.Show("The Boxcar Width is not supported(<1 or > 50 are not valid)");
                    e.Cancel = true;
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("The Boxcar Width is not supported(<1 or > 50 are not valid)");
                e.Cancel = true;
            }

        }

        private void comboBoxEdit_BoxcarWidth_Validated(object sender, System.EventArgs e)
        {
            // Uses the same rounding as scansAveraged, so 1.5 is stored as 2.
            boxcarWidth = System.Convert.ToInt32(System.Convert.ToDecimal(comboBoxEdit_BoxcarWidth.EditValue));
            isParametersChanged = true;

        }

        private void checkEdit_CorrectDarkElectrical_Click(object sender, System.EventArgs e)
        {
            // Stores the inverse of Checked as read in the Click handler, so the flag relies on
            // Checked still holding its state from before the click.
            this.correctDarkElectrical = !checkEdit_CorrectDarkElectrical.Checked;
            isParametersChanged = true;
        }
    }
}
