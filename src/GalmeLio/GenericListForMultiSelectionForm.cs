/*
 * Shows a caller-supplied data source in a single grid and lets the user mark rows or pick one,
 * with the visible columns, captions and window title chosen by the usage mode. The caller sets
 * dataSource and usage before the form loads, because the Load handler reads both to bind the grid
 * and lay out its columns. OK records the focused row handle and sets DialogResult to OK. Cancel
 * sets DialogResult to Cancel and leaves the recorded handle untouched.
 */
using System;
using System.Drawing;
using ItemCheckEventHandler=System.Windows.Forms.ItemCheckEventHandler;
using System.ComponentModel;
using System.Windows.Forms;

namespace GalmeLio
{
	public class GenericListForMultiSelectionForm : System.Windows.Forms.Form
	{
		public MainForm mainForm = null;
		public Practice.SampleRunForm sampleRunForm = null;
		/// <summary>
		/// This stays -1 unless OK is pressed, so a caller can read it after the dialog closes to
		/// find which row had focus.
		/// </summary>
		public int focusedRowHandle = -1;

		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		public DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private DevExpress.XtraGrid.GridControl gridControl_Selection;

		private DevExpress.XtraGrid.Views.Grid.GridView gridView_Selection;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// This is read only when the grid is loaded, so changing it after Load has no effect until
		/// DO_Load_gridControl_Selection is called again.
		/// </summary>
		public enum_Usage usage = enum_Usage.SelectDisplayedWaveLengths;

