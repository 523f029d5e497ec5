/*
 * Draws a DetectorData's displayed curve list in a picture box and keeps it current while data
 * arrives, with all layout and drawing done by GraphicRelateds. A ManualResetEvent used as a flag,
 * haveToReArrangeLayOut, tells the paint and update paths to lay the list out again before
 * drawing. It is set at creation, on resize and when an update scrolls the time axis. On_DaqUpdate
 * redraws only the strip between two times, scrolls the axis when that strip runs past the right
 * edge, or shows the full range when given -1 times. On_Paint retries after a failed paint and
 * schedules a full redraw after an overflow. Mouse moves show position tips at a limited rate, and
 * custom cursors load from the system directory on first use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace GalmeLio
{
    public class CIE_PictureBox : PictureBox
    {
        public DetectorData detectorData = null;
        public DetectorDataList detectorDataList = null;
        public MainForm mainForm = null;
        public DetectorData detectorData_Spectrum = null;

        /// <summary>
        /// Set means the layout is stale; readers test it with WaitOne(0, true), which does not
        /// block, and Reset it after laying out. It starts set so that the first paint lays out.
        /// </summary>
        public System.Threading.ManualResetEvent haveToReArrangeLayOut = new System.Threading.ManualResetEvent(true);
        public enum enum_MouseStatus { Pointer, AfterLButtomDown, SelectRect, MoveCursor, MoveBaseLine, NewPeak, AddRemark, AddImage, Move_DisplayedObject_graphicsPath, 
            Move_DisplayedObject_graphicsPath_Left, Move_DisplayedObject_graphicsPath_Top, Move_DisplayedObject_graphicsPath_Right, Move_DisplayedObject_graphicsPath_Bottom,
            Move_DisplayedObject_graphicsPath_LeftTop, Move_DisplayedObject_graphicsPath_RightTop, Move_DisplayedObject_graphicsPath_LeftBottom, Move_DisplayedObject_graphicsPath_RightBottom};

        /// <summary>
        /// Flipped after each tip shown, so successive tips alternate between the curve list and
        /// the time axis.
        /// </summary>
        public bool displayedCurveList_or_displayedTimeAxis = true;
        public System.DateTime latestTime_Display_PositionTips = System.DateTime.Now;

        public enum_MouseStatus mouseStatus = enum_MouseStatus.Pointer;

        public Cursor cursor_Default = null;
        public Cursor cursor_Move = null;
        public Point point_PreviousMoveCursor = new Point();
        public Cursor cursor_Current = null;
        public Cursor cursor_NewPeak = null;
        public Cursor cursor_TRCKWE = null;
        public Cursor cursor_TRCKNS = null;
        public Cursor cursor_TRCKNWSE = null;
        public Cursor cursor_TRCKNESW = null;
        /// <summary>
        /// The setter also changes the global Cursor.Current; the getter returns only the stored
        /// value.
        /// </summary>
        public Cursor Cursor_Current
        {
            set
            {
                cursor_Current = value;
                Cursor.Current = cursor_Current;
            }
            get
            {
                return cursor_Current;
            }
        }
        /// <summary>
        /// Each cursor getter loads its .cur file on first use and caches it; MainForm is found
        /// through detectorData's parent chain, so detectorData must be set.
        /// </summary>
        public Cursor Cursor_Move
        {
            get
            {
                if (cursor_Move == null)
                {
                    MainForm mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
                    cursor_Move = new Cursor(mainForm.systemDirectory + "\\Icons\\lmove.cur");
                }
                return cursor_Move;
            }
        }
        public Cursor Cursor_NewPeak
        {
            get
            {
                if (cursor_NewPeak == null)
                {
                    MainForm mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
                    cursor_NewPeak = new Cursor(mainForm.systemDirectory + "\\Icons\\NewPeak.cur");
                }
                return cursor_NewPeak;
            }
        }
        public Cursor Cursor_TRCKWE
        {
            get
            {
                if (cursor_TRCKWE == null)
                {
                    MainForm mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
                    cursor_TRCKWE = new Cursor(mainForm.systemDirectory + "\\Icons\\TRCKWE.cur");
                }
                return cursor_TRCKWE;
            }
        }
        public Cursor Cursor_TRCKNS
        {
            get
            {
                if (cursor_TRCKNS == null)
                {
                    MainForm mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
                    cursor_TRCKNS = new Cursor(mainForm.systemDirectory + "\\Icons\\TRCKNS.cur");
                }
                return cursor_TRCKNS;
            }
        }
        public Cursor Cursor_TRCKNWSE
        {
            get
            {
                if (cursor_TRCKNWSE == null)
                {
                    MainForm mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
                    cursor_TRCKNWSE = new Cursor(mainForm.systemDirectory + "\\Icons\\TRCKNWSE.cur");
                }
                return cursor_TRCKNWSE;
            }
        }
        public Cursor Cursor_TRCKNESW
        {
            get
            {
                if (cursor_TRCKNESW == null)
                {
                    MainForm mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
                    cursor_TRCKNESW = new Cursor(mainForm.systemDirectory + "\\Icons\\TRCKNESW.cur");
                }
                return cursor_TRCKNESW;
            }
        }
        public Point mouseDownPoint = new Point();
        public System.Drawing.Drawing2D.GraphicsPath selectRectGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        /// <summary>
        /// While this is set, On_DaqUpdate returns at once and draws nothing; it starts unset.
        /// </summary>
        public System.Threading.ManualResetEvent inMouseProcessing = new System.Threading.ManualResetEvent(false);
        /// <summary>
        /// End time of the last strip drawn; On_DaqUpdate pulls the next strip's start back to this
        /// value.
        /// </summary>
        public float latest_endTime_detectorPoint = 0f;

        public CIE_PictureBox()
        {
            this.Paint += new PaintEventHandler(On_Paint);
            this.MouseMove += new MouseEventHandler(On_MouseMove);
            this.SizeChanged += new EventHandler(CIE_PictureBox_SizeChanged);
        }

        public void On_Paint(object sender, PaintEventArgs e)
        {
            // Whatever cursor is current at the first paint is kept as the default.
            if (cursor_Default == null) cursor_Default = Cursor.Current;
            // Nothing is drawn while raw data is being imported into detectorData.
            if (detectorData.importingRawData) return;
            if (cursor_Move == null)
            {
                MainForm mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
                cursor_Move = new Cursor(mainForm.systemDirectory + "\\Icons\\lmove.cur");
            }

            try
            {
                try
                {
                    // If laying out throws, the empty catch lets painting go on with the previous
                    // layout, and because Reset is skipped the flag stays set for the next paint.
                    if (haveToReArrangeLayOut.WaitOne(0, true) == true)
                    {
                        GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(null, this, null, ClientRectangle, detectorData);
                        haveToReArrangeLayOut.Reset();
                    }
                }
                catch { };
                Rectangle aLocatedRectangle = new Rectangle(detectorData.displayedCurveList.locatedRectangle.Left + 1, detectorData.displayedCurveList.locatedRectangle.Top, detectorData.displayedCurveList.locatedRectangle.Width - 2, detectorData.displayedCurveList.locatedRectangle.Height - 1);
                Rectangle clipRectangle_Left_Top_Width_Height = new Rectangle(e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height);
                // A false result means a range was reset: the list is laid out and painted again,
                // at most twice more, so a range that stays empty cannot hold the paint.
                for (int tries = 0; tries < 3; tries++)
                {
                    if (GraphicRelateds.PaintObjects_DisplayedCurveList(null, this, e.Graphics, e.ClipRectangle, detectorData, System.Windows.Forms.Screen.PrimaryScreen.Bounds)) break;
                    GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(null, this, null, ClientRectangle, detectorData);
                    haveToReArrangeLayOut.Reset();
                }
            }
            catch (OverflowException)
            {
                // After an overflow the whole area is redrawn, after this paint rather than inside
                // it, so a repeated overflow cannot recurse. Passing -1 for both times takes the
                // full-range branch of On_DaqUpdate.
                BeginInvoke(new MethodInvoker(delegate
                {
                    using (Graphics gf = CreateGraphics())
                        On_DaqUpdate(ClientRectangle, gf, -1f, -1f, detectorData);
                }));
            }
        }
        public void On_DaqUpdate(Rectangle providedRectangle, System.Drawing.Graphics gf, float beginTime_detectorPoint, float endTime_detectorPoint, DetectorData detectorData)
        {
            // Example: the last strip ended at 10 and the new one begins at 12, so begin becomes
            // 10 and the gap from 10 to 12 is drawn too.
            if (beginTime_detectorPoint > latest_endTime_detectorPoint) beginTime_detectorPoint = latest_endTime_detectorPoint;
            if (this.Disposing) return;
            if (inMouseProcessing.WaitOne(0, true) == true) return;
            // Any position tip is hidden before drawing.
            GraphicRelateds.Invisible_PositionTips(detectorData);
            if (haveToReArrangeLayOut.WaitOne(0, true) == true)
            {
                GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(null, this, null, providedRectangle, detectorData);

                haveToReArrangeLayOut.Reset();
            }
            Rectangle clip_Rect_PictureBox = this.ClientRectangle;
            if ((beginTime_detectorPoint != -1) && (endTime_detectorPoint != -1))
            {
                int aPixel_beginTime_detectorPoint = (int)detectorData.displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(beginTime_detectorPoint)
                    + detectorData.displayedCurveList.locatedRectangle.Left;
                int aPixel_endTime_detectorPoint = (int)detectorData.displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(endTime_detectorPoint) + detectorData.displayedCurveList.locatedRectangle.Left;
                // Both times map to one pixel, so there is no strip to draw;
                // latest_endTime_detectorPoint is not advanced, so the next call's begin is still
                // pulled back to cover this interval.
                if (aPixel_beginTime_detectorPoint == aPixel_endTime_detectorPoint) return;
                Rectangle aLocatedRectangle = detectorData.displayedCurveList.displayedTimeAxis.locatedRectangle;
                // Scrolls while keeping the visible width: a range of 0–100 with begin 95 becomes
                // 95–195. The flag and Refresh then repaint the whole box with the new layout.
                if (aPixel_endTime_detectorPoint > aLocatedRectangle.Right)
                {
                    float lastDisplayedRange = detectorData.displayedCurveList.displayedTimeAxis.displayedEnd - detectorData.displayedCurveList.displayedTimeAxis.displayedBegin;
                    detectorData.displayedCurveList.displayedTimeAxis.displayedBegin = beginTime_detectorPoint;
                    detectorData.displayedCurveList.displayedTimeAxis.displayedEnd = beginTime_detectorPoint + lastDisplayedRange;
                    this.haveToReArrangeLayOut.Set();
                    this.Refresh();
                    clip_Rect_PictureBox = this.ClientRectangle;
                }
                else clip_Rect_PictureBox = new Rectangle(aPixel_beginTime_detectorPoint, detectorData.displayedCurveList.locatedRectangle.Top, aPixel_endTime_detectorPoint - aPixel_beginTime_detectorPoint, detectorData.displayedCurveList.locatedRectangle.Height);
                latest_endTime_detectorPoint = endTime_detectorPoint;
            }
            else
            {
                // Refresh paints before the range is widened; the invalidate and update at the end
                // draw the minimum-to-maximum range.
                this.Refresh();
                detectorData.displayedCurveList.displayedTimeAxis.displayedBegin = detectorData.displayedCurveList.displayedTimeAxis.minimum;
                detectorData.displayedCurveList.displayedTimeAxis.displayedEnd = detectorData.displayedCurveList.displayedTimeAxis.maximum;
                clip_Rect_PictureBox = this.ClientRectangle;
            }
            // Widens the strip by 15 pixels on each side, e.g. x 200 width 10 becomes x 185 width
            // 40, so anything drawn just past either edge is repainted too.
            Rectangle updateRect = new Rectangle(clip_Rect_PictureBox.Left - 15, clip_Rect_PictureBox.Top, clip_Rect_PictureBox.Width + 30, clip_Rect_PictureBox.Height);
            this.Invalidate(updateRect);
            // Update paints the invalidated area immediately instead of waiting for the message
            // loop.
            this.Update();
        }
        public void On_MouseMove(object sender, MouseEventArgs e)
        {
            // A tip is shown only when more than 25 ms have passed since the last one.
            if ((System.DateTime.Now - latestTime_Display_PositionTips).TotalMilliseconds > 25)
            {
                GraphicRelateds.Display_PositionTips(detectorData, new Point(e.X, e.Y), true, displayedCurveList_or_displayedTimeAxis);
                displayedCurveList_or_displayedTimeAxis = !displayedCurveList_or_displayedTimeAxis;
                latestTime_Display_PositionTips = System.DateTime.Now;
            }
        }

        private void CIE_PictureBox_SizeChanged(object sender, EventArgs e)
        {
            // Layout depends on the client rectangle, so a resize marks it stale and repaints.
            this.haveToReArrangeLayOut.Set();
            this.Refresh();
        }
    }
}
