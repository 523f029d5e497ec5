/*
 * Holds the display state of one response curve in a curve list and draws it: its visible response
 * range, the linear mapping between that range and pixel rows, its vertical value axis, and either
 * the time-response curve with filtered-peak baselines or, for two named detector lists, a
 * chromaticity outline over a cached colour bitmap. The owning DisplayedCurveList supplies the
 * shared time axis, the drawing rectangle and the translate matrix. The curve's position in that
 * list picks the DetectorData it draws from the matching DetectorDataList. Range changes from the
 * zoom buttons, the scroll bar, a selection rectangle or the history go through the DisplayedBegin
 * and DisplayedEnd properties, which notify the owner list. UpdateMappingData must run before
 * mapping calls see a new range. Serialize and DeSerialize write and read the persisted members in
 * one fixed order after the base class's data.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Drawing ;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Serialization;
using DevExpress.XtraEditors;

namespace GalmeLio
{
    /// <summary>
    /// Each instance pairs persisted display settings with transient WinForms controls and cached
    /// graphics; the controls, caches, minimum/maximum and range history are not written by
    /// Serialize nor copied by CopyFrom.
    /// </summary>
    [Serializable]
    public class DisplayedCurve : MBRObj
    {
        /// <summary>
        /// Each _DeviceMonitor value is its plain counterpart plus 10, e.g. DetectorCurve 1 and
        /// DetectorCurve_DeviceMonitor 11; usage is serialized with the curve, so changing a number
        /// changes how stored curves read back.
        /// </summary>
        public enum enum_Usages
        {
            Generic = 0,
            DetectorCurve = 1,
            GPC_PolarcularWeight = 2,
            PumpSetFlowRate = 3,
            PumpSetComposition = 4,
            PumpSetTotalFlowRate = 5,
            CE_Voltage = 6,
            CE_Current = 7,

            Generic_DeviceMonitor = 10,
            DetectorCurve_DeviceMonitor = 11,
            GPC_PolarcularWeight_DeviceMonitor = 12,
            PumpSetFlowRate_DeviceMonitor = 13,
            PumpSetComposition_DeviceMonitor = 14,
            PumpSetTotalFlowRate_DeviceMonitor = 15,
            CE_Voltage_DeviceMonitor = 16,
            CE_Current_DeviceMonitor = 17,
        };
        /// <summary>
        /// DetectorData shares value 0 with Generic, so a curve marked DetectorData compares equal
        /// to a Generic one and is stored identically.
        /// </summary>
        public enum enum_Purposes
        {
            Generic = 0,
            Compared = 1,
            // A curve of one of the list's own detectors, as Update_displayedCurveList makes them.
            DetectorData = Generic,
        };

        // The following is for displaying.
        // This mutex is used for blocking the mutex, when the curve is being displayed. 
        public Mutex tobeExclusivelyUsed = new Mutex(false, "DisplayedCurve.tobeExclusivelyUsed");

        /// <summary>
        /// When set, range changes made by the axis reset, the scroll bar and the zoom buttons
        /// raise its relayout flag and refresh its picture box; when null those handlers only
        /// change the range.
        /// </summary>
        public PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag = null;
        /// <summary>
        /// Supplies the measured chromaticity point through detectorData_Spectrum in the two
        /// colour-space branches of DisplayCurve, and is invalidated once a gamut bitmap has been
        /// filled.
        /// </summary>
        public CIE_PictureBox cIE_PictureBox = null;

        /// <summary>
        /// The outline path is created and filled with segments on the first DisplayCurve for the
        /// XYZ list, in the pixel coordinates of that paint; later paints reuse it unchanged, and
        /// the bitmap computed once from it is drawn underneath on later paints.
        /// </summary>
        public System.Drawing.Drawing2D.GraphicsPath gp_cIE1931_GAMUT = null;
        public System.Drawing.Bitmap bm_cIE1931_GAMUT = null;
        /// <summary>
        /// Same roles as the 1931 pair, for the list checked under the CIELUV name.
        /// </summary>
        public System.Drawing.Drawing2D.GraphicsPath gp_cIE1976_GAMUT = null;
        public System.Drawing.Bitmap bm_cIE1976_GAMUT = null;

        /// <summary>
        /// Box that Display_PositionTip moves beside the pointer to print the value under it;
        /// disposed and nulled by DisposeZommingAndScrollingControls.
        /// </summary>
        public System.Windows.Forms.PictureBox pictureBox_Slider = null;
        public Font pictureBox_Slider_Font = null;

        /// <summary>
        /// Its Value holds the negated displayedBegin; see SetData_vScrollBar and
        /// vScrollBar_Scroll.
        /// </summary>
        public System.Windows.Forms.VScrollBar vScrollBar = null;

        /// <summary>
        /// Its click handler halves the displayed span through ExpandDisplayedDataRange(0.5f).
        /// </summary>
        public SimpleButton simpleButton_ZoomIn = null;

        /// <summary>
        /// Its click handler calls ExpandDisplayedDataRange(2).
        /// </summary>
        public SimpleButton simpleButton_ZoomOut = null;

        /// <summary>
        /// DisplayCurve stores here the DetectorData drawn on its latest paint.
        /// </summary>
        public object sourceObject = null;//for quick reference.

        public System.Drawing.Rectangle locatedRectangle = new Rectangle(0, 0, 0, 0); // "Left" and "Top" data members are assigned at the DisplayedCurveList.AddAnDisplayedCurve procedure.
        /// <summary>
        /// Transform that DisplayAxis installs on the Graphics while drawing the axis; the caller's
        /// transform is saved first and put back before the normal return.
        /// </summary>
        public System.Drawing.Drawing2D.Matrix translateMatrix = new System.Drawing.Drawing2D.Matrix();

        //
        // These are serialized data members. Please be held in consistentcy whenever the data members are changed.
        //

        public string sourceObjectTypeName = null;
        /// <summary>
        /// sourceObjectTypeName, sourceIndex and sourceRandomID are written by Serialize and copied
        /// by both CopyFrom overloads, except in the InitialDisplayedRanges case.
        /// </summary>
        public int sourceIndex = -1;
        public int sourceRandomID = -1;
        public enum_Usages usage = enum_Usages.Generic;
        public enum_Purposes purpose = enum_Purposes.Generic;


        /// <summary>
        /// Display switches; the constructor turns on curveDisplayed, axisDisplayed and
        /// peakBaseLineDisplayed, DisplayCurve reads PeakBaseLineDisplayed before drawing
        /// filtered-peak baselines, and the plate-paint CopyFrom preset overwrites all ten.
        /// </summary>
        public bool curveDisplayed = false;
        public bool axisDisplayed = false;
        public bool peakBaseLineDisplayed = false;
        public bool peakDataDisplayed = false;
        public bool peakNumberDisplayed = false;
        public bool peakTimeDisplayed = false;
        public bool peakNameDisplayed = false;
        public bool peakAreaDisplayed = false;
        public bool peakHeightDisplayed = false;
        public bool peakConcentrationDisplayed = false;
        /// <summary>
        /// When true DisplayAxis draws the axis line along the right edge of this axis rectangle
        /// with labels to its left; when false along the left edge. It also picks which half of the
        /// rectangle the position tip uses.
        /// </summary>
        public bool axisLocatedLeft = false;
        /// <summary>
        /// Axis title, drawn vertically at mid height; it is also the string measured when fitting
        /// both fonts in DisplayAxis.
        /// </summary>
        public string axisText = null;
        /// <summary>
        /// For Generic detector data this is overwritten from the device's curve colour at the
        /// start of every DisplayAxis and DisplayCurve.
        /// </summary>
        public System.Drawing.Color axisColor = System.Drawing.Color.Black;
        /// <summary>
        /// Pen width of the response polyline; baselines and outlines use fixed widths.
        /// </summary>
        public int curveLineWidth = 1;

        /// <summary>
        /// Visible response range; begin maps to the bottom pixel row and end to the top one
        /// through UpdateMappingData. The default is 0..100.
        /// </summary>
        public float displayedBegin = 0;
        public float displayedEnd = 100;

        /// <summary>
        /// Pixel row = mappingFactor * value + mappingDisplace. Both are persisted, but every draw
        /// recomputes them first from the range and the rectangle height.
        /// </summary>
        public float mappingFactor = 0;
        public float mappingDisplace = 0;

        // Those lists are used for quickly going back to previous states.
        public IndexedFloatValueList displayedBegin_RecentList = null;
        /// <summary>
        /// Both lists are created together on the first DisplayCurve and receive one entry each per
        /// paint.
        /// </summary>
        public IndexedFloatValueList displayedEnd_RecentList = null;

        /// <summary>
        /// Full response span: SetData_vScrollBar bounds the scroll bar with it, and DisplayAxis
        /// falls back to it when tick labels repeat.
        /// </summary>
        public float maximum;
        public float minimum;
        // The response range an automatic range always covers, the default displayed range.
        public float minimum_DaqDefault = 0;
        public float maximum_DaqDefault = 100;

        /// <summary>
        /// Set from outside through OwnerList; OnRecordChanged reports to it and does nothing while
        /// it is null.
        /// </summary>
        private DisplayedCurveList ownerList;
        private MainForm mainForm;

        // A new curve is shown with its axis: the lists that make curves (Update_displayedCurveList,
        // the time scan's) only set what differs.
        public DisplayedCurve(object parent) : base(parent)
        {
            // The other seven display flags keep their false defaults.
            curveDisplayed = true;
            axisDisplayed = true;
            peakBaseLineDisplayed = true;
        }

        /// <summary>
        /// Raises ItemChanged on the owner list at this curve's current index, so listeners of the
        /// list learn which entry changed; every property setter below calls it after a real
        /// change.
        /// </summary>
        public void OnRecordChanged()
        {
            if (OwnerList != null)
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            return;
        }

        // For the situation that a "DisplayedCurveList" containing all the needed "DisplayedCurves" for displaying represents multiple runs for an instance of "BoundData",
        // this "DisplayedCurveList" needs to be coppied from one displayedCurveList for other displayedCurveLists.
        public void CopyFrom(DisplayedCurve displayedCurve)
        {
            // Copies every member that Serialize writes, in the same order; keep it in step with
            // Serialize, DeSerialize and the second overload when a persisted member is added.
            sourceObjectTypeName = displayedCurve.sourceObjectTypeName;
            sourceIndex = displayedCurve.sourceIndex;
            sourceRandomID = displayedCurve.sourceRandomID;

            // Set those serializable data members
            usage = displayedCurve.usage;
            purpose = displayedCurve.purpose;

            curveDisplayed = displayedCurve.curveDisplayed;
            axisDisplayed = displayedCurve.axisDisplayed;
            peakBaseLineDisplayed = displayedCurve.peakBaseLineDisplayed;
            peakDataDisplayed = displayedCurve.peakDataDisplayed;
            peakNumberDisplayed = displayedCurve.peakNumberDisplayed;
            peakTimeDisplayed = displayedCurve.peakTimeDisplayed;
            peakNameDisplayed = displayedCurve.peakNameDisplayed;
            peakAreaDisplayed = displayedCurve.peakAreaDisplayed;
            peakHeightDisplayed = displayedCurve.peakHeightDisplayed;
            peakConcentrationDisplayed = displayedCurve.peakConcentrationDisplayed;
            axisLocatedLeft = displayedCurve.axisLocatedLeft;
            axisText = displayedCurve.axisText;
            axisColor = displayedCurve.axisColor;
            curveLineWidth = displayedCurve.curveLineWidth;

            // The range is copied together with its mapping, so the target draws the same span
            // until its own UpdateMappingData recomputes the factor for its own rectangle height.
            displayedBegin = displayedCurve.displayedBegin;
            displayedEnd = displayedCurve.displayedEnd;

            mappingFactor = displayedCurve.mappingFactor;
            mappingDisplace = displayedCurve.mappingDisplace;

            return;
        }

        /// <summary>
        /// Writes the base data first, then the members in a fixed order that DeSerialize reads
        /// back position by position; inserting, removing or reordering a line here without
        /// mirroring it there shifts every later value and breaks the casts.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, sourceObjectTypeName);
            formatter.Serialize(stream, sourceIndex);
            formatter.Serialize(stream, sourceRandomID);

            // Set those serializable data members
            formatter.Serialize(stream, usage);
            formatter.Serialize(stream, purpose);

            formatter.Serialize(stream, curveDisplayed);
            formatter.Serialize(stream, axisDisplayed);
            formatter.Serialize(stream, peakBaseLineDisplayed);
            formatter.Serialize(stream, peakDataDisplayed);
            formatter.Serialize(stream, peakNumberDisplayed);
            formatter.Serialize(stream, peakTimeDisplayed);
            formatter.Serialize(stream, peakNameDisplayed);
            formatter.Serialize(stream, peakAreaDisplayed);
            formatter.Serialize(stream, peakHeightDisplayed);
            formatter.Serialize(stream, peakConcentrationDisplayed);
            formatter.Serialize(stream, axisLocatedLeft);
            formatter.Serialize(stream, axisText);
            formatter.Serialize(stream, axisColor);
            formatter.Serialize(stream, curveLineWidth);
            // The range is written whatever the owner list's DisplayedRangeSaved setting is, so
            // the stream layout does not depend on that setting.
            formatter.Serialize(stream, displayedBegin);
            formatter.Serialize(stream, displayedEnd);

            formatter.Serialize(stream, mappingFactor);
            formatter.Serialize(stream, mappingDisplace);

            return;
        }

        /// <summary>
        /// Reads members in exactly Serialize's order and casts each one to its type. It requires
        /// parent to be a DisplayedCurveList, because that list decides whether stored ranges are
        /// applied.
        /// </summary>
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            sourceObjectTypeName = (string)(formatter.Deserialize(stream));
            sourceIndex = (int)(formatter.Deserialize(stream));
            sourceRandomID = (int)(formatter.Deserialize(stream));

            // Set those serializable data members
            usage = (enum_Usages)(formatter.Deserialize(stream));
            purpose = (enum_Purposes)(formatter.Deserialize(stream));

            curveDisplayed = (bool)(formatter.Deserialize(stream));
            axisDisplayed = (bool)(formatter.Deserialize(stream));
            peakBaseLineDisplayed = (bool)(formatter.Deserialize(stream));
            peakDataDisplayed = (bool)(formatter.Deserialize(stream));
            peakNumberDisplayed = (bool)(formatter.Deserialize(stream));
            peakTimeDisplayed = (bool)(formatter.Deserialize(stream));
            peakNameDisplayed = (bool)(formatter.Deserialize(stream));
            peakAreaDisplayed = (bool)(formatter.Deserialize(stream));
            peakHeightDisplayed = (bool)(formatter.Deserialize(stream));
            peakConcentrationDisplayed = (bool)(formatter.Deserialize(stream));
            axisLocatedLeft = (bool)(formatter.Deserialize(stream));
            axisText = (string)(formatter.Deserialize(stream));
            axisColor = (System.Drawing.Color)(formatter.Deserialize(stream));
            curveLineWidth = (int)(formatter.Deserialize(stream));

            DisplayedCurveList displayedCurveList = (DisplayedCurveList)parent;
            // With DisplayedRangeSaved false the two floats are still read, into locals, so the
            // stream stays positioned at mappingFactor, while the curve keeps the range it already
            // had (0..100 for a fresh instance).
            if (displayedCurveList.DisplayedRangeSaved)
            {
                displayedBegin = (float)(formatter.Deserialize(stream));
                displayedEnd = (float)(formatter.Deserialize(stream));
            }
            else
            {
                float displayedBegin = (float)(formatter.Deserialize(stream));
                float displayedEnd = (float)(formatter.Deserialize(stream));
            }

            // The mapping is taken from the stream even when the range is not; the next
            // UpdateMappingData, which every draw runs, replaces it.
            mappingFactor = (float)(formatter.Deserialize(stream));
            mappingDisplace = (float)(formatter.Deserialize(stream));

            // A freshly loaded curve counts as unmodified; the setters below set MemberModified
            // again on later edits.
            MemberModified = false;
            return true;
        }


        /// <summary>
        /// The purpose argument picks how much is copied: InitialDisplayedRanges copies only range
        /// and mapping and returns; CollectingDataCurves also copies the ten display flags;
        /// pictureBox_OpenedFormList_Plate_Paint imposes a fixed flag preset; any other value
        /// leaves the target's flags as they were. Every case except the first also copies the
        /// source identifiers, usage, purpose, axis appearance, range and mapping.
        /// </summary>
        public void CopyFrom(DisplayedCurve displayedCurve, DisplayedCurveList.enum_Purposes_CopyFrom purposes_CopyFrom)
        {
            if (purposes_CopyFrom == DisplayedCurveList.enum_Purposes_CopyFrom.InitialDisplayedRanges)
            {
                displayedBegin = displayedCurve.displayedBegin;
                displayedEnd = displayedCurve.displayedEnd;

                mappingFactor = displayedCurve.mappingFactor;
                mappingDisplace = displayedCurve.mappingDisplace;

                return;
            }

            sourceObjectTypeName = displayedCurve.sourceObjectTypeName;
            sourceIndex = displayedCurve.sourceIndex;
            sourceRandomID = displayedCurve.sourceRandomID;

            // Set those serializable data members
            usage = displayedCurve.usage;
            purpose = displayedCurve.purpose;


            if (purposes_CopyFrom == DisplayedCurveList.enum_Purposes_CopyFrom.CollectingDataCurves)
            {
                curveDisplayed = displayedCurve.curveDisplayed;
                axisDisplayed = displayedCurve.axisDisplayed;
                peakBaseLineDisplayed = displayedCurve.peakBaseLineDisplayed;
                peakDataDisplayed = displayedCurve.peakDataDisplayed;
                peakNumberDisplayed = displayedCurve.peakNumberDisplayed;
                peakTimeDisplayed = displayedCurve.peakTimeDisplayed;
                peakNameDisplayed = displayedCurve.peakNameDisplayed;
                peakAreaDisplayed = displayedCurve.peakAreaDisplayed;
                peakHeightDisplayed = displayedCurve.peakHeightDisplayed;
                peakConcentrationDisplayed = displayedCurve.peakConcentrationDisplayed;
            }
            else if (purposes_CopyFrom == DisplayedCurveList.enum_Purposes_CopyFrom.pictureBox_OpenedFormList_Plate_Paint)
            {
                // Preset: curve, peak baselines, peak numbers and peak times on; axis and the
                // other peak labels off.
                curveDisplayed = true;
                axisDisplayed = false;
                peakBaseLineDisplayed = true;
                peakDataDisplayed = false;
                peakNumberDisplayed = true;
                peakTimeDisplayed = true;
                peakNameDisplayed = false;
                peakAreaDisplayed = false;
                peakHeightDisplayed = false;
                peakConcentrationDisplayed = false;

            }

            axisLocatedLeft = displayedCurve.axisLocatedLeft;
            axisText = displayedCurve.axisText;
            axisColor = displayedCurve.axisColor;
            curveLineWidth = displayedCurve.curveLineWidth;

            displayedBegin = displayedCurve.displayedBegin;
            displayedEnd = displayedCurve.displayedEnd;

            mappingFactor = displayedCurve.mappingFactor;
            mappingDisplace = displayedCurve.mappingDisplace;

            return;
        }



        #region internal private members
        // Members that will not be displayed on the monitor, for internal use only.
        internal DisplayedCurveList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }
        #endregion internal private members

        #region Inerface to property view control of DevExpress
        // These properties are designed for proper DevExpress component to display

        // Those are the properties that can be edit
        public string AxisText
        {
            get
            {
                return axisText;
            }
            set
            {
                // Each editable property compares against the current value first, so assigning
                // the same value raises no ItemChanged and leaves MemberModified alone; a real
                // change notifies the owner list and then marks the curve modified.
                if (AxisText == value)
                {
                    return;
                }
                axisText = value;
                OnRecordChanged();
                MemberModified = true;
                return;
            }
        }
        public System.Drawing.Color AxisColor
        {
            get
            {
                return axisColor;
            }
            set
            {
                // DisplayAxis and DisplayCurve also assign this property from the device colour,
                // so a paint can raise ItemChanged and set MemberModified when the stored colour
                // differs.
                if (AxisColor == value)
                {
                    return;
                }
                axisColor = value;
                OnRecordChanged();
                MemberModified = true;
                return;
            }
        }
        public int CurveLineWidth
        {
            get
            {
                return curveLineWidth;
            }
            set
            {
                if (CurveLineWidth == value)
                {
                    return;
                }
                curveLineWidth = value;
                OnRecordChanged();
                MemberModified = true;
                return;
            }
        }
        public bool AxisLocatedLeft
        {
            get
            {
                return axisLocatedLeft;
            }
            set
            {
                if (AxisLocatedLeft == value)
                {
                    return;
                }
                // The new side takes effect on the next DisplayAxis and position tip, which derive
                // their layout from this flag.
                axisLocatedLeft = value;
                OnRecordChanged();
                MemberModified = true;
                return;
            }
        }

        // Those hole member varaibles, which will not expect to be displayed or modified.
        // The curveDisplayed field is excluded, it can used to deleted a displayedCurve from the displayList too.
        public bool CurveDisplayed
        {
            get
            {
                return curveDisplayed;
            }
            set
            {
                if (CurveDisplayed == value)
                {
                    return;
                }
                curveDisplayed = value;
                OnRecordChanged();
                MemberModified = true;
                return;
            }
        }
        public bool AxisDisplayed
        {
            get
            {
                return axisDisplayed;
            }
            set
            {
                if (AxisDisplayed == value)
                {
                    return;
                }
                axisDisplayed = value;
                OnRecordChanged();
                MemberModified = true;
                return;
            }
        }
        public bool PeakBaseLineDisplayed
        {
            get
            {
                return peakBaseLineDisplayed;
            }
            set
            {
                if (PeakBaseLineDisplayed == value)
                {
                    return;
                }
                // DisplayCurve reads this property before drawing each filtered-peak baseline
                // segment.
                peakBaseLineDisplayed = value;
                OnRecordChanged();
                MemberModified = true;
                return;
            }
        }
        public bool PeakDataDisplayed
        {
            get
            {
                return peakDataDisplayed;
            }
            set
            {
                if (PeakDataDisplayed == value)
                {
                    return;
                }
                peakDataDisplayed = value;
                OnRecordChanged();
                MemberModified = true;
                return;
            }
        }

        // Those are not modifiable data members
        public int IndexInList
        {
            // Requires parent to be the owning DisplayedCurveList; IndexOf gives -1 for a curve
            // not in it. DisplayAxis and DisplayCurve use this index into the DetectorDataList, so
            // curve i draws detector data i.
            get
            {
                return ((DisplayedCurveList)(parent)).IndexOf(this);
            }
        }
        public int IndexInList_1_Based
        {
            get
            {
                // One-based form for display, e.g. the third curve reports 3.
                return ((DisplayedCurveList)(parent)).IndexOf(this) + 1;
            }
        }

        // Those are not intended to be used by other reasons but for displaying
        public float DisplayedBegin
        {
            get
            {
                return displayedBegin;
            }
            set
            {
                if (DisplayedBegin == value)
                {
                    return;
                }
                displayedBegin = value;
                OnRecordChanged();

                // The value is stored and announced first, but MemberModified is set only when the
                // owner list persists ranges, matching DeSerialize, which ignores stored ranges
                // otherwise. The mapping is not recomputed here.
                DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
                if (displayedCurveList.DisplayedRangeSaved)
                    MemberModified = true;

                return;
            }
        }
        public float DisplayedEnd
        {
            get
            {
                return displayedEnd;
            }
            set
            {
                if (DisplayedEnd == value)
                {
                    return;
                }
                displayedEnd = value;
                OnRecordChanged();

                DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
                if (displayedCurveList.DisplayedRangeSaved)
                    MemberModified = true;

                return;
            }
        }
        #endregion Inerface to property view control of DevExpress

        /// <summary>
        /// Each control is disposed and nulled on its own, so a partly created set or a second call
        /// is handled.
        /// </summary>
        public void DisposeZommingAndScrollingControls()
        {
            // Dispose the zoom-in and zoom-out control button
            if (vScrollBar != null)
            {
                vScrollBar.Dispose();
                vScrollBar = null;
            }
            if (pictureBox_Slider != null)
            {
                pictureBox_Slider.Dispose();
                pictureBox_Slider = null;
            }

            if (simpleButton_ZoomIn != null)
            {
                simpleButton_ZoomIn.Dispose();
                simpleButton_ZoomIn = null;
            }
            if (simpleButton_ZoomOut != null)
            {
                simpleButton_ZoomOut.Dispose();
                simpleButton_ZoomOut = null;
            }

            return;
        }

        /// <summary>
        /// Draws the vertical value axis into this curve's own rectangle: axis line, tick marks
        /// with vertical value labels placed so they never overlap, and the vertical title. It
        /// returns false, after resetting the range to minimum..maximum and requesting a relayout,
        /// when two consecutively drawn labels produce the same text, i.e. the rounding can no
        /// longer tell neighbouring ticks apart; otherwise it restores the caller's clip and
        /// transform and returns true.
        /// </summary>
        public bool DisplayAxis(Graphics gf,
        DetectorData detectorData)
        {
            DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");

            // For Generic detector data the axis follows the device's curve colour; other purposes
            // keep the colour stored on the curve.
            if (detectorDataList[IndexInList].purposes == DetectorData.enum_Purposes.Generic)
            {
                AxisColor = detectorDataList[IndexInList].device.curveColor;
            }

            DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");

            // Tick spacing is derived from the absolute span, so an inverted range still yields a
            // step.
            float selectedDifference = System.Math.Abs(displayedEnd - displayedBegin);
            Pen pen_Zero = new Pen(new SolidBrush(Color.Black), 1);
            Rectangle myRect = new Rectangle(0, 0, locatedRectangle.Width, locatedRectangle.Height);

            // Refresh the mapping so tick rows use the current range and height.
            UpdateMappingData();
            Region myRegion = gf.Clip;
            System.Drawing.Drawing2D.Matrix myMatrix = gf.Transform;


            gf.Transform = translateMatrix;


            // The clip is the axis rectangle widened by 20 pixels on each side, joined with a
            // strip of the time axis's height directly below it, so label text may extend into
            // those areas.
            Region clipRegion = new Region(new RectangleF(myRect.Left - 20, myRect.Top, myRect.Width + 40, myRect.Height));
            Rectangle myRectangle2 = displayedCurveList.displayedTimeAxis.locatedRectangle;
            Rectangle timeAxisRectangle = new Rectangle(0, 0, myRectangle2.Width, myRectangle2.Height);
            Rectangle timeAxisRectangleInClip = new Rectangle(0, myRect.Bottom, myRect.Width, timeAxisRectangle.Height);
            clipRegion.Union(timeAxisRectangleInClip);
            gf.Clip = clipRegion;

            int _valueXPosition;
            int _axisLineXPosition;
            int _valueXMappingOffset;
            int _textXOffsetBecauseOf_valueXPosition;
            int _textYMaxHeight;
            int _locationXForVerticalLine;
            int _textXOffsetBecauseOf_locationXForLeftVerticalLine;
            // Layout as fractions of the axis width W with integer division; for W = 100 on this
            // side: line at x 100, tick marks from x 90 to 100, value labels at x 50, title at x
            // 5, both fonts limited to under 40 pixels high.
            if (AxisLocatedLeft)
            {
                _valueXPosition = myRect.Left + myRect.Width;
                _axisLineXPosition = _valueXPosition;
                _valueXMappingOffset = myRect.Width / 2 * 2 / 10; // 20%
                _valueXPosition = _valueXPosition - _valueXMappingOffset; // -10%
                _textXOffsetBecauseOf_valueXPosition = myRect.Width / 2 * 8 / 10; // 40%
                _locationXForVerticalLine = myRect.Width / 2; // 50%
                _textYMaxHeight = myRect.Width / 2 * 8 / 10; // 40%
                _textXOffsetBecauseOf_locationXForLeftVerticalLine = myRect.Width / 2 / 10; // 5%
            }
            else
            {
                // For W = 100 on this side: line at x 0, tick marks from x 0 to 10, value labels
                // at x 15, title at x 55 (100 - 45).
                _valueXPosition = myRect.Left;
                _valueXMappingOffset = myRect.Width / 2 * 2 / 10; // 20%
                _axisLineXPosition = _valueXPosition;
                _textXOffsetBecauseOf_valueXPosition = myRect.Width / 2 * 8 / 10; // 40%
                _locationXForVerticalLine = _valueXPosition + _valueXMappingOffset + myRect.Width / 2 / 10; // 10% ;
                _textYMaxHeight = myRect.Width / 2 * 8 / 10; // 40%
                _textXOffsetBecauseOf_locationXForLeftVerticalLine = myRect.Width - myRect.Width / 2 * 9 / 10;  // 5%
            }

            SizeF sizef;
            // Fit the title font: start at 72 points and shrink one point at a time until the
            // measured height of axisText is below _textYMaxHeight, stopping at 1 point in any
            // case.
            int fontsize = 72;
            Font validFont = null;
            string str = axisText;
            while (true)
            {
                validFont = new Font("Arial", fontsize, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(136)));
                if (fontsize == 1) break;
                sizef = gf.MeasureString(str, validFont);
                if (sizef.Height < _textYMaxHeight)
                    break;
                fontsize--;
            }

            // The tick-label font is fitted the same way against
            // _textXOffsetBecauseOf_valueXPosition, still measuring axisText, so its size follows
            // the title rather than the labels.
            fontsize = 72;
            Font validFont2 = null;
            while (true)
            {
                validFont2 = new Font("Arial", fontsize, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(136)));
                if (fontsize == 1) break;
                sizef = gf.MeasureString(str, validFont2);
                if (sizef.Height < _textXOffsetBecauseOf_valueXPosition)
                    break;
                fontsize--;
            }

            SolidBrush myBrush_Pen = null;
            myBrush_Pen = new SolidBrush(AxisColor);

            Pen myPen = new Pen(AxisColor);
            // multipleTimes maps values onto an integer grid whose step is 1/multipleTimes. For a
            // span above 1 it finds the first power p >= 1 with (int)span / 10^p == 0 and uses
            // 10^-(p-1): span 250 gives p = 3, multiplier 0.01, step 100. For a span of 1 or less
            // it finds the first p >= 1 with span * 10^p > 1: span 0.5 gives multiplier 10, step
            // 0.1.
            float multipleTimes = 1.0f;
            if (selectedDifference > 1.0f)
            {
                double power_10 = 1.0f;
                while (true)
                {
                    if ((int)(selectedDifference) / (int)(System.Math.Pow(10, power_10)) == 0)
                    {
                        multipleTimes = 1.0f / ((float)(System.Math.Pow(10, (power_10 - 1))));
                        break;
                    }
                    power_10 += 1;
                }
            }
            else
            {
                double power_10 = 1.0f;
                while (true)
                {
                    if (selectedDifference * System.Math.Pow(10, power_10) > 1.0f)
                    {
                        multipleTimes = (float)(System.Math.Pow(10, power_10));
                        break;
                    }
                    power_10 += 1;
                }
            }

            // Grid indices of the range ends, truncated toward zero; with begin 0, end 250 and
            // multiplier 0.01 they are 0 and 2, and the loop below tries indices -1..3, keeping
            // values inside the range: 0, 100, 200.
            int integralBegin = (int)(displayedBegin * multipleTimes);
            int integralEnd = (int)(displayedEnd * multipleTimes);

            // myRegion1 accumulates the rectangles of labels already drawn; a candidate label is
            // drawn only if it does not intersect them, and displayedCount counts labels drawn
            // over all passes.
            Region myRegion1 = new Region();
            myRegion1.MakeEmpty();
            int displayedCount = 0;
            float decimalTimes = 0.0f;
            bool decimalPassesStarted = false;
            int power_10_Decimal = 1;
            int displayed_Decimal = 0;
            string strSaved = "";
            // The first pass uses whole grid steps. While fewer labels than the limit are drawn,
            // further passes follow: the pass right after the first still uses offset 0, then
            // offsets 0.1 to 0.9 of a step, so with step 100 the candidates become 10, 110, 210,
            // then 20, 120, 220 and so on, each placed only where its label fits.
            while (true)
            {
                for (int valueOrder = integralBegin - 1; valueOrder <= integralEnd + 1; valueOrder++)
                {
                    float valueToBeDisplayed = (valueOrder + decimalTimes) / multipleTimes;
                    if (valueToBeDisplayed >= displayedBegin && valueToBeDisplayed <= displayedEnd)
                    {
                        float valueMapped = GetMappedDisplayedValue(valueToBeDisplayed);
                        float roundedValue = valueToBeDisplayed;
                        // Round to 3 decimals; if a nonzero value rounds to 0, retry with 5, 7 and
                        // more decimals until something survives, so 0.0004 prints as 0.0004
                        // rather than 0.
                        int posPower_10 = 3;
                        while (valueToBeDisplayed != 0.0f)
                        {
                            roundedValue = (float)(System.Math.Round(valueToBeDisplayed, posPower_10));// Eliminate those very small decimal, if that has no meanings.
                            if (roundedValue != 0.0f)
                            {
                                break;
                            }
                            posPower_10 += 2;
                        }
                        str = roundedValue.ToString();
                        sizef = gf.MeasureString(str, validFont2);

                        RectangleF strRectangle;
                        // Labels are drawn rotated, so the rectangle is sizef.Height wide and
                        // sizef.Width tall, centred on the tick's row and pushed back inside when
                        // it would pass the bottom (made to end at the rectangle's height) or the
                        // top (row 0).
                        if ((int)(valueMapped - (sizef.Width / 2) + sizef.Width) > myRect.Height)
                        {
                            strRectangle = new RectangleF(_locationXForVerticalLine, myRect.Height - sizef.Width, sizef.Height, sizef.Width);
                        }
                        else if ((int)(valueMapped - sizef.Width / 2) < 0)
                        {
                            strRectangle = new RectangleF(_locationXForVerticalLine, 0, sizef.Height, sizef.Width);
                        }
                        else
                        {
                            strRectangle = new RectangleF(_locationXForVerticalLine, valueMapped - sizef.Width / 2, sizef.Height, sizef.Width);
                        }
                        RectangleF strRectangle1;
                        strRectangle1 = strRectangle;
                        float h = strRectangle1.Height;
                        float _v = strRectangle1.Top + strRectangle1.Height / 2;
                        strRectangle1.Y = _v - h / 2;
                        strRectangle1.Height = h;

                        Region myRegion2 = new Region(strRectangle1);
                        bool displayLeftVerticalLine = false;
                        // The first drawn label starts the occupied region; later candidates are
                        // tested against it below.
                        if (myRegion1.IsEmpty(gf))
                        {
                            GraphicRelateds.DrawString_Vertical(gf, str, validFont2, myBrush_Pen,
                            strRectangle);
                            myRegion1 = myRegion2;
                            displayedCount++;
                            // strSaved holds the text of the last drawn label. If the new label
                            // reads the same, the range is reset to minimum..maximum, the relayout
                            // flag and refresh are issued when a picture box is attached, and
                            // false is returned without drawing the rest.
                            if (str == strSaved)
                            {
                                DisplayedBegin = minimum;
                                DisplayedEnd = maximum;
                                if (pictureBox_DetectorCurve_Tag != null)
                                {
                                    pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
                                    pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
                                }
                                return false;

                            }
                            else
                            {
                                strSaved = str;
                            }
                            displayLeftVerticalLine = true;
                        }
                        else
                        {
                            // Intersect changes myRegion2 in place and it serves only as the test;
                            // the label's own rectangle is added to the occupied region when it is
                            // drawn.
                            myRegion2.Intersect(myRegion1);
                            if (myRegion2.IsEmpty(gf))
                            {
                                GraphicRelateds.DrawString_Vertical(gf, str, validFont2, myBrush_Pen,
                                strRectangle);
                                myRegion1.Union(new Region(strRectangle1));
                                displayedCount++;
                                // Same repeated-text check as for the first label.
                                if (str == strSaved)
                                {
                                    DisplayedBegin = minimum;
                                    DisplayedEnd = maximum;
                                    if (pictureBox_DetectorCurve_Tag != null)
                                    {
                                        pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
                                        pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
                                    }
                                    return false;

                                } else
                                {
                                    strSaved = str;
                                }
                                displayLeftVerticalLine = true;
                            }
                        }
                        // A tick mark is drawn for each label actually drawn, across the axis-side
                        // tenth of the width at the value's row.
                        if (displayLeftVerticalLine)
                        {
                            if (AxisLocatedLeft)
                            {
                                gf.DrawLine(new Pen(new SolidBrush(AxisColor), 1),
                                    _valueXPosition, valueMapped,
                                    myRect.Left + myRect.Width, valueMapped);
                            }
                            else
                            {
                                gf.DrawLine(new Pen(new SolidBrush(AxisColor), 1),
                                    _valueXPosition, valueMapped,
                                    _valueXPosition + _valueXMappingOffset, valueMapped);
                            }
                        }
                    }
                }
                // Upper bound on labels per axis: 61 normally, 16 and 9 for the two list names
                // checked here; the passes stop once displayedCount reaches it.
                int _maxFrequency = 61;
                if (detectorDataList != null)
                {
                    if (detectorDataList.name == "cIE_CIEXYZ_DetectorDataList") 
                    {
                        _maxFrequency = 16;
                    }
                    else if (detectorDataList.name == "cIE_CIELUV_DetectorDataList")
                    {
                        _maxFrequency = 9;
                    }
                }
                if (displayedCount >= _maxFrequency) break;
                if (!decimalPassesStarted)
                {
                    power_10_Decimal *= 10;
                    displayed_Decimal = 0;
                    decimalPassesStarted = true;
                }
                else
                {
                    displayed_Decimal += 1;
                    decimalTimes = 1.0f / power_10_Decimal * displayed_Decimal;
                    if (displayed_Decimal == power_10_Decimal)
                        break;
                }
            }

            // The axis line spans the full rectangle height on the side chosen above.
            gf.DrawLine(new Pen(new SolidBrush(AxisColor), 1),
                _axisLineXPosition, 0,
                _axisLineXPosition, myRect.Height);

            // The title is centred vertically at the title offset computed for the chosen side.
            str = axisText;
            sizef = gf.MeasureString(str, validFont);

            RectangleF strRectangle2 = new RectangleF(_textXOffsetBecauseOf_locationXForLeftVerticalLine,
                myRect.Height / 2 - sizef.Width / 2,
                sizef.Height, sizef.Width);

            GraphicRelateds.DrawString_Vertical(gf, str, validFont, myBrush_Pen,
                strRectangle2);

            // Restore the clip and transform saved at the top.
            gf.Clip = myRegion;
            gf.Transform = myMatrix;

            return true;
        }

        /// <summary>
        /// Shows the value under the pointer: when no acquisition thread is alive it moves the
        /// slider box beside the pointer and prints the axis value there, then it writes a value to
        /// the main form's status item. Any exception is caught and ignored, so a failure only
        /// leaves the tip or caption stale.
        /// </summary>
        public void Display_PositionTip(Point point)
        {
            DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

            // Data counts as being collected while startToRun exists and is alive; in that state
            // the slider box is neither moved nor drawn.
            bool collectingData = detectorDataList.startToRun != null && detectorDataList.startToRun.IsAlive;
            try
            {
                if (pictureBox_DetectorCurve_Tag == null && cIE_PictureBox == null)
                {
                    return;
                }

                Graphics gf = null;
                Rectangle rect = new Rectangle(0, 0, 0, 0);
                System.Drawing.SolidBrush myBrush = null;
                Pen myPen = null;
                if (!collectingData)
                {
                    pictureBox_Slider.Visible = true;
                    if (AxisLocatedLeft)
                    {
                        // The box is 50 pixels tall with its bottom at the pointer row and half
                        // the axis width wide, placed on the label side: the right half when
                        // AxisLocatedLeft, the left half otherwise.
                        pictureBox_Slider.Location = new Point(locatedRectangle.Left + locatedRectangle.Width / 2 + 1, point.Y - 50);
                    }
                    else
                    {
                        pictureBox_Slider.Location = new Point(locatedRectangle.Left + 1, point.Y - 50); 

                    }
                    pictureBox_Slider.Size = new Size(locatedRectangle.Width / 2 - 1, 50);
                    // Refresh first, then draw directly through CreateGraphics; the graphics, pen
                    // and brush made here are disposed after the text is drawn.
                    pictureBox_Slider.Refresh();
                    rect = new Rectangle(0, 0,
                        pictureBox_Slider.ClientRectangle.Width - 1,
                        pictureBox_Slider.ClientRectangle.Height - 1);
                    gf = pictureBox_Slider.CreateGraphics();

                    myBrush = new SolidBrush(Color.Black);
                    myPen = new Pen(myBrush, 1);
                    gf.DrawRectangle(myPen, rect);
                }

                // The pointer row is converted to this curve's local coordinates before inverting
                // the mapping.
                float lv_pointedValue = GetPointedValue(point.Y - locatedRectangle.Top);
                float lv_pointedValue1 = lv_pointedValue;

                // Decimals for the tip: 2 for the two named colour lists, 1 for the Transmittion
                // application, 3 for Absorption, otherwise 0, so 12.346 shows as 12 in the default
                // case.
                int power10 = 0;
                if(detectorDataList.name == "cIE_CIEXYZ_DetectorDataList" ||
              detectorDataList.name == "cIE_CIELUV_DetectorDataList")
                {
                    power10 = 2;
                } 
                else if(mainForm.curApplication == MainForm.enum_Applications.Transmittion)
                {
                    power10 = 1;
                }
                else if (mainForm.curApplication == MainForm.enum_Applications.Absorption)
                {
                    power10 = 3;
                }
                lv_pointedValue1 = (float)(System.Math.Round(lv_pointedValue, power10));
                if (!collectingData)
                {
                    GraphicRelateds.DrawString_Vertical(gf, lv_pointedValue1.ToString(),
                        pictureBox_Slider_Font,
                        myBrush,
                        rect);
                    gf.Dispose();
                    myPen.Dispose();
                    myBrush.Dispose();
                }

                // For the two colour lists the status item shows this axis value; for the others
                // it shows the response the time axis finds at the pointer, rounded by the same 3,
                // 5, 7 decimals rule as the axis labels.
                float pointedSensorValue = lv_pointedValue1;
                DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
                lv_pointedValue = displayedCurveList.displayedTimeAxis.GetPointedDetectorPointResponse(point);
                power10 = 3;
                lv_pointedValue1 = 0;
                while (lv_pointedValue != 0.0f)
                {
                    lv_pointedValue1 = (float)(System.Math.Round(lv_pointedValue, power10));
                    if (lv_pointedValue1 != 0.0f)
                    {
                        break;
                    }
                    power10 += 2;
                }

                if (detectorDataList.name == "cIE_CIEXYZ_DetectorDataList") mainForm.barStaticItem_SensorValue.Caption = "y Value: " + pointedSensorValue.ToString();
                else if (detectorDataList.name == "cIE_CIELUV_DetectorDataList") mainForm.barStaticItem_SensorValue.Caption = "v Value: " + pointedSensorValue.ToString();
                else mainForm.barStaticItem_SensorValue.Caption = "Sensor Value: " + lv_pointedValue1.ToString();
            }
            catch (Exception ex)
            {
            }
            return;
        }

        /// <summary>
        /// Hides the slider; skipped for curves without a detector-curve picture box, and any
        /// exception from the slider is swallowed.
        /// </summary>
        public void Invisible_PositionTip()
        {
            try
            {
                if (pictureBox_DetectorCurve_Tag == null)
                {
                    return;
                }
                pictureBox_Slider.Visible = false;
            }
            catch (Exception ex)
            {
            }
            return;
        }


        // Those are not related to display anymore. 08-03-2011
        public void UpdateDisplayedDataRange(Rectangle selectedRectangle)
        {
            // Rows grow downward, so the selection's bottom edge gives the new lower value and its
            // top edge the upper one; both are made local with locatedRectangle.Top and inverted
            // through the current mapping, which must be up to date.
            DisplayedBegin = GetPointedValue(selectedRectangle.Bottom - locatedRectangle.Top);
            DisplayedEnd = GetPointedValue(selectedRectangle.Top - locatedRectangle.Top);
            return;
        }

        /// <summary>
        /// Keeps displayedBegin and changes the end by span times factor. Below 1 the span becomes
        /// span * factor (0.5 turns 0..100 into 0..50); above 1 the end moves up by span * factor
        /// (2 turns 0..100 into 0..300); exactly 1 changes nothing. The mapping is recomputed
        /// afterwards.
        /// </summary>
        public void ExpandDisplayedDataRange(float factor)
        {
            float displayedDifference = displayedEnd - displayedBegin;
            displayedDifference = displayedDifference * factor;

            if (factor < 1)
                DisplayedEnd = DisplayedBegin + displayedDifference;
            else if (factor > 1)
                DisplayedEnd += displayedDifference;

            UpdateMappingData();
            return;
        }

        /// <summary>
        /// Shifts both ends by the same amount, keeping the span, then recomputes the mapping.
        /// </summary>
        public void TranslateDisplayedDataRange(float displacement)
        {
            DisplayedBegin = displayedBegin + displacement;
            DisplayedEnd = displayedEnd + displacement;

            UpdateMappingData();
            return;
        }

        /// <summary>
        /// Maps begin to the bottom row and end to row 0: factor = height / (begin - end), displace
        /// = height - factor * begin. For height 200 and range 0..100, factor = -2 and displace =
        /// 200, so 0 maps to 200, 50 to 100 and 100 to 0. When begin equals end the factor is 1,
        /// putting that value on the bottom row and others one row per unit below it.
        /// </summary>
        public void UpdateMappingData()
        {
            Rectangle myRect = new Rectangle(0, 0, locatedRectangle.Width, locatedRectangle.Height);
            if (displayedEnd - displayedBegin != 0)
            {
                mappingFactor = myRect.Height / (displayedBegin - displayedEnd);
            }
            else
            {
                mappingFactor = 1.0f;
            }
            mappingDisplace = myRect.Height - mappingFactor * displayedBegin;
            return;
        }

        /// <summary>
        /// Value to pixel row with the stored mapping; callers run UpdateMappingData first when the
        /// range or size has changed.
        /// </summary>
        public float GetMappedDisplayedValue(float rawValue)
        {
            return mappingFactor * rawValue + mappingDisplace;
        }

        /// <summary>
        /// Inverse of GetMappedDisplayedValue: with factor -2 and displace 200, row 100 gives 50. A
        /// zero factor, as on a new curve before any mapping, returns 0 instead of dividing.
        /// </summary>
        public float GetPointedValue(float pointed_Y)
        {
            if (mappingFactor != 0)
            {
                return (pointed_Y - mappingDisplace) / mappingFactor;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Paints the part of this curve inside clippedRectangle, given in the same coordinates as
        /// the owner list's locatedRectangle. It holds this curve's mutex and then the detector
        /// data's mutex for the whole paint, releasing them in reverse order in finally blocks, so
        /// other code taking both must use the same order. By detector list name it draws a 1931 or
        /// 1976 chromaticity diagram or the response polyline with filtered-peak baselines, then
        /// records the range in the history lists.
        /// </summary>
        public void DisplayCurve(System.Drawing.Graphics gf,
            Rectangle clippedRectangle,// Only one RECTANGLE needs to be paint.
            DetectorData mainDetectorData,
            Rectangle primaryScreen_Bounds)
        {
            // The mutex was created with a fixed name, so every DisplayedCurve holds the same
            // system-wide mutex and paints of different curves wait for one another.
            tobeExclusivelyUsed.WaitOne();
            try
            {
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
            // The detector list comes from mainDetectorData, but the data drawn is the entry at
            // this curve's IndexInList.
            DetectorDataList detectorDataList = (DetectorDataList)mainDetectorData.Get_ParentObject("DetectorDataList");
            if (detectorDataList[IndexInList].purposes == DetectorData.enum_Purposes.Generic)
            {
                AxisColor = detectorDataList[IndexInList].device.curveColor;
            }
            
            Pen pen = null;
            pen = new Pen(new SolidBrush(AxisColor), CurveLineWidth);

            // Filtered peaks get this red 1-pixel pen for their baselines; other peaks get the
            // bridge pen in the axis colour.
            Pen pen_Filtered = new Pen(new SolidBrush(System.Drawing.Color.Red), 1);

            Pen pen_BridgeLine = new Pen(new SolidBrush(AxisColor), 1);

            Pen pen_PeakBaseLine = null;
            Pen pen_PeakBase = new Pen(new SolidBrush(System.Drawing.Color.Black), 2);
            Pen pen_Blue = new Pen(new SolidBrush(System.Drawing.Color.Blue), 2);
            Pen pen_White = new Pen(new SolidBrush(System.Drawing.Color.White), 2);
            Pen pen_Red = new Pen(new SolidBrush(System.Drawing.Color.Red), 2);

            // myRect is clippedRectangle in the list's local coordinates, taken before
            // clippedRectangle is clamped below; its left and right edges give the visible time
            // window.
            Rectangle myRect = new Rectangle(
                clippedRectangle.Left - displayedCurveList.locatedRectangle.Left,
                clippedRectangle.Top - displayedCurveList.locatedRectangle.Top,
                clippedRectangle.Width, clippedRectangle.Height);

            UpdateMappingData();
            displayedCurveList.displayedTimeAxis.UpdateMappingData();
            // The visible time window comes from inverting the time-axis mapping at the repaint
            // area's left and right columns; the polyline loops skip points outside it.
            float displayedTimeBegin = displayedCurveList.displayedTimeAxis.GetPointedValue(myRect.Left);
            float displayedTimeEnd = displayedCurveList.displayedTimeAxis.GetPointedValue(myRect.Left + myRect.Width);
            Region saved = gf.Clip;
            System.Drawing.Drawing2D.Matrix myMatrix = gf.Transform;
            // Drawing uses the list's translate matrix, so coordinates below are relative to the
            // list's rectangle.
            gf.Transform = displayedCurveList.translateMatrix;
            // It seems that the Area of clip must be adjusted.
            // if the curve_Pen is wider, the boundaries between display areas and beyond it will be paint a little more.
            // Paint to the "background" will be clipped. But paint to the boundaries that belong to the neighboring area, will make  beyondthe "foregrond"
            // Modified on 5/3/2009
            if (clippedRectangle.X < displayedCurveList.locatedRectangle.Left)
            {
                // Clamp the repaint rectangle to the list's rectangle before it becomes the clip;
                // an X lying left of the list is moved to the list's left edge.
                clippedRectangle.X = displayedCurveList.locatedRectangle.Left;
            }
            if (clippedRectangle.X + clippedRectangle.Width > displayedCurveList.locatedRectangle.Right)
            {
                clippedRectangle.Width = displayedCurveList.locatedRectangle.Right - clippedRectangle.Left;
            }
            if (clippedRectangle.Y < displayedCurveList.locatedRectangle.Top)
            {
                clippedRectangle.Y = displayedCurveList.locatedRectangle.Top;
            }
            if (clippedRectangle.Y + clippedRectangle.Height > displayedCurveList.locatedRectangle.Bottom)
            {
                clippedRectangle.Height = displayedCurveList.locatedRectangle.Bottom - clippedRectangle.Top;
            }
            // "clippedRectangle" is the REAL clipped rectangle that must be painted. Others are unioned with it.

            gf.Clip = new Region(new Rectangle(
                clippedRectangle.Left - displayedCurveList.locatedRectangle.Left,
                clippedRectangle.Top - displayedCurveList.locatedRectangle.Top,
                clippedRectangle.Width, clippedRectangle.Height));

            // The same local rectangle clips segments; GetClippedLineToDraw adjusts both endpoints
            // through ref and carries lastOutBounds and first from one call to the next.
            CEO_RectangleClip myClip = new CEO_RectangleClip(
                clippedRectangle.Left - displayedCurveList.locatedRectangle.Left,
                clippedRectangle.Top - displayedCurveList.locatedRectangle.Top,
                clippedRectangle.Width, clippedRectangle.Height);


            DetectorData detectorData = detectorDataList[IndexInList];
            sourceObject = detectorData; // Here is the quick pass. This is a back-door for the displayed curve until "mainDetectorData" is passed to this function
            // The detector data's own mutex is held while its point and peak lists are read, and
            // released in the inner finally.
            detectorData.tobeExclusivelyUsed.WaitOne();
            try
            {

            DetectorPointList detectorPointList = detectorData.detectorPointList;

                    // dp_FirstInBounds holds the previous point of the pair being joined.
                    DetectorPoint dp_FirstInBounds = null;

                    Peak peak;
                    float baselineBeginTime, baselineEndTime;

                    PointF first = new PointF(0, 0);
                    bool lastOutBounds = false;

                    // The two colour-space lists draw a chromaticity diagram with the time axis as
                    // the horizontal mapping; any other list draws the response curve.
                    if (detectorDataList.name == "cIE_CIEXYZ_DetectorDataList")
                    {
                        // On the first paint the outline path is created and filled from the
                        // segments drawn below; once both path and bitmap exist, the bitmap is
                        // drawn first, scaled to the list's rectangle, so outline and markers land
                        // on top.
                        bool computeGAMUT = false;
                        if (gp_cIE1931_GAMUT == null)
                        {
                            computeGAMUT = true;
                            gp_cIE1931_GAMUT = new System.Drawing.Drawing2D.GraphicsPath();
                        }
                        else if (bm_cIE1931_GAMUT != null)
                        {
                            gf.DrawImage(bm_cIE1931_GAMUT, 0, 0, displayedCurveList.locatedRectangle.Width, displayedCurveList.locatedRectangle.Height);
                        }

                        PairedFloatValue pairedFromStd_Last_1931 = null;
                        PairedFloatValue pairedFromStd_Now_1931 = null;

                        Font font_1 = new Font("Arial", 8, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(136)));
                        SolidBrush blueBrush = new SolidBrush(System.Drawing.Color.Blue);

                        // Consecutive gamut points are joined with black 2-pixel segments. At each
                        // interior point a 5-pixel tick is drawn, rotated by the direction from
                        // the previous to the next point plus 180 degrees so it stands across the
                        // outline; for even indices whose observer value lies strictly between 455
                        // and 635 that value is printed as an integer beside the tick.
                        for (int i = 0; i < mainForm.cIE.cIE1931_GAMUT.Count; i++)
                        {
                            pairedFromStd_Now_1931 = mainForm.cIE.cIE1931_GAMUT[i];
                            if (pairedFromStd_Last_1931 == null)
                            {
                                pairedFromStd_Last_1931 = pairedFromStd_Now_1931;
                            }
                            else
                            {
                                PointF p1 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(pairedFromStd_Last_1931.floatValue_1), GetMappedDisplayedValue(pairedFromStd_Last_1931.floatValue_2));
                                PointF p2 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(pairedFromStd_Now_1931.floatValue_1), GetMappedDisplayedValue(pairedFromStd_Now_1931.floatValue_2));
                                gf.DrawLine(pen_PeakBase, p1.X, p1.Y, p2.X, p2.Y);
                                if (computeGAMUT)
                                {
                                    gp_cIE1931_GAMUT.AddLine(p1.X, p1.Y, p2.X, p2.Y);
                                }

                                if (i + 1 < mainForm.cIE.cIE1931_GAMUT.Count)
                                {
                                    PairedFloatValue pairedFromStd_2_1931 = mainForm.cIE.cIE1931_GAMUT[i + 1];
                                    PointF p3 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(pairedFromStd_2_1931.floatValue_1), GetMappedDisplayedValue(pairedFromStd_2_1931.floatValue_2));
                                    double radians = Math.Atan2((double)(p3.Y - p1.Y),
                                      (double)(p3.X - p1.X));
                                    float rotDegree = (float)(radians * 180 / Math.PI);
                                    System.Drawing.Drawing2D.Matrix matrix_1 = displayedCurveList.translateMatrix.Clone();
                                    matrix_1.RotateAt(rotDegree + 180, p2);
                                    gf.Transform = matrix_1;

                                    gf.DrawLine(pen_PeakBase, p2.X, p2.Y, p2.X, p2.Y + 5);
                                    // The observer list is indexed with the gamut index i, so it
                                    // needs at least as many entries as the gamut list.
                                    if (mainForm.cIE.cIE1931Observer_X2[i].floatValue_1 > 455 && mainForm.cIE.cIE1931Observer_X2[i].floatValue_1 < 635
                                        && i == ((i / 2) * 2))
                                    {
                                        // The label anchor, 20 pixels along the tick, is
                                        // transformed to device space and the text drawn with an
                                        // identity transform so it stays upright; the translate
                                        // matrix is restored afterwards.
                                        PointF[] points = new PointF[1];
                                        points[0] = new PointF(p2.X, p2.Y + 20);
                                        matrix_1.TransformPoints(points);
                                        gf.Transform = new System.Drawing.Drawing2D.Matrix();
                                        RectangleF rectangleF_Display_CIE = new RectangleF(points[0].X - 10, points[0].Y, 25, 20);
                                        string str = ((int)(mainForm.cIE.cIE1931Observer_X2[i].floatValue_1)).ToString();
                                        gf.DrawString(str, font_1, blueBrush, rectangleF_Display_CIE, new StringFormat(StringFormatFlags.NoClip | StringFormatFlags.NoWrap));
                                    }
                                    gf.Transform = displayedCurveList.translateMatrix;
                                }

                                pairedFromStd_Last_1931 = pairedFromStd_Now_1931;
                            }
                        }
                        // Close the outline from the last point back to the first; an empty gamut
                        // list makes this index access throw.
                        pairedFromStd_Now_1931 = mainForm.cIE.cIE1931_GAMUT[0];
                        PointF p4 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(pairedFromStd_Last_1931.floatValue_1), GetMappedDisplayedValue(pairedFromStd_Last_1931.floatValue_2));
                        PointF p5 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(pairedFromStd_Now_1931.floatValue_1), GetMappedDisplayedValue(pairedFromStd_Now_1931.floatValue_2));
                        gf.DrawLine(pen_PeakBase, p4.X, p4.Y, p5.X, p5.Y);
                        if (computeGAMUT)
                        {
                            gp_cIE1931_GAMUT.AddLine(p4.X, p4.Y, p5.X, p5.Y);
                        }

                        // The measured point is drawn as a short red diagonal, 2 pixels right and
                        // down from its mapped position.
                        PointF p6 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(cIE_PictureBox.detectorData_Spectrum.CIEx), GetMappedDisplayedValue(cIE_PictureBox.detectorData_Spectrum.CIEy));
                        PointF p7 = new PointF(p6.X + 2, p6.Y + 2);
                        gf.DrawLine(pen_Red, p6.X, p6.Y, p7.X, p7.Y);

                        PairedFloatValue ct1 = null;
                        PairedFloatValue ct2 = null;
                        PairedFloatValue e1 = null;
                        PairedFloatValue e2 = null;
                        // The white reference curve pairs entry i of the CIEx and CIEy lists,
                        // taking floatValue_2 of each as x and y, so the CIEy list needs at least
                        // as many entries.
                        for (int i = 0; i < mainForm.cIE.cIE1931_CT_Std_CIEx.Count; i++)
                        {
                            ct1 = mainForm.cIE.cIE1931_CT_Std_CIEx[i];
                            e1 = mainForm.cIE.cIE1931_CT_Std_CIEy[i];
                            if (ct2 == null)
                            {
                                ct2 = ct1;
                                e2 = e1;
                            }
                            else
                            {
                                PointF p1 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(ct2.floatValue_2), GetMappedDisplayedValue(e2.floatValue_2));
                                PointF p2 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(ct1.floatValue_2), GetMappedDisplayedValue(e1.floatValue_2));
                                gf.DrawLine(pen_White, p1.X, p1.Y, p2.X, p2.Y);
                                ct2 = ct1;
                                e2 = e1;
                            }
                        }

                        // On the first paint, right after the outline path was filled, every pixel
                        // of the list's rectangle inside the outline is inverted through both
                        // mappings and coloured; a progress form counts columns, and beeps mark
                        // the start and end.
                        if (bm_cIE1931_GAMUT == null)
                        {
                            MainForm.Beep(3000, 100);
                            ProgressingForm progressingForm = new ProgressingForm();
                            progressingForm.totalCount = displayedCurveList.locatedRectangle.Width;
                            progressingForm.Show();
                            progressingForm.Text = "Retrieve CIExy Bitmap Data  .....";
                            progressingForm.UpdateProgressingControls(1f);
                            bm_cIE1931_GAMUT = new Bitmap(displayedCurveList.locatedRectangle.Width, displayedCurveList.locatedRectangle.Height, gf);
                            // The outline path, the mapping and the bitmap all use the curve area's own coordinates.
                            for (int px = 0; px < displayedCurveList.locatedRectangle.Width; px++)
                            {
                                progressingForm.UpdateProgressingControls(px);
                                for (int py = 0; py < displayedCurveList.locatedRectangle.Height; py++)
                                {
                                    Point pos = new Point(px, py);
                                    if (gp_cIE1931_GAMUT.IsVisible(pos))
                                    {
                                        float value_X = displayedCurveList.displayedTimeAxis.GetPointedValue(px);
                                        float value_Y = GetPointedValue(py);
                                        // X and Y are the inverted horizontal and vertical values;
                                        // the colour uses X/Y, a fixed 0.9 and (1 - X - Y)/Y. For
                                        // X 0.3 and Y 0.6 that gives 0.5, 0.9 and 0.167, scale
                                        // 283.3, so RGB 141, 255, 47.
                                        float cIEx = value_X / value_Y;
                                        float cIEy = 0.9f;
                                        float cIEz = (1 - value_X - value_Y) / value_Y;
                                        float scale = 1.0f;
                                        // Each colour is scaled so that its largest component
                                        // becomes 255. When two components tie for largest, scale
                                        // stays 1.
                                        if (cIEx > cIEy && cIEx > cIEz)
                                            scale = (255 / cIEx);
                                        else if (cIEy > cIEx && cIEy > cIEz)
                                            scale = (255 / cIEy);
                                        else if (cIEz > cIEx && cIEz > cIEy)
                                            scale = (255 / cIEz);

                                        // Negative components, which occur where X + Y exceeds 1,
                                        // are raised to 0 before FromArgb.
                                        System.Drawing.Color new_c = System.Drawing.Color.FromArgb(Math.Max(0, (int)(cIEx * scale)), Math.Max(0, (int)(cIEy * scale)), Math.Max(0, (int)(cIEz * scale)));
                                        bm_cIE1931_GAMUT.SetPixel(px, py, new_c);
                                    }
                                }
                            }
                            MainForm.Beep(200, 100);
                            progressingForm.Dispose();
                            // Invalidate so the picture box repaints, now drawing the finished
                            // bitmap under the outline.
                            cIE_PictureBox.Invalidate();
                        } 
                    }
                    else if (detectorDataList.name == "cIE_CIELUV_DetectorDataList")
                    {
                        // Same sequence for the 1976 diagram, with its own cached path and bitmap,
                        // the measured point from CIEu and CIEv, and a white curve drawn from
                        // single u', v' pairs.
                        bool computeGAMUT = false;
                        if (gp_cIE1976_GAMUT == null)
                        {
                            computeGAMUT = true;
                            gp_cIE1976_GAMUT = new System.Drawing.Drawing2D.GraphicsPath();
                        }
                        else if (bm_cIE1976_GAMUT != null)
                        {
                            gf.DrawImage(bm_cIE1976_GAMUT, 0, 0, displayedCurveList.locatedRectangle.Width, displayedCurveList.locatedRectangle.Height);
                        }

                        PairedFloatValue pairedFromStd_Last_1976 = null;
                        PairedFloatValue pairedFromStd_Now_1976 = null;

                        Font font_1 = new Font("Arial", 8, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(136)));
                        SolidBrush blueBrush = new SolidBrush(System.Drawing.Color.Blue);

                        for (int i = 0; i < mainForm.cIE.cIE1976_GAMUT.Count; i++)
                        {
                            pairedFromStd_Now_1976 = mainForm.cIE.cIE1976_GAMUT[i];
                            if (pairedFromStd_Last_1976 == null)
                            {
                                pairedFromStd_Last_1976 = pairedFromStd_Now_1976;
                            }
                            else
                            {
                                PointF p1 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(pairedFromStd_Last_1976.floatValue_1), GetMappedDisplayedValue(pairedFromStd_Last_1976.floatValue_2));
                                PointF p2 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(pairedFromStd_Now_1976.floatValue_1), GetMappedDisplayedValue(pairedFromStd_Now_1976.floatValue_2));
                                gf.DrawLine(pen_PeakBase, p1.X, p1.Y, p2.X, p2.Y);
                                if (computeGAMUT)
                                {
                                    gp_cIE1976_GAMUT.AddLine(p1.X, p1.Y, p2.X, p2.Y);
                                }

                                if (i + 1 < mainForm.cIE.cIE1976_GAMUT.Count)
                                {
                                    PairedFloatValue pairedFromStd_2_1976 = mainForm.cIE.cIE1976_GAMUT[i + 1];
                                    PointF p3 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(pairedFromStd_2_1976.floatValue_1), GetMappedDisplayedValue(pairedFromStd_2_1976.floatValue_2));
                                    double radians = Math.Atan2((double)(p3.Y - p1.Y),
                                      (double)(p3.X - p1.X));
                                    float rotDegree = (float)(radians * 180 / Math.PI);
                                    System.Drawing.Drawing2D.Matrix matrix_1 = displayedCurveList.translateMatrix.Clone();
                                    matrix_1.RotateAt(rotDegree + 180, p2);
                                    gf.Transform = matrix_1;

                                    gf.DrawLine(pen_PeakBase, p2.X, p2.Y, p2.X, p2.Y + 5);
                                    // Tick labels here also come from cIE1931Observer_X2, indexed
                                    // by the position in the 1976 gamut list.
                                    if (mainForm.cIE.cIE1931Observer_X2[i].floatValue_1 > 455 && mainForm.cIE.cIE1931Observer_X2[i].floatValue_1 < 635
                                        && i == ((i / 2) * 2))
                                    {
                                        PointF[] points = new PointF[1];
                                        points[0] = new PointF(p2.X, p2.Y + 20);
                                        matrix_1.TransformPoints(points);
                                        gf.Transform = new System.Drawing.Drawing2D.Matrix();
                                        RectangleF rectangleF_Display_CIE = new RectangleF(points[0].X - 10, points[0].Y, 25, 20);
                                        string str = ((int)(mainForm.cIE.cIE1931Observer_X2[i].floatValue_1)).ToString();
                                        gf.DrawString(str, font_1, blueBrush, rectangleF_Display_CIE, new StringFormat(StringFormatFlags.NoClip | StringFormatFlags.NoWrap));
                                    }
                                    gf.Transform = displayedCurveList.translateMatrix;
                                }

                                pairedFromStd_Last_1976 = pairedFromStd_Now_1976;
                            }
                        }
                        pairedFromStd_Now_1976 = mainForm.cIE.cIE1976_GAMUT[0];
                        PointF p4 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(pairedFromStd_Last_1976.floatValue_1), GetMappedDisplayedValue(pairedFromStd_Last_1976.floatValue_2));
                        PointF p5 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(pairedFromStd_Now_1976.floatValue_1), GetMappedDisplayedValue(pairedFromStd_Now_1976.floatValue_2));
                        gf.DrawLine(pen_PeakBase, p4.X, p4.Y, p5.X, p5.Y);
                        if (computeGAMUT)
                        {
                            gp_cIE1976_GAMUT.AddLine(p4.X, p4.Y, p5.X, p5.Y);
                        }

                        PointF p6 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(cIE_PictureBox.detectorData_Spectrum.CIEu), GetMappedDisplayedValue(cIE_PictureBox.detectorData_Spectrum.CIEv));
                        PointF p7 = new PointF(p6.X + 2, p6.Y + 2);
                        gf.DrawLine(pen_Red, p6.X, p6.Y, p7.X, p7.Y);

                        // The Planckian locus in u',v' (each pair: u', v').
                        PairedFloatValue ct1 = null;
                        PairedFloatValue ct2 = null;
                        for (int i = 0; i < mainForm.cIE.cIE1976_CT_Std_CIEuv.Count; i++)
                        {
                            ct1 = mainForm.cIE.cIE1976_CT_Std_CIEuv[i];
                            if (ct2 == null)
                            {
                                ct2 = ct1;
                            }
                            else
                            {
                                PointF p1 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(ct2.floatValue_1), GetMappedDisplayedValue(ct2.floatValue_2));
                                PointF p2 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(ct1.floatValue_1), GetMappedDisplayedValue(ct1.floatValue_2));
                                gf.DrawLine(pen_White, p1.X, p1.Y, p2.X, p2.Y);
                                ct2 = ct1;
                            }
                        }
                        
                        if (bm_cIE1976_GAMUT == null)
                        {
                            MainForm.Beep(3000, 100);
                            ProgressingForm progressingForm = new ProgressingForm();
                            progressingForm.totalCount = displayedCurveList.locatedRectangle.Width;
                            progressingForm.Show();
                            progressingForm.Text = "Retrieve CIEuv Bitmap Data  .....";
                            progressingForm.UpdateProgressingControls(1f);
                            bm_cIE1976_GAMUT = new Bitmap(displayedCurveList.locatedRectangle.Width, displayedCurveList.locatedRectangle.Height, gf);
                            for (int px = 0; px < displayedCurveList.locatedRectangle.Width; px++)
                            {
                                progressingForm.UpdateProgressingControls(px);
                                for (int py = 0; py < displayedCurveList.locatedRectangle.Height; py++)
                                {
                                    Point pos = new Point(px, py);
                                    if (gp_cIE1976_GAMUT.IsVisible(pos))
                                    {
                                        float value_X_ = displayedCurveList.displayedTimeAxis.GetPointedValue(px);
                                        float value_Y_ = GetPointedValue(py);
                                        float u = CIE.Calculate_cIEx_1931(value_X_, value_Y_);
                                        float v = CIE.Calculate_cIEy_1931(value_X_, value_Y_);
                                        // The two inverted values go through
                                        // CIE.Calculate_cIEx_1931 and CIE.Calculate_cIEy_1931, and
                                        // the colour is built from the results as u/v, 1 and (1 -
                                        // u - v)/v, scaled so the largest strict component reaches
                                        // 255.
                                        float r = u / v;
                                        float g = 1f;
                                        float b = (1 - u - v) / v;
                                        float scale = 1.0f;
                                        if (r > g && r > b)
                                            scale = (255 / r);
                                        else if (g > r && g > b)
                                            scale = (255 / g);
                                        else if (b > r && b > g)
                                            scale = (255 / b);

                                        // Pixels on the locus's edge may round to a component just below zero.
                                        System.Drawing.Color new_c = System.Drawing.Color.FromArgb(Math.Max(0, (int)(r * scale)), Math.Max(0, (int)(g * scale)), Math.Max(0, (int)(b * scale)));
                                        bm_cIE1976_GAMUT.SetPixel(px, py, new_c);
                                    }
                                }
                            }
                            MainForm.Beep(200, 100);
                            progressingForm.Dispose();
                            cIE_PictureBox.Invalidate();
                        }
                    }
                    else
                    {
                        // Consecutive points are joined; pairs lying wholly before the visible
                        // time window are skipped while advancing, and the loop stops at the first
                        // pair wholly after it, so points must be in time order. A pair straddling
                        // an edge is drawn with both ends clipped to the repaint rectangle.
                        for (int i = 0; i < detectorPointList.Count; i++)
                        {
                            DetectorPoint dp = detectorPointList[i];
                            if (dp_FirstInBounds == null)
                            {
                                dp_FirstInBounds = dp;
                                continue;
                            }
                            else if (dp_FirstInBounds.Time < displayedTimeBegin && dp.Time < displayedTimeBegin)
                            {
                                dp_FirstInBounds = dp;
                                continue;
                            }
                            else if (dp.Time > displayedTimeEnd && dp_FirstInBounds.Time > displayedTimeEnd)
                            {
                                break;
                            }

                            PointF p1 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(dp_FirstInBounds.Time), GetMappedDisplayedValue(dp_FirstInBounds.Response));
                            PointF p2 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(dp.Time), GetMappedDisplayedValue(dp.Response));
                            myClip.GetClippedLineToDraw(ref p1, ref p2, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics);
                            // The curve pen uses AxisColor and CurveLineWidth.
                            gf.DrawLine(pen, p1.X, p1.Y, p2.X, p2.Y);

                            dp_FirstInBounds = dp;
                        }

                        // A peak whose baseline begin and end both lie before, or both after, the
                        // visible window is skipped. For the rest, the peak's points are walked
                        // through the clipper without drawing, then three baseline pieces are
                        // clipped and, for Filtered peaks with PeakBaseLineDisplayed, drawn in
                        // red: a vertical at the end time between curve and baseline, the baseline
                        // itself, and a vertical at the begin time.
                        for (int i = 0; i < detectorData.peakList.Count; i++)
                        {
                            peak = detectorData.peakList[i];
                            if (peak.function == Peak.enum_SupportedFunctions.Filtered)
                                pen_PeakBaseLine = pen_Filtered;
                            else
                                pen_PeakBaseLine = pen_BridgeLine;
                            // The peak's begin and end indices address the detector point list and
                            // must lie within it.
                            baselineBeginTime = detectorData.detectorPointList[peak.indexInMatrix_Begin].Time;
                            baselineEndTime = detectorData.detectorPointList[peak.indexInMatrix_End].Time;
                            if (baselineBeginTime < displayedTimeBegin && baselineEndTime < displayedTimeBegin)
                            {
                                continue;
                            }
                            if (baselineEndTime > displayedTimeEnd && baselineBeginTime > displayedTimeEnd)
                            {
                                continue;
                            }


                            // Clipping state is reset per peak, so one peak's points do not carry
                            // into the next.
                            dp_FirstInBounds = null;
                            lastOutBounds = false;
                            for (int j = peak.indexInMatrix_Begin; j <= peak.indexInMatrix_End; j++)
                            {
                                DetectorPoint dp = detectorPointList[j];

                                if (dp_FirstInBounds == null)
                                {
                                    dp_FirstInBounds = dp;
                                    continue;
                                }
                                else if (dp_FirstInBounds.Time < displayedTimeBegin && dp.Time < displayedTimeBegin)
                                {
                                    dp_FirstInBounds = dp;
                                    continue;
                                }
                                else if (dp.Time > displayedTimeEnd && dp_FirstInBounds.Time > displayedTimeEnd)
                                {
                                    break;
                                }

                                PointF p1 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(dp_FirstInBounds.Time), GetMappedDisplayedValue(dp_FirstInBounds.Response));
                                PointF p2 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(dp.Time), GetMappedDisplayedValue(dp.Response));
                                myClip.GetClippedLineToDraw(ref p1, ref p2, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics);

                                dp_FirstInBounds = dp;
                            }

                            lastOutBounds = false;
                            PointF p3 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(baselineEndTime), GetMappedDisplayedValue(
                                detectorPointList[peak.indexInMatrix_End].Response));
                            PointF p4 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(baselineEndTime), GetMappedDisplayedValue(peak.baseLineEndResponse));
                            myClip.GetClippedLineToDraw(ref p3, ref p4, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.BaseLineSection_Right);

                            if (peak.function == Peak.enum_SupportedFunctions.Filtered && PeakBaseLineDisplayed)
                                gf.DrawLine(pen_PeakBaseLine, p3.X, p3.Y, p4.X, p4.Y);

                            lastOutBounds = false;
                            PointF p5 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(baselineBeginTime), GetMappedDisplayedValue(peak.baseLineBeginResponse));
                            PointF p6 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(baselineEndTime), GetMappedDisplayedValue(peak.baseLineEndResponse));
                            myClip.GetClippedLineToDraw(ref p5, ref p6, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics);
                            // The clipped baseline is drawn from its end point back to its begin
                            // point by swapping into p3 and p4.
                            p3 = p6;
                            p4 = p5;

                            if (peak.function == Peak.enum_SupportedFunctions.Filtered && PeakBaseLineDisplayed)
                                gf.DrawLine(pen_PeakBaseLine, p3.X, p3.Y, p4.X, p4.Y);

                            lastOutBounds = false;
                            PointF p7 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(baselineBeginTime), GetMappedDisplayedValue(peak.baseLineBeginResponse));
                            PointF p8 = new PointF(displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(baselineBeginTime), GetMappedDisplayedValue(
                                detectorPointList[peak.indexInMatrix_Begin].Response));
                            myClip.GetClippedLineToDraw(ref p7, ref p8, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.BaseLineSection_Left);
                            if (peak.function == Peak.enum_SupportedFunctions.Filtered && PeakBaseLineDisplayed)
                                gf.DrawLine(pen_PeakBaseLine, p7.X, p7.Y, p8.X, p8.Y);

                            Pen pen_Red_PeakBase = new Pen(new SolidBrush(System.Drawing.Color.Red), 2);
                            Pen pen_Yellow_PeakBase = new Pen(new SolidBrush(System.Drawing.Color.Yellow), 1);
                        }
                    }
            }
            finally
            {
                detectorData.tobeExclusivelyUsed.ReleaseMutex();
            }

            // Restore the caller's clip and transform.
            gf.Clip = saved;
            gf.Transform = myMatrix;

            // The history lists are created on the first paint; each paint then appends the
            // current begin and end, so the last entries hold the range just drawn, which
            // BackToPreviousDisplayedDataRanges relies on.
            if (displayedBegin_RecentList == null)
            {
                displayedBegin_RecentList = new IndexedFloatValueList(null);
                displayedEnd_RecentList = new IndexedFloatValueList(null);
            }
            displayedBegin_RecentList.Add(new IndexedFloatValue(displayedBegin_RecentList, displayedBegin), 5);
            displayedEnd_RecentList.Add(new IndexedFloatValue(displayedEnd_RecentList, displayedEnd), 5);
            }
            finally
            {
                tobeExclusivelyUsed.ReleaseMutex();
            }
            return;
        }

        /// <summary>
        /// Steps back one range: drops the last history entry, which is the latest painted range,
        /// then applies the new last entries through the properties. With history 0..100, 0..50 it
        /// removes 0..50, sets 0..100 and returns true; with a single entry it empties the lists,
        /// changes nothing and returns false. The lists exist only after DisplayCurve has run once.
        /// </summary>
        public bool BackToPreviousDisplayedDataRanges()
        {
            if (displayedBegin_RecentList.Count > 0)
            {
                displayedBegin_RecentList.RemoveAt(displayedBegin_RecentList.Count - 1);
            }
            if (displayedEnd_RecentList.Count > 0)
            {
                displayedEnd_RecentList.RemoveAt(displayedEnd_RecentList.Count - 1);
            }
            if (displayedBegin_RecentList.Count > 0)
            {
                DisplayedBegin = displayedBegin_RecentList[displayedBegin_RecentList.Count - 1].FloatValue;
            }
            if (displayedEnd_RecentList.Count > 0)
            {
                DisplayedEnd = displayedEnd_RecentList[displayedEnd_RecentList.Count - 1].FloatValue;
            }

            if (displayedBegin_RecentList.Count > 0 || displayedEnd_RecentList.Count > 0)
            {
                return true;
            }
            return false;
        }

        public bool SetData_vScrollBar()
        {
            // The scroll value is the negated begin, so that moving the thumb upward raises the
            // range; the bar therefore runs from -maximum to -minimum. If begin falls outside
            // minimum..maximum, the range is shifted in and false is returned without setting Value.
            vScrollBar.Maximum = -(int)(minimum);
            vScrollBar.Minimum = -(int)(maximum);
            float difference = displayedEnd - displayedBegin;
            if (difference > (maximum - minimum))
            {
                difference = maximum - minimum;
            }
            
            // Comparisons use truncated integers: begin -50 with minimum 0 moves the range to
            // 0..100, keeping the span, and returns false; begin -0.5 truncates to 0 and is
            // accepted.
            if ((int)displayedBegin < (int)minimum)
            {
                DisplayedBegin = minimum;
                DisplayedEnd = displayedBegin + difference;
                return false;
            }
            else if ((int)displayedBegin > (int)maximum)
            {
                DisplayedBegin = maximum;
                DisplayedEnd = displayedBegin + difference;
                return false;
            }

            // For minimum 0, maximum 1000 and range 200..300 the bar runs -1000..0 with Value
            // -200, SmallChange 10 and LargeChange 33.
            vScrollBar.Value = -(int)displayedBegin;
            difference = displayedEnd - displayedBegin;
            // Arrow and page steps are a tenth and a third of the span, at least 1 each.
            if ((int)(difference / 10) > 1)
            {
                vScrollBar.SmallChange = (int)(difference / 10);
            }
            else
            {
                vScrollBar.SmallChange = 1;
            }

            if ((int)(difference / 3) > 1)
            {
                vScrollBar.LargeChange = (int)(difference / 3);
            }
            else
            {
                vScrollBar.LargeChange = 1;
            }
            return true;
        }


        /// <summary>
        /// Begin becomes the negated bar value and the old span is kept, e.g. Value -300 with span
        /// 100 gives 300..400. With a detector picture box attached it resets the list's
        /// useDynamicRangesWhenCollectingData event, raises the relayout flag and refreshes, with
        /// inMouseProcessing set for the duration.
        /// </summary>
        public void vScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            float difference = displayedEnd - displayedBegin;
            DisplayedBegin = -vScrollBar.Value;
            DisplayedEnd = displayedBegin + difference;
            if (pictureBox_DetectorCurve_Tag != null)
            {
                pictureBox_DetectorCurve_Tag.inMouseProcessing.Set();
                DetectorDataList detectorDataList = (DetectorDataList)pictureBox_DetectorCurve_Tag.detectorData.Get_ParentObject("DetectorDataList");
                detectorDataList.useDynamicRangesWhenCollectingData.Reset();
                pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
                pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
                pictureBox_DetectorCurve_Tag.inMouseProcessing.Reset();
            }
        }

        /// <summary>
        /// Halves the span keeping the lower end (0..100 becomes 0..50), then runs the same reset,
        /// relayout and refresh sequence as the scroll handler.
        /// </summary>
        public void simpleButton_ZoomIn_Click(object sender, EventArgs e)
        {
            ExpandDisplayedDataRange(0.5f);
            if (pictureBox_DetectorCurve_Tag != null)
            {
                pictureBox_DetectorCurve_Tag.inMouseProcessing.Set();
                DetectorDataList detectorDataList = (DetectorDataList)pictureBox_DetectorCurve_Tag.detectorData.Get_ParentObject("DetectorDataList");
                detectorDataList.useDynamicRangesWhenCollectingData.Reset();
                pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
                pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
                pictureBox_DetectorCurve_Tag.inMouseProcessing.Reset();
            }
        }

        /// <summary>
        /// Moves the end up by twice the span (0..100 becomes 0..300), then refreshes as above.
        /// </summary>
        public void simpleButton_ZoomOut_Click(object sender, EventArgs e)
        {
            ExpandDisplayedDataRange(2);
            if (pictureBox_DetectorCurve_Tag != null)
            {
                pictureBox_DetectorCurve_Tag.inMouseProcessing.Set();
                DetectorDataList detectorDataList = (DetectorDataList)pictureBox_DetectorCurve_Tag.detectorData.Get_ParentObject("DetectorDataList");
                detectorDataList.useDynamicRangesWhenCollectingData.Reset();
                pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
                pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
                pictureBox_DetectorCurve_Tag.inMouseProcessing.Reset();
            }
        }

    } // END OF CLASS
} // END OF NAMESPACE
