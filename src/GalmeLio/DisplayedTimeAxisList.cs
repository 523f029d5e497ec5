/*
 * Holds DisplayedTimeAxis objects in order and raises ListChanged for adds, removals,
 * replacements, clears and per-axis edits. Inserts and indexer sets assign each axis's OwnerList,
 * so the axis can report its own changes through OnRecordChanged. Serialization writes the count
 * and then each axis in list order, and DeSerialize rebuilds them in that order.
 */
using System;
using System.ComponentModel;  // for ListChangedEventArgs
using System.Windows.Forms;  
using System.IO ;                    // for Stream
using System.Runtime.Serialization;  // for IFormatter
using DevExpress.Data;               // for IXtraListNotify

namespace GalmeLio
{
	[Serializable]
	public class DisplayedTimeAxisList : CC_CollectionBase,  IXtraListNotify
	{
		public DisplayedTimeAxisList(object parent) : base(parent) {}

		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, Count);
			for (int  i = 0; i < Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

		/// <summary>
		/// Clears first, then for each stored axis adds a new one whose parent is this list before
		/// deserializing into it, because the axis looks up DisplayedCurveList through its parent
		/// while reading. It ends with the list marked unmodified even though Add and the insert
		/// hook set the flag.
		/// </summary>
		public bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			Clear();
			int count = (int)formatter.Deserialize(stream);
			for ( int  i = 0; i < count; i++)
			{
				Add(new DisplayedTimeAxis(this));
				this[i].DeSerialize(stream, formatter);
			}
			MemberModified= false ;
			return true ;
		}

		// With these methods, we ensure an added axis knows the list it belongs to...
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete(index, value);

			DisplayedTimeAxis displayedTimeAxis = value as DisplayedTimeAxis;
			if( displayedTimeAxis != null )
			{
				displayedTimeAxis.OwnerList = this;
			}
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index ) );
			MemberModified = true;
		}

		/// <summary>
		/// The removed axis's OwnerList is left pointing at this list.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index ));
			MemberModified = true;
		}
		protected internal void OnRecordChanged( ListChangedEventArgs e )
		{
			if( ListChanged != null )
				ListChanged( this, e );
		}

		// ----------------------------------------------------------------
		// Methods
		public int Add(DisplayedTimeAxis displayedTimeAxis)
		{
			MemberModified = true;
			return List.Add(displayedTimeAxis);
		}
		public bool Contains(DisplayedTimeAxis displayedTimeAxis)
		{
			return List.Contains(displayedTimeAxis);
		}
		public void Remove(DisplayedTimeAxis displayedTimeAxis)
		{
			List.Remove( displayedTimeAxis );			
			MemberModified = true;
		}
		public void Clear()
		{
			List.Clear();
			// Reset with index -1 tells listeners to reload the whole list.
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			MemberModified = true;
		}
		public void Insert(int index, DisplayedTimeAxis displayedTimeAxis)
		{
			List.Insert(index,displayedTimeAxis);
			MemberModified = true;
		}
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}
		// ---------------------------------------------------------------
		// Make index value operation be the member of list...
		public DisplayedTimeAxis this[int index]
		{
			get
			{
				return (DisplayedTimeAxis)List[index];
			}
			set
			{
				List[index] = value;
				value.OwnerList = this;
				OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
				MemberModified = true;
			}
		}

		// ------------------
		public DisplayedTimeAxis NextDisplayedTimeAxis(DisplayedTimeAxis displayedTimeAxis)
		{
			int index = IndexOf(displayedTimeAxis);
			if (index >= 0)
			{
				if (index + 1 < Count)
				{
					return this[index + 1];
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}

		}

		/// <summary>
		/// Returns null for the first axis, and for an axis not in the list, where IndexOf gives
		/// -1.
		/// </summary>
		public DisplayedTimeAxis PreviousDisplayedTimeAxis(DisplayedTimeAxis displayedTimeAxis)
		{
			int index = IndexOf(displayedTimeAxis);
			if ( index - 1 >= 0 )
			{
				return this[index - 1];
			}
			else
			{
				return null;
			}

		}
		// ---------------------------------------------------------------
		// Events
		public event System.ComponentModel.ListChangedEventHandler ListChanged;
	}
}
