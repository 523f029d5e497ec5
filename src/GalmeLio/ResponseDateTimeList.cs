/*
 * Holds the timestamps of the runs in an interval series, one per response column, and is saved as
 * the base data, a count and then each entry in turn. Every structural change raises ListChanged
 * and sets MemberModified, and each inserted entry gets this list as its owner.
 * NextResponseDateTime and PreviousResponseDateTime step to neighbouring entries and return null
 * at either end.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization ;
using System.Runtime.Serialization.Formatters .Binary ;
using System.IO;

using DevExpress.Data;

namespace GalmeLio
{
	[Serializable()]
	public class ResponseDateTimeList : CC_CollectionBase, IXtraListNotify
	{
			public ResponseDateTimeList(System.Object parent):base(parent)
			{
				
			}
			public override void Serialize(Stream stream, IFormatter formatter)
			{
				base.Serialize(stream,formatter);
				formatter.Serialize(stream, Count);
				for(int i=0;i<this.Count;i++)
				{
					this[i].Serialize(stream, formatter);
				}
			}
			public bool DeSerialize(Stream stream, IFormatter formatter)   
			{
				base.DeSerialize(stream,formatter);
				// Existing entries are removed first. Each placeholder is added before it is
				// filled, and the modified flag set by those adds is cleared at the end.
				Clear();
				int count=(int)formatter.Deserialize(stream);
				for(int i=0;i<count;i++)
				{
					this.Add(new ResponseDateTime(this));
					this[i].DeSerialize(stream, formatter);
				}
				MemberModified =false;
				return true;
			}

			protected override void OnInsertComplete(int index, Object value) 
			{
				base.OnInsertComplete (index, value);
				ResponseDateTime responseDateTime=value as ResponseDateTime;
				if (responseDateTime != null)responseDateTime.OwnerList=this;
				
				OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
				MemberModified =true;
			}
			protected override void OnRemoveComplete(int index, Object value)
			{
				base.OnRemoveComplete (index, value);
				OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
				MemberModified=true;
			}
			//事件访问：
			private ListChangedEventHandler ListChangedEvent;
			//事件内部激发器：
			protected internal void OnRecordChanged(ListChangedEventArgs e) 
			{
				if (ListChangedEvent != null) ListChangedEvent(this, e);
			}
			public int Add(ResponseDateTime responseDateTime)
			{
				// The flag is set before adding, and OnInsertComplete sets it again after the
				// insert.
				MemberModified=true;
				return List.Add(responseDateTime);
			}
			public bool Contains(ResponseDateTime responseDateTime)
			{
				return List.Contains(responseDateTime);
			}
			public void Remove(ResponseDateTime responseDateTime)
			{
				List.Remove(responseDateTime);
				MemberModified=true;
			
			}
			public void Clear()
			{
				List.Clear();
				OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
				MemberModified=true;
			}
			public void Insert (int index ,ResponseDateTime responseDateTime)
			{
				List.Insert(index,responseDateTime);
				MemberModified=true;
			}
			public int IndexOf (object  value )                
			{
				return (List.IndexOf(value));
			}
			public ResponseDateTime this[int index] 
			{ 
				get { return (ResponseDateTime)List[index]; }
				set
				{
					List[index] = value;
					value.OwnerList=this;
					OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
					MemberModified=true;
				}
			}
			//===================================
			public ResponseDateTime NextResponseDateTime(ResponseDateTime responseDateTime)
			{
				int index= IndexOf(responseDateTime);
				// Returns null for the last entry and for an entry that is not in the list, where
				// IndexOf gives -1.
				if (index>=0&&index<Count-1)
					return this[index+1];
				else
					return null;
			}
			public ResponseDateTime PreviousResponseDateTime(ResponseDateTime responseDateTime)
			{
				int index= IndexOf(responseDateTime);
				// An entry that is not found gives index -1, so the check fails and null is
				// returned, just as for the first entry.
				if (index-1>=0)
					return this[index-1];
				else
					return null;
			}
			
			
			//===================================
			//事件处理器访问：                
			public event ListChangedEventHandler   ListChanged {add{ListChangedEvent += value;} remove{ListChangedEvent -= value;}}

			
			//==================================================================
			
			
		
		
	}
}
