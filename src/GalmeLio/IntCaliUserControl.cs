/*
 * Provides a user control that docks a DevExpress bar manager with a single top menu bar and hosts
 * a grid control with its grid view, all built in InitializeComponent. The public mainForm,
 * deviceFeatures_UserControl, dockPanel and detectorData fields start null and are not assigned in
 * this code, so the code that hosts the control has to set them. On_SizeChanged_DockPanel copies
 * the dock panel's client size onto the control, so dockPanel must be set before that handler is
 * attached.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Drawing;

using DevExpress.XtraBars.Docking;

using System.Runtime.Serialization.Formatters.Binary;



namespace GalmeLio
{
	public class IntCaliUserControl : System.Windows.Forms.UserControl
	{
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraGrid.GridControl gridControl_IntCali;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_IntCali;
		
		public MainForm mainForm=null;
		public DeviceFeatures_UserControl deviceFeatures_UserControl=null;
		public DockPanel  dockPanel =null;

		public DetectorData detectorData=null;
		public bool isParametersChanged=false;

		private System.ComponentModel.Container components = null;
		public bool loaded=false;

		public IntCaliUserControl()
		{
			InitializeComponent();
		}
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
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.gridControl_IntCali = new DevExpress.XtraGrid.GridControl();
			this.gridView_IntCali = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_IntCali)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_IntCali)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																			 this.bar1});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 0;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// gridControl_IntCali
			// 
			this.gridControl_IntCali.EmbeddedNavigator.Name = "";
			this.gridControl_IntCali.Location = new System.Drawing.Point(108, 44);
			this.gridControl_IntCali.MainView = this.gridView_IntCali;
			this.gridControl_IntCali.Name = "gridControl_IntCali";
			this.gridControl_IntCali.TabIndex = 5;
			this.gridControl_IntCali.Text = "gridControl1";
			// 
			// gridView_IntCali
			// 
			this.gridView_IntCali.GridControl = this.gridControl_IntCali;
			this.gridView_IntCali.Name = "gridView_IntCali";
			this.gridView_IntCali.OptionsView.ShowFilterPanel = false;
			this.gridView_IntCali.OptionsView.ShowGroupPanel = false;
			// 
			// IntCaliUserControl
			// 
			this.Controls.Add(this.gridControl_IntCali);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "IntCaliUserControl";
			this.Size = new System.Drawing.Size(616, 288);
			this.Load += new System.EventHandler(this.IntCaliUserControl_Load);
			this.SizeChanged += new System.EventHandler(this.IntCaliUserControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_IntCali)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_IntCali)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		//===============================================================
		public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
		{
			// Width and height are taken together from the panel's client area, so a 400×250
			// client area makes the control 400×250. A null dockPanel throws here.
			this.Size=new System.Drawing.Size(dockPanel.ClientSize.Width,dockPanel.ClientSize.Height);
		}
		//===============================================================
		private void IntCaliUserControl_Load(object sender, System.EventArgs e)
		{
		
		}
		//===============================================================
		private void IntCaliUserControl_SizeChanged(object sender, System.EventArgs e)
		{
			
		
		}
	}
}
