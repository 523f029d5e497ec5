/*
 * Keeps an ordered list of DisplayedCurve items for one chart, together with the settings they
 * share: back colour, time axis and remarks flags, font, and a DisplayedTimeAxis. Insertions,
 * removals, indexer replacements and Clear each raise ListChanged and set MemberModified, and
 * inserted curves get this list as OwnerList. The CopyFrom overloads and the Serialize/DeSerialize
 * pair handle the shared settings first and the curves after them. The purpose-taking CopyFrom
 * either rebuilds the curves or, for InitialDisplayedRanges, updates the existing ones in place.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.Data;

namespace GalmeLio
{
	/// <summary>
	///Summary description for DisplayedCurveList.
	/// </summary>
	[Serializable]
	public class DisplayedCurveList: CC_CollectionBase, IXtraListNotify
	{
		public Mutex tobeExclusivelyUsed;
        
		/// <summary>
		/// InitialDisplayedRanges updates curves in place. pictureBox_OpenedFormList_Plate_Paint
		/// copies with the time axis and remarks turned off, and Generic copies the flags as they
		/// are. CollectingDataCurves equals Generic, so code cannot tell the two apart.
		/// </summary>
		public enum enum_Purposes_CopyFrom
		{
			Generic,
			pictureBox_OpenedFormList_Plate_Paint,
			InitialDisplayedRanges,
			// A full copy of the curves, display flags included.
			CollectingDataCurves = Generic
		};
		public Rectangle locatedRectangle;
		public Matrix translateMatrix;
		public DisplayedTimeAxis displayedTimeAxis;
        /// <summary>
        /// Every call of the purpose-taking CopyFrom sets this to true.
        /// </summary>
        public bool displayedRangeSaved = false;
        public Color backColor = Color.Black;
        public bool timeAxisDisplayed = true;
        public bool remarksDisplayed = false;
		public Font font = new Font("Arial", 10, FontStyle.Regular);

		public DisplayedCurveList(object parent) : base(parent)
		{
			tobeExclusivelyUsed = new Mutex();
			translateMatrix = new Matrix();
			displayedTimeAxis = new DisplayedTimeAxis(this);
			// Axes, labels and the CIE locus are drawn in black: the chart takes the program's
			// back colour.
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			if (mainForm != null)
				backColor = mainForm.backColor;
		}

		// The time scan calls this when its layout or ranges change. The curves keep no peak
		// outlines to lay out again: each paint draws them from the peaks.
		public void SetAll_haveToFillGraphPathOfPeaks()
		{
		}
        /// <summary>
        /// Makes this list an independent copy of another. The font is rebuilt as a new Font, and
        /// each curve is a new DisplayedCurve filled by its own CopyFrom, so no curve object is
        /// shared between the two lists.
        /// </summary>
        public void CopyFrom(DisplayedCurveList displayedCurveList)
        {
            this.displayedRangeSaved = displayedCurveList.displayedRangeSaved;
            this.backColor = displayedCurveList.backColor;
            this.timeAxisDisplayed = displayedCurveList.timeAxisDisplayed;
            this.remarksDisplayed = displayedCurveList.remarksDisplayed;
            this.font = new Font(displayedCurveList.font.FontFamily, displayedCurveList.font.SizeInPoints, displayedCurveList.font.Style, GraphicsUnit.Point, 136);
			
            this.displayedTimeAxis.CopyFrom(displayedCurveList.displayedTimeAxis);
            // Clear runs before the curves are added, so listeners see one Reset and then an
            // ItemAdded for each copied curve.
            this.Clear();
            for (int i = 0; i < displayedCurveList.Count; i++)
            {
                DisplayedCurve displayedCurve = new DisplayedCurve(this);
                displayedCurve.CopyFrom(displayedCurveList[i]);
                this.Add(displayedCurve);
            }
        }

		/// <summary>
		/// This write order is the layout DeSerialize reads: base data, the four settings, the
		/// font, the time axis, then the curve count followed by each curve.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter  formatter) 
		{
			base.Serialize(stream, formatter);
			
			formatter.Serialize(stream, displayedRangeSaved);
			formatter.Serialize(stream, backColor);
			formatter.Serialize(stream, timeAxisDisplayed);
			formatter.Serialize(stream, remarksDisplayed);
			formatter.Serialize(stream, font);
			displayedTimeAxis.Serialize(stream, formatter);

			formatter.Serialize(stream, this.Count);
			for (int i = 0; i < this.Count; i ++)
				this[i].Serialize(stream, formatter);
		}

		public bool DeSerialize(Stream stream, IFormatter  formatter) 
		{
			base.DeSerialize(stream, formatter);
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

			displayedRangeSaved = (bool)formatter.Deserialize(stream);
			backColor = (Color)formatter.Deserialize(stream);
            timeAxisDisplayed = (bool)formatter.Deserialize(stream);
            remarksDisplayed = (bool)formatter.Deserialize(stream);
			font = (Font)formatter.Deserialize(stream);
			displayedTimeAxis.DeSerialize(stream, formatter);
			this.Clear();
			int count = (int)formatter.Deserialize(stream);
			for (int i = 0; i < count; i ++)
			{
				// Each curve is added before it reads its data, so it already has this list as
				// OwnerList while its DeSerialize runs.
				this.Add(new DisplayedCurve(this));
				this[i].DeSerialize(stream, formatter);
			}

			// Clear and Add set MemberModified during loading; resetting it here leaves a freshly
			// loaded list marked unchanged.
			this.MemberModified = false;
			return true;
		}

		public void CopyFrom(DisplayedCurveList displayedCurveList, 
			DisplayedCurveList.enum_Purposes_CopyFrom purposes_CopyFrom)
		{
			// Existing curves keep their objects and are copied with InitialDisplayedRanges, while
			// source curves beyond this list's length are appended as Generic copies. Extra curves
			// already here are kept, and backColor and the flags are left untouched. Example: with
			// 2 curves here and 3 in the source, curves 0 and 1 are updated and a third is added.
			if (purposes_CopyFrom == enum_Purposes_CopyFrom.InitialDisplayedRanges)
			{
				displayedRangeSaved = true;
				displayedTimeAxis.CopyFrom(displayedCurveList.displayedTimeAxis);
				for (int i = 0; i < displayedCurveList.Count; i ++)
				{
					if (i < this.Count)
					{
						this[i].CopyFrom(displayedCurveList[i], purposes_CopyFrom);
					}		
					else
					{
						this.Add(new DisplayedCurve(this));
						this[i].CopyFrom(displayedCurveList[i], enum_Purposes_CopyFrom.Generic);
					}
				}
				return;
			}
			
			// The other purposes replace everything: back colour, the flags as the purpose
			// selects, the time axis, and a fresh set of curves.
			displayedRangeSaved = true;
			backColor = displayedCurveList.backColor;
			if (purposes_CopyFrom == enum_Purposes_CopyFrom.Generic )
			{
				this.timeAxisDisplayed = displayedCurveList.timeAxisDisplayed;
				this.remarksDisplayed = displayedCurveList.remarksDisplayed;
            }
			else if( purposes_CopyFrom == enum_Purposes_CopyFrom.pictureBox_OpenedFormList_Plate_Paint)

			{
				this.timeAxisDisplayed = false;
				this.remarksDisplayed = false;
			}
			displayedTimeAxis.CopyFrom(displayedCurveList.displayedTimeAxis);
			this.Clear();
			for (int i = 0; i < displayedCurveList.Count; i ++)
			{
				this.Add(new DisplayedCurve(this));
				this[i].CopyFrom(displayedCurveList[i], purposes_CopyFrom);
			}
		}
		/// <summary>
		/// Every insertion path ends here, so ownership is assigned to this list and listeners
		/// receive ItemAdded; the indexer set does the same with ItemChanged. Non-DisplayedCurve
		/// values are stored but get no owner.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete(index, value);
			DisplayedCurve displayedCurve = value as DisplayedCurve;
			if (displayedCurve != null)
				displayedCurve.OwnerList = this;

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			this.MemberModified = true;
		}
		/// <summary>
		/// CollectionBase calls this after each removal, so listeners get ItemDeleted with the
		/// removed index.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value) 
		{
			base.OnRemoveComplete(index, value);

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			this.MemberModified = true;
		}

		/// <summary>
		/// These setters mark the list modified only on a real change and raise no ListChanged
		/// event.
		/// </summary>
		public bool DisplayedRangeSaved
		{
			get
			{
				return displayedRangeSaved;
			}
			set
			{
				if (DisplayedRangeSaved == value)
					return ;

				displayedRangeSaved = value;
				MemberModified = true;
			}
		}
        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                if (BackColor == value)
                    return;

                backColor = value;
                MemberModified = true;
            }
        }
		public bool TimeAxisDisplayed
		{
			get
			{
				return timeAxisDisplayed;
			}
			set
			{
				if (TimeAxisDisplayed == value)
					return ;

				timeAxisDisplayed = value;
				MemberModified = true;
			}
		}
        public bool RemarksDisplayed
        {
            get
            {
                return remarksDisplayed;
            }
            set
            {
                if (RemarksDisplayed == value)
                    return;

                remarksDisplayed = value;
                MemberModified = true;
            }
        }

		/// <summary>
		/// ItemAdded comes from OnInsertComplete, which List.Add triggers; the new curve's index is
		/// returned.
		/// </summary>
		public int Add( DisplayedCurve displayedCurve ) 
		{
			MemberModified = true;
			return( List.Add( displayedCurve ) );
		}
		
		public bool Contains( DisplayedCurve displayedCurve ) 
		{
			return( List.Contains( displayedCurve ) );
		}

		public void Remove( DisplayedCurve displayedCurve ) 
		{
			List.Remove( displayedCurve );
			MemberModified = true;
		}

		/// <summary>
		/// Declared in place of the base Clear; it adds a Reset event with index -1 and marks the
		/// list modified.
		/// </summary>
		public void Clear( ) 
		{
			List.Clear( );
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			MemberModified = true;
		}

		public void Insert( int index, DisplayedCurve displayedCurve ) 
		{
			List.Insert (index, displayedCurve);
			MemberModified = true;
		}

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		public DisplayedCurve this[int index] 
		{
			get 
			{
				return ( DisplayedCurve )(List[index]);
			}
			set
			{
				List[index] = value;
				value.OwnerList = this;
				OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
				MemberModified = true;
			}
		}




		// This event is raised when the record is changed.
		public event ListChangedEventHandler ListChanged;

		/// <summary>
		/// With no subscribers, nothing is raised.
		/// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
			if ( ListChanged != null ) 
				ListChanged( this, e );
		}

 
		/// <summary>
		/// Returns null both for the last curve and for a curve not in the list, since IndexOf then
		/// gives -1.
		/// </summary>
		public DisplayedCurve NextDisplayedCurve(DisplayedCurve displayedCurve)
		{
			int pos = IndexOf(displayedCurve);
			if (pos >= 0 && pos + 1 < Count)
				return this[pos + 1];
			else
				return null;

		}

		/// <summary>
		/// A curve not in the list gives pos -1, so pos - 1 is -2 and null is returned, as for the
		/// first curve.
		/// </summary>
		public DisplayedCurve PreviousDisplayedCurve(DisplayedCurve displayedCurve)
		{
			int pos = IndexOf(displayedCurve);
			if (pos - 1 >= 0 )
				return this[pos - 1];
			else
				return null;

		}
		/// <summary>
		/// Counts only curves whose curve and axis are both displayed; a hidden curve's axis is not
		/// counted.
		/// </summary>
		public int DisplayedAxisesCount
		{
			get
			{
				int count = 0;
				for (int i = 0; i < Count; i ++)
				{
					if (this[i].CurveDisplayed && this[i].AxisDisplayed)
						count ++;

				}
				return count;
			}
		}

		/// <summary>
		/// Disposes each curve's controls first, then those of the shared time axis.
		/// </summary>
		public void DisposeZommingAndScrollingControls()
		{
			for (int i = 0; i < Count; i ++)
			{
				this[i].DisposeZommingAndScrollingControls();
			}
			
			displayedTimeAxis.DisposeZommingAndScrollingControls();
		}
	}
}
