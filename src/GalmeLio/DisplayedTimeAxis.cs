/*
 * Maps a horizontal data range (displayedBegin..displayedEnd) onto the pixel width of
 * locatedRectangle, and draws that axis's tick labels, tick marks, base line and title.
 * UpdateMappingData derives the linear rule pixel = mappingFactor * value + mappingDisplace, which
 * DisplayAxis, GetMappedDisplayedValue and GetPointedValue all share. Zooming, scrolling,
 * rubber-band selection and translation change the range through the DisplayedBegin/DisplayedEnd
 * setters, which report ItemChanged to the owning DisplayedTimeAxisList. The zoom and scroll
 * handlers then ask the curve picture box to rearrange and refresh. Each complete draw records its
 * range in two history lists, which BackToPreviousDisplayedDataRanges pops.
 */
using System;
using System.Drawing;
using System.ComponentModel; // for ListChangedEventArgs
using System.IO;     // for Stream
using System.Runtime.Serialization;  // for IFormatter
using DevExpress.XtraEditors;       // for SimpleButton
using System.Drawing.Drawing2D;   // for Matrix
using System.Threading ;
using System.Windows.Forms;

namespace GalmeLio
{
	/// <summary>
	/// Only the base state plus the eight values from sourceObjectTypeName through mappingDisplace
	/// go through the custom Serialize; controls, the mutex, minimum/maximum and the history lists
	/// are not written by it.
	/// </summary>
	[Serializable]
	public class DisplayedTimeAxis : MBRObj
	{
		/// <summary>
		/// Held for the whole of DisplayAxis; a Mutex belongs to the thread that acquired it, so
		/// each of DisplayAxis's four exits releases it on that same thread before returning.
		/// </summary>
		public  Mutex tobeExclusivelyUsed;
		public PictureBox_DetectorCurve_Tag  pictureBox_DetectorCurve_Tag;  //the display property record in Form MainForm
		public CIE_PictureBox cIE_PictureBox;
		public Practice.DetectorCurvePictureBox detectorCurvePictureBox;
		public   PictureBox pictureBox_Slider;
		public   	Font pictureBox_Slider_Font;

		public	System.Windows.Forms.HScrollBar hScrollBar;
		public 	SimpleButton simpleButton_ZoomIn, simpleButton_ZoomOut;

		public Object sourceObject;
		/// <summary>
		/// Area of the axis in picture-box coordinates; its Width and Height size the drawing, and
		/// its Left is subtracted from pointer X values before GetPointedValue converts them.
		/// </summary>
		public Rectangle locatedRectangle;
		/// <summary>
		/// Installed as the Graphics transform while DisplayAxis draws, so drawing uses axis-local
		/// coordinates from (0,0); the constructor creates it as an identity matrix.
		/// </summary>
		public Matrix translateMatrix;

		// -----------------------------------------------------------------
		// Serialized properties....
		public string sourceObjectTypeName;
		public int sourceIndex;           // -1 means this axis for no  detector curve
		public string axisText;
		public Color axisColor;
		public float displayedBegin;  // the displayed data range...
		public float displayedEnd;   // the displayed data range..
	
		/// <summary>
		/// Linear mapping from data value to axis pixel, pixel = mappingFactor * value +
		/// mappingDisplace, recomputed by UpdateMappingData.
		/// </summary>
		public float mappingFactor ;
		public float mappingDisplace ;

		/// <summary>
		/// History of drawn ranges, kept entry for entry in step with displayedEnd_RecentList; both
		/// stay null until the first complete DisplayAxis call.
		/// </summary>
		public IndexedFloatValueList displayedBegin_RecentList;
		public IndexedFloatValueList displayedEnd_RecentList;

		/// <summary>
		/// Data limits set by SetData_hScrollBar; DisplayAxis falls back to this full range when
		/// two consecutive labels would show the same text.
		/// </summary>
		public float maximum;
		public float minimum;

		public MainForm mainForm;

		/// <summary>
		/// mainForm is fetched once here, so the axis must be created under a parent from which
		/// Get_ParentObject can reach MainForm; DisplayAxis and the tip methods use it without a
		/// null check.
		/// </summary>
		public DisplayedTimeAxis(object parent) : base(parent)
		{
			tobeExclusivelyUsed = new Mutex();
			translateMatrix = new Matrix();
			sourceObjectTypeName = "";
			axisText = "";
			mainForm = (MainForm)Get_ParentObject("MainForm");
		}

