using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;

namespace GalmeLio
{
	/// <summary>
	/// List of numbers that raises ListChanged on every add, remove and item edit, so bound grids
	/// refresh without a rebind.
	/// </summary>
	[Serializable]
	public class IndexedFloatValueList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public IndexedFloatValueList(object parent) : base(parent)
		{
		}

		/// <summary>
		/// Writes the count, then each value; DeSerialize reads exactly this layout.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, Count);
			for (int i = 0; i < Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			int iCount = (int)formatter.Deserialize(stream);
			Clear();
			for (int i = 0; i < iCount; i++)
			{
				this.Add(new IndexedFloatValue(this, 0));
				this[i].DeSerialize(stream, formatter);
			}
			return true;
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			IndexedFloatValue indexedFloatValue = value as IndexedFloatValue;
			if (indexedFloatValue != null)
				indexedFloatValue.OwnerList = this;
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			MemberModified = true;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			MemberModified = true;
		}

		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (ListChanged != null)
				ListChanged(this, e);
		}

		public int Add(IndexedFloatValue indexedFloatValue)
		{
			MemberModified = true;
			return List.Add(indexedFloatValue);
		}

		/// <summary>
		/// Adds at the end, then drops the oldest entries from the front until at most maxCount
		/// remain, so the list keeps the newest maxCount values.
		/// </summary>
		public int Add(IndexedFloatValue indexedFloatValue, int maxCount)
		{
			Add(indexedFloatValue);
			while (Count > maxCount)
			{
				RemoveAt(0);
			}
			return Count - 1;
		}

		public void Insert(int index, IndexedFloatValue indexedFloatValue)
		{
			List.Insert(index, indexedFloatValue);
			MemberModified = true;
		}

		public void Clear()
		{
			List.Clear();
			MemberModified = true;
		}

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		public IndexedFloatValue this[int index]
		{
			get { return (IndexedFloatValue)List[index]; }
			set { List[index] = value; }
		}

		public event ListChangedEventHandler ListChanged;
	}
}
