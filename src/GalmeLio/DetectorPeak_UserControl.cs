/*
 * Shows a detector's peak list in a grid under a toolbar with three actions: exporting the list to
 * a text file, rerunning peak identification, and adding wavelength calibration standards after a
 * password check. The host must set detectorData and mainForm before the control loads, because
 * the Load handler reads detectorData to find its parent DetectorDataList and binds the grid to
 * its peakList. Load and SizeChanged place the grid just below the top bar dock.
 * DO_Load_gridControl_DetectorPeak hides every column, then shows and sizes ten named ones in a
 * fixed order. Export holds the parent list's mutex while the save dialog is open and the file is
 * written.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraGrid.Columns;

namespace GalmeLio
{
	public class DetectorPeak_UserControl : System.Windows.Forms.UserControl
	{
		public DevExpress.XtraGrid.GridControl gridControl_DetectorPeak;
		public DevExpress.XtraGrid.Views.Grid.GridView gridView_DetectorPeak;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Export_PeakList;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_RecognizePeak_ItemClick;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_AddSelectedPeaksAsCali_Stds;


		/// <summary>
		/// Source of the grid rows and of every toolbar action; Load dereferences it without a null
		/// check.
		/// </summary>
		public DetectorData detectorData = null;
		/// <summary>
		/// Filled in Load from detectorData's parent; the export handler waits on its
		/// tobeExclusivelyUsed mutex.
		/// </summary>
		public DetectorDataList detectorDataList = null;
		/// <summary>
		/// Supplies systemDirectory for the export dialog and availableDevices for the calibration
		/// choice.
		/// </summary>
		public GalmeLio.MainForm mainForm = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
	    private System.ComponentModel.Container components = null;
		/// <summary>
		/// Makes the Load handler's binding and column setup run only the first time the event
		/// fires.
		/// </summary>
		public bool loaded = false;

		public DetectorPeak_UserControl()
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
			this.gridControl_DetectorPeak = new DevExpress.XtraGrid.GridControl();
			this.gridView_DetectorPeak = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barButtonItem_Export_PeakList = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_RecognizePeak_ItemClick = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_AddSelectedPeaksAsCali_Stds = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_DetectorPeak)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_DetectorPeak)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl_DetectorPeak
			// 
			this.gridControl_DetectorPeak.EmbeddedNavigator.Name = "";
			this.gridControl_DetectorPeak.Location = new System.Drawing.Point(96, 32);
			this.gridControl_DetectorPeak.MainView = this.gridView_DetectorPeak;
			this.gridControl_DetectorPeak.Name = "gridControl_DetectorPeak";
			this.gridControl_DetectorPeak.TabIndex = 0;
			this.gridView_DetectorPeak.GridControl = this.gridControl_DetectorPeak;
			this.gridView_DetectorPeak.Name = "gridView_DetectorPeak";
			this.gridView_DetectorPeak.OptionsView.ShowGroupPanel = false;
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
			this.barButtonItem_Export_PeakList,
			this.barButtonItem_RecognizePeak_ItemClick,
			this.barButtonItem_AddSelectedPeaksAsCali_Stds});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 7;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemCheckEdit1});
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Export_PeakList),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RecognizePeak_ItemClick),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_AddSelectedPeaksAsCali_Stds)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barButtonItem_Export_PeakList
			// 
			this.barButtonItem_Export_PeakList.Caption = "Export Peak List";
			this.barButtonItem_Export_PeakList.Id = 0;
			this.barButtonItem_Export_PeakList.Name = "barButtonItem_Export_PeakList";
			this.barButtonItem_Export_PeakList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Export_PeakList_ItemClick);
			// 
			// barButtonItem_RecognizePeak_ItemClick
			// 
			this.barButtonItem_RecognizePeak_ItemClick.Caption = "Recognize Peak(s)";
			this.barButtonItem_RecognizePeak_ItemClick.Id = 4;
			this.barButtonItem_RecognizePeak_ItemClick.Name = "barButtonItem_RecognizePeak_ItemClick";
			this.barButtonItem_RecognizePeak_ItemClick.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RecognizePeak_ItemClick_ItemClick);
			// 
			// barButtonItem_AddSelectedPeaksAsCali_Stds
			// 
			this.barButtonItem_AddSelectedPeaksAsCali_Stds.Caption = "Add selected peaks as WaveLength Cali_Stds";
			this.barButtonItem_AddSelectedPeaksAsCali_Stds.Id = 6;
			this.barButtonItem_AddSelectedPeaksAsCali_Stds.Name = "barButtonItem_AddSelectedPeaksAsCali_Stds";
			this.barButtonItem_AddSelectedPeaksAsCali_Stds.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_AddSelectedPeaksAsCali_Stds_ItemClick);
			// 
			// repositoryItemCheckEdit1
			// 
			this.repositoryItemCheckEdit1.AutoHeight = false;
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// DetectorPeak_UserControl
			// 
			this.Controls.Add(this.gridControl_DetectorPeak);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "DetectorPeak_UserControl";
			this.Size = new System.Drawing.Size(656, 264);
			this.Load += new System.EventHandler(this.DetectorPeak_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.DetectorPeak_UserControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_DetectorPeak)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_DetectorPeak)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
		/// <summary>
		/// Sizes this control to dockPanel's client area, so dockPanel must be set before this
		/// runs. Setting Size raises this control's SizeChanged, which then refits the grid.
		/// </summary>
		public void On_SizeChanged_DockPanel(Object sender,System.EventArgs e)
		{			
			this.Size = new System.Drawing.Size(this.dockPanel.ClientSize.Width,this.dockPanel.ClientSize.Height);
		}
		private void DetectorPeak_UserControl_Load(object sender, System.EventArgs e)
		{

			int topBarHeight;
			if(loaded) return;
			loaded = true;
			// The grid starts one pixel below the top bar. For example, a 264-high control with a
			// 24-high bar gives a grid at y = 25 with height 240.
			topBarHeight= this.barDockControlTop.Size.Height;
			this.gridControl_DetectorPeak.Location = new System.Drawing.Point(0,topBarHeight+1);
			this.gridControl_DetectorPeak.Size = new System.Drawing.Size(this.ClientRectangle.Width,this.ClientRectangle.Height-topBarHeight);

			// Export later locks this list's mutex, so it must be found here before any toolbar
			// click.
			detectorDataList = (DetectorDataList)this.detectorData.Get_ParentObject("DetectorDataList");


			// Binding comes first because DO_Load_gridControl_DetectorPeak looks columns up by
			// field name, and those columns must exist by then.
			this.gridControl_DetectorPeak.DataSource = this.detectorData.peakList;

			this.DO_Load_gridControl_DetectorPeak();

		}
		/// <summary>
		/// Runs after loading and again after each re-identification. Order: #, Selected,
		/// start/central/end wavelength, wavelength FWHM, start/central/end pixel, pixel FWHM.
		/// </summary>
		public void DO_Load_gridControl_DetectorPeak()
		{
			this.gridView_DetectorPeak.OptionsCustomization.AllowSort = false;
			this.gridView_DetectorPeak.OptionsSelection.MultiSelect = true;
			this.gridView_DetectorPeak.OptionsView.ColumnAutoWidth = false;
			this.gridView_DetectorPeak.OptionsView.ShowGroupPanel = false;
			// Hiding every column first keeps any other field of the bound items out of view.
			for (int i = 0; i < this.gridView_DetectorPeak.Columns.Count; i++)
			{
				this.gridView_DetectorPeak.Columns[i].VisibleIndex = -1;
			}
	
			this.gridView_DetectorPeak.Columns["IndexInList_1_Based"].VisibleIndex = 0;
			this.gridView_DetectorPeak.Columns["IndexInList_1_Based"].Width = 20;
			this.gridView_DetectorPeak.Columns["IndexInList_1_Based"].Caption = "#";
			// The |= keeps the column's other option flags and adds filtering; Selected is the one
			// shown column that gets no such flag.
			this.gridView_DetectorPeak.Columns["IndexInList_1_Based"].Options |= ColumnOptions.CanFiltered;

			this.gridView_DetectorPeak.Columns["Selected"].VisibleIndex = 1;
			this.gridView_DetectorPeak.Columns["Selected"].Width = 65;
			this.gridView_DetectorPeak.Columns["Selected"].Caption = "Selected";

			this.gridView_DetectorPeak.Columns["StartWaveLength"].VisibleIndex = 2;
			this.gridView_DetectorPeak.Columns["StartWaveLength"].Width = 95;
			this.gridView_DetectorPeak.Columns["StartWaveLength"].Caption = "StartWaveLength";
			this.gridView_DetectorPeak.Columns["StartWaveLength"].Options |= ColumnOptions.CanFiltered;

			this.gridView_DetectorPeak.Columns["CentralWaveLength"].VisibleIndex = 3;
			this.gridView_DetectorPeak.Columns["CentralWaveLength"].Width = 95;
			this.gridView_DetectorPeak.Columns["CentralWaveLength"].Caption = "CentralWaveLength";
			this.gridView_DetectorPeak.Columns["CentralWaveLength"].Options |= ColumnOptions.CanFiltered;

			this.gridView_DetectorPeak.Columns["EndWaveLength"].VisibleIndex = 4;
			this.gridView_DetectorPeak.Columns["EndWaveLength"].Width = 95;
			this.gridView_DetectorPeak.Columns["EndWaveLength"].Caption = "EndWaveLength";
			this.gridView_DetectorPeak.Columns["EndWaveLength"].Options |= ColumnOptions.CanFiltered;

			this.gridView_DetectorPeak.Columns["FWHM_WaveLength"].VisibleIndex = 5;
			this.gridView_DetectorPeak.Columns["FWHM_WaveLength"].Width = 95;
			this.gridView_DetectorPeak.Columns["FWHM_WaveLength"].Caption = "FWHM(WaveLength)";
			this.gridView_DetectorPeak.Columns["FWHM_WaveLength"].Options |= ColumnOptions.CanFiltered;

			this.gridView_DetectorPeak.Columns["StartPixel"].VisibleIndex = 6;
			this.gridView_DetectorPeak.Columns["StartPixel"].Width = 95;
			this.gridView_DetectorPeak.Columns["StartPixel"].Caption = "StartPixel";
			this.gridView_DetectorPeak.Columns["StartPixel"].Options |= ColumnOptions.CanFiltered;

			this.gridView_DetectorPeak.Columns["CentralPixel"].VisibleIndex = 7;
			this.gridView_DetectorPeak.Columns["CentralPixel"].Width = 95;
			this.gridView_DetectorPeak.Columns["CentralPixel"].Caption = "CentralPixel";
			this.gridView_DetectorPeak.Columns["CentralPixel"].Options |= ColumnOptions.CanFiltered;

			this.gridView_DetectorPeak.Columns["EndPixel"].VisibleIndex = 8;
			this.gridView_DetectorPeak.Columns["EndPixel"].Width = 95;
			this.gridView_DetectorPeak.Columns["EndPixel"].Caption = "EndPixel";
			this.gridView_DetectorPeak.Columns["EndPixel"].Options |= ColumnOptions.CanFiltered;

			this.gridView_DetectorPeak.Columns["FWHM"].VisibleIndex = 9;
			this.gridView_DetectorPeak.Columns["FWHM"].Width = 95;
			this.gridView_DetectorPeak.Columns["FWHM"].Caption = "FWHM(Pixel)";
			this.gridView_DetectorPeak.Columns["FWHM"].Options |= ColumnOptions.CanFiltered;


		}

		/// <summary>
		/// Repeats the layout from Load on every resize so the grid fills the space below the
		/// toolbar.
		/// </summary>
		private void DetectorPeak_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			int topBarHeight;
			topBarHeight= this.barDockControlTop.Size.Height;
			this.gridControl_DetectorPeak.Location = new System.Drawing.Point(0,topBarHeight+1);
			this.gridControl_DetectorPeak.Size = new System.Drawing.Size(this.ClientRectangle.Width,this.ClientRectangle.Height-topBarHeight);

		}

		private void barButtonItem_Export_PeakList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Waits up to three seconds for the shared mutex. On timeout nothing happens and no
			// message is shown. Passing true exits the synchronization context before the wait.
			if(this.detectorDataList.tobeExclusivelyUsed.WaitOne(3000,true))
			{

				System.Windows.Forms.SaveFileDialog saveFileDialog_savefile= new System.Windows.Forms.SaveFileDialog();
		
				saveFileDialog_savefile.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*"; 
				// FilterIndex is 1-based, so 2 preselects "All files".
				saveFileDialog_savefile.FilterIndex = 2 ;
				saveFileDialog_savefile.RestoreDirectory = false;
				saveFileDialog_savefile.DefaultExt = "txt";
				saveFileDialog_savefile.InitialDirectory = this.mainForm.systemDirectory + "\\ExportedPeakListFiles_TXT";

				saveFileDialog_savefile.Title = "Please keyin or select a text file(ASCII file) name to save the Peak List Data";
		
				// This try is only entered after a successful wait, so the finally releases the
				// mutex exactly once per acquisition, even if the dialog or the export throws.
				try
				{
					if(saveFileDialog_savefile.ShowDialog(this) == DialogResult.OK)
					{
						this.detectorData.Export_peakList(saveFileDialog_savefile.FileName);				
						saveFileDialog_savefile.Title = "Exporting Peak List  ...  ...";
					}
				}
				finally
				{
					saveFileDialog_savefile.Dispose();
					this.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
				}
			}
		}

		private void barButtonItem_RecognizePeak_ItemClick_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Recomputes the peaks on detectorData, then reapplies the column layout so the grid
			// shows the ten named columns again.
			this.detectorData.UpdatePeakIdentification();
			this.DO_Load_gridControl_DetectorPeak();
		}

		/// <summary>
		/// After the password check, the user chooses the source of the standards. Yes adds
		/// detectorData's own peakList_WLCali. No takes peakList_WLCali from the entry of
		/// mainForm.availableDevices at this detector's IndexInList.
		/// </summary>
		private void barButtonItem_AddSelectedPeaksAsCali_Stds_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			PassWordForm passWordForm = new PassWordForm();

			if(passWordForm.ShowDialog() != DialogResult.OK) return;

			// Convert.ToString turns a null EditValue into an empty string, so the ToUpper call
			// below does not throw.
			string		passWord = Convert.ToString(passWordForm.textEdit_PassWord.EditValue);

			passWord	= passWord.ToUpper();

			// The entered text is upper-cased before this comparison. Any other text shows a
			// message and returns before the Yes/No choice.
			if(passWord != "PASSWORD_PLACEHOLDER_1" && passWord != "password_placeholder_1" && passWord != "PASSWORD_PLACEHOLDER_2" && passWord != "password_placeholder_2")
			{
				MessageBox.Show("Correct PassWord is necessary");
				return;
			}

			if(MessageBox.Show(this,"To Devcie setting in File(Yes), or to Device settings for current Device(No)","Confirm change ?",System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
			{
				this.detectorData.AddNewCaliStds(this.detectorData.peakList_WLCali);
			}
			else
			{
				DetectorData    deviceData       = null;
				// availableDevices is indexed only when IndexInList is below its count; without such
				// an entry nothing is added.
				if(this.detectorData.IndexInList < this.mainForm.availableDevices.Count)
				{
					deviceData = (DetectorData)this.mainForm.availableDevices[this.detectorData.IndexInList];
				}
				if(deviceData != null)
					this.detectorData.AddNewCaliStds(deviceData.peakList_WLCali);
			}
		}
	}
}
