using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GalmeLio
{
	/// <summary>
	/// Lays out and paints a DisplayedCurveList: the curve area, one Y-axis strip for each
	/// displayed axis (even curves on the left, odd ones on the right) and the X-axis strip under
	/// the curve area. The per-curve drawing is DisplayedCurve's and DisplayedTimeAxis's; time-scan
	/// charts (Practice), whose data those classes cannot reach, are drawn here.
	/// </summary>
	public static class GraphicRelateds
	{
		public const int axisStripWidth = 50;
		public const int timeAxisStripHeight = 45;
		// Width of a vertical, and height of a horizontal, scroll bar and of the zoom buttons.
		public const int scrollBarSize = 16;

		public static Rectangle GetNormalizedRectangle(int point0_X, int point0_Y, int point1_X, int point1_Y)
		{
			return MainForm.GetNormalizedRectangle(point0_X, point0_Y, point1_X, point1_Y);
		}

		#region Layout
		/// <summary>
		/// The curve area takes providedRectangle less the Y-axis strips and, when the time axis is
		/// displayed, the X-axis strip below it. With scrolling controls each Y-axis strip has a
		/// column of scrollBarSize beside it on its outer side, and the X-axis strip a row below it.
		/// Curves without an axis strip keep the curve area's top and height for their mapping.
		/// </summary>
		public static void LayOut_DisplayedCurveList(DisplayedCurveList displayedCurveList, Rectangle providedRectangle, bool withScrollingControls)
		{
			int controlSize = withScrollingControls ? scrollBarSize : 0;
			int timeAxisHeight = displayedCurveList.timeAxisDisplayed ? timeAxisStripHeight : 0;
			int hScrollBarHeight = displayedCurveList.timeAxisDisplayed ? controlSize : 0;

			int areaLeft = providedRectangle.Left;
			int areaRight = providedRectangle.Right;
			for (int i = 0; i < displayedCurveList.Count; i++)
			{
				if (!HasAxisStrip(displayedCurveList[i]))
					continue;
				if (i % 2 == 0)
					areaLeft += axisStripWidth + controlSize;
				else
					areaRight -= axisStripWidth + controlSize;
			}
			int areaWidth = Math.Max(0, areaRight - areaLeft);
			int areaHeight = Math.Max(0, providedRectangle.Height - timeAxisHeight - hScrollBarHeight);
			int top = providedRectangle.Top;

			displayedCurveList.locatedRectangle = new Rectangle(areaLeft, top, areaWidth, areaHeight);
			displayedCurveList.translateMatrix = new Matrix(1, 0, 0, 1, areaLeft, top);

			int left = providedRectangle.Left;
			int right = providedRectangle.Right;
			for (int i = 0; i < displayedCurveList.Count; i++)
			{
				DisplayedCurve displayedCurve = displayedCurveList[i];
				if (!HasAxisStrip(displayedCurve))
				{
					displayedCurve.locatedRectangle = new Rectangle(areaLeft, top, 0, areaHeight);
				}
				else if (i % 2 == 0)
				{
					displayedCurve.axisLocatedLeft = true;
					displayedCurve.locatedRectangle = new Rectangle(left + controlSize, top, axisStripWidth, areaHeight);
					left += controlSize + axisStripWidth;
				}
				else
				{
					displayedCurve.axisLocatedLeft = false;
					right -= controlSize + axisStripWidth;
					displayedCurve.locatedRectangle = new Rectangle(right, top, axisStripWidth, areaHeight);
				}
				displayedCurve.translateMatrix = new Matrix(1, 0, 0, 1, displayedCurve.locatedRectangle.Left, displayedCurve.locatedRectangle.Top);
				displayedCurve.UpdateMappingData();
			}

			DisplayedTimeAxis displayedTimeAxis = displayedCurveList.displayedTimeAxis;
			displayedTimeAxis.locatedRectangle = new Rectangle(areaLeft, top + areaHeight, areaWidth, timeAxisHeight);
			displayedTimeAxis.translateMatrix = new Matrix(1, 0, 0, 1, areaLeft, top + areaHeight);
			displayedTimeAxis.UpdateMappingData();
		}

		private static bool HasAxisStrip(DisplayedCurve displayedCurve)
		{
			return displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed;
		}

		/// <summary>
		/// pictureBox_Tag is the PictureBox_DetectorCurve_Tag or the CIE_PictureBox showing the list,
		/// or null when printing, where the list is laid out into the page.
		/// </summary>
		public static void ReArrangeLayOut_DisplayedCurveList(DisplayedCurveList displayedCurveList, object pictureBox_Tag,
			PictureBox pictureBox_ToDisplay, Rectangle providedRectangle, DetectorData detectorData)
		{
			if (displayedCurveList == null)
				displayedCurveList = detectorData.displayedCurveList;
			PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag = pictureBox_Tag as PictureBox_DetectorCurve_Tag;
			CIE_PictureBox cIE_PictureBox = pictureBox_Tag as CIE_PictureBox;
			Control host = GetHost(pictureBox_Tag, pictureBox_ToDisplay);

			LayOut_DisplayedCurveList(displayedCurveList, providedRectangle, pictureBox_DetectorCurve_Tag != null);

			DisplayedTimeAxis displayedTimeAxis = displayedCurveList.displayedTimeAxis;
			if (displayedTimeAxis.mainForm == null && detectorData != null)
				displayedTimeAxis.mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");

			if (pictureBox_Tag == null)
			{
				// The page layout replaces the screen's one: the screen lays the list out again at
				// its next paint.
				if (detectorData != null && detectorData.detectorCurve_UserControl != null
					&& detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag != null)
					detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
			}
			else
			{
				for (int i = 0; i < displayedCurveList.Count; i++)
				{
					displayedCurveList[i].pictureBox_DetectorCurve_Tag = pictureBox_DetectorCurve_Tag;
					displayedCurveList[i].cIE_PictureBox = cIE_PictureBox;
				}
				displayedTimeAxis.pictureBox_DetectorCurve_Tag = pictureBox_DetectorCurve_Tag;
				displayedTimeAxis.cIE_PictureBox = cIE_PictureBox;
			}

			if (host == null)
				return;
			AddPositionTips(displayedCurveList, host);
			if (pictureBox_DetectorCurve_Tag != null)
				ArrangeScrollingControls(displayedCurveList, host);
		}

		public static void ReArrangeLayOut_DisplayedCurveList(DisplayedCurveList displayedCurveList, object detectorCurvePictureBox,
			PictureBox pictureBox_ToDisplay, Rectangle providedRectangle, Practice.DetectorData detectorData)
		{
			if (displayedCurveList == null)
				displayedCurveList = detectorData.displayedCurveList;

			LayOut_DisplayedCurveList(displayedCurveList, providedRectangle, false);

			Control host = GetHost(detectorCurvePictureBox, pictureBox_ToDisplay);
			if (host != null)
				AddPositionTips(displayedCurveList, host);
		}

		private static Control GetHost(object pictureBox_Tag, PictureBox pictureBox_ToDisplay)
		{
			PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag = pictureBox_Tag as PictureBox_DetectorCurve_Tag;
			if (pictureBox_DetectorCurve_Tag != null)
				return pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve;
			if (pictureBox_Tag is Control)
				return (Control)pictureBox_Tag;
			return pictureBox_ToDisplay;
		}

		/// <summary>
		/// Puts the control on host, creating it when missing; true when it was created.
		/// </summary>
		private static bool AddControl<T>(ref T control, Control host) where T : Control, new()
		{
			bool created = control == null;
			if (created)
				control = new T();
			if (control.Parent != host)
				host.Controls.Add(control);
			return created;
		}

		private static void HideControls(params Control[] controls)
		{
			foreach (Control control in controls)
			{
				if (control != null)
					control.Visible = false;
			}
		}

		private static void AddZoomButtons<T>(ref T zoomIn, ref T zoomOut, EventHandler zoomIn_Click, EventHandler zoomOut_Click, Control host) where T : Control, new()
		{
			if (AddControl(ref zoomIn, host))
			{
				zoomIn.Text = "+";
				zoomIn.Click += zoomIn_Click;
			}
			if (AddControl(ref zoomOut, host))
			{
				zoomOut.Text = "-";
				zoomOut.Click += zoomOut_Click;
			}
		}

		private static void ShowAt(Control zoomIn, Rectangle zoomInBounds, Control scrollBar, Rectangle scrollBarBounds, Control zoomOut, Rectangle zoomOutBounds)
		{
			zoomIn.Bounds = zoomInBounds;
			scrollBar.Bounds = scrollBarBounds;
			zoomOut.Bounds = zoomOutBounds;
			zoomIn.Visible = true;
			scrollBar.Visible = true;
			zoomOut.Visible = true;
		}

		private static void AddPositionTips(DisplayedCurveList displayedCurveList, Control host)
		{
			for (int i = 0; i < displayedCurveList.Count; i++)
			{
				DisplayedCurve displayedCurve = displayedCurveList[i];
				if (AddControl(ref displayedCurve.pictureBox_Slider, host))
				{
					displayedCurve.pictureBox_Slider.Visible = false;
					displayedCurve.pictureBox_Slider.BackColor = Color.White;
				}
				if (displayedCurve.pictureBox_Slider_Font == null)
					displayedCurve.pictureBox_Slider_Font = new Font("Arial", 8);
			}
			DisplayedTimeAxis displayedTimeAxis = displayedCurveList.displayedTimeAxis;
			if (AddControl(ref displayedTimeAxis.pictureBox_Slider, host))
			{
				displayedTimeAxis.pictureBox_Slider.Visible = false;
				displayedTimeAxis.pictureBox_Slider.BackColor = Color.White;
			}
			if (displayedTimeAxis.pictureBox_Slider_Font == null)
				displayedTimeAxis.pictureBox_Slider_Font = new Font("Arial", 8);
		}

		/// <summary>
		/// Beside each Y-axis strip: zoom-in button at the top, scroll bar, zoom-out button at the
		/// bottom. Below the X-axis strip: zoom-in button, scroll bar, zoom-out button.
		/// </summary>
		private static void ArrangeScrollingControls(DisplayedCurveList displayedCurveList, Control host)
		{
			int size = scrollBarSize;
			Rectangle area = displayedCurveList.locatedRectangle;
			for (int i = 0; i < displayedCurveList.Count; i++)
			{
				DisplayedCurve displayedCurve = displayedCurveList[i];
				if (!HasAxisStrip(displayedCurve))
				{
					HideControls(displayedCurve.vScrollBar, displayedCurve.simpleButton_ZoomIn, displayedCurve.simpleButton_ZoomOut);
					continue;
				}
				if (AddControl(ref displayedCurve.vScrollBar, host))
					displayedCurve.vScrollBar.Scroll += new ScrollEventHandler(displayedCurve.vScrollBar_Scroll);
				AddZoomButtons(ref displayedCurve.simpleButton_ZoomIn, ref displayedCurve.simpleButton_ZoomOut,
					new EventHandler(displayedCurve.simpleButton_ZoomIn_Click), new EventHandler(displayedCurve.simpleButton_ZoomOut_Click), host);
				int x = (i % 2 == 0) ? displayedCurve.locatedRectangle.Left - size : displayedCurve.locatedRectangle.Right;
				ShowAt(displayedCurve.simpleButton_ZoomIn, new Rectangle(x, area.Top, size, size),
					displayedCurve.vScrollBar, new Rectangle(x, area.Top + size, size, Math.Max(0, area.Height - 2 * size)),
					displayedCurve.simpleButton_ZoomOut, new Rectangle(x, area.Bottom - size, size, size));
			}

			DisplayedTimeAxis displayedTimeAxis = displayedCurveList.displayedTimeAxis;
			if (!displayedCurveList.timeAxisDisplayed)
			{
				HideControls(displayedTimeAxis.hScrollBar, displayedTimeAxis.simpleButton_ZoomIn, displayedTimeAxis.simpleButton_ZoomOut);
				return;
			}
			if (AddControl(ref displayedTimeAxis.hScrollBar, host))
				displayedTimeAxis.hScrollBar.Scroll += new ScrollEventHandler(displayedTimeAxis.hScrollBar_Scroll);
			AddZoomButtons(ref displayedTimeAxis.simpleButton_ZoomIn, ref displayedTimeAxis.simpleButton_ZoomOut,
				new EventHandler(displayedTimeAxis.simpleButton_ZoomIn_Click), new EventHandler(displayedTimeAxis.simpleButton_ZoomOut_Click), host);
			int y = displayedTimeAxis.locatedRectangle.Bottom;
			ShowAt(displayedTimeAxis.simpleButton_ZoomIn, new Rectangle(area.Left, y, size, size),
				displayedTimeAxis.hScrollBar, new Rectangle(area.Left + size, y, Math.Max(0, area.Width - 2 * size), size),
				displayedTimeAxis.simpleButton_ZoomOut, new Rectangle(area.Right - size, y, size, size));
		}
		#endregion Layout

		#region Painting
		/// <summary>
		/// Paints back colour, X axis, then each displayed curve's axis and curve. Returns false
		/// when a range had to be reset on the way, so the list must be laid out and painted again.
		/// </summary>
		public static bool PaintObjects_DisplayedCurveList(DisplayedCurveList displayedCurveList, object pictureBox_Tag,
			Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, Rectangle primaryScreen_Bounds)
		{
			if (displayedCurveList == null)
				displayedCurveList = detectorData.displayedCurveList;
			bool withScrollingControls = pictureBox_Tag is PictureBox_DetectorCurve_Tag;
			Control host = GetHost(pictureBox_Tag, null);
			Region savedClip = gf.Clip;
			Matrix savedTransform = gf.Transform;
			bool painted = true;

			// A repeated paint goes over the same Graphics: the strips are cleared too.
			if (host != null)
				FillRectangle(gf, clippedRectangle, host.BackColor);
			FillRectangle(gf, Rectangle.Intersect(displayedCurveList.locatedRectangle, clippedRectangle), displayedCurveList.BackColor);

			DisplayedTimeAxis displayedTimeAxis = displayedCurveList.displayedTimeAxis;
			if (displayedCurveList.timeAxisDisplayed && clippedRectangle.IntersectsWith(displayedTimeAxis.locatedRectangle))
			{
				if (displayedTimeAxis.displayedEnd == displayedTimeAxis.displayedBegin)
				{
					displayedTimeAxis.DisplayedBegin = displayedTimeAxis.minimum;
					displayedTimeAxis.DisplayedEnd = displayedTimeAxis.maximum;
					painted = false;
				}
				if (withScrollingControls && displayedTimeAxis.hScrollBar != null && !displayedTimeAxis.SetData_hScrollBar())
					painted = false;
				if (displayedTimeAxis.displayedEnd != displayedTimeAxis.displayedBegin)
				{
					bool axisPainted = displayedTimeAxis.DisplayAxis(gf, detectorData);
					gf.Clip = savedClip;
					gf.Transform = savedTransform;
					if (!axisPainted)
						return false;
				}
			}

			for (int i = 0; i < displayedCurveList.Count; i++)
			{
				DisplayedCurve displayedCurve = displayedCurveList[i];
				if (!displayedCurve.CurveDisplayed)
					continue;
				// DisplayAxis cannot label an empty range.
				if (displayedCurve.displayedEnd == displayedCurve.displayedBegin)
				{
					displayedCurve.DisplayedBegin = displayedCurve.minimum;
					displayedCurve.DisplayedEnd = displayedCurve.maximum;
					painted = false;
				}
				if (displayedCurve.AxisDisplayed && displayedCurve.displayedEnd != displayedCurve.displayedBegin
					&& clippedRectangle.IntersectsWith(displayedCurve.locatedRectangle))
				{
					if (withScrollingControls && displayedCurve.vScrollBar != null && !displayedCurve.SetData_vScrollBar())
						painted = false;
					bool axisPainted = displayedCurve.DisplayAxis(gf, detectorData);
					gf.Clip = savedClip;
					gf.Transform = savedTransform;
					if (!axisPainted)
						return false;
				}
				displayedCurve.DisplayCurve(gf, clippedRectangle, detectorData, primaryScreen_Bounds);
			}
			gf.Clip = savedClip;
			gf.Transform = savedTransform;
			return painted;
		}

		/// <summary>
		/// Time-scan chart: X axis in minutes, each displayed curve's axis and its points from the
		/// DetectorData of the same index. onlyCurves leaves back colour and axes as they are.
		/// </summary>
		public static bool PaintObjects_DisplayedCurveList(DisplayedCurveList displayedCurveList, object detectorCurvePictureBox,
			Graphics gf, Rectangle clippedRectangle, Practice.DetectorData detectorData, Rectangle primaryScreen_Bounds, bool onlyCurves)
		{
			if (displayedCurveList == null)
				displayedCurveList = detectorData.displayedCurveList;
			Practice.DetectorDataList detectorDataList = detectorData.detectorDataList;
			Region savedClip = gf.Clip;
			Matrix savedTransform = gf.Transform;
			Rectangle area = displayedCurveList.locatedRectangle;
			bool painted = true;

			DisplayedTimeAxis displayedTimeAxis = displayedCurveList.displayedTimeAxis;
			if (displayedTimeAxis.displayedEnd == displayedTimeAxis.displayedBegin)
			{
				displayedTimeAxis.DisplayedBegin = displayedTimeAxis.minimum;
				displayedTimeAxis.DisplayedEnd = displayedTimeAxis.maximum;
				painted = false;
			}
			displayedTimeAxis.UpdateMappingData();

			if (!onlyCurves)
			{
				FillRectangle(gf, Rectangle.Intersect(area, clippedRectangle), displayedCurveList.BackColor);
				if (displayedCurveList.timeAxisDisplayed)
					DrawValueAxis(gf, displayedTimeAxis.locatedRectangle, true, false, displayedTimeAxis.displayedBegin, displayedTimeAxis.displayedEnd,
						"Time (min)", Color.Black, displayedCurveList.font);
			}

			Rectangle curveClip = Rectangle.Intersect(area, clippedRectangle);
			for (int i = 0; i < displayedCurveList.Count; i++)
			{
				DisplayedCurve displayedCurve = displayedCurveList[i];
				if (!displayedCurve.CurveDisplayed)
					continue;
				if (displayedCurve.displayedEnd == displayedCurve.displayedBegin)
				{
					displayedCurve.DisplayedBegin = displayedCurve.minimum;
					displayedCurve.DisplayedEnd = displayedCurve.maximum;
					painted = false;
				}
				displayedCurve.UpdateMappingData();
				if (!onlyCurves && displayedCurve.AxisDisplayed)
					DrawValueAxis(gf, displayedCurve.locatedRectangle, false, displayedCurve.axisLocatedLeft, displayedCurve.displayedBegin, displayedCurve.displayedEnd,
						displayedCurve.axisText, displayedCurve.AxisColor, displayedCurveList.font);

				if (i >= detectorDataList.Count || curveClip.Width <= 0 || curveClip.Height <= 0)
					continue;
				Practice.DetectorPointList detectorPointList = detectorDataList[i].detectorPointList;
				if (detectorPointList.Count < 2)
					continue;
				PointF[] points = new PointF[detectorPointList.Count];
				for (int j = 0; j < detectorPointList.Count; j++)
				{
					float x = area.Left + displayedTimeAxis.GetMappedDisplayedValue(detectorPointList[j].time);
					float y = area.Top + displayedCurve.GetMappedDisplayedValue(detectorPointList[j].response);
					// GDI+ overflows on far-off coordinates of a strongly zoomed view.
					points[j] = new PointF(Math.Max(-100000f, Math.Min(100000f, x)), Math.Max(-100000f, Math.Min(100000f, y)));
				}
				gf.Clip = new Region(curveClip);
				using (Pen pen = new Pen(displayedCurve.AxisColor, displayedCurve.CurveLineWidth))
				{
					gf.DrawLines(pen, points);
				}
				gf.Clip = savedClip;
			}
			gf.Clip = savedClip;
			gf.Transform = savedTransform;
			return painted;
		}

		/// <summary>
		/// Text read top to bottom in layoutRectangle, as StringFormatFlags.DirectionVertical lays
		/// it out: turned a quarter clockwise with its top at the rectangle's right side. Drawn
		/// through a rotated transform, whose placement all GDI+ implementations share, unlike the
		/// vertical format's.
		/// </summary>
		public static void DrawString_Vertical(Graphics gf, string text, Font font, Brush brush, RectangleF layoutRectangle)
		{
			Matrix savedTransform = gf.Transform;
			gf.TranslateTransform(layoutRectangle.Right, layoutRectangle.Top);
			gf.RotateTransform(90);
			gf.DrawString(text, font, brush, new RectangleF(0, 0, layoutRectangle.Height, layoutRectangle.Width));
			gf.Transform = savedTransform;
		}

		private static void FillRectangle(Graphics gf, Rectangle rectangle, Color color)
		{
			if (rectangle.Width <= 0 || rectangle.Height <= 0)
				return;
			using (SolidBrush brush = new SolidBrush(color))
			{
				gf.FillRectangle(brush, rectangle);
			}
		}

		/// <summary>
		/// Step of 1, 2 or 5 times a power of ten giving ticks about 50 pixels apart.
		/// </summary>
		private static double GetTickStep(double span, int length)
		{
			double rough = span / Math.Max(2, length / 50);
			double power = Math.Pow(10, Math.Floor(Math.Log10(rough)));
			double multiple = rough / power;
			if (multiple <= 1)
				return power;
			if (multiple <= 2)
				return 2 * power;
			if (multiple <= 5)
				return 5 * power;
			return 10 * power;
		}

		/// <summary>
		/// An axis in strip: horizontal along the strip's top, vertical along the strip's side next
		/// to the curve area, with ticks, vertical labels and the axis text on the outer side.
		/// </summary>
		private static void DrawValueAxis(Graphics gf, Rectangle strip, bool horizontal, bool axisLocatedLeft,
			float begin, float end, string text, Color color, Font font)
		{
			double span = end - begin;
			int length = horizontal ? strip.Width : strip.Height;
			if (span <= 0 || strip.Width <= 0 || strip.Height <= 0)
				return;
			double step = GetTickStep(span, length);
			int digits = Math.Max(0, Math.Min(10, -(int)Math.Floor(Math.Log10(step))));
			Pen pen = new Pen(color, 1);
			SolidBrush brush = new SolidBrush(color);
			int axisX = axisLocatedLeft ? strip.Right - 1 : strip.Left;

			if (horizontal)
				gf.DrawLine(pen, strip.Left, strip.Top, strip.Right, strip.Top);
			else
				gf.DrawLine(pen, axisX, strip.Top, axisX, strip.Bottom);

			double first = Math.Ceiling(begin / step);
			for (int k = 0; (first + k) * step <= end; k++)
			{
				double value = (first + k) * step;
				string label = Math.Round(value, digits).ToString();
				SizeF size = gf.MeasureString(label, font);
				float position = (float)((value - begin) / span) * length;
				if (horizontal)
				{
					float x = strip.Left + position;
					gf.DrawLine(pen, x, strip.Top, x, strip.Top + 5);
					gf.DrawString(label, font, brush, x - size.Width / 2, strip.Top + 6);
				}
				else
				{
					float y = strip.Bottom - position;
					float tickEnd = axisLocatedLeft ? axisX - 5 : axisX + 5;
					gf.DrawLine(pen, axisX, y, tickEnd, y);
					float labelX = axisLocatedLeft ? tickEnd - 1 - size.Height : tickEnd + 1;
					DrawString_Vertical(gf, label, font, brush, new RectangleF(labelX, y - size.Width / 2, size.Height, size.Width));
				}
			}

			if (text == null)
				return;
			SizeF textSize = gf.MeasureString(text, font);
			if (horizontal)
				gf.DrawString(text, font, brush, strip.Left + strip.Width / 2 - textSize.Width / 2, strip.Bottom - textSize.Height - 2);
			else
			{
				float textX = axisLocatedLeft ? strip.Left + 2 : strip.Right - 2 - textSize.Height;
				DrawString_Vertical(gf, text, font, brush, new RectangleF(textX, strip.Top + strip.Height / 2 - textSize.Width / 2, textSize.Height, textSize.Width));
			}
		}
		#endregion Painting

		#region Position tips
		private static void HidePositionTips(DisplayedCurveList displayedCurveList)
		{
			for (int i = 0; i < displayedCurveList.Count; i++)
				HideControls(displayedCurveList[i].pictureBox_Slider);
			HideControls(displayedCurveList.displayedTimeAxis.pictureBox_Slider);
		}

		public static void Invisible_PositionTips(DetectorData detectorData)
		{
			if (detectorData != null && detectorData.displayedCurveList != null)
				HidePositionTips(detectorData.displayedCurveList);
		}

		public static void Invisible_PositionTips(Practice.DetectorData detectorData)
		{
			if (detectorData != null && detectorData.displayedCurveList != null)
				HidePositionTips(detectorData.displayedCurveList);
		}

		// False, with the tips hidden, when there is no list, nothing is to be shown or point is
		// outside the curve area.
		private static bool PositionTipsShown(DisplayedCurveList displayedCurveList, Point point, bool displayed)
		{
			if (displayedCurveList == null)
				return false;
			if (!displayed || !displayedCurveList.locatedRectangle.Contains(point))
			{
				HidePositionTips(displayedCurveList);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shows the values at point in the Y-axis strips (displayedCurveList_or_displayedTimeAxis
		/// true) or in the X-axis strip (false); outside the curve area, or when displayed is
		/// false, the tips are hidden.
		/// </summary>
		public static void Display_PositionTips(DetectorData detectorData, Point point, bool displayed, bool displayedCurveList_or_displayedTimeAxis)
		{
			if (detectorData == null || !PositionTipsShown(detectorData.displayedCurveList, point, displayed))
				return;
			DisplayedCurveList displayedCurveList = detectorData.displayedCurveList;
			if (displayedCurveList_or_displayedTimeAxis)
			{
				for (int i = 0; i < displayedCurveList.Count; i++)
				{
					DisplayedCurve displayedCurve = displayedCurveList[i];
					if (HasAxisStrip(displayedCurve) && displayedCurve.pictureBox_Slider != null)
						displayedCurve.Display_PositionTip(point);
				}
			}
			else if (displayedCurveList.timeAxisDisplayed && displayedCurveList.displayedTimeAxis.pictureBox_Slider != null)
			{
				displayedCurveList.displayedTimeAxis.Display_PositionTip(point);
			}
		}

		public static void Display_PositionTips(Practice.DetectorData detectorData, Point point, bool displayed, bool displayedCurveList_or_displayedTimeAxis)
		{
			if (detectorData == null || !PositionTipsShown(detectorData.displayedCurveList, point, displayed))
				return;
			DisplayedCurveList displayedCurveList = detectorData.displayedCurveList;
			if (displayedCurveList_or_displayedTimeAxis)
			{
				for (int i = 0; i < displayedCurveList.Count; i++)
				{
					DisplayedCurve displayedCurve = displayedCurveList[i];
					if (!HasAxisStrip(displayedCurve) || displayedCurve.pictureBox_Slider == null)
						continue;
					Rectangle strip = displayedCurve.locatedRectangle;
					displayedCurve.UpdateMappingData();
					float value = (float)Math.Round(displayedCurve.GetPointedValue(point.Y - strip.Top), 2);
					int x = displayedCurve.axisLocatedLeft ? strip.Left + strip.Width / 2 + 1 : strip.Left + 1;
					ShowPositionTip(displayedCurve.pictureBox_Slider, new Rectangle(x, point.Y - 50, strip.Width / 2 - 1, 50),
						value.ToString(), displayedCurve.pictureBox_Slider_Font, true);
				}
			}
			else if (displayedCurveList.timeAxisDisplayed && displayedCurveList.displayedTimeAxis.pictureBox_Slider != null)
			{
				DisplayedTimeAxis displayedTimeAxis = displayedCurveList.displayedTimeAxis;
				Rectangle strip = displayedTimeAxis.locatedRectangle;
				displayedTimeAxis.UpdateMappingData();
				float value = (float)Math.Round(displayedTimeAxis.GetPointedValue(point.X - strip.Left), 3);
				ShowPositionTip(displayedTimeAxis.pictureBox_Slider, new Rectangle(point.X + 2, strip.Top + 1, 50, strip.Height / 2 - 1),
					value.ToString(), displayedTimeAxis.pictureBox_Slider_Font, false);
			}
		}

		private static void ShowPositionTip(PictureBox pictureBox_Slider, Rectangle bounds, string text, Font font, bool vertical)
		{
			pictureBox_Slider.Bounds = bounds;
			pictureBox_Slider.Visible = true;
			pictureBox_Slider.Refresh();
			Rectangle rect = new Rectangle(0, 0, pictureBox_Slider.ClientRectangle.Width - 1, pictureBox_Slider.ClientRectangle.Height - 1);
			using (Graphics gf = pictureBox_Slider.CreateGraphics())
			{
				gf.DrawRectangle(Pens.Black, rect);
				if (vertical)
					DrawString_Vertical(gf, text, font, Brushes.Black, rect);
				else
					gf.DrawString(text, font, Brushes.Black, rect);
			}
		}
		#endregion Position tips

		#region Zooming
		/// <summary>
		/// The displayed ranges become the values under the rectangle's edges: left..right on the X
		/// axis, bottom..top on each curve's axis.
		/// </summary>
		public static void UpdateDisplayedDataRanges(DisplayedCurveList displayedCurveList, Rectangle selectedRectangle)
		{
			displayedCurveList.displayedTimeAxis.UpdateMappingData();
			displayedCurveList.displayedTimeAxis.UpdateDisplayedDataRange(selectedRectangle);
			for (int i = 0; i < displayedCurveList.Count; i++)
			{
				displayedCurveList[i].UpdateMappingData();
				displayedCurveList[i].UpdateDisplayedDataRange(selectedRectangle);
			}
		}

		public static void UpdateDisplayedDataRanges(PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, Rectangle selectedRectangle)
		{
			UpdateDisplayedDataRanges(pictureBox_DetectorCurve_Tag.detectorData.displayedCurveList, selectedRectangle);
		}

		public static void UpdateDisplayedDataRanges(Practice.DetectorCurvePictureBox detectorCurvePictureBox, Rectangle selectedRectangle)
		{
			UpdateDisplayedDataRanges(detectorCurvePictureBox.detectorData.displayedCurveList, selectedRectangle);
		}

		public static void ExpandDisplayedDataRanges(PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, float factor)
		{
			DisplayedCurveList displayedCurveList = pictureBox_DetectorCurve_Tag.detectorData.displayedCurveList;
			displayedCurveList.displayedTimeAxis.ExpandDisplayedDataRange(factor);
			for (int i = 0; i < displayedCurveList.Count; i++)
				displayedCurveList[i].ExpandDisplayedDataRange(factor);
		}

		public static void ExpandDisplayedDataRanges_Vertically(Practice.DetectorCurvePictureBox detectorCurvePictureBox, float factor)
		{
			DisplayedCurveList displayedCurveList = detectorCurvePictureBox.detectorData.displayedCurveList;
			for (int i = 0; i < displayedCurveList.Count; i++)
				displayedCurveList[i].ExpandDisplayedDataRange(factor);
		}
		#endregion Zooming

		/// <summary>
		/// The picture box leaves this DetectorData: its tips, scroll bars and zoom buttons go, and
		/// the next layout makes them for the data shown next.
		/// </summary>
		public static void On_DetectorCurve_UserControl_Disposed(PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, DetectorData detectorData)
		{
			if (detectorData == null || detectorData.displayedCurveList == null)
				return;
			DisplayedCurveList displayedCurveList = detectorData.displayedCurveList;
			displayedCurveList.DisposeZommingAndScrollingControls();
			for (int i = 0; i < displayedCurveList.Count; i++)
			{
				if (displayedCurveList[i].pictureBox_DetectorCurve_Tag == pictureBox_DetectorCurve_Tag)
					displayedCurveList[i].pictureBox_DetectorCurve_Tag = null;
			}
			if (displayedCurveList.displayedTimeAxis.pictureBox_DetectorCurve_Tag == pictureBox_DetectorCurve_Tag)
				displayedCurveList.displayedTimeAxis.pictureBox_DetectorCurve_Tag = null;
			if (pictureBox_DetectorCurve_Tag != null)
				pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
		}

		/// <summary>
		/// The objects a click can pick on the time-scan chart are peaks, their base lines, peak
		/// data and remarks (DetectorCurvePictureBox.enum_SelectedObject_Usage); the time-scan
		/// DetectorData holds none of them, so nothing is under the point.
		/// </summary>
		public static Practice.SelectedObjectList CheckToSelectPointedObjects(Graphics gf, Rectangle providedRectangle,
			Practice.DetectorData detectorData, Point point, bool toSelect)
		{
			return new Practice.SelectedObjectList(null);
		}
	}
}
