/*
 * Keeps an ordered collection of ModiLog entries, which is saved and restored as a version number,
 * a count and then each entry. Each entry is created with this list as its parent, so the entries'
 * reflection calls for Get_ParentObject, MemberModified, SaveToNewFolder and NewFolderToSaveTo
 * land here. From here they are passed further up to this list's own parent. Insert, remove and
 * clear raise ListChanged, and each inserted entry gets this list as its owner.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Principal ;

using DevExpress.Data;

namespace GalmeLio
{
	
	public class ModiLogList:CollectionBase  ,IXtraListNotify    
	{
		public object parent;  
		public int version=10;
		public bool  memberModified=false;
		public bool  saveToNewFolder=false;
		
		public  string  newFolderToSaveTo="";
		
		public ModiLogList()
		{
			parent=null;
		}
		public ModiLogList(object parent)
		{
			this.parent=parent;
		}

		public object Get_ParentObject(string className)    
		{
			if (parent==null) return null;
			
			Type type=parent.GetType();
			if (type .Name ==className)
				return parent;
			else
			{
				// The parent must have a public Get_ParentObject method, because InvokeMember
				// looks it up by name.
				return type .InvokeMember("Get_ParentObject",BindingFlags.InvokeMethod ,null , parent ,new object[] {className});
			}
		}
		public bool MemberModified
		{
			get
			{
				return memberModified;
			}
			set
			{
				memberModified=value;
				// Only a true value is propagated, so one changed entry marks every ancestor as
				// modified.
				if(memberModified &&parent !=null)
				{
					Type type=parent.GetType();
					type .InvokeMember("MemberModified",BindingFlags.SetProperty ,null , parent ,new object[] {true});
				}
			}
		}
		public bool SaveToNewFolder    
		{
			get
			{
				// getting up the sequence tree
				if (saveToNewFolder) return saveToNewFolder;   
				if (parent !=null)
				{
					Type type=parent.GetType();
					return ((bool)(type .InvokeMember("SaveToNewFolder",BindingFlags.GetProperty ,null , parent  ,null  )));
				}
				else return false;
			}
			set
			{
				// The check uses the inherited value, so when the parent reports true, setting
				// true leaves saveToNewFolder false.
				if (SaveToNewFolder==value) return;
				saveToNewFolder=value;
			}
		}

		public string NewFolderToSaveTo    
		{
			get
			{
				// getting up the sequence tree
				if (newFolderToSaveTo!="" ) return newFolderToSaveTo;   
				if (parent !=null)
				{
					Type type=parent.GetType();
					return ((string)(type .InvokeMember("NewFolderToSaveTo",BindingFlags.GetProperty ,null , parent  ,null  )));
				}
				else return "";
			}
			set
			{
				if (NewFolderToSaveTo==value) return;
				newFolderToSaveTo=value;
			}
		}
		
		
		public void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, version);
			formatter.Serialize(stream, this.Count);
			for(int i=0;i<Count;i++)
			{
				this[i].Serialize(stream, formatter);
			}
			// Each entry clears only its own flag, so the list clears its flag after all entries
			// have been written.
			MemberModified =false;
		}
		public void DeSerialize(Stream stream, IFormatter formatter)   
		{
			version=(int)formatter.Deserialize(stream);
			// The list is emptied before the count is read. Each placeholder entry is added before
			// it is filled, so it already points back to this list.
			this.Clear();
			int listCount=(int)formatter.Deserialize(stream);
			for(int i=0;i<listCount;i++)
			{
				Add(new ModiLog(this,""));
				this[i].DeSerialize(stream, formatter);
			}
			MemberModified =false;
		}
		//事件访问：
		private ListChangedEventHandler ListChangedEvent;
		//=============================
		protected override void OnInsertComplete(int index, Object value) 
		{
			base.OnInsertComplete (index, value);
			ModiLog modiLog=value as ModiLog;
			// The owner link set here lets an entry report ItemChanged at its own index.
			if (modiLog != null) modiLog.OwnerList=this;
				
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, Object value)
		{
			base.OnRemoveComplete (index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		/// <summary>
		/// Clear goes through CollectionBase, so the Reset notification is raised from this hook.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}
		
		//事件内部激发器：
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
			if (ListChangedEvent != null) ListChangedEvent(this, e);
		}
		public int Add(ModiLog modiLog)
		{
			return List.Add(modiLog);
		}
		public bool Contains(ModiLog modiLog)
		{
			return List.Contains(modiLog);
		}
		public void Remove(ModiLog modiLog)
		{
			List.Remove(modiLog);
		}
		public void Insert (int index ,ModiLog modiLog)	
		{
			List.Insert(index,modiLog);
		}	
		public int IndexOf (object  value )                
		{
			return (List.IndexOf(value));
		}
		
		public ModiLog this[int index] 
		{ 
			get { return (ModiLog)List[index]; }
			set { List[index] = value; }
		}

		
		
		//事件处理器访问：                
		public event ListChangedEventHandler ListChanged { add { ListChangedEvent += value; } remove { ListChangedEvent -= value; } }
	
		
	}
}
