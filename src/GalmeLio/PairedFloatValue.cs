/*
 * Holds one pair of floats as an item of a PairedFloatValueList. Changes made through the
 * properties notify the owning list and set MemberModified, and serialization writes and reads the
 * two floats in order.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;

namespace GalmeLio
{
	[Serializable]
	public class PairedFloatValue: MBRObj  
	{
		public float floatValue_1;
		public float floatValue_2;


		#region Event handlers
		/// <summary>
		/// Raises ItemChanged on the owner list at this item's current index; an item with no owner
		/// list raises nothing.
		/// </summary>
		public void OnRecordChanged()
		{
			if(this.OwnerList!=null)
				this.OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
		}
		#endregion

		private PairedFloatValueList ownerList = null;

		#region Constructors
		public PairedFloatValue(object parent) : base(parent)
		{
		}

		public PairedFloatValue(object parent, float floatValue_1, float floatValue_2) : base(parent)
		{
			this.floatValue_1 = floatValue_1;
			this.floatValue_2 = floatValue_2;
		}
		#endregion





		#region ISerializable&IDeserializationCallback Members overrides

		public override void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, floatValue_1);
			formatter.Serialize(stream, floatValue_2);
		}


		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			floatValue_1 = (float) formatter.Deserialize(stream);
			floatValue_2 = (float) formatter.Deserialize(stream);
			MemberModified = false;
			return true;
		}
		#endregion

		#region Interface properties
		internal PairedFloatValueList OwnerList
		{
			get {return ownerList;}
			set {ownerList = value;}
		}



		public float FloatValue_1
		{
			get	{ return this.floatValue_1;	}
			set
			{
				// Assigning an equal value returns early, so no change event fires and
				// MemberModified is left as it was.
				if (this.FloatValue_1 == value) return;
				this.floatValue_1 = value;
				this.OnRecordChanged();
				MemberModified = true;
			}
		}

		public float FloatValue_2
		{
			get	{ return this.floatValue_2;	}
			set
			{
				if (this.FloatValue_2 == value) return;
				this.floatValue_2 = value;
				this.OnRecordChanged();
				MemberModified = true;
			}
		}

	
		public int IndexInList
		{
			// The cast requires parent to be a PairedFloatValueList; IndexOf gives -1 when the
			// item is not in it.
			get	{return ((PairedFloatValueList)this.parent).IndexOf(this);}
		}

		#endregion
	}

}
