/*
 * Shows one detector's device settings and lets the user edit them. UpdateUsedDetectorData copies
 * values from detectorData.device into the public fields and the editors, and Load then enables
 * editors according to detectorDataList.usage. Each numeric combo runs the same chain: KeyUp or
 * SelectedValueChanged forces validation, Validating checks the typed value, and Validated commits
 * it to the matching field and sets isParametersChanged. Edited values stay in this control's
 * fields; only the curve color is written back to the device, and only for file data. detectorData
 * and detectorDataList must be assigned before the control loads, because both are dereferenced
 * without null checks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace GalmeLio
{
	/// <summary>
	/// DeviceFeatures_UserControl 的摘要说明。
	/// </summary>
	public partial class DeviceFeatures_UserControl : System.Windows.Forms.UserControl
	{
        public MainForm mainForm = null;
        public BG_CaliPixelPos_UserControl bG_CaliPixelPos_UserControl = null;
        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
        /// <summary>
        /// Its usage value decides which editors Load enables and whether a picked curve color is
        /// also written to the device.
        /// </summary>
        public DetectorDataList detectorDataList = null;
        public DetectorData detectorData = null;
        /// <summary>
        /// These defaults apply only until UpdateUsedDetectorData overwrites every one of them from
        /// the device.
        /// </summary>
        public int pixelForOneFrame = Device.pixelForOneFrame_Default;
        public int pixelStart = 215;
        public int pixelEnd = 1025;
        public int waveLengthStart = 360;
        public int waveLengthEnd = 720;
        public Color curveColor = Color.Blue;

        /// <summary>
        /// These mirror the three text editors and are refreshed on every EditValueChanged, so they
        /// always hold the latest typed text.
        /// </summary>
        public string deviceNameAndVersion = "";
        public string deviceID = "";
        public string deviceFirmWareVersion = "";
        
        /// <summary>
        /// Set by every commit handler and by the color picker, and never cleared in this control.
        /// </summary>
        public bool isParametersChanged = false;
        
        /// <summary>
        /// Makes the load body run once, even if Load fires again or the public method is called
        /// directly.
        /// </summary>
        public bool loaded = false;

		public DeviceFeatures_UserControl()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// Must be attached to the dock panel's SizeChanged by the owner, and dockPanel must be set
		/// first; it fills the panel's client area.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
		{
			base.Size = new Size(this.dockPanel.ClientSize.Width ,this.dockPanel.ClientSize.Height);
		}

		public void DeviceFeatures_UserControl_Load(object sender, System.EventArgs e)
		{
            if(this.loaded)
                return;
           
            this.loaded = true;

            // Fields and editors are filled before the enabled states are set, so a read-only
            // editor still shows the device's values.
            this.UpdateUsedDetectorData();

            // Pixels per frame is editable only while collecting; the Collecting branch below
            // re-enables it.
            this.comboBoxEdit_PixelForOneFrame.Enabled = false;


            this.textEdit_DeviceNameAndVersion.Enabled = false;
            this.textEdit_DeviceFirmWareVersion.Enabled = false;

            // For file data every editor is read-only and only the curve color label stays
            // clickable. For any other usage neither branch runs, so the remaining controls keep
            // their designer state.
            if(detectorDataList.usage == DetectorDataList.enum_Usage.DataSavedInFile)
            {
                this.comboBoxEdit_PixelEnd.Enabled = false;
                this.comboBoxEdit_PixelStart.Enabled = false;
                this.comboBoxEdit_WaveLengthEnd.Enabled = false;
                this.comboBoxEdit_WaveLengthStart.Enabled = false;
                this.textEdit_deviceID.Enabled = false;
            }
            else if(detectorDataList.usage == DetectorDataList.enum_Usage.Collecting)
            {
                this.comboBoxEdit_PixelForOneFrame.Enabled = true;
                this.comboBoxEdit_PixelEnd.Enabled = true;
                this.comboBoxEdit_PixelStart.Enabled = true;
                this.comboBoxEdit_WaveLengthEnd.Enabled = true;
                this.comboBoxEdit_WaveLengthStart.Enabled = true;
                this.textEdit_deviceID.Enabled = true;
            }
        }

        private void DeviceFeatures_UserControl_SizeChanged(object sender, System.EventArgs e)
        {
        }
        
		/// <summary>
		/// Combo values are assigned as ints, so the validators' Convert.ToInt32 reads them back
		/// unchanged. Assigning EditValue to the text editors can raise their EditValueChanged
		/// handlers, which set isParametersChanged.
		/// </summary>
		public void UpdateUsedDetectorData()
		{
            deviceNameAndVersion = this.detectorData.device.deviceNameAndVersion;
            deviceID = this.detectorData.device.deviceID;
            deviceFirmWareVersion = this.detectorData.device.deviceFirmWareVersion;

            pixelForOneFrame = this.detectorData.device.pixelForOneFrame;
            pixelStart = this.detectorData.device.PixelStart;
            pixelEnd = this.detectorData.device.PixelEnd;
            waveLengthStart = this.detectorData.device.WaveLengthStart;
            waveLengthEnd = this.detectorData.device.WaveLengthEnd;

            curveColor = this.detectorData.device.curveColor;

            this.textEdit_DeviceNameAndVersion.EditValue = this.deviceNameAndVersion;
            this.textEdit_deviceID.EditValue = this.deviceID;
            this.textEdit_DeviceFirmWareVersion.EditValue = this.deviceFirmWareVersion;
            this.comboBoxEdit_PixelForOneFrame.EditValue = this.pixelForOneFrame;
            this.comboBoxEdit_PixelEnd.EditValue = this.pixelEnd;
            this.comboBoxEdit_PixelStart.EditValue = this.pixelStart;
            this.comboBoxEdit_WaveLengthEnd.EditValue = this.waveLengthEnd;
            this.comboBoxEdit_WaveLengthStart.EditValue = this.waveLengthStart;

            
            this.label_CurveColor.BackColor = this.curveColor;            
		}

		/// <summary>
		/// Forcing validation on each key release checks and commits the value while typing,
		/// without waiting for focus to leave the combo.
		/// </summary>
		private void comboBoxEdit_PixelStart_KeyUp(object sender, KeyEventArgs e)
		{
			this.comboBoxEdit_PixelStart.DoValidate();
		}

		private void comboBoxEdit_PixelStart_SelectedValueChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_PixelStart.DoValidate();
		}

		/// <summary>
		/// The new value is tested together with the other three committed fields. For example,
		/// typing 300 with defaults in place calls isCorrectFeaturesSetting(device, 300, 1025, 360,
		/// 720). Text such as "abc" makes Convert.ToInt32 throw, and the catch treats that the same
		/// as a rejected range. Cancelling keeps Validated from running, so pixelStart keeps its
		/// last accepted value.
		/// </summary>
		private void comboBoxEdit_PixelStart_Validating(object sender, CancelEventArgs e)
		{
			try
			{
                int newValue = Convert.ToInt32(this.comboBoxEdit_PixelStart.EditValue);
                if(!Device.isCorrectFeaturesSetting(this.detectorData.device ,
                                                        newValue ,
                                                        this.pixelEnd,
                                                        this.waveLengthStart,
                                                        this.waveLengthEnd))
                {
                    MessageBox.Show("Invalid value)");
                    e.Cancel = true;
                }
			}
			catch
			{
				MessageBox.Show("Invalid value)");
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Runs only when Validating did not cancel, so the parse here succeeds on text that
		/// already passed.
		/// </summary>
		private void comboBoxEdit_PixelStart_Validated(object sender, System.EventArgs e)
		{
			this.pixelStart = Convert.ToInt32(this.comboBoxEdit_PixelStart.EditValue);
            
            this.isParametersChanged = true;
		}


		private void comboBoxEdit_PixelEnd_KeyUp(object sender, KeyEventArgs e)
		{
			this.comboBoxEdit_PixelEnd.DoValidate();
		}

		private void comboBoxEdit_PixelEnd_SelectedValueChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_PixelEnd.DoValidate();
		}

		/// <summary>
		/// Same check as for pixel start, but the typed value goes in the pixel end position and
		/// the other three come from the committed fields.
		/// </summary>
		private void comboBoxEdit_PixelEnd_Validating(object sender, CancelEventArgs e)
		{
            try
            {
                int newValue = Convert.ToInt32(this.comboBoxEdit_PixelEnd.EditValue);
                if(!Device.isCorrectFeaturesSetting( this.detectorData.device,
                                                    this.pixelStart,
                                                    newValue,
                                                    this.waveLengthStart,
                                                    this.waveLengthEnd))
                {
                    MessageBox.Show("Invalid value)");
                    e.Cancel = true;
                }
            }
            catch
            {
                MessageBox.Show("Invalid value)");
                e.Cancel = true;
            }
        }

		private void comboBoxEdit_PixelEnd_Validated(object sender, System.EventArgs e)
		{
			this.pixelEnd = Convert.ToInt32(this.comboBoxEdit_PixelEnd.EditValue);
            
            this.isParametersChanged = true;
		}


		private void comboBoxEdit_WaveLengthStart_KeyUp(object sender, KeyEventArgs e)
		{
			this.comboBoxEdit_WaveLengthStart.DoValidate();
		}

		private void comboBoxEdit_WaveLengthStart_SelectedValueChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_WaveLengthStart.DoValidate();
		}

		/// <summary>
		/// The typed value replaces only the wavelength start argument; the pixel range and
		/// wavelength end are the committed fields.
		/// </summary>
		private void comboBoxEdit_WaveLengthStart_Validating(object sender, CancelEventArgs e)
		{
			try
			{
                int newValue = Convert.ToInt32(this.comboBoxEdit_WaveLengthStart.EditValue);
                if(!Device.isCorrectFeaturesSetting( this.detectorData.device,
                                                    this.pixelStart,
                                                    this.pixelEnd,
                                                    newValue,
                                                    this.waveLengthEnd))
                {
                    MessageBox.Show("Invalid value)");
                    e.Cancel = true;
                }
			}
			catch
			{
				MessageBox.Show("Invalid value)");
				e.Cancel = true;
			}
		}

		private void comboBoxEdit_WaveLengthStart_Validated(object sender, System.EventArgs e)
		{
			this.waveLengthStart = Convert.ToInt32(this.comboBoxEdit_WaveLengthStart.EditValue);
            
            this.isParametersChanged = true;
		}


		private void comboBoxEdit_WaveLengthEnd_KeyUp(object sender, KeyEventArgs e)
		{
			this.comboBoxEdit_WaveLengthEnd.DoValidate();
		}

		private void comboBoxEdit_WaveLengthEnd_SelectedValueChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_WaveLengthEnd.DoValidate();
		}

		/// <summary>
		/// The typed value replaces only the wavelength end argument.
		/// </summary>
		private void comboBoxEdit_WaveLengthEnd_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				int newValue = Convert.ToInt32(this.comboBoxEdit_WaveLengthEnd.EditValue);
                if(!Device.isCorrectFeaturesSetting( this.detectorData.device,
                                                    this.pixelStart,
                                                    this.pixelEnd,
                                                    this.waveLengthStart,
                                                    newValue))
                {
					MessageBox.Show("Invalid value)");
					e.Cancel = true;
				}
			}
			catch
			{
				MessageBox.Show("Invalid value)");
				e.Cancel = true;
			}
		}

		private void comboBoxEdit_WaveLengthEnd_Validated(object sender, System.EventArgs e)
		{
			this.waveLengthEnd = Convert.ToInt32(this.comboBoxEdit_WaveLengthEnd.EditValue);
            
            this.isParametersChanged = true;
		}




		/// <summary>
		/// Clicking the color swatch opens a dialog that starts from the current color.
		/// </summary>
		private void label_CurveColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			// With AllowFullOpen false, the dialog's button for defining custom colors is
			// disabled.
			dlg.AllowFullOpen = false;
			dlg.ShowHelp = true;
			dlg.Color = curveColor;
			if(dlg.ShowDialog() == DialogResult.OK)
			{
				curveColor = dlg.Color;
                
				this.label_CurveColor.BackColor = curveColor;
                this.isParametersChanged = true;

                // While collecting, the chosen color stays only in this control's field; for file
                // data the device is updated at once so its stored curve uses the new color.
                if(this.detectorDataList.usage == DetectorDataList.enum_Usage.DataSavedInFile)
                    this.detectorData.device.curveColor = this.curveColor;
			}
			// Disposed whether or not the user confirmed.
			dlg.Dispose();
		}

		private void comboBoxEdit_PixelForOneFrame_KeyUp(object sender, KeyEventArgs e)
		{
			this.comboBoxEdit_PixelForOneFrame.DoValidate();
		}

		private void comboBoxEdit_PixelForOneFrame_SelectedValueChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_PixelForOneFrame.DoValidate();
		}

		/// <summary>
		/// Unlike the other combos, this one checks only that the text parses as an integer; no
		/// range check through Device is made.
		/// </summary>
		private void comboBoxEdit_PixelForOneFrame_Validating(object sender, CancelEventArgs e)
		{
            try
            {
                Convert.ToInt32(this.comboBoxEdit_PixelForOneFrame.EditValue);
            }
            catch
            {
                MessageBox.Show("Invalid value)");
                e.Cancel = true;
            }
		}

		private void comboBoxEdit_PixelForOneFrame_Validated(object sender, System.EventArgs e)
		{
			this.pixelForOneFrame = Convert.ToInt32(this.comboBoxEdit_PixelForOneFrame.EditValue);
            
            this.isParametersChanged = true;
		}

		/// <summary>
		/// Text edits are committed on every change with no validation step. Convert.ToString turns
		/// a null EditValue into an empty string.
		/// </summary>
		private void textEdit_DeviceNameAndVersion_EditValueChanged(object sender, System.EventArgs e)
		{
			this.deviceNameAndVersion = Convert.ToString(this.textEdit_DeviceNameAndVersion.EditValue);
            
            this.isParametersChanged = true;
		}

		private void textEdit_deviceID_EditValueChanged(object sender, System.EventArgs e)
		{
			this.deviceID = Convert.ToString(this.textEdit_deviceID.EditValue);
            
            this.isParametersChanged = true;
		}

		private void textEdit_DeviceFirmWareVersion_EditValueChanged(object sender, System.EventArgs e)
		{
			this.deviceFirmWareVersion = Convert.ToString(this.textEdit_DeviceFirmWareVersion.EditValue);
            
            this.isParametersChanged = true;
		}
	}
}
