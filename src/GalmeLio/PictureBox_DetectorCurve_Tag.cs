/*
 * Keeps per-PictureBox state and handlers for drawing a detector curve: the mouse mode, lazily
 * loaded cursors, the drag rectangle path, and two ManualResetEvents polled as flags. Paint and
 * On_DaqUpdate redo the layout when haveToReArrangeLayOut is set, then reset it.
 * inMouseProcessing, set on mouse down and wheel, makes On_DaqUpdate skip drawing until mouse up
 * or the end of the wheel handler resets it. A left drag past 2 pixels draws a rectangle, and on
 * release a rectangle over 10 pixels each way sets new displayed ranges. The wheel zooms by 0.5 or
 * 2, and a double click restores the initial ranges. detectorData must be assigned before any
 * handler runs.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;


namespace GalmeLio
{
	/// <summary>
	/// The constructor only stores the PictureBox; detectorData and detectorCurve_UserControl are
	/// assigned from outside.
	/// </summary>
	public class PictureBox_DetectorCurve_Tag
	{
		///////////////////////////////////
		//Variables Used in Executing runtime
		///////////////////////////////////
	
		public PictureBox                pictureBox_DetectorCurve = null;
		public DetectorCurve_UserControl detectorCurve_UserControl = null;
		public DetectorData  detectorData = null;

		private IntPtr hdc;

		/// <summary>
		/// The handlers in this class set or test only Pointer, AfterLButtomDown and SelectRect.
		/// </summary>
		public  enum enum_MouseStatus{Pointer,AfterLButtomDown ,SelectRect,MoveCursor, MoveBaseLine, NewPeak,AddRemark,AddImage,
			Move_DisplayedObject_graphicsPath,
			Move_DisplayedObject_graphicsPath_Left, 
			Move_DisplayedObject_graphicsPath_Top, 
			Move_DisplayedObject_graphicsPath_Right, 
			Move_DisplayedObject_graphicsPath_Bottom, 
			Move_DisplayedObject_graphicsPath_LeftTop, 
			Move_DisplayedObject_graphicsPath_RightTop, 
			Move_DisplayedObject_graphicsPath_LeftBottom, 
			Move_DisplayedObject_graphicsPath_RightBottom};

		public  enum_MouseStatus mouseStatus = enum_MouseStatus.Pointer;

		public  Cursor cursor_Default = null;
		public  Cursor cursor_Move = null;
		public  Point  point_PreviousMoveCursor;
		public  Cursor cursor_Current = null;
		public  Cursor cursor_NewPeak = null;
		public  Cursor cursor_TRCKWE = null;
		public  Cursor cursor_TRCKNS = null;
		public  Cursor cursor_TRCKNWSE = null;
		public  Cursor cursor_TRCKNESW = null;

		/// <summary>
		/// Setting the property also changes the global Forms cursor at once.
		/// </summary>
		public Cursor Cursor_Current 
		{ 
			get{return cursor_Current;}
			set
			{
				cursor_Current = value;
				System.Windows.Forms.Cursor.Current = cursor_Current;
			}
		
		}
		/// <summary>
		/// Loaded from the Icons folder under MainForm.systemDirectory on first read and kept
		/// afterwards; the other cursor properties follow the same pattern.
		/// </summary>
		public Cursor Cursor_Move 
		{ 
			get
			{
				if(cursor_Move == null)
				{
					MainForm    mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
					cursor_Move = new Cursor(mainForm.systemDirectory  + "\\Icons\\" + "lmove.cur");
				}
				return cursor_Move;
			}
		}
		public Cursor Cursor_NewPeak 
		{ 
			get
			{
				if(cursor_NewPeak == null)
				{
					MainForm    mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
					cursor_NewPeak = new Cursor(mainForm.systemDirectory  + "\\Icons\\" + "NewPeak.cur");
				}
				return cursor_NewPeak;
			}
		}
		public Cursor Cursor_TRCKWE 
		{ 
			get
			{
				if(cursor_TRCKWE == null)
				{
					MainForm    mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
					cursor_TRCKWE = new Cursor(mainForm.systemDirectory  + "\\Icons\\" + "TRCKWE.cur");
				}
				return cursor_TRCKWE;
			}
		}
		public Cursor Cursor_TRCKNS 
		{ 
			get
			{
				if(cursor_TRCKNS == null)
				{
					MainForm    mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
					cursor_TRCKNS = new Cursor(mainForm.systemDirectory  + "\\Icons\\" + "TRCKNS.cur");
				}
				return cursor_TRCKNS;
			}
		}
		public Cursor Cursor_TRCKNWSE 
		{ 
			get
			{
				if(cursor_TRCKNWSE == null)
				{
					MainForm    mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
					cursor_TRCKNWSE = new Cursor(mainForm.systemDirectory  + "\\Icons\\" + "TRCKNWSE.cur");
				}
				return cursor_TRCKNWSE;
			}
		}
		public Cursor Cursor_TRCKNESW 
		{ 
			get
			{
				if(cursor_TRCKNESW == null)
				{
					MainForm    mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
					cursor_TRCKNESW = new Cursor(mainForm.systemDirectory  + "\\Icons\\" + "TRCKNESW.cur");
				}
				return cursor_TRCKNESW;
			}
		}

		public Point                 mouseDownPoint;
		public System.Drawing.Drawing2D.GraphicsPath  selectRectGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();

		/// <summary>
		/// Starts set, so the first paint lays the curves out. Handlers test it with WaitOne(0,
		/// true), which returns at once with whether it is set.
		/// </summary>
		public ManualResetEvent     haveToReArrangeLayOut = new ManualResetEvent(true);
		/// <summary>
		/// While set, On_DaqUpdate returns without drawing, so acquisition updates do not paint
		/// over a drag or zoom in progress.
		/// </summary>
		public ManualResetEvent     inMouseProcessing = new ManualResetEvent(false);
		
		/// <summary>
		/// Flipped on every mouse move, so successive position tips alternate between the curve
		/// list and the time axis.
		/// </summary>
		public bool     displayedCurveList_or_displayedTimeAxis=true;
		public DateTime latestTime_Display_PositionTips = DateTime.Now;

		public PictureBox_DetectorCurve_Tag(PictureBox pictureBox_DetectorCurve)
		{
			this.pictureBox_DetectorCurve = pictureBox_DetectorCurve;
		}
		/// <summary>
		/// A resize only marks the layout stale; the next paint or update rebuilds it.
		/// </summary>
		public void On_SizeChanged(object sender, System.EventArgs e)
		{
			haveToReArrangeLayOut.Set();
		}


		private Graphics myGF = null;
		/// <summary>
		/// End Time of the last incremental update. A later begin time is pulled back to it, so if
		/// the last end was 10 and the next update begins at 12, drawing starts at 10 and no gap is
		/// left.
		/// </summary>
		public float    latest_endTime_detectorPoint = 0;

		public float    X_down =0;
		public float    Y_down =0;

		private RectangleF previouslyRectangle = new Rectangle(0, 0, 0, 0);
		private bool haveDrawn_previouslyRectangle = false;

		public void On_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{		
			// Whatever cursor is current at the first paint is kept as the default.
			if(this.cursor_Default == null)
			{
				cursor_Default = Cursor.Current;
			}

			//It's have no need to check if mouseLB-Down-accepted is false
			//because the process here is global of the graph area,but the
			//processing of mouse event is in some small rectangle.

			if(detectorData.importingRawData)return;

			if(cursor_Move == null)
			{
				MainForm    mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
				cursor_Move = new Cursor(mainForm.systemDirectory  + "\\Icons\\" + "lmove.cur");
			}
			try//Add 2004.10.12
			{
				try
				{
					if(haveToReArrangeLayOut.WaitOne(0,true))
					{
						GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(null,this,null,this.pictureBox_DetectorCurve.ClientRectangle,detectorData);
						haveToReArrangeLayOut.Reset();
					}
				}catch{}
				Rectangle       rect_DisplayedCurveList = new Rectangle
					(
					detectorData.displayedCurveList.locatedRectangle.Left+1,
					detectorData.displayedCurveList.locatedRectangle.Top,
					detectorData.displayedCurveList.locatedRectangle.Width-2,
					detectorData.displayedCurveList.locatedRectangle.Height-1);

				Rectangle       clip_Rect = new Rectangle(e.ClipRectangle.Left,e.ClipRectangle.Top,e.ClipRectangle.Width,e.ClipRectangle.Height);
				// A failed paint has reset a range: the list is laid out and painted again, at most
				// twice more, so a range that stays empty cannot hold the paint.
				for(int tries = 0; tries < 3; tries++)
				{
					if(GraphicRelateds.PaintObjects_DisplayedCurveList(null,this,e.Graphics,e.ClipRectangle,detectorData, Screen.PrimaryScreen.Bounds))
					{
						break;
					}
					GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(null,this,null,this.pictureBox_DetectorCurve.ClientRectangle,detectorData);
					haveToReArrangeLayOut.Reset();
				}
	
				//*****************************************************************************//

			}
			catch (System.OverflowException)
			{
				// The full redraw runs after this paint, not inside it, so a repeated overflow
				// cannot recurse.
				this.pictureBox_DetectorCurve.BeginInvoke(new MethodInvoker(delegate
				{
					using(Graphics gf = this.pictureBox_DetectorCurve.CreateGraphics())
						this.On_DaqUpdate(this.pictureBox_DetectorCurve.ClientRectangle,gf,-1,-1,detectorData);
				}));
			}


		}
	
		public void On_DaqUpdate(Rectangle providedRectangle,Graphics gf,float beginTime_detectorPoint,float endTime_detectorPoint, DetectorData detectorData)
		{
			// Pulling the begin back keeps the redrawn strip joined to the previous one.
			if(beginTime_detectorPoint > latest_endTime_detectorPoint)
			{
				beginTime_detectorPoint = latest_endTime_detectorPoint;
			}
			//-----------------------------------------------------------------
			//Drawing curves
			

			if((pictureBox_DetectorCurve).Disposing)return;



			// Skipped entirely during mouse processing; the next update after the mouse is
			// released starts from latest_endTime_detectorPoint and covers the gap.
			if(inMouseProcessing.WaitOne(0,true))return;
			GraphicRelateds.Invisible_PositionTips(detectorData);

			if(haveToReArrangeLayOut.WaitOne(0,true))
			{
				GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(null,this,null,providedRectangle,detectorData);
				haveToReArrangeLayOut.Reset();
			}
			System.Drawing.Rectangle        clip_Rect_PictureBox = pictureBox_DetectorCurve.ClientRectangle;

			// Both times -1 request a full redraw over the axis minimum to maximum; otherwise only
			// the strip between the two times is repainted.
			if(beginTime_detectorPoint != -1 && endTime_detectorPoint != -1)
			{
				//it's only need to update  the
				//area that is located between beginTime_detectorPoint and endTime_detectorPoint;
				//----------------------------------------------------------
				int left,right;

				// Times are mapped to x through the time axis and offset by the curve list's left
				// edge.
				left = (int)detectorData.displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(beginTime_detectorPoint) + detectorData.displayedCurveList.locatedRectangle.Left;
				right = (int)detectorData.displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(endTime_detectorPoint) + detectorData.displayedCurveList.locatedRectangle.Left;

				if(left == right)return;

				Rectangle       expectedRect = detectorData.displayedCurveList.displayedTimeAxis.locatedRectangle;
				// When new data runs past the right edge, the view keeps its span and moves to
				// start at the new begin time. A 0..60 view with begin 55 becomes 55..115,
				// followed by a layout and full refresh.
				if(right > expectedRect.Right)
				{
					float       tmpDisplayedSpan = detectorData.displayedCurveList.displayedTimeAxis.displayedEnd - detectorData.displayedCurveList.displayedTimeAxis.displayedBegin;
					detectorData.displayedCurveList.displayedTimeAxis.displayedBegin = beginTime_detectorPoint ;
					detectorData.displayedCurveList.displayedTimeAxis.displayedEnd = beginTime_detectorPoint + tmpDisplayedSpan;			
					haveToReArrangeLayOut.Set();
					this.pictureBox_DetectorCurve.Refresh();
					clip_Rect_PictureBox = pictureBox_DetectorCurve.ClientRectangle;
				}
				else
				{
					clip_Rect_PictureBox= new Rectangle(left,detectorData.displayedCurveList.locatedRectangle.Top,right - left,detectorData.displayedCurveList.locatedRectangle.Height);
				}
				latest_endTime_detectorPoint = endTime_detectorPoint;
			}
			else
			{
				// The refresh runs before the range is reset; the Invalidate and Update below
				// repaint with the min..max range.
				pictureBox_DetectorCurve.Refresh();
				detectorData.displayedCurveList.displayedTimeAxis.displayedBegin = detectorData.displayedCurveList.displayedTimeAxis.minimum;
				detectorData.displayedCurveList.displayedTimeAxis.displayedEnd = detectorData.displayedCurveList.displayedTimeAxis.maximum;
				clip_Rect_PictureBox = pictureBox_DetectorCurve.ClientRectangle;
			}

			// The strip is widened by 15 pixels on each side.
			System.Drawing.Rectangle    updateRect = new Rectangle
				(
				clip_Rect_PictureBox.Left-15,
				clip_Rect_PictureBox.Top,
				clip_Rect_PictureBox.Width+30,
				clip_Rect_PictureBox.Height);

			// Update after Invalidate paints the area synchronously instead of waiting for the
			// message loop.
			pictureBox_DetectorCurve.Invalidate(updateRect);
			pictureBox_DetectorCurve.Update();

		}

		public void On_DetectorCurve_UserControl_Disposed()
		{
			GraphicRelateds.On_DetectorCurve_UserControl_Disposed(this,detectorData);
		}
		
		//************************** OnMouseEnter ********************************

		public void On_MouseEnter(object sender, System.EventArgs e)
		{			
			pictureBox_DetectorCurve.Focus();

		}

		//************************** OnMouseLeave ********************************

		public void On_MouseLeave(object sender, System.EventArgs e)
		{
			GraphicRelateds.Invisible_PositionTips(detectorData);
		}

		//************************** OnMouseDblClk ********************************

		public void On_DoubleClick(object sender, System.EventArgs e)
		{

			DetectorDataList   detectorDataList = (DetectorDataList)detectorData.Get_ParentObject("DetectorDataList");
			// Resets useDynamicRangesWhenCollectingData before the view changes, as mouse down and
			// the wheel also do.
			detectorDataList.useDynamicRangesWhenCollectingData.Reset();


			detectorDataList.InitialDisplayedRanges();
			haveToReArrangeLayOut.Set();
			this.pictureBox_DetectorCurve.Refresh();
			MainForm        mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
			mainForm.UpdateDetectorCurve_UserControl();
		}

		//************************** OnMouseDown ********************************

		public void On_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Stays set until On_MouseUp resets it.
			inMouseProcessing.Set();

			DetectorDataList   detectorDataList = (DetectorDataList)detectorData.Get_ParentObject("DetectorDataList");
			detectorDataList.useDynamicRangesWhenCollectingData.Reset();


			// Each press starts with an empty drag path, so the first move has no old rectangle to
			// redraw.
			selectRectGraphicsPath.Reset();
			mouseDownPoint.X = e.X;
			mouseDownPoint.Y = e.Y;

			if(e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Other buttons leave mouseStatus unchanged.
				mouseStatus = enum_MouseStatus.AfterLButtomDown;
				return;

				

			}

		}

		//*************************** OnLostFocus ********************************

		public void On_LostFocus(object sender, System.EventArgs e)
		{
		}

		public void On_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(detectorData.importingRawData)return;

			// A Graphics is created for each move and disposed below.
			Graphics        gf = this.pictureBox_DetectorCurve.CreateGraphics();

			if(e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				Rectangle   rect = GraphicRelateds.GetNormalizedRectangle(mouseDownPoint.X,mouseDownPoint.Y,e.X,e.Y);
	

				// Moves under 3 pixels in both directions do not start a selection.
				if(rect.Width > 2 || rect.Height > 2)
				{
					if(mouseStatus == enum_MouseStatus.AfterLButtomDown)
					{
						mouseStatus = enum_MouseStatus.SelectRect;
					}

					if(mouseStatus == enum_MouseStatus.SelectRect)
					{
						// The previous rectangle is drawn a second time before the path is rebuilt
						// and the new one drawn; On_MouseUp repeats this for the last rectangle.
						MainForm.Win32_DrawGraphicsPath(gf,this.selectRectGraphicsPath,true,"","PS_SOLID",1);
					
						this.selectRectGraphicsPath.Reset();
					
						rect = MainForm.GetNormalizedRectangle(mouseDownPoint.X,mouseDownPoint.Y,e.X,e.Y);
						this.selectRectGraphicsPath.AddRectangle(rect);
						MainForm.Win32_DrawGraphicsPath(gf,this.selectRectGraphicsPath,true,"","PS_SOLID",1);
					}
				}
			}
			gf.Dispose();

				//point is in detectorCurve_UserControl.coordinate

				GraphicRelateds.Display_PositionTips(detectorData,new System.Drawing.Point(e.X,e.Y),true,displayedCurveList_or_displayedTimeAxis);
				displayedCurveList_or_displayedTimeAxis = !displayedCurveList_or_displayedTimeAxis;


			latestTime_Display_PositionTips = System.DateTime.Now;
		}

		public void On_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(detectorData.importingRawData)return;

			inMouseProcessing.Set();

			DetectorDataList   detectorDataList = (DetectorDataList)detectorData.Get_ParentObject("DetectorDataList");
			detectorDataList.useDynamicRangesWhenCollectingData.Reset();


			// A positive delta passes 0.5 and any other delta passes 2.
			if(e.Delta > 0)
			{
				GraphicRelateds.ExpandDisplayedDataRanges(this,0.5f);
			}
			else
			{
				GraphicRelateds.ExpandDisplayedDataRanges(this,2);
			}


			haveToReArrangeLayOut.Set();
			this.pictureBox_DetectorCurve.Refresh();
			// Reset only after the refresh, so acquisition updates resume afterwards.
			inMouseProcessing.Reset();
		}

		//*************************** OnLButtonUp ********************************

		public void On_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// While raw data is importing, the release only ends mouse processing.
			if( detectorData.importingRawData)
			{
				inMouseProcessing.Reset();
				return;
			}


			if(mouseStatus == enum_MouseStatus.SelectRect)
			{
				Graphics        gf = this.pictureBox_DetectorCurve.CreateGraphics();
				MainForm.Win32_DrawGraphicsPath(gf,this.selectRectGraphicsPath,true,"","PS_SOLID",1);
				gf.Dispose();
				selectRectGraphicsPath.Reset();

				Rectangle    rect = MainForm.GetNormalizedRectangle(mouseDownPoint.X,mouseDownPoint.Y,e.X,e.Y);
				// Smaller rectangles are erased without changing the ranges.
				if(rect.Width > 10 && rect.Height > 10)
				{
					GraphicRelateds.UpdateDisplayedDataRanges(this,rect);
					this.haveToReArrangeLayOut.Set();
					this.pictureBox_DetectorCurve.Refresh();
				}
			}
			// Runs on every release; mouseStatus is left as is until the next press.
			inMouseProcessing.Reset();

		}

	}
}
