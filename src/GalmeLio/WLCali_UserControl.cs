/*
 * Shows a detector's wavelength-calibration peaks in a DevExpress grid with Add, Insert and Remove
 * toolbar buttons. On first load it copies the detector's peak list into a working PeakList and
 * binds that copy to the grid, so edits change the copy and not detectorData.peakList_WLCali.
 * detectorData must be set before Load fires, and Load makes the columns read-only when the parent
 * DetectorDataList's usage is DataSavedInFile. The SizeChanged handler keeps the grid filling the
 * area below the toolbar.
 */
namespace GalmeLio
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class WLCali_UserControl : System.Windows.Forms.UserControl
	{
		public MainForm mainForm = null;
		public DeviceFeatures_UserControl deviceFeatures_UserControl = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;

		/// <summary>
		/// Filled in Load from detectorData's parent object; its usage decides whether the grid is
		/// editable.
		/// </summary>
		public DetectorDataList detectorDataList = null;
		public DetectorData detectorData = null;
        /// <summary>
        /// Working copy of the detector's peaks that the grid edits; UpdateUsedDetectorData
        /// replaces it with a fresh copy.
        /// </summary>
        public PeakList peakList_WLCali = null;

		public bool isParametersChanged = false;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraGrid.GridControl gridControl_WLCali;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_WLCali;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Remove;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Add;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Insert;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by the Load handler so that any later Load event returns at once and setup runs only
		/// once.
		/// </summary>
		public bool loaded = false;

		public WLCali_UserControl()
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
		private void InitializeComponent()
		{
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem_Remove = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Add = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.gridControl_WLCali = new DevExpress.XtraGrid.GridControl();
            this.gridView_WLCali = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barButtonItem_Insert = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_WLCali)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_WLCali)).BeginInit();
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
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem_Remove,
            this.barButtonItem_Add,
            this.barButtonItem_Insert});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Add),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Insert),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Remove)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barButtonItem_Remove
            // 
            this.barButtonItem_Remove.Caption = "Remove";
            this.barButtonItem_Remove.Id = 0;
            this.barButtonItem_Remove.Name = "barButtonItem_Remove";
            this.barButtonItem_Remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Remove_ItemClick);
            // 
            // barButtonItem_Add
            // 
            this.barButtonItem_Add.Caption = "Add";
            this.barButtonItem_Add.Id = 1;
            this.barButtonItem_Add.Name = "barButtonItem_Add";
            this.barButtonItem_Add.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Add_ItemClick);
            // 
            // gridControl_WLCali
            // 
            this.gridControl_WLCali.EmbeddedNavigator.Name = "";
            this.gridControl_WLCali.Location = new System.Drawing.Point(72, 64);
            this.gridControl_WLCali.MainView = this.gridView_WLCali;
            this.gridControl_WLCali.Name = "gridControl_WLCali";
            this.gridControl_WLCali.TabIndex = 4;
            this.gridControl_WLCali.Text = "gridControl1";
            // 
            // gridView_WLCali
            // 
            this.gridView_WLCali.GridControl = this.gridControl_WLCali;
            this.gridView_WLCali.Name = "gridView_WLCali";
            this.gridView_WLCali.OptionsView.ShowFilterPanel = false;
            this.gridView_WLCali.OptionsView.ShowGroupPanel = false;
            // 
            // barButtonItem_Insert
            // 
            this.barButtonItem_Insert.Caption = "Insert";
            this.barButtonItem_Insert.Id = 2;
            this.barButtonItem_Insert.Name = "barButtonItem_Insert";
            this.barButtonItem_Insert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Insert_ItemClick);
            // 
            // WLCali_UserControl
            // 
            this.Controls.Add(this.gridControl_WLCali);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "WLCali_UserControl";
            this.Size = new System.Drawing.Size(592, 304);
            this.Load += new System.EventHandler(this.WLCali_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.WLCali_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_WLCali)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_WLCali)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region -- Event Handlers --

		public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
		{
			// Needs dockPanel to be set, or this throws a NullReferenceException.
			this.Size = new Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}

		#endregion

		public void WLCali_UserControl_Load(object sender, System.EventArgs e)
		{
			if(loaded == true)
			{
				return;
			}
			loaded = true;

			// Dereferences detectorData, so detectorData must be assigned before the control
			// loads.
			UpdateUsedDetectorData();

			int barHeight = this.barDockControlTop.Size.Height;

			this.gridControl_WLCali.Location = new System.Drawing.Point(0, barHeight + 1);
			this.gridControl_WLCali.Size = new System.Drawing.Size(
				this.ClientRectangle.Width, this.ClientRectangle.Height - barHeight);

			detectorDataList = (DetectorDataList)detectorData.Get_ParentObject("DetectorDataList");

			gridControl_WLCali.DataSource = peakList_WLCali;

			// The column setup looks up columns by property name, so it runs only after the data
			// source has been bound.
			DO_Load_gridControl_WLCali();

			bool canChangeValue = true;
			// Data that comes from a file is shown read-only: every column gets AllowEdit set to
			// false.
			if(detectorDataList.usage == DetectorDataList.enum_Usage.DataSavedInFile)
			{
				canChangeValue = false;
			}
			for(int i = 0; i < this.gridView_WLCali.Columns.Count; i++)
			{
				this.gridView_WLCali.Columns[i].OptionsColumn.AllowEdit = canChangeValue;
			}

			// The final grid layout comes from this call, which places the grid at barHeight and
			// overrides the position set a few lines above.
			WLCali_UserControl_SizeChanged(null, null);
		}

		public void DO_Load_gridControl_WLCali()
		{
			this.gridView_WLCali.OptionsCustomization.AllowSort = false;
			this.gridView_WLCali.OptionsSelection.MultiSelect = true;
			this.gridView_WLCali.OptionsView.ColumnAutoWidth = false;
			this.gridView_WLCali.OptionsView.ShowGroupPanel = false;

			// Hides every column first, so that only the four columns set up below are shown, in
			// the order 0 to 3.
			for(int i = 0; i < this.gridView_WLCali.Columns.Count; i++)
			{
				gridView_WLCali.Columns[i].VisibleIndex = -1;
			}

			this.gridView_WLCali.Columns["IndexInList_1_Based"].VisibleIndex = 0;
			this.gridView_WLCali.Columns["IndexInList_1_Based"].Width = 20;
			this.gridView_WLCali.Columns["IndexInList_1_Based"].Caption = "#";
			this.gridView_WLCali.Columns["IndexInList_1_Based"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			this.gridView_WLCali.Columns["CentralPixel"].VisibleIndex = 1;
			this.gridView_WLCali.Columns["CentralPixel"].Width = 130;
			this.gridView_WLCali.Columns["CentralPixel"].Caption = "CentralPixel";

			this.gridView_WLCali.Columns["StandardWaveLength"].VisibleIndex = 2;
			this.gridView_WLCali.Columns["StandardWaveLength"].Width = 130;
			this.gridView_WLCali.Columns["StandardWaveLength"].Caption = "Standard WaveLength";
			
			this.gridView_WLCali.Columns["Selected"].VisibleIndex = 3;
			this.gridView_WLCali.Columns["Selected"].Width = 65;
			this.gridView_WLCali.Columns["Selected"].Caption = "Selected";
		}

		#region -- Size Changed Event Handler --

		private void WLCali_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			int barHeight = this.barDockControlTop.Size.Height;

			this.gridControl_WLCali.Width = this.Width;
			this.gridControl_WLCali.Height = this.Height - barHeight;
			this.gridControl_WLCali.Location = new System.Drawing.Point(0, barHeight);
		}

		#endregion

		public void UpdateUsedDetectorData()
		{
			// Builds each new Peak inside the new list and copies five fields from the source
			// peak; Selected is not among them.
			peakList_WLCali = new PeakList(detectorData, detectorData.peakList_WLCali.usage);
			for(int i = 0; i < detectorData.peakList_WLCali.Count; i++)
			{
				Peak peak_Src = detectorData.peakList_WLCali[i];

				Peak peak = new Peak(peakList_WLCali);
				peak.indexInMatrix_Begin = peak_Src.indexInMatrix_Begin;
				peak.indexInMatrix_End = peak_Src.indexInMatrix_End;
				peak.centralPixel = peak_Src.centralPixel;
				peak.halfHeightWidth = peak_Src.halfHeightWidth;
				peak.standardWaveLength = peak_Src.standardWaveLength;
				peakList_WLCali.Add(peak);
			}
			gridControl_WLCali.DataSource = peakList_WLCali;
		}

		private void barButtonItem_Add_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            // Refreshes before and after the change so the grid and the bound list stay in step.
            this.gridControl_WLCali.RefreshDataSource();
			this.peakList_WLCali.Add(new Peak(peakList_WLCali));
            this.gridControl_WLCali.RefreshDataSource();
		}

		private void barButtonItem_Insert_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            // A negative handle means no data row has focus, for example on an empty grid, so the
            // new peak is appended instead. With focus on row 2, the new peak goes to index 2 and
            // the old row 2 moves down to 3.
            if (this.gridView_WLCali.FocusedRowHandle >= 0)
            {
                this.gridControl_WLCali.RefreshDataSource();
                this.peakList_WLCali.Insert(this.gridView_WLCali.FocusedRowHandle, new Peak(peakList_WLCali));
                this.gridControl_WLCali.RefreshDataSource();
            }
            else
            {
                this.barButtonItem_Add_ItemClick(null, null);
            }
		}

		private void barButtonItem_Remove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			bool removed = false;
			// Decrementing i after a removal re-checks the slot that the next peak shifted into.
			// If rows 1 and 2 are selected, row 1 is removed, i drops to 0, then rises to 1 and
			// finds the old row 2.
			for(int i = 0; i < this.peakList_WLCali.Count; i++)
			{
                Peak peak = this.peakList_WLCali[i];
				if(peak.Selected == true)
				{
					this.peakList_WLCali.Remove(peak);
					i--;
					removed = true;
				}
			}
			if(removed == true)
			{
                this.gridControl_WLCali.RefreshDataSource();
			}
			else
			{
				// Shown when no peak has Selected set; the list is left unchanged.
				MessageBox.Show("No item selected");
			}
		}
	}
}
