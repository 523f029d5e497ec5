/*
 * Shows the point list of one DetectorData in a DevExpress grid, one row per point. The first Load
 * event binds the grid to detectorPointList, fits the grid to the control, and then lets
 * DO_Load_gridControl_RawData keep three read-only columns of the auto-made ones. Sizing runs in a
 * chain. On_SizeChanged_DockPanel, when wired to the dock panel's SizeChanged, sizes the control
 * to the panel's client area. The control's own SizeChanged handler then stretches the grid over
 * the control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace GalmeLio
{
	/// <summary>
	/// The RawData panel: a grid of the current DetectorData's points, one row per pixel.
	/// </summary>
	public class RawData_UserControl : System.Windows.Forms.UserControl
	{
		public DevExpress.XtraGrid.GridControl gridControl_RawData;
		public DevExpress.XtraGrid.Views.Grid.GridView gridView_RawData;

		public DetectorData detectorData = null;
		public GalmeLio.MainForm mainForm = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by the first Load, so a Load that fires again doesn't bind or set up the columns
		/// again.
		/// </summary>
		public bool loaded = false;

		public RawData_UserControl()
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

		private void InitializeComponent()
		{
			this.gridControl_RawData = new DevExpress.XtraGrid.GridControl();
			this.gridView_RawData = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_RawData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_RawData)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl_RawData
			// 
			this.gridControl_RawData.EmbeddedNavigator.Name = "";
			this.gridControl_RawData.Location = new System.Drawing.Point(0, 0);
			this.gridControl_RawData.MainView = this.gridView_RawData;
			this.gridControl_RawData.Name = "gridControl_RawData";
			this.gridControl_RawData.TabIndex = 0;
			this.gridView_RawData.GridControl = this.gridControl_RawData;
			this.gridView_RawData.Name = "gridView_RawData";
			this.gridView_RawData.OptionsView.ShowGroupPanel = false;
			// 
			// RawData_UserControl
			// 
			this.Controls.Add(this.gridControl_RawData);
			this.Name = "RawData_UserControl";
			this.Size = new System.Drawing.Size(656, 264);
			this.Load += new System.EventHandler(this.RawData_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.RawData_UserControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_RawData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_RawData)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// dockPanel must be set before this runs, or it throws. Setting Size raises this control's
		/// SizeChanged, which refits the grid in turn.
		/// </summary>
		public void On_SizeChanged_DockPanel(Object sender, System.EventArgs e)
		{
			this.Size = new System.Drawing.Size(this.dockPanel.ClientSize.Width, this.dockPanel.ClientSize.Height);
		}

		private void RawData_UserControl_Load(object sender, System.EventArgs e)
		{
			if (loaded) return;
			loaded = true;
			// Fits the grid to the control before binding; the handler ignores its arguments, so
			// nulls are passed.
			this.RawData_UserControl_SizeChanged(null, null);
			// detectorData must be assigned before Load fires.
			this.gridControl_RawData.DataSource = this.detectorData.detectorPointList;
			// This must follow the DataSource assignment, because the grid makes its columns from
			// the bound list. Before binding, the lookups by field name find no column.
			this.DO_Load_gridControl_RawData();
		}

		/// <summary>
		/// Shows the 1-based pixel index, the wavelength and the intensity, as ExportRawData_Txt
		/// writes them; every other column of the points is hidden.
		/// </summary>
		public void DO_Load_gridControl_RawData()
		{
			// With sorting off, rows stay in list order, so row n is always pixel n.
			this.gridView_RawData.OptionsCustomization.AllowSort = false;
			this.gridView_RawData.OptionsView.ColumnAutoWidth = false;
			this.gridView_RawData.OptionsView.ShowGroupPanel = false;
			for (int i = 0; i < this.gridView_RawData.Columns.Count; i++)
			{
				// A VisibleIndex of -1 hides a column but keeps it in the view; only the three set
				// below reappear, at positions 0, 1 and 2.
				this.gridView_RawData.Columns[i].VisibleIndex = -1;
			}

			this.gridView_RawData.Columns["IndexInList_1_Based"].VisibleIndex = 0;
			this.gridView_RawData.Columns["IndexInList_1_Based"].Width = 80;
			this.gridView_RawData.Columns["IndexInList_1_Based"].Caption = "Pixel Index";
			// OR-ing the flag adds ReadOnly and keeps the column's other options.
			this.gridView_RawData.Columns["IndexInList_1_Based"].Options |= ColumnOptions.ReadOnly;

			this.gridView_RawData.Columns["WaveLength"].VisibleIndex = 1;
			this.gridView_RawData.Columns["WaveLength"].Width = 120;
			this.gridView_RawData.Columns["WaveLength"].Caption = "Wavelength (nm)";
			this.gridView_RawData.Columns["WaveLength"].Options |= ColumnOptions.ReadOnly;

			this.gridView_RawData.Columns["Response"].VisibleIndex = 2;
			this.gridView_RawData.Columns["Response"].Width = 120;
			this.gridView_RawData.Columns["Response"].Caption = "Intensity(counts)";
			this.gridView_RawData.Columns["Response"].Options |= ColumnOptions.ReadOnly;
		}

		private void RawData_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			this.gridControl_RawData.Location = new System.Drawing.Point(0, 0);
			this.gridControl_RawData.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
		}
	}
}