		/// <summary>
		/// Raises ItemChanged for this axis's position through the owning list, and does nothing
		/// until OnInsertComplete or the list indexer has set OwnerList.
		/// </summary>
		public void OnRecordChanged()
		{
			if (OwnerList != null)
			{
				OwnerList.OnRecordChanged(
					new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
			}
		}
		/// <summary>
		/// Copies only the serialized values; the target's controls, minimum/maximum and history
		/// lists stay as they were.
		/// </summary>
		public void CopyFrom(DisplayedTimeAxis displayedTimeAxis)
		{
			sourceObjectTypeName =displayedTimeAxis.sourceObjectTypeName ;
			sourceIndex = displayedTimeAxis.sourceIndex;
			axisText = displayedTimeAxis.axisText;
			axisColor = displayedTimeAxis.axisColor;
			displayedBegin = displayedTimeAxis.displayedBegin;
			displayedEnd = displayedTimeAxis.displayedEnd ;
			mappingFactor = displayedTimeAxis.mappingFactor ;
			mappingDisplace = displayedTimeAxis.mappingDisplace ;
		}

		private DisplayedTimeAxisList ownerList;
		internal DisplayedTimeAxisList OwnerList
		{
			get
			{
				return ownerList;
			}
			set
			{
				ownerList = value;
			}
		}
		/// <summary>
		/// Writes the values in a fixed order that DeSerialize reads back one for one, so adding or
		/// reordering a field needs the same change in both.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, sourceObjectTypeName );
			formatter.Serialize(stream, sourceIndex);
			formatter.Serialize(stream, axisText);
			formatter.Serialize(stream, axisColor);
			formatter.Serialize(stream, displayedBegin);
			formatter.Serialize(stream, displayedEnd);			
			formatter.Serialize(stream, mappingFactor);
			formatter.Serialize(stream, mappingDisplace);
		}

		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			
			sourceObjectTypeName   = (string)formatter.Deserialize(stream);
			sourceIndex			 = (int)formatter.Deserialize(stream);
			axisText			   = (string)formatter.Deserialize(stream);
			axisColor				= (Color)formatter.Deserialize(stream);
			// Both range values are always in the stream, so they are read even when
			// DisplayedRangeSaved is off and then discarded, which keeps the later reads of
			// mapping factor and displacement aligned.
			DisplayedCurveList  displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
			if ( displayedCurveList.DisplayedRangeSaved)
			{
				displayedBegin			= (float)formatter.Deserialize(stream);
				displayedEnd				= (float)formatter.Deserialize(stream);
			}
			else
			{
				float dummy = (float)formatter.Deserialize(stream);
				dummy = (float)formatter.Deserialize(stream);
			}

			mappingFactor			= (float)formatter.Deserialize(stream);
			mappingDisplace		= (float)formatter.Deserialize(stream);
			MemberModified = false;
			return true;
		}

