/*
 * A picture box that draws one detector's curves and turns mouse input into selection, zooming and
 * layout resets. Painting and the incremental Update_DPB share the detector list's
 * tobeExclusivelyUsed mutex. The haveToReArrangeLayOut event tells the next paint to rebuild the
 * layout first; handlers set it and then call Refresh. inMouseProcessing is set during drags and
 * wheel zooms so that Update_DPB skips its partial redraws. Update_DPB invalidates only the
 * vertical strip between two point indices. When the mutex is busy, it remembers the start index
 * so a later call covers the missed range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Printing;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using GalmeLio;
using Practice;

namespace Practice
{
	public class DetectorCurvePictureBox : System.Windows.Forms.PictureBox
	{
		public SampleRunForm sampleRunForm=null;
		public DetectorCurve_UserControl detectorCurve_UC=null;
		public SampleRun sampleRun=null;
		public DetectorDataList detectorDataList=null;
		public DetectorData detectorData=null;
		public SelectedObjectList selectedObjectList=new SelectedObjectList(null); 
		/// <summary>
		/// Starts signaled, so the first paint always builds the layout.
		/// </summary>
		public ManualResetEvent  haveToReArrangeLayOut=new ManualResetEvent (true);
		public enum enum_MouseStatus {Pointer, AfterLButtomDown, SelectRect, MoveCursor, MoveBaseLine, NewPeak, AddRemark, AddImage};
		public enum enum_SelectedObject_Usage   {Peak, Peak_graphicsPath_BaselineRight, Peak_graphicsPath_BaselineLeft, PeakData, Remark};
		/// <summary>
		/// Flipped on every mouse move, so the position-tip call alternates between its two modes.
		/// </summary>
		public bool displayedCurveList_or_displayedTimeAxis=true;
		public DateTime latestTime_Display_PositionTips=System.DateTime.Now;
		/// <summary>
		/// Signaled while the user is dragging or zooming. Update_DPB returns at once while it is
		/// set.
		/// </summary>
		public ManualResetEvent  inMouseProcessing=new ManualResetEvent(false);
 
		public Cursor cursor_Default=null;
     
		public Cursor cursor_Move=null;
             
		public Point point_PreviousMoveCursor=new Point();
		public Point mouseDownPoint=new Point();
		public Cursor cursor_Current=null;
		public Cursor cursor_NewPeak=null;
		public Cursor cursor_TRCKWE=null;
		public Cursor cursor_TRCKNS=null;
		public Cursor cursor_TRCKNWSE=null;
		public Cursor cursor_TRCKNESW=null;
          
		/// <summary>
		/// The setter also assigns the static Cursor.Current, which changes the cursor on screen
		/// immediately.
		/// </summary>
		public Cursor Cursor_Current
		{
			get
			{
				return cursor_Current;
			}
			set
			{
				cursor_Current=value;
				Cursor.Current=cursor_Current;
			}
		}
		public Cursor Cursor_Move
		{
			get
			{
				return cursor_Move;
			}
		}

		public Cursor Cursor_NewPeak
		{
			get
			{
				return cursor_NewPeak;
			}
		}
       
		public Cursor Cursor_TRCKWE    
		{
			get
			{
				return cursor_TRCKWE;
			}
		}

		public Cursor Cursor_TRCKNS    
		{
			get
			{
				return cursor_TRCKNS;
			}
		}

		public Cursor Cursor_TRCKNWSE    
		{
			get
			{
				return cursor_TRCKNWSE;
			}
		}

		public Cursor Cursor_TRCKNESW    
		{
			get
			{
				return cursor_TRCKNESW;
			}
		}

		public enum_MouseStatus mouseStatus=enum_MouseStatus.Pointer;
		public System.Drawing.Drawing2D.GraphicsPath selectRectGraphicsPath=new System.Drawing.Drawing2D.GraphicsPath();

		/// <summary>
		/// detectorData must already sit under a DetectorDataList and a SampleRun in its owner
		/// chain, because sampleRun is dereferenced at once. detectorCurve_UC is not set here. The
		/// owning control assigns it right after construction, and Paint reads it.
		/// </summary>
		public DetectorCurvePictureBox(DetectorData detectorData)
		{
			this.detectorDataList=(DetectorDataList)(detectorData.Get_ParentObject("DetectorDataList"));
			this.sampleRun=(SampleRun)(detectorData.Get_ParentObject("SampleRun"));
			this.sampleRunForm=sampleRun.sampleRunForm;
			this.SizeChanged += new System.EventHandler(this.DetectorCurvePictureBox_SizeChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DetectorCurvePictureBox_Paint);
			this.MouseEnter +=new EventHandler(this.DetectorCurvePictureBox_MouseEnter);
			this.MouseLeave += new EventHandler(this.DetectorCurvePictureBox_MouseLeave);
			this.MouseDown +=new MouseEventHandler(this.DetectorCurvePictureBox_MouseDown);
			this.MouseMove +=new MouseEventHandler(this.DetectorCurvePictureBox_MouseMove);
			this.MouseUp +=new MouseEventHandler(this.DetectorCurvePictureBox_MouseUp);
			this.MouseWheel +=new MouseEventHandler(this.DetectorCurvePictureBox_MouseWheel);
			this.DoubleClick +=new EventHandler(this.DetectorCurvePictureBox_DoubleClick);
               
			this.detectorData=detectorData;

			// The delegate wraps Update_DPB so it can be handed to other code as a callable value.
			this.update_DPB_Delegate=new Update_DPB_Delegate(this.Update_DPB);
		}

		public delegate void Update_DPB_Delegate(int beginvalue, int endvalue);
		public Update_DPB_Delegate update_DPB_Delegate=null;

		/// <summary>
		/// Holds the earliest begin index of a strip that could not be drawn because the mutex was
		/// busy. -1 and false mean nothing is pending.
		/// </summary>
		public bool have_beginvalue_Latest=false;
		public int beginvalue_Latest=-1;

		private void DetectorCurvePictureBox_SizeChanged(object sender, System.EventArgs e)
		{
			this.haveToReArrangeLayOut.Set();
			this.Refresh();
		}	
          
		/// <summary>
		/// Waits without a timeout for the shared mutex and releases it on both exit paths.
		/// </summary>
		private void DetectorCurvePictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.detectorDataList.tobeExclusivelyUsed.WaitOne();


			if(!this.detectorCurve_UC.loaded)
			{
				this.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
				return;
			}

			// The zero-timeout test does not block. The layout is rebuilt once and the flag is
			// reset, so later paints reuse that layout until a handler sets the flag again.
			if(this.haveToReArrangeLayOut.WaitOne(0,true))
			{
                  
				this.detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
                   
				GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(null, this, null, this.ClientRectangle, detectorData);
                    
				this.haveToReArrangeLayOut.Reset();
			}

			GraphicRelateds.PaintObjects_DisplayedCurveList(null, this, e.Graphics, e.ClipRectangle, detectorData,
				Screen.PrimaryScreen.Bounds, false);
               
			this.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
		}
          
		/// <summary>
		/// Taking focus on entry lets this box receive MouseWheel events.
		/// </summary>
		private void DetectorCurvePictureBox_MouseEnter(object sender, System.EventArgs e)
		{
			this.Focus();
		}

		/// <summary>
		/// Leaving the box cancels the MoveCursor and NewPeak modes and hands focus back to the
		/// form.
		/// </summary>
		private void DetectorCurvePictureBox_MouseLeave(object sender, System.EventArgs e)
		{
			GraphicRelateds.Invisible_PositionTips(this.detectorData);

			if(this.mouseStatus==enum_MouseStatus.MoveCursor
				||this.mouseStatus==enum_MouseStatus.NewPeak)
			{
				this.Cursor_Current=this.cursor_Default;
				this.mouseStatus=enum_MouseStatus.Pointer;
			}
			this.sampleRunForm.Focus();
		}

		private void DetectorCurvePictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!this.sampleRunForm.loaded.WaitOne(0,true))
			{
				return ;
			}
                    
			// Every press starts with an empty selection.
			this.selectedObjectList=new SelectedObjectList(null);
			// In NewPeak mode the click only cancels the mode. The Graphics is created and
			// disposed unused, and the box is repainted.
			if(this.mouseStatus==enum_MouseStatus.NewPeak)
			{
				Graphics graphics=this.CreateGraphics() ;
				graphics.Dispose();
				this.Refresh();
                    
				this.Cursor_Current=this.cursor_Default;
				this.mouseStatus=enum_MouseStatus.Pointer;
			}
                    
			if(this.mouseStatus==enum_MouseStatus.Pointer)
			{
				if(e.Button==MouseButtons.Left)
				{
					Graphics graphics=this.CreateGraphics() ;
                         
					selectedObjectList=GraphicRelateds.CheckToSelectPointedObjects(graphics, this.ClientRectangle,this.detectorData, 
						new Point(e.X, e.Y), true);
					graphics.Dispose();
					// A hit whose first entry is a Peak ends the handler with no drag started and
					// inMouseProcessing left unset. Other hits are kept only when exactly one
					// object was found.
					if(selectedObjectList.Count>0)
					{
						if(selectedObjectList[0].usage == enum_SelectedObject_Usage.Peak.ToString())
						{
							selectedObjectList.Clear();
							this.Update();
							this.mouseStatus=enum_MouseStatus.Pointer;
							return ;
						}
						else
						{
							if(selectedObjectList.Count!=1)
							{
								selectedObjectList.Clear();
							}
						}
					}
					this.inMouseProcessing.Set();
						  
					this.selectRectGraphicsPath.Reset();
					mouseDownPoint.X=e.X;
					mouseDownPoint.Y=e.Y;
				}
                    
				// Any button pressed in Pointer mode reaches AfterLButtomDown. Only the left
				// button records mouseDownPoint and sets inMouseProcessing.
				if(this.mouseStatus==enum_MouseStatus.Pointer)
				{
					this.mouseStatus=enum_MouseStatus.AfterLButtomDown;
				}
			}
		}

		private void DetectorCurvePictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			
			if(!this.sampleRunForm.loaded.WaitOne(0,true))
			{
				return ;
			}

			Graphics graphics=this.CreateGraphics();
                    
			if(this.mouseStatus==enum_MouseStatus.NewPeak)
			{
				this.Cursor_Current=this.Cursor_NewPeak;
			}
                    
			if(e.Button==MouseButtons.Left)
			{
				this.selectedObjectList=new SelectedObjectList(null);
                         
				Rectangle selectRectangle=GraphicRelateds.GetNormalizedRectangle(mouseDownPoint.X, mouseDownPoint.Y, e.X, e.Y);
				// A drag becomes a rectangle selection once it exceeds 2 pixels in either
				// direction. For example, moving from (10,10) to (13,10) gives a width of 3.
				if(selectRectangle.Width>2 || selectRectangle.Height>2)
				{
					if(this.mouseStatus==enum_MouseStatus.AfterLButtomDown)
					{
						this.mouseStatus=enum_MouseStatus.SelectRect;
					}
					if(this.mouseStatus==enum_MouseStatus.SelectRect)
					{
						// The previous rectangle is drawn once more with the same arguments before
						// the path is reset and the new rectangle is drawn. MouseUp makes the
						// matching final call.
						SampleRunForm.Win32_DrawGraphicsPath(graphics, this.selectRectGraphicsPath, true,"","PS_SOLID",1);
						this.selectRectGraphicsPath.Reset();
						selectRectangle=SampleRunForm.GetNormalizedRectangle(mouseDownPoint.X, mouseDownPoint.Y, e.X, e.Y);
						this.selectRectGraphicsPath.AddRectangle(selectRectangle);
						SampleRunForm.Win32_DrawGraphicsPath(graphics, this.selectRectGraphicsPath, true,"","PS_SOLID",1);
					}

				}
			}
			graphics.Dispose();

			// Position tips are shown only while startToRun is null.
			if(this.detectorDataList.startToRun==null)
			{
				{
					{
                    GraphicRelateds.Display_PositionTips(detectorData, new Point(e.X, e.Y), true, 
						displayedCurveList_or_displayedTimeAxis);
					displayedCurveList_or_displayedTimeAxis=!displayedCurveList_or_displayedTimeAxis;
					this.latestTime_Display_PositionTips=System.DateTime.Now;
					}
				}
                    
				if(this.mouseStatus==enum_MouseStatus.Pointer)
				{
					selectedObjectList.Clear();
				}
			}
		}

		private void DetectorCurvePictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!this.sampleRunForm.loaded.WaitOne(0,true))
			{
				return ;
			}
                
			this.selectedObjectList=new SelectedObjectList(null);
			// A press with no drag simply returns to Pointer.
			if(this.mouseStatus==enum_MouseStatus.AfterLButtomDown)
			{
				this.mouseStatus=enum_MouseStatus.Pointer;
			}
			else if(this.mouseStatus==enum_MouseStatus.SelectRect)
			{
				Graphics graphics=this.CreateGraphics();
	
				SampleRunForm.Win32_DrawGraphicsPath(graphics, this.selectRectGraphicsPath, 
					true,"","PS_SOLID", 1);
				graphics.Dispose();
				this.selectRectGraphicsPath.Reset();
                         
				Rectangle selectRectangle=SampleRunForm.GetNormalizedRectangle(mouseDownPoint.X, mouseDownPoint.Y, e.X, e.Y);
				// A zoom is applied only when both sides exceed 10 pixels. A 50 by 8 drag is
				// dropped without changing the ranges.
				if(selectRectangle.Width>10 && selectRectangle.Height>10)
				{
					// Resetting this event stops Update_DPB from re-fitting the ranges to incoming
					// data, so the user's zoom is kept.
					this.detectorDataList.useDynamicRangesWhenCollectingData.Reset();
					GraphicRelateds.UpdateDisplayedDataRanges(this, selectRectangle);
					this.haveToReArrangeLayOut.Set();
					this.Refresh();
				}
                         
				this.mouseStatus=enum_MouseStatus.Pointer;
			}
				

			// Cleared on every mouse-up once the form is loaded, whether or not a drag took place.
			this.inMouseProcessing.Reset();
		}

		private void DetectorCurvePictureBox_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!this.sampleRunForm.loaded.WaitOne(0,true))
			{
				return ;
			}
			inMouseProcessing.Set();
			// The 0.7 start value is always replaced. A positive Delta passes 0.5, and a zero or
			// negative Delta passes 2.
			float factor=0.7f;
			if(e.Delta>0)
			{
				factor=0.5f;
			}
			else
			{
				factor=2;
			}
			this.detectorDataList.useDynamicRangesWhenCollectingData.Reset();
			GraphicRelateds.ExpandDisplayedDataRanges_Vertically(this, factor);
			this.detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
			this.haveToReArrangeLayOut.Set();
			this.Refresh();
			inMouseProcessing.Reset();
		}

		/// <summary>
		/// Double-clicking resets the displayed ranges for the whole detector list and forces a new
		/// layout.
		/// </summary>
		private void DetectorCurvePictureBox_DoubleClick(object sender, System.EventArgs e)
		{
			this.haveToReArrangeLayOut.Set();
			detectorData.detectorDataList.InitialDisplayedRanges();
			this.Refresh();
		}

		#region Methods For SampleRunForm/DetectorDataList
		/// <summary>
		/// Expects indices into detector 0's point list, or -1 and -1 to ask for a full relayout.
		/// Each early return leaves the mutex as it found it.
		/// </summary>
		public void Update_DPB(int beginvalue, int endvalue)
		{
			if(inMouseProcessing.WaitOne(0,true) ) return ;
			DetectorDataList detectorDataList=(DetectorDataList)this.detectorData.Get_ParentObject("DetectorDataList");
			SampleRun sampleRun=(SampleRun)this.detectorData.Get_ParentObject("SampleRun");
			if(!detectorDataList.isNotAskedToStop.WaitOne(0,true)) return ;

               
			// While a relayout is pending, a full Refresh is done instead of a strip, and any
			// remembered start index is dropped.
			if(this.haveToReArrangeLayOut.WaitOne(0,true))
			{
                    
				this.have_beginvalue_Latest=false;
				this.beginvalue_Latest=-1;
				this.Refresh();
				return ;
			}

			if(beginvalue==-1 && endvalue==-1)
			{
				this.beginvalue_Latest=-1;
				this.have_beginvalue_Latest=false;
				haveToReArrangeLayOut.Set();
				this.Refresh();
				return ;
			}

			// Waits up to one second for the mutex. On timeout only the first missed begin index
			// is kept. For example, if the calls for 100–110 and 110–120 both time out, 100 is
			// remembered, and the next successful call for 120–130 invalidates from point 100 to
			// 130.
			if(!detectorDataList.tobeExclusivelyUsed.WaitOne(1000,true))
			{
				if(!this.have_beginvalue_Latest)
				{
					this.have_beginvalue_Latest=true;
					this.beginvalue_Latest=beginvalue;
				}
				return ;
			}

			if(!sampleRun.loaded_sampleRunForm.WaitOne(0,true))
			{
				detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
				return ;
			}
			// Detector 0's points and time axis fix the strip for every curve.
			if(detectorDataList[0].detectorPointList.Count==0) 
			{
				detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
				return ;
			}

			// Until the user zooms, the ranges follow the data: points outside them lay the whole chart out again.
			if(detectorDataList.useDynamicRangesWhenCollectingData.WaitOne(0,true) && this.detectorData.IsDisplayedResponseRangesExpanded(null))
			{
				this.detectorData.InitialDisplayedRanges(null);
				this.have_beginvalue_Latest=false;
				this.beginvalue_Latest=-1;
				this.haveToReArrangeLayOut.Set();
				detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
				this.Refresh();
				return ;
			}


			float left=0.0f;
			float right=0.0f;
			float translateOffsetX=0.0f;

			try
			{
				translateOffsetX=detectorDataList[0].displayedCurveList.displayedTimeAxis.translateMatrix.OffsetX;
				left=translateOffsetX+detectorDataList[0].displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(
					detectorDataList[0].detectorPointList[beginvalue].time);
				right=translateOffsetX+detectorDataList[0].displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(
					detectorDataList[0].detectorPointList[endvalue].time);
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message);
				MessageBox.Show("detectorDataList[0].displayedCurveList == null---"+(detectorDataList[0].displayedCurveList==null).ToString());
				MessageBox.Show("detectorDataList[0].displayedCurveList.displayedTimeAxis == null---"+(detectorDataList[0].displayedCurveList?.displayedTimeAxis==null).ToString());
				MessageBox.Show("detectorDataList[0].displayedCurveList.displayedTimeAxis.translateMatrix == null---"+(detectorDataList[0].displayedCurveList?.displayedTimeAxis?.translateMatrix==null).ToString());
				// No strip can be mapped: nothing is invalidated and the list is free again.
				detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
				return ;
			}

			// The strip covers the full height, from the mapped x of the begin point to that of
			// the end point. It is truncated to whole pixels.
			Rectangle theRectangle=new Rectangle((int)(left), 0, (int)(right)- (int)(left), this.Height );;
			if(this.have_beginvalue_Latest)
			{
				  beginvalue=this.beginvalue_Latest;
				  left=translateOffsetX+detectorDataList[0].displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(
					detectorDataList[0].detectorPointList[beginvalue].time);
				  theRectangle=new Rectangle((int)(left), 0, (int)(right)- (int)(left), this.Height );
                         
			}
			this.have_beginvalue_Latest=false;
			this.beginvalue_Latest=-1;
			

			// The mutex is released before Update, which repaints the invalidated strip at once
			// through the Paint handler. That handler takes the same mutex.
			this.Invalidate(theRectangle);
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();

			this.Update() ;
		}

		#endregion


	}
}
