/*
 * Represents the timestamp of one run in an interval series, together with a Selected flag that
 * decides whether the run's response column is kept. Changes to either value are reported to the
 * owning ResponseDateTimeList as ItemChanged, and a changed timestamp also sets MemberModified.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace GalmeLio
{
	[Serializable()]
	public class ResponseDateTime:MBRObj
	{
		public System.DateTime dateTime_Response=System.DateTime.Now;
		public ResponseDateTimeList ownerList=null;
		public bool Selected
		{
			get
			{
				return activated;
			}
			set
			{
				if (Selected==value) return;
				activated = value;
				OnRecordChanged();
			}
		}
		public DateTime DateTime_Response
		{
			get
			{
				return dateTime_Response;
			}

			set
			{
				if (DateTime_Response==value) return;
				dateTime_Response = value;
				OnRecordChanged();
				MemberModified=true;
			}
		}
		public string DateTime_Response_String
		{
			get
			{
				return dateTime_Response.ToString();
			}
		}
	
		public ResponseDateTime(System.Object parent):base(parent)   
		{
		}
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			// The base data is written first, then the timestamp and the flag. DeSerialize reads
			// them in the same order and then clears MemberModified.
			base.Serialize(stream,formatter);

			formatter.Serialize(stream,DateTime_Response);
			formatter.Serialize(stream,Selected);
			
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream,formatter);
			DateTime_Response =(DateTime)formatter.Deserialize(stream);
			Selected =(bool)formatter.Deserialize(stream);
		
			MemberModified=false;
			return true;
		
		}
		public void OnRecordChanged()
		{ 
			if (OwnerList!=null) OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}
	
		internal ResponseDateTimeList OwnerList
		{
			get
			{
				return ownerList;
			}
			set
			{
				ownerList=value;
			}
		}
		public int IndexInList
		{
			get
			{
				// The index is looked up through parent rather than ownerList, so parent must be a
				// ResponseDateTimeList or this throws.
				return (parent as ResponseDateTimeList).IndexOf(this);
			}
		}
		public int IndexInList_1_Based
		{
			get
			{
				return (parent as ResponseDateTimeList).IndexOf(this)+1;
			}
		}
	}
}