		// -----------------------------------------------------------
		// Properties
		public Color AxisColor
		{
			get
			{
				return axisColor;
			}
			set
			{
				// An equal value returns early, so no ItemChanged event fires and the modified
				// flag stays clear.
				if ( AxisColor == value )
				{
					return;
				}
				axisColor = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		/// <summary>
		/// Finds the position through the base class's parent cast to DisplayedTimeAxisList, not
		/// through OwnerList.
		/// </summary>
		public int IndexInList
		{
			get
			{
				return ((DisplayedTimeAxisList)parent).IndexOf(this);
			}
		}


		public float DisplayedBegin
		{
			get
			{
				return displayedBegin;
			}
			set
			{
				if (DisplayedBegin == value )
				{
					return;
				}
				displayedBegin = value ;				
				OnRecordChanged();
				DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
				// A range change always notifies the list but marks the axis modified only when
				// DisplayedCurveList persists ranges, matching DeSerialize, which throws stored
				// ranges away in the other case.
				if (displayedCurveList.DisplayedRangeSaved)
				{
					MemberModified = true;
				}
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
				{
					MemberModified = true;
				}
			}
		}

		// -------------------------------------------------------------
		public void DisposeZommingAndScrollingControls()
		{
			if (hScrollBar != null)
			{
				this.hScrollBar.Dispose();
				this.hScrollBar = null;
			}

			if ( this.pictureBox_Slider != null)
			{
				this.pictureBox_Slider.Dispose();
				this.pictureBox_Slider = null;
			}

			if ( simpleButton_ZoomIn != null)
			{
				simpleButton_ZoomIn.Dispose();
				simpleButton_ZoomIn = null;
			}
			if ( simpleButton_ZoomOut != null)
			{
				simpleButton_ZoomOut.Dispose();
				simpleButton_ZoomOut = null;
			}
		}

		/// <summary>
		/// Returns false without finishing when the range is empty, or when two consecutive labels
		/// round to the same text; in both cases it resets the range and requests a new layout.
		/// </summary>
		public bool DisplayAxis(Graphics gf,DetectorData detectorData)
		{
			//make sure only one TObject can use this method
			tobeExclusivelyUsed.WaitOne();			

			DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
			Pen sysPen = new Pen(new SolidBrush(Color.Black), 1);

			// The mapping is refreshed first, so tick positions follow the current range and
			// locatedRectangle size.
			UpdateMappingData();
			Rectangle realRectangle = 
				new Rectangle(0,
				0,
				locatedRectangle.Width,
				locatedRectangle.Height);
			
			//remember the old and update the new attributes
			Region oldclipRegion = gf.Clip;
			Matrix oldTransform = gf.Transform;

			gf.Transform = translateMatrix ;
			// The clip is one pixel wider and taller than the axis, so lines on its right and
			// bottom edges are kept.
			gf.Clip = new Region(new Rectangle(realRectangle.Left,  
				realRectangle.Top, 
				realRectangle.Width + 1, 
				realRectangle.Height + 1 ));

			int axis_y1 = realRectangle.Top;
			// Heights use integer fractions of half the axis height. With Height 100, half is 50:
			// tick marks are 10 px, the label row starts at 15 (10 + 5), the font limit is 40 px,
			// and the title sits at 100 - 45 = 55.
			int tick1_divide_low_height = realRectangle.Height / 2 *2 / 10;
			int tick1_divide_low_y1 = axis_y1;
			int tick_divide_low_height = realRectangle.Height / 2 * 8 / 10;

			int tick2_divide_low_height = realRectangle.Height / 2 *1/ 10;
			int tick2_divide_low_y1 =   axis_y1 + tick1_divide_low_height ;
			int tick2_divide_low_y2 =   tick2_divide_low_y1 + tick2_divide_low_height ;

			int tick_divide_high_height = realRectangle.Height / 2 * 8 / 10;
			SizeF nameSize;
			
			int fontSize = 72;
			Font nameFont = null;
			string drawName = "";  

			DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
			if (detectorDataList.axisUnit == DetectorDataList.enum_AxisUnit.SensorPixelAsXAxisUnit)
			{
				drawName = "Pixel-Index";
			}
			else
			{
				drawName = "Wavelength (nm)";
			}

			if (detectorDataList.name == "cIE_CIEXYZ_DetectorDataList")
			{
				drawName = "x";
			}
			else if (detectorDataList.name == "cIE_CIELUV_DetectorDataList")
			{
				drawName = "u";
			}
			//Print strings
			while(true)
			{
				// Tries 72 pt downward one point at a time until the title's measured height is
				// below the limit; 1 pt is accepted without measuring, and each try creates a new
				// Font.
				nameFont = new Font("Arial",
					fontSize, 
					FontStyle.Regular,
					GraphicsUnit.Point,
					((System.Byte)(136)));
				if (fontSize == 1)
					break;

				nameSize = gf.MeasureString(drawName, nameFont);

				if (nameSize.Height < tick_divide_high_height)
				{
					break;
				}
				fontSize--;
			}

			fontSize = 72;
			int axis_divide_low_y2 = realRectangle.Height - realRectangle.Height / 2 * 9/10;
			Font numberFont = null;
			string drawNumber = "";
			// The label font is sized the same way, measured with the title string and against the
			// same 40-per-100 limit.
			while (true)
			{
				numberFont = new Font("Arial",
					fontSize, 
					FontStyle.Regular,
					GraphicsUnit.Point,
					((System.Byte)(136)));
				if (fontSize == 1)
					break;

				nameSize = gf.MeasureString(drawName, numberFont);

				if (nameSize.Height < tick_divide_low_height)
				{
					break;
				}
				fontSize--;
			}

			SolidBrush sysBrush = new SolidBrush(Color.Black);
			Pen sysPenNumberDivid = new Pen(Color.Black);
			// Draw the divide line along x-axis
			double displayedRange = Math.Abs(displayedEnd - displayedBegin);

			// A zero-width range can't be divided into ticks, so the list recomputes its initial
			// ranges, the layout is flagged for rearrangement and drawing stops.
			if (displayedRange == 0 )
			{
				detectorDataList.InitialDisplayedRanges();
				detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
				tobeExclusivelyUsed.ReleaseMutex();
				return false;
			}
			// displayedMultiFactor scales values so that tick steps fall one unit apart. For
			// ranges over 1 it is 1/10^(digits-1): range 350 gives nonzero quotients at 10 and 100
			// but 0 at 1000, so the factor is 1/100 and ticks fall every 100. For ranges up to 1
			// it is the first 10^p (p at least 1) that lifts the range above 1: 0.05 gives 100, so
			// ticks fall every 0.01.
			float displayedMultiFactor = 1;
			if (displayedRange > 1)
			{
				double power_10=1;
				while (true)
				{
					if ((int)displayedRange/(int)Math.Pow(10,power_10) == 0 )
					{
						displayedMultiFactor  = ((float)1)/((float)Math.Pow(10, power_10-1));
						break;
					}
					power_10++;
				}
			}
			else
			{
				double power_10 = 1;
				while ( true )
				{
					if ( displayedRange * Math.Pow(10, power_10) > 1 )
					{
						displayedMultiFactor = (float)Math.Pow(10, power_10);
						break;
					}
					power_10++;
				}
			}
				

			// The inner loop runs one index past each end and skips values outside the range. With
			// begin 100, end 450 and factor 1/100, indices run 0..5, giving candidates 0..500, of
			// which 100, 200, 300 and 400 remain.
			int drawnBegin = (int)((displayedBegin *displayedMultiFactor));
			int drawnEnd = (int)((displayedEnd  * displayedMultiFactor));
			// Collects the spacing zones of labels already drawn; a new label is drawn only when
			// its zone misses all of them.
			Region acceptableRegion = new Region();
			acceptableRegion.MakeEmpty();
			int acceptedTextIndex =0;
			float deltaBeginToEnd =0;
			bool initialized = false;
			// Refinement state for the outer loop. zoomIndex becomes 10 after the first pass, the
			// second pass repeats offset 0, and later passes shift each candidate by
			// offsetIndex/10 of a step (deltaBeginToEnd) to fill gaps between accepted labels.
			int zoomIndex = 1;
			int offsetIndex = 0;
			bool axisValueIsNotFloat = false ;
			bool qCShort_Start_Drawed=true, qCShort_End_Drawed=true, qCLong_Start_Drawed=true, qCLong_End_Drawed=true ;
			// For Transmittion and Absorption, the inner loop first places four QC markers (short
			// start/end, long start/end) before any ordinary tick. During those iterations
			// axisValueIsNotFloat is true: they skip the range check, draw no text and don't
			// advance axisIndex.
			if (mainForm.curApplication == MainForm.enum_Applications.Transmittion || mainForm.curApplication == MainForm.enum_Applications.Absorption)
			{
				axisValueIsNotFloat = true;
				qCShort_Start_Drawed =false ;
				qCShort_End_Drawed = false;
				qCLong_Start_Drawed = false;
				qCLong_End_Drawed = false;
			}
			                         
			int axisIndex;
			float axisValue; float drawPosition;
			float value;
			int roundDigits;
			Region aSTextRegion;
			
			bool textIsDrawed;
			Color dripSpotColor;
			while (true)             // ***  1
			{
				axisIndex = drawnBegin - 1;
				while (axisIndex <= drawnEnd + 1)      // ***  2
				{
					axisValue = 0;

					// The first QC flag still false picks the value; once all four are set, values
					// come from the tick index and marker mode ends.
					if (qCShort_Start_Drawed ==false)
					{
						axisValue = mainForm.application.qCShortStart;
					}
					else if (qCShort_End_Drawed == false)
					{
						axisValue = mainForm.application.qCShortEnd;
					}
					else if (qCLong_Start_Drawed == false)
					{
						axisValue = mainForm.application.qCLongStart;
					}
					else if (qCLong_End_Drawed == false)
					{
						axisValue = mainForm.application.qCLongEnd;
					}
					else
					{
						axisValue = (axisIndex + deltaBeginToEnd)/displayedMultiFactor;
						axisValueIsNotFloat = false;
					}

					if ( axisValue < displayedBegin || axisValue > displayedEnd )      // *** 3
					{
						if (axisValueIsNotFloat == false)
						{
							axisIndex++;
							continue ;
						}
					}

					drawPosition = GetMappedDisplayedValue(axisValue);
					// Label text is rounded to 2 decimals, then 4, 6 and so on until it is
					// nonzero: 0.0004 is 0 at 2 digits and 0.0004 at 4. A value of zero skips the
					// loop and shows 0.
					value = 0;
					roundDigits =2;
					while(axisValue!=0)
					{
						value = (float)(Math.Round(axisValue,roundDigits ));
						if (value != 0)
							break;
						roundDigits = roundDigits + 2 ;
					}



					drawName = value.ToString();
					nameSize = gf.MeasureString(drawName,numberFont);               //  *** 4

					RectangleF drawNameRectangle ;

					// A label that would cross the right edge is set flush right, one crossing the
					// left edge starts at 0, and the rest are centred on their tick.
					if ( (int)(drawPosition - nameSize.Width / 2 + nameSize.Width) > realRectangle.Width)     //  *** 5
					{
						drawNameRectangle= new RectangleF(realRectangle.Width - nameSize.Width, 
							tick2_divide_low_y2,
							nameSize.Height,
							nameSize.Width);
					}
					else if ((int)(drawPosition - nameSize.Width / 2 ) < 0)
					{
						drawNameRectangle= new RectangleF(0, 
							tick2_divide_low_y2, 
							nameSize.Height,
							nameSize.Width);
					}
					else
					{
						drawNameRectangle= new RectangleF(drawPosition  - nameSize.Width/2, 
							tick2_divide_low_y2, 
							nameSize.Width,
							nameSize.Height);
					}

					// The spacing zone keeps the label's centre and doubles its width: a 20 px
					// label over 90..110 reserves 80..120. Two equal labels therefore keep at
					// least one label width of gap between them.
					RectangleF delta= drawNameRectangle;
					float deltaWidth= delta.Width;
					float deltaLeft = delta.Left + delta.Width/2;
					deltaWidth *= 2;
					delta.X = deltaLeft - deltaWidth / 2;
					delta.Width = deltaWidth;

					aSTextRegion = new Region(delta);   // a interval to draw next string
					
					textIsDrawed= false;
					if (acceptableRegion.IsEmpty(gf))          //  *** 6
					{
						if (axisValueIsNotFloat == false)
						{
							gf.DrawString(drawName, numberFont, sysBrush, drawNameRectangle);
							acceptableRegion = aSTextRegion;
						}
						acceptedTextIndex++;
						// drawNumber holds the previously accepted label text. A repeat means the
						// rounding no longer separates neighbouring ticks, so the range is reset
						// to minimum..maximum, a relayout and repaint are requested, and the
						// method returns false.
						if ( drawName == drawNumber)              //****  6.1
						{
							this.DisplayedBegin = minimum;
							this.DisplayedEnd = this.maximum;
							if (this.pictureBox_DetectorCurve_Tag != null)
							{
								this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
								this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
							}
							tobeExclusivelyUsed.ReleaseMutex();
							return false;
						}
						drawNumber = drawName;
						textIsDrawed = true;
					}
						
					else   //  *** 7

					{
						// Intersect changes aSTextRegion in place; it serves only this test, and
						// the union below uses a fresh region built from delta.
						aSTextRegion.Intersect(acceptableRegion);
						if (aSTextRegion.IsEmpty(gf)==true || axisValueIsNotFloat == true)
						{
							if (axisValueIsNotFloat==false)
							{
								gf.DrawString(drawName, numberFont, sysBrush, drawNameRectangle);
								acceptableRegion.Union(new Region(delta));
								acceptedTextIndex++;
							}
							if (drawName == drawNumber)                 //*** 6.2
							{
								this.DisplayedBegin = this.minimum;
								this.DisplayedEnd = this.maximum;
								if (this.pictureBox_DetectorCurve_Tag != null)
								{
									this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
									this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
								}
								tobeExclusivelyUsed.ReleaseMutex();
								return false;
							}

							drawNumber = drawName;
							textIsDrawed = true;

						}
					}

					// Ordinary ticks get a 1 px mark of tick height under the label. QC markers
					// get a 5 px line five times that tall, green when the matching short or long
					// limit passed and red otherwise.
					if (textIsDrawed)
					{
						if (axisValueIsNotFloat == false )
						{
							gf.DrawLine(new Pen(new SolidBrush(Color.Black), 1),
								drawPosition, 
								tick1_divide_low_y1,
								drawPosition,
								tick1_divide_low_y1 + tick1_divide_low_height);
						}
						else  // draw drip spot
						{
							dripSpotColor = Color.Green;
							if (qCShort_Start_Drawed==false)
							{
								if (detectorData.qCShortLimit_Pass)
								{
									dripSpotColor = Color.Green;
								}
								else
								{
									dripSpotColor =  Color.Red;
								}
								qCShort_Start_Drawed=true;
							}
							else if (qCShort_End_Drawed == false)
							{
								if (detectorData.qCShortLimit_Pass)
								{
									dripSpotColor = Color.Green;
								}
								else
								{
									dripSpotColor =  Color.Red;
								}
								qCShort_End_Drawed =true;
							}
							else if (qCLong_Start_Drawed == false)
							{
								if (detectorData.qCLongLimit_Pass)
								{
									dripSpotColor = Color.Green;
								}
								else
								{
									dripSpotColor =  Color.Red;
								}
								qCLong_Start_Drawed = true;
							}
							else if (qCLong_End_Drawed == false)
							{
								if (detectorData.qCLongLimit_Pass)
								{
									dripSpotColor = Color.Green;
								}
								else
								{
									dripSpotColor =  Color.Red;
								}
								qCLong_End_Drawed =true;
							}

							gf.DrawLine(new Pen(new SolidBrush(dripSpotColor), 5),
								drawPosition, 
								tick1_divide_low_y1,
								drawPosition,
								tick1_divide_low_y1 + tick1_divide_low_height*5);
						}
					}

					if (axisValueIsNotFloat==false)
					{
						axisIndex++;
					}
				}
				// The outer loop ends once 61 or more labels (QC markers included) have been
				// counted across passes, or after the pass at offset 9/10.
				if (acceptedTextIndex >= 61)
				{
					break;
				}
				if (initialized == false)
				{
					zoomIndex *= 10;
					offsetIndex = 0;
					initialized = true;
				}
				else
				{
					offsetIndex ++;
					deltaBeginToEnd =(float)(1) / zoomIndex * offsetIndex;
					if (offsetIndex == zoomIndex)
					{
						axisValueIsNotFloat = true;
						break;
					}
				}
			}      // ********  EndFor ***** 1

			//Draw axis sys line
			gf.DrawLine(new Pen(new SolidBrush(Color.Black), 1),
				0,
				axis_y1,
				realRectangle.Width,
				axis_y1);

			// The title is chosen again because drawName was reused for the label text.
			if (detectorDataList.axisUnit == DetectorDataList.enum_AxisUnit.SensorPixelAsXAxisUnit)
			{
				drawName = "Pixel-Index";
			}
			else
			{
				drawName = "Wavelength (nm)";
			}
			if (detectorDataList.name == "cIE_CIEXYZ_DetectorDataList")
			{
				drawName = "x";
			}
			else if (detectorDataList.name == "cIE_CIELUV_DetectorDataList")
			{
				drawName = "u";
			}
			nameSize = gf.MeasureString(drawName,nameFont);
			// The title is centred horizontally at the computed title height, in the font sized at
			// the start.
			RectangleF  drawPortNameRectangle = new RectangleF(
										realRectangle.Width/2 - nameSize.Width/2, 
										axis_divide_low_y2, 
										nameSize.Width,
										nameSize.Height);
			gf.DrawString(drawName, nameFont , sysBrush, drawPortNameRectangle);

			////////////////////////////////////
			gf.Clip = oldclipRegion;
			gf.Transform = oldTransform;
			/////////////////////////
			if ( displayedBegin_RecentList == null)
			{
				displayedBegin_RecentList = new IndexedFloatValueList(null);
				displayedEnd_RecentList= new IndexedFloatValueList(null);
			}
			displayedBegin_RecentList.Add(new IndexedFloatValue(displayedBegin_RecentList, DisplayedBegin), 5);
			displayedEnd_RecentList.Add(new IndexedFloatValue(displayedEnd_RecentList,DisplayedEnd), 5);
			/////
			tobeExclusivelyUsed.ReleaseMutex();
			return true;
		}

		/// <summary>
		/// Drops the last entry, which is the range most recently drawn, and reapplies the one
		/// before it; returns false when no earlier range is left. It reads the lists without a
		/// null check, so a complete DisplayAxis call must come first, and both lists are popped
		/// together so their lengths stay equal.
		/// </summary>
		public bool BackToPreviousDisplayedDataRanges()
		{
			if (displayedBegin_RecentList.Count > 0)
			{
				displayedBegin_RecentList.RemoveAt(displayedBegin_RecentList.Count - 1);
				displayedEnd_RecentList.RemoveAt(displayedEnd_RecentList.Count - 1);
			}


			if (displayedBegin_RecentList.Count > 0)
			{
				DisplayedBegin = displayedBegin_RecentList[displayedBegin_RecentList.Count - 1].FloatValue;
				DisplayedEnd = displayedEnd_RecentList[displayedEnd_RecentList.Count - 1].FloatValue;

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Converts the screen X to a data value, truncates it to an int and asks the current
		/// channel's DetectorData for its response there; curChannel is 1-based, hence the -1.
		/// </summary>
		public float GetPointedDetectorPointResponse(Point point)
		{
			if ( pictureBox_DetectorCurve_Tag == null)
			{
				return 0;
			}
			float axisTimeValue = GetPointedValue(point.X - locatedRectangle.Left);
			DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
			DetectorData detectorData = detectorDataList[mainForm.curChannel -1]; 
			return detectorData.GetPointedDetectorPointResponse((int)axisTimeValue);
		}
		
		// ** From display_slider
		public void Display_PositionTip(Point point)
		{
			// While the thread in startToRun is alive, the slider box is left alone and only the
			// status-bar caption is updated. Otherwise the box is placed 2 px right of the
			// pointer, 50 px wide and half the axis height, outlined, and the value is written
			// into it.
			DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
			bool realTimeRenewing= detectorDataList.startToRun != null && detectorDataList.startToRun.IsAlive;
			if (pictureBox_DetectorCurve_Tag == null && cIE_PictureBox == null )
			{
				return;
			}
			Graphics gf =null;
			Rectangle rect = new Rectangle(0,0,0,0);
			SolidBrush sysBrush = null;
			Pen sysPen = null;
			if (realTimeRenewing==false)
			{
				pictureBox_Slider.Visible = true ;

				pictureBox_Slider.Location = new Point(point.X + 2, locatedRectangle.Top +1);
				pictureBox_Slider.Size = new Size(50, locatedRectangle.Height / 2 - 1);
				pictureBox_Slider.Refresh();
			
				gf = this.pictureBox_Slider.CreateGraphics();
				rect = new Rectangle(0,
					0,
					pictureBox_Slider.ClientRectangle.Width - 1,
					pictureBox_Slider.ClientRectangle.Height - 1  );
				sysBrush = new SolidBrush( Color.Black );
				sysPen = new Pen(sysBrush, 1);
				gf.DrawRectangle(sysPen, rect);
			}
				float axisTimeValue = GetPointedValue(point.X - locatedRectangle.Left);
			int roundDigits = 2;
			float value = axisTimeValue;
			// Uses the same rounding as the axis labels, so the tip shows values the way the
			// labels would.
			while(axisTimeValue!=0)
			{
				value = (float)(Math.Round(axisTimeValue,roundDigits ));
				if (value != 0)
					break;
				roundDigits = roundDigits + 2 ;
			}
			if (realTimeRenewing==false )
			{
				gf.DrawString(value.ToString(), pictureBox_Slider_Font, sysBrush, rect);
			}
			
			// The caption prefix follows the same name and unit checks as the axis title; a unit
			// that is neither pixel nor wavelength leaves the caption unchanged.
			if (detectorDataList.name == "cIE_CIEXYZ_DetectorDataList")
			{
				this.mainForm.barStaticItem_PixelIndex.Caption = "x Value: " + value.ToString();
			}
			else if (detectorDataList.name == "cIE_CIELUV_DetectorDataList")
			{
				this.mainForm.barStaticItem_PixelIndex.Caption = "u Value: " + value.ToString();
			}
			else if (detectorDataList.axisUnit == DetectorDataList.enum_AxisUnit.SensorPixelAsXAxisUnit)
			{
				this.mainForm.barStaticItem_PixelIndex.Caption = "Sensor Pixel Index: " + value.ToString();
			}
			else if (detectorDataList.axisUnit == DetectorDataList.enum_AxisUnit.WavelengthAsXAxisUnit)
			{
				this.mainForm.barStaticItem_PixelIndex.Caption = "WaveLength: " + value.ToString();
			}
		}
		
		/// <summary>
		/// With only cIE_PictureBox set, the slider box is not hidden here.
		/// </summary>
		public void Invisible_PositionTip()
		{
			if ( pictureBox_DetectorCurve_Tag == null)
			{
				return ;
			}
			if ( this.pictureBox_Slider != null)
			{
				this.pictureBox_Slider.Visible = false;
			}
		}
		
		/// <summary>
		/// Both edges are shifted into axis-local pixels and converted with the same, old mapping,
		/// because the setters don't call UpdateMappingData.
		/// </summary>
		public void UpdateDisplayedDataRange(Rectangle selectedRectangle)
		{
			DisplayedBegin = GetPointedValue(selectedRectangle.Left - locatedRectangle.Left);
			DisplayedEnd = GetPointedValue(selectedRectangle.Right - locatedRectangle.Left);
		}

		/// <summary>
		/// A factor below 1 keeps the begin and shortens the width to factor times itself; a factor
		/// above 1 adds factor times the width after the end. So 2 turns 100..200 into 100..400,
		/// 0.5 turns 100..400 into 100..250, and 1 changes nothing.
		/// </summary>
		public void ExpandDisplayedDataRange(float factor)
		{
			float delta=  (this.displayedEnd -displayedBegin );
			delta*=  factor ;
			if( factor < 1)
			{
				DisplayedEnd = DisplayedBegin + delta;
			}
			else if ( factor > 1)
			{
				DisplayedEnd = DisplayedEnd + delta;
			}

			UpdateMappingData();

		}
		public void TranslateDisplayedDataRange(float displacement)
		{
			DisplayedBegin = displayedBegin + displacement;
			DisplayedEnd = displayedEnd + displacement;

			UpdateMappingData();
		}

		/// <summary>
		/// Places displayedEnd at pixel Width and displayedBegin at pixel 0. With Width 400 and
		/// range 100..500, the factor is 400/400 = 1 and the displacement is 400 - 500 = -100, so
		/// value 300 maps to 200. An empty range uses factor 1 instead of dividing by zero.
		/// </summary>
		public void UpdateMappingData()

		{ 
			Rectangle realRectangle = 
				new Rectangle(0,
				0,
				locatedRectangle.Width,
				locatedRectangle.Height);
			
			float lengthOfTimeInPixel;
			
			
			if ( ( displayedEnd - displayedBegin) != 0)
			{
				lengthOfTimeInPixel = realRectangle.Width / (displayedEnd - displayedBegin);
			}
			else 
			{
				lengthOfTimeInPixel = 1;
			}
			
			mappingFactor =  lengthOfTimeInPixel;
			
			mappingDisplace =  realRectangle.Width - mappingFactor * displayedEnd;
		}

		/// <summary>
		/// Uses the stored mapping, so UpdateMappingData must run after the range or width changes.
		/// </summary>
		public float GetMappedDisplayedValue(float rawTime)
		{
			DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
			return mappingFactor * rawTime + mappingDisplace;
		}

		/// <summary>
		/// Inverse of GetMappedDisplayedValue for an axis-local X; returns 0 while the factor is 0.
		/// </summary>
		public float GetPointedValue(float pointed_X)
		{
			if ( mappingFactor != 0)
			{
				return (pointed_X - mappingDisplace ) / mappingFactor ;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Refreshes minimum/maximum from the detector data when a curve picture box is attached,
		/// then fits the scroll bar to them. Returns false after correcting the range through the
		/// notifying properties, leaving the scroll bar's value and steps unchanged this time;
		/// returns true after setting them.
		/// </summary>
		public bool SetData_hScrollBar()
		{
			//取得及设定捲轴的最大、最小及目前的值
			if (pictureBox_DetectorCurve_Tag != null)
			{
				DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
				minimum = detectorDataList.GetMinimumTime();
				maximum = detectorDataList.GetMaximumTime();
			}

			//设定捲轴的最大、最小及目前的值
			if ( maximum < 1)
			{
				maximum =1;
			}

			if (displayedEnd > maximum)
			{
				displayedEnd = maximum;
			}

			if ( displayedBegin < minimum )
			{
				displayedBegin =  minimum;
			}
			this.hScrollBar.Maximum = (int)maximum;
			this.hScrollBar.Minimum = (int)minimum;

			// Capped to the full data width, delta preserves the view width when the begin has to
			// move.
			float delta = displayedEnd -displayedBegin;

			if ( delta > maximum - minimum )
			{
				delta = maximum - minimum ;
			}
			if ( displayedBegin < minimum)
			{
				 this.DisplayedBegin = minimum;
				 this.DisplayedEnd = displayedBegin + delta;
				return false;
			}

			if ( displayedBegin > maximum)
			{
				this.DisplayedBegin = maximum;
				this.DisplayedEnd = displayedBegin + delta;
				return false;
			}
			if (displayedEnd < displayedBegin)
			{
				this.DisplayedEnd = displayedBegin;
				return false;
			}
			else if (displayedEnd > maximum )
			{
				this.DisplayedEnd = maximum;
				return false;
			}
			
			try
			{
				int test = checked((int)displayedBegin);
				int testone = checked((int) minimum) ;
				int testtwo = checked((int)maximum);

			}
			catch
			{
				float testd = displayedBegin;
				System.Windows.Forms.MessageBox.Show("AAA");
			}
			this.hScrollBar.Value = (int)this.displayedBegin;

			// Steps scale with the visible width: a width of 300 gives SmallChange 30 and
			// LargeChange 100, and anything yielding 1 or less uses 1.
			delta = displayedEnd - displayedBegin;
			if ((int)(delta/10)  > 1)
			{
				this.hScrollBar.SmallChange = (int)(delta/10);
			}
			else 
			{
				this.hScrollBar.SmallChange  =1;
			}
			if ((int)(delta/3) > 1)
			{
				this.hScrollBar.LargeChange = (int)(delta/3);

			}
			else
			{
				this.hScrollBar.LargeChange =1;
			}
			
			return true;
		}

		/// <summary>
		/// Time of the last handled scroll event; events arriving within 10 ms of it are dropped.
		/// </summary>
		public DateTime prev_hScrollBar_Scroll;
		public void hScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
						if ((DateTime.Now - prev_hScrollBar_Scroll).TotalMilliseconds < 10)
						{
							return ;
						}
						prev_hScrollBar_Scroll = DateTime.Now;
			// Keeps the visible width and moves the begin to the scroll bar's value, so 100..300
			// scrolled to 150 becomes 150..350.
			float delta = displayedEnd - displayedBegin;
			DisplayedBegin=  this.hScrollBar.Value;
			DisplayedEnd = displayedBegin + delta;   // for view
			// inMouseProcessing stays set for the duration of the synchronous Refresh; the
			// dynamic-range signal is reset before the relayout is requested.
			if (pictureBox_DetectorCurve_Tag!= null)
			{
				this.pictureBox_DetectorCurve_Tag.inMouseProcessing.Set();
				DetectorDataList detectorDataList = (DetectorDataList)this.pictureBox_DetectorCurve_Tag.detectorData.Get_ParentObject("DetectorDataList");
				detectorDataList.useDynamicRangesWhenCollectingData.Reset();
				this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
				this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
				this.pictureBox_DetectorCurve_Tag.inMouseProcessing.Reset();
			}
		}

		/// <summary>
		/// Halves the visible width while keeping the left edge, then repaints with the same
		/// signalling as scrolling.
		/// </summary>
		public void simpleButton_ZoomIn_Click(object sender, System.EventArgs e)
		{
			this.ExpandDisplayedDataRange(0.5f);
			if (pictureBox_DetectorCurve_Tag != null)
			{
				this.pictureBox_DetectorCurve_Tag.inMouseProcessing.Set();
				DetectorDataList detectorDataList = (DetectorDataList)this.pictureBox_DetectorCurve_Tag.detectorData.Get_ParentObject("DetectorDataList");
				detectorDataList.useDynamicRangesWhenCollectingData.Reset();
				this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
				this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
				this.pictureBox_DetectorCurve_Tag.inMouseProcessing.Reset();
			}
		}

		/// <summary>
		/// Passing 2 triples the visible width by extending the end, so 100..200 becomes 100..400.
		/// </summary>
		public void simpleButton_ZoomOut_Click(object sender, System.EventArgs e)
		{
			this.ExpandDisplayedDataRange(2);
			if (pictureBox_DetectorCurve_Tag != null)
			{
				this.pictureBox_DetectorCurve_Tag.inMouseProcessing.Set();
				DetectorDataList detectorDataList = (DetectorDataList)pictureBox_DetectorCurve_Tag.detectorData.Get_ParentObject("DetectorDataList");
				detectorDataList.useDynamicRangesWhenCollectingData.Reset();
				this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
				this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
				this.pictureBox_DetectorCurve_Tag.inMouseProcessing.Reset();
			}
		}

	}

}