		public GenericListForMultiSelectionForm()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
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
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.gridControl_Selection = new DevExpress.XtraGrid.GridControl();
			this.gridView_Selection = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_Selection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_Selection)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(352, 264);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(120, 32);
			this.simpleButton_Cancel.TabIndex = 14;
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(184, 264);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(112, 32);
			this.simpleButton_OK.TabIndex = 13;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// gridControl_Selection
			// 
			// 
			// gridControl_Selection.EmbeddedNavigator
			// 
			this.gridControl_Selection.EmbeddedNavigator.Name = "";
			this.gridControl_Selection.Location = new System.Drawing.Point(8, 8);
			this.gridControl_Selection.MainView = this.gridView_Selection;
			this.gridControl_Selection.Name = "gridControl_Selection";
			this.gridControl_Selection.Size = new System.Drawing.Size(656, 240);
			this.gridControl_Selection.TabIndex = 15;
			this.gridControl_Selection.Text = "gridControl1";
			// 
			// gridView_Selection
			// 
			this.gridView_Selection.GridControl = this.gridControl_Selection;
			this.gridView_Selection.Name = "gridView_Selection";
			this.gridView_Selection.OptionsView.ShowGroupPanel = false;
			// 
			// GenericListForMultiSelectionForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(680, 318);
			this.ControlBox = false;
			this.Controls.Add(this.gridControl_Selection);
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.simpleButton_OK);
			this.Name = "GenericListForMultiSelectionForm";
			this.Text = "GenericListForMultiSelectionForm";
			this.Load += new System.EventHandler(this.GenericListForMultiSelectionForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_Selection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_Selection)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Binding is deferred to Load so that fields set between construction and showing the form
		/// are used.
		/// </summary>
		private void GenericListForMultiSelectionForm_Load(object sender, System.EventArgs e)
		{
			DO_Load_gridControl_Selection();
		}
		/// <summary>
		/// This is bound as-is. Each usage branch below looks up columns by fixed field names, so
		/// the source is expected to expose those names.
		/// </summary>
		public object dataSource = null;
		public void DO_Load_gridControl_Selection()
		{
			int i;
			// On a reload, the old columns and binding are dropped first so that the grid builds a
			// fresh column set for the new source instead of keeping stale ones.
			if (gridControl_Selection.DataSource != null)
			{
				gridView_Selection.Columns.Clear();
				gridControl_Selection.DataSource = null;
			}
			gridControl_Selection.DataSource = dataSource;
			gridView_Selection = (DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl_Selection.MainView;
			gridView_Selection.OptionsCustomization.AllowSort = false;
			gridView_Selection.OptionsSelection.MultiSelect = false;
			gridView_Selection.OptionsView.ColumnAutoWidth = false;
			gridView_Selection.OptionsView.ShowGroupPanel = false;
			for (i = 0; i < gridView_Selection.Columns.Count; i++)
			{
				gridView_Selection.Columns[i].VisibleIndex = -1;
			}
			if(usage == enum_Usage.SelectDisplayedWaveLengths  )
			{
				gridView_Selection.Columns["Pixel"].VisibleIndex = 0;
				gridView_Selection.Columns["Pixel"].Width = 40;
				gridView_Selection.Columns["Pixel"].Caption = "Pixel";
				gridView_Selection.Columns["Pixel"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

				gridView_Selection.Columns["WaveLength"].VisibleIndex = 1;
				gridView_Selection.Columns["WaveLength"].Width = 160;
				gridView_Selection.Columns["WaveLength"].Caption = "WaveLength";
				gridView_Selection.Columns["WaveLength"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
	
				// Selected is the only column here without the ReadOnly flag, so it is the one the
				// user edits to mark rows.
				gridView_Selection.Columns["Selected"].VisibleIndex = 2;
				gridView_Selection.Columns["Selected"].Width = 80;
				gridView_Selection.Columns["Selected"].Caption = "Selected";
				this.Text = "Selected WaveLengthes";
			}
			else if (usage == enum_Usage.SelectDisplayedIntervals)
			{
				gridView_Selection.Columns["IndexInList_1_Based"].VisibleIndex = 0;
				gridView_Selection.Columns["IndexInList_1_Based"].Width = 40;
				gridView_Selection.Columns["IndexInList_1_Based"].Caption = "Interval";
				gridView_Selection.Columns["IndexInList_1_Based"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

				gridView_Selection.Columns["DateTime_Response_String"].VisibleIndex = 1;
				gridView_Selection.Columns["DateTime_Response_String"].Width = 160;
				gridView_Selection.Columns["DateTime_Response_String"].Caption = "Date Time";
				gridView_Selection.Columns["DateTime_Response_String"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
	
				gridView_Selection.Columns["Selected"].VisibleIndex = 2;
				gridView_Selection.Columns["Selected"].Width = 80;
				gridView_Selection.Columns["Selected"].Caption = "Selected";
				this.Text = "Selected Intervals";
			}
			else if (usage == enum_Usage.DetectorDataList)
			{
				// This mode has no Selected column and both shown columns are read-only, so the
				// user's choice is conveyed only by the focused row that OK records.
				gridView_Selection.Columns["IndexInList_1_Based"].VisibleIndex = 0;
				gridView_Selection.Columns["IndexInList_1_Based"].Width = 40;
				gridView_Selection.Columns["IndexInList_1_Based"].Caption = "#";
				gridView_Selection.Columns["IndexInList_1_Based"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

				gridView_Selection.Columns["WaveLengthInTimeScan"].VisibleIndex = 1;
				gridView_Selection.Columns["WaveLengthInTimeScan"].Width = 160;
				gridView_Selection.Columns["WaveLengthInTimeScan"].Caption = "WaveLength";
				gridView_Selection.Columns["WaveLengthInTimeScan"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
				this.Text = "Select a Channel";
			}
		}
		public enum enum_Usage {SelectDisplayedWaveLengths, SelectDisplayedIntervals, DetectorDataList};
		
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// The handle is captured before setting DialogResult, since a modal form closes once
			// DialogResult is set.
			this.focusedRowHandle = gridView_Selection.FocusedRowHandle;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;	
		}

		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			// focusedRowHandle is not reset here, so after Cancel it keeps its previous value,
			// which is -1 unless OK was pressed earlier.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
	}
}
