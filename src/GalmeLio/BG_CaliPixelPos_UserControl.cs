/*
 * Shows a detector's calibration pixel positions in an editable grid. On load it copies the float
 * values from the assigned DetectorData into a fresh IndexedFloatValueList and binds that copy to
 * the grid. It then cuts the view down to an index column and a value column, and turns off
 * editing when the owning DetectorDataList holds data saved in a file. The grid is stretched to
 * fill the control, and the control can follow a dock panel's client size. detectorData must be
 * set before the control loads, and dockPanel before its size handler runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.DirectX.AudioVideoPlayback;
using DevExpress.XtraGrid.Columns;

namespace GalmeLio
{
    public class BG_CaliPixelPos_UserControl : System.Windows.Forms.UserControl
    {
        DevExpress.XtraGrid.GridControl gridControl_BG_CaliPixelPos;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_BG_CaliPixelPos;
        public MainForm mainForm = null;
        public DeviceFeatures_UserControl deviceFeatures_UserControl = null;

        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
        public DetectorDataList detectorDataList = null;
        public DetectorData detectorData = null;
        /// <summary>
        /// The grid's data source is a copy built by UpdateUsedDetectorData, so edits made in the
        /// grid change these entries and not detectorData's own list.
        /// </summary>
        public IndexedFloatValueList bG_CaliPixelPos_s = null;
        public bool isParametersChanged = false;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Makes the Load handler do its binding and column setup only once, even if Load fires
        /// again.
        /// </summary>
        public bool loaded = false;
        public BG_CaliPixelPos_UserControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

            this.gridControl_BG_CaliPixelPos = new DevExpress.XtraGrid.GridControl();
            this.gridView_BG_CaliPixelPos = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_BG_CaliPixelPos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_BG_CaliPixelPos)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl_BG_CaliPixelPos
            // 
            // 
            // gridControl_BG_CaliPixelPos.EmbeddedNavigator
            // 
            this.gridControl_BG_CaliPixelPos.EmbeddedNavigator.Name = "";
            this.gridControl_BG_CaliPixelPos.Location = new System.Drawing.Point(104, 44);
            this.gridControl_BG_CaliPixelPos.MainView = this.gridView_BG_CaliPixelPos;
            this.gridControl_BG_CaliPixelPos.Name = "gridControl_BG_CaliPixelPos";
            this.gridControl_BG_CaliPixelPos.TabIndex = 5;
            this.gridControl_BG_CaliPixelPos.Text = "gridControl1";
            // 
            // gridView_BG_CaliPixelPos
            // 
            this.gridView_BG_CaliPixelPos.GridControl = this.gridControl_BG_CaliPixelPos;
            this.gridView_BG_CaliPixelPos.Name = "gridView_BG_CaliPixelPos";
            this.gridView_BG_CaliPixelPos.OptionsView.ShowFilterPanel = false;
            this.gridView_BG_CaliPixelPos.OptionsView.ShowGroupPanel = false;
            this.Controls.Add(this.gridControl_BG_CaliPixelPos);
            this.Name = "BG_CaliPixelPos_UserControl";
            this.Size = new System.Drawing.Size(608, 288);
            this.Load += new System.EventHandler(this.BG_CaliPixelPos_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.BG_CaliPixelPos_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_BG_CaliPixelPos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_BG_CaliPixelPos)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
        {
            // Takes the dock panel's client width and height; the control's SizeChanged handler
            // then stretches the grid to match. dockPanel must be non-null.
            this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
        }
        public void BG_CaliPixelPos_UserControl_Load(object sender, System.EventArgs e)
        {
            if (loaded) return;
            loaded = true;

            // Builds the bound copy first; detectorData must already be assigned or this call and
            // the parent lookup below throw.
            UpdateUsedDetectorData();
            detectorDataList = (DetectorDataList)detectorData.Get_ParentObject("DetectorDataList");

            gridControl_BG_CaliPixelPos.DataSource = bG_CaliPixelPos_s;
            this.DO_Load_gridControl_BG_CaliPixelPos();
            bool allowEdit = true;
            // Only the value column's AllowEdit is switched here; the index column was already
            // made read-only in DO_Load_gridControl_BG_CaliPixelPos.
            if (detectorDataList.usage == DetectorDataList.enum_Usage.DataSavedInFile)
            {
                allowEdit = false;
            }
            gridView_BG_CaliPixelPos.Columns["FloatValue"].OptionsColumn.AllowEdit = allowEdit;
            // Called directly with nulls so the grid is fitted as soon as loading finishes,
            // without waiting for a resize.
            this.BG_CaliPixelPos_UserControl_SizeChanged(null, null);
        }

        public void DO_Load_gridControl_BG_CaliPixelPos()
        {
            gridView_BG_CaliPixelPos.OptionsCustomization.AllowSort = false;
            gridView_BG_CaliPixelPos.OptionsSelection.MultiSelect = true;
            gridView_BG_CaliPixelPos.OptionsView.ColumnAutoWidth = false;
            gridView_BG_CaliPixelPos.OptionsView.ShowGroupPanel = false;
            // Hides every column first, so only the two columns named below show, ordered by their
            // VisibleIndex values 0 and 1.
            for (int i = 0; i < gridView_BG_CaliPixelPos.Columns.Count; i++)
            {
                gridView_BG_CaliPixelPos.Columns[i].VisibleIndex = -1;
            }
            gridView_BG_CaliPixelPos.Columns["IndexInList_1_Based"].VisibleIndex = 0;
            gridView_BG_CaliPixelPos.Columns["IndexInList_1_Based"].Width = 20;
            gridView_BG_CaliPixelPos.Columns["IndexInList_1_Based"].Caption = "#";
            // Adds ReadOnly to the column's existing options with a bitwise OR, leaving its other
            // options as they were.
            gridView_BG_CaliPixelPos.Columns["IndexInList_1_Based"].Options = gridView_BG_CaliPixelPos.Columns["IndexInList_1_Based"].Options | ColumnOptions.ReadOnly;
            gridView_BG_CaliPixelPos.Columns["FloatValue"].VisibleIndex = 1;
            gridView_BG_CaliPixelPos.Columns["FloatValue"].Width = 165;
            gridView_BG_CaliPixelPos.Columns["FloatValue"].Caption = "Pixel Positions";

        }

        private void BG_CaliPixelPos_UserControl_SizeChanged(object sender, System.EventArgs e)
        {
            // With this offset at zero, the grid starts at the top edge and takes the control's
            // full height.
            int dialog_plot_Height = 0;
            this.gridControl_BG_CaliPixelPos.Width = this.Width;
            this.gridControl_BG_CaliPixelPos.Height = this.Height - dialog_plot_Height;
            this.gridControl_BG_CaliPixelPos.Location = new System.Drawing.Point(0, dialog_plot_Height);
        }

        public void UpdateUsedDetectorData()
        {
            bG_CaliPixelPos_s = new IndexedFloatValueList(null);
            for (int i = 0; i < (detectorData.bG_CaliPixelPos_s).Count; i++)
            {
                // Each new entry has the new list as its parent and copies only floatValue from
                // the matching source entry.
                bG_CaliPixelPos_s.Add(new IndexedFloatValue(this.bG_CaliPixelPos_s, detectorData.bG_CaliPixelPos_s[i].floatValue));
            }
            // Rebinding matters when this runs again after load, because the list object has just
            // been replaced.
            gridControl_BG_CaliPixelPos.DataSource = bG_CaliPixelPos_s;
        }
    }
}
