/*
 * A user control that hosts the detector curve picture box. It builds the box on first Load, sizes
 * it to leave a 24 pixel strip at the bottom and offers a one-page print. Load finds the SampleRun
 * through the detector data's owner chain, links the box back to this control and to the time
 * axis, resets the displayed ranges for every detector and marks the control loaded. Until then,
 * the box's Paint handler draws nothing. SetDisplayedDataRanges and UpdateContents both force the
 * box to rebuild its layout.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Printing;
using Practice;

namespace Practice
{
	public class DetectorCurve_UserControl : System.Windows.Forms.UserControl
	{
		public SampleRun sampleRun=null;
		public SampleRunForm sampleRunForm=null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel=null;
		public DetectorData detectorData=null;
		public DetectorCurvePictureBox detectorCurve_DPB=null;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Read by the picture box's Paint handler. It stays false until Load has built and linked
		/// the box.
		/// </summary>
		public bool loaded=false;

		private System.Drawing.Printing.PrintDocument printDocument1;

		public UpdateDisplayedDataRanges_Delegate updateDisplayedDataRanges_Delegate=null;
		
		public DetectorCurve_UserControl(DetectorData detectorData)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.detectorData=detectorData;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// sampleRun is set only by Load, so the zooming and scrolling controls are
				// disposed only when Load ran.
				if(sampleRun!=null)
					sampleRun.detectorDataList.DisposeZommingAndScrollingControls();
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
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();

			// 
			// DetectorCurve_UserControl
			// 
			this.Name = "DetectorCurve_UserControl";
			this.Size = new System.Drawing.Size(560, 416);
			this.Load += new System.EventHandler(this.DetectorCurve_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.DetectorCurve_UserControl_SizeChanged);
		}
		#endregion

		/// <summary>
		/// Sizes this control to the dock panel's client area. dockPanel must be assigned before
		/// this handler fires.
		/// </summary>
		public void detectorCurve_dP_SizeChanged(object sender, System.EventArgs e)
		{
			this.Size = new System.Drawing.Size(this.dockPanel.ClientSize.Width, this.dockPanel.ClientSize.Height) ;
		}

		public void DetectorCurve_UserControl_Load(object sender, System.EventArgs e)
		{
			// Later Load calls do nothing, so only one picture box is ever created.
			if(loaded==true) return ;

			this.sampleRun=(SampleRun)(this.detectorData.Get_ParentObject("SampleRun"));
			this.sampleRunForm=sampleRun.sampleRunForm;

			this.detectorCurve_DPB=new DetectorCurvePictureBox(detectorData);
			detectorCurve_DPB.detectorCurve_UC=this;

			this.Controls.Add(this.detectorCurve_DPB);
			// The time axis keeps a reference to the box so it can reach the box that displays it.
			this.detectorData.displayedCurveList.displayedTimeAxis.detectorCurvePictureBox=this.detectorCurve_DPB;
			this.updateDisplayedDataRanges_Delegate=new UpdateDisplayedDataRanges_Delegate(this.SetDisplayedDataRanges);

			// Ranges are reset for the whole list, then each detector's peak paths are marked for
			// refilling against the new ranges.
			this.sampleRun.detectorDataList.InitialDisplayedRanges();
			for(int k=0; k<this.sampleRun.detectorDataList.Count; k++)
			{
				DetectorData aDetectorData=this.sampleRun.detectorDataList[k];
				aDetectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
			}

			// loaded is set before the resize so the size change repaints with a full layout. As
			// on each later resize, 24 pixels of the height are left for the toolbar.
			this.loaded=true;
			this.detectorCurve_DPB.Size=new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height-24) ; 
		}

		
		/// <summary>
		/// Repeats Load's range reset, then forces a relayout and repaint. detectorCurve_DPB must
		/// already exist, so Load must have run.
		/// </summary>
		public void UpdateContents()
		{
			this.sampleRun.detectorDataList.InitialDisplayedRanges();
			for(int k=0; k<this.sampleRun.detectorDataList.Count; k++)
			{
				DetectorData aDetectorData=this.sampleRun.detectorDataList[k];
				aDetectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
			}

			this.detectorCurve_DPB.haveToReArrangeLayOut.Set();
			this.detectorCurve_DPB.Refresh();
		}
		
		private void DetectorCurve_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			// Waits until both dockPanel and the box exist. Before that, Load sizes the box
			// itself.
			if((this.dockPanel!=null) && (detectorCurve_DPB!=null))
			{
				int toolbar_height=24;
				this.detectorCurve_DPB.Size=new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height-toolbar_height) ; 
			}
		}

		#region Methods and delegates For detectorCurvePictureBox
		public delegate void UpdateDisplayedDataRanges_Delegate();
 
		public void SetDisplayedDataRanges()
		{
			this.detectorCurve_DPB.haveToReArrangeLayOut.Set();
			this.detectorCurve_DPB.Refresh();
		}

		#endregion Methods and delegates For detectorCurvePictureBox



		/// <summary>
		/// Limits printing to page 1 of 1. The dialog edits the document's own PrinterSettings, and
		/// any result other than Cancel starts printing.
		/// </summary>
		public void SimplePrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			printDocument1.PrinterSettings.MinimumPage = 1;
			printDocument1.PrinterSettings.MaximumPage =1;
			printDocument1.PrinterSettings.FromPage = printDocument1.PrinterSettings.MinimumPage;
			printDocument1.PrinterSettings.ToPage = printDocument1.PrinterSettings.MaximumPage;

			PrintDialog printDialog1=new PrintDialog();
			printDialog1.AllowPrintToFile=false;
			printDialog1.PrinterSettings=printDocument1.PrinterSettings;

			if (printDialog1.ShowDialog()!=DialogResult.Cancel)
			{
				this.printDocument1.Print();

			}

		}
		
	}
}
