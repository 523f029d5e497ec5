/*
 * Holds one float for an IndexedFloatValueList and reports each real change to that list, which
 * raises an ItemChanged event at the item's current index. The list sets OwnerList when the item
 * is inserted, so edits made before that raise nothing. Serialization writes and reads only the
 * float.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;

namespace GalmeLio
{
	/// <summary>
	/// One number in an IndexedFloatValueList, shown in grids as its 1-based position and value.
	/// </summary>
	[Serializable]
	public class IndexedFloatValue : MBRObj
	{
		public float floatValue;

		private IndexedFloatValueList ownerList = null;

		public IndexedFloatValue(object parent, float floatValue) : base(parent)
		{
			this.floatValue = floatValue;
		}

		public void OnRecordChanged()
		{
			if (this.OwnerList != null)
				this.OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
		}

		public override void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, floatValue);
		}

		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			floatValue = (float)formatter.Deserialize(stream);
			// Loaded values count as unmodified, unlike values set through FloatValue.
			MemberModified = false;
			return true;
		}

		internal IndexedFloatValueList OwnerList
		{
			get { return ownerList; }
			set { ownerList = value; }
		}

		public int IndexInList_1_Based
		{
			// An item at list index 2 shows as 3.
			get { return ownerList.IndexOf(this) + 1; }
		}

		public float FloatValue
		{
			get { return this.floatValue; }
			set
			{
				// Setting the same value raises no event and leaves MemberModified untouched.
				if (this.FloatValue == value) return;
				this.floatValue = value;
				this.OnRecordChanged();
				MemberModified = true;
			}
		}
	}
}
