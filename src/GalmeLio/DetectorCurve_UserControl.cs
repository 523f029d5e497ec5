/*
 * Shows a detector curve in a picture box that fills this control, and hands the box's painting,
 * sizing and mouse input to a PictureBox_DetectorCurve_Tag helper bound to a DetectorData object.
 * The detectorData field must be set before Load runs. The first load attaches the helper's
 * handlers once, resolves the parent DetectorDataList and builds delegates for redraw requests.
 * UpdateUsedDetectorData then links the data, the control and the helper in both directions. Range
 * changes set the helper's haveToReArrangeLayOut before forcing a repaint, while raw-data updates
 * draw straight onto the picture box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace GalmeLio
{
	public class DetectorCurve_UserControl : System.Windows.Forms.UserControl
	{
        public PictureBox pictureBox_DetectorCurve;
        public DetectorData detectorData = null;
        public DetectorDataList detectorDataList = null;
        public MainForm mainForm = null;
        public GalmeLio.DetectorCurve_UserControl.UpdateRawData_Delegate updateRawData_Delegate = null;
		public GalmeLio.DetectorCurve_UserControl.UpdateProgressingControls_Delegate updateProgressingControls_Delegate = null;
		public GalmeLio.DetectorCurve_UserControl.InitialDisplayedRanges_Delegate initialDisplayedRanges_Delegate = null;
		public GalmeLio.DetectorCurve_UserControl.UpdateNoiseDisplay_Delegate updateNoiseDisplay_Delegate = null;
		public GalmeLio.DetectorCurve_UserControl.UpdateDisplayedDataRanges_Delegate updateDisplayedDataRanges_Delegate = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
        public PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag = null;
        public bool loaded = false;
        private System.ComponentModel.Container components = null;

		public DetectorCurve_UserControl()
		{
			InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		private void InitializeComponent()
		{
            this.pictureBox_DetectorCurve = new PictureBox();
            this.SuspendLayout();
            // 
            // pictureBox_DetectorCurve
            // 
            this.pictureBox_DetectorCurve.BackColor = SystemColors.Control;
            this.pictureBox_DetectorCurve.Location = new System.Drawing.Point(72, 64);
            this.pictureBox_DetectorCurve.Name = "pictureBox_DetectorCurve";
            this.pictureBox_DetectorCurve.Size = new System.Drawing.Size(376, 144);
            this.pictureBox_DetectorCurve.TabIndex = 0;
            this.pictureBox_DetectorCurve.TabStop = false;
            // 
            // DetectorCurve_UserControl
            // 
            this.Controls.Add(this.pictureBox_DetectorCurve);
            this.Name = "DetectorCurve_UserControl";
            this.Size = new System.Drawing.Size(552, 264);
            this.Load += new System.EventHandler(this.DetectorCurve_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.DetectorCurve_UserControl_SizeChanged);
            this.ResumeLayout(false);

		}

		public void On_SizeChanged_DockPanel(Object sender, EventArgs e)
		{
			// Needs dockPanel to be set. Changing this.Size raises this control's SizeChanged,
			// which then refits the picture box.
			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width,dockPanel.ClientSize.Height);
		}

		private void DetectorCurve_UserControl_Load(object sender, System.EventArgs e)
		{
            // Without data there is nothing to bind, so Load does nothing;
            // DO_DetectorCurve_UserControl_Load can still be called directly later.
            if(detectorData == null)
                return;

            DO_DetectorCurve_UserControl_Load();
			
			this.UpdateUsedDetectorData();
		}

		public void DO_DetectorCurve_UserControl_Load()
		{
            // The loaded guard keeps the handlers below from being subscribed twice, which would
            // run each of them twice per event.
            if(loaded)
                return;
            loaded = true;
            

			// The direct cast throws InvalidCastException if a non-null object of another type is
			// returned.
			detectorDataList = (DetectorDataList)detectorData.Get_ParentObject("DetectorDataList");
            // UpdateRawData is private, so other code reaches it, and the two range-refresh
            // methods, only through these delegate fields.
            updateRawData_Delegate = new UpdateRawData_Delegate(this.UpdateRawData);
            initialDisplayedRanges_Delegate = new InitialDisplayedRanges_Delegate(this.InitialDisplayedRanges);
            updateDisplayedDataRanges_Delegate = new UpdateDisplayedDataRanges_Delegate(this.SetDisplayedDataRanges);

			this.pictureBox_DetectorCurve_Tag = new PictureBox_DetectorCurve_Tag(this.pictureBox_DetectorCurve);
            this.pictureBox_DetectorCurve_Tag.detectorCurve_UserControl = this;
            // The handlers are attached here rather than in InitializeComponent because the helper
            // only exists from the line above.
            this.pictureBox_DetectorCurve.SizeChanged += new EventHandler(this.pictureBox_DetectorCurve_Tag.On_SizeChanged);
			this.pictureBox_DetectorCurve.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_DetectorCurve_Tag.On_Paint);
			this.pictureBox_DetectorCurve.MouseEnter += new EventHandler(this.pictureBox_DetectorCurve_Tag.On_MouseEnter);
            this.pictureBox_DetectorCurve.MouseLeave += new EventHandler(this.pictureBox_DetectorCurve_Tag.On_MouseLeave);
            this.pictureBox_DetectorCurve.MouseDown += new MouseEventHandler(this.pictureBox_DetectorCurve_Tag.On_MouseDown);
            this.pictureBox_DetectorCurve.MouseMove += new MouseEventHandler(this.pictureBox_DetectorCurve_Tag.On_MouseMove);
            this.pictureBox_DetectorCurve.MouseUp += new MouseEventHandler(this.pictureBox_DetectorCurve_Tag.On_MouseUp);
            this.pictureBox_DetectorCurve.MouseWheel += new MouseEventHandler(this.pictureBox_DetectorCurve_Tag.On_MouseWheel);
			this.pictureBox_DetectorCurve.LostFocus += new EventHandler(this.pictureBox_DetectorCurve_Tag.On_LostFocus);
			this.pictureBox_DetectorCurve.DoubleClick += new EventHandler(this.pictureBox_DetectorCurve_Tag.On_DoubleClick);
		}

		public void UpdateUsedDetectorData()
		{
            this.pictureBox_DetectorCurve.BackColor = this.detectorData.displayedCurveList.BackColor;
            // Initial ranges are computed only when none were saved, so saved ranges survive a
            // rebind.
            if(!detectorData.displayedCurveList.DisplayedRangeSaved)
				detectorData.InitialDisplayedRanges(detectorData.displayedCurveList);

			this.pictureBox_DetectorCurve_Tag.detectorData = detectorData;
			detectorData.detectorCurve_UserControl = this;

            // Fits the picture box first, so the layout flag and the refresh below work on its
            // final size.
            Do_SizeChanged();
		
			this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
			
			this.pictureBox_DetectorCurve.Refresh();
		}

		private void DetectorCurve_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			Do_SizeChanged();
		}

		public void Do_SizeChanged()
		{
			// Pinning the box to the origin with the client size makes it cover the whole control.
			// For example, a 552x264 control gives a 552x264 box, replacing the designer's 376x144
			// box at 72,64.
			this.pictureBox_DetectorCurve.Location = new Point(0, 0);
			this.pictureBox_DetectorCurve.Size = new Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
		}

        private void UpdateRawData(float beginTime_detectorPoint, float endTime_detectorPoint)
        {
            try
            {
                // Draws at once, outside the Paint cycle. The using block disposes the Graphics
                // after the draw, and the empty catch drops any exception so the caller's update
                // continues.
                using (Graphics gf = this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.CreateGraphics())
                    pictureBox_DetectorCurve_Tag.On_DaqUpdate(this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.ClientRectangle, gf, beginTime_detectorPoint, endTime_detectorPoint, detectorData);
            }
            catch
            { }
        }

		public void InitialDisplayedRanges()
		{
			// Passes null, whereas UpdateUsedDetectorData passes displayedCurveList.
			detectorData.InitialDisplayedRanges(null);

			this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
			
			this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();

			this.pictureBox_DetectorCurve.BringToFront();
        }

		public void SetDisplayedDataRanges()
		{
			// Sets the flag before Refresh, so the flag is already set when the synchronous
			// repaint runs.
			this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
			this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
        }


        public delegate void UpdateDisplayedDataRanges_Delegate();
		public delegate void InitialDisplayedRanges_Delegate();
		public delegate void UpdateNoiseDisplay_Delegate(string status);
		public delegate void UpdateRawData_Delegate(
            float beginTime_detectorPoint, 
            float endTime_detectorPoint);

		public delegate void UpdateProgressingControls_Delegate(enum_UpdateProgressingControls_Purposes purpose, 
			float progressPercent, 
			string displayedText);

		public enum enum_UpdateProgressingControls_Purposes
		{
			Detector_Scheduler, 
			ProgressPercent,
			Clear, 
			Dispose
        }
    }    
}
