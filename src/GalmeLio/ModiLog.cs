/*
 * Records one modification entry: a type string, the time, the user name and a description,
 * written to and read from a formatter stream in a fixed field order. The parent objects form a
 * chain. Get_ParentObject, MemberModified, SaveToNewFolder and NewFolderToSaveTo walk up that
 * chain by calling the member of the same name on the parent through reflection, so every object
 * in the chain must expose these members publicly. An owning ModiLogList is recorded on insertion
 * and receives ItemChanged notifications.
 */
using System;
using System.IO; 
using System.Reflection ;
using System.ComponentModel;
using System.Runtime.Serialization;

using System.Security .Principal ;


namespace GalmeLio
{
	public class ModiLog: MarshalByRefObject
	{
		public object parent;    // A parent object
		public string type="";
		public DateTime modifiedTime;
		public string userID="";
		public string descriptions="";
		public int version=10;

		public bool memberModified=false;
		
		public bool saveToNewFolder=false;
		
		public  string  newFolderToSaveTo="";
		private ModiLogList ownerList;

		protected void OnRecordChanged()
		{ 
			if (OwnerList!=null) OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}
		
		/// <summary>
		/// This constructor leaves modifiedTime, userID and descriptions at their defaults. It
		/// suits entries whose values are then filled in by DeSerialize.
		/// </summary>
		public ModiLog(object parent ,string type)
		{
			this.parent=parent;
			this.type=type;
		}
		public ModiLog(object parent ,string type,string descriptions)
		{
			this.parent=parent;
			this.type=type;
			
			modifiedTime=DateTime.Now ;
			
			WindowsIdentity user = WindowsIdentity.GetCurrent() ;   
			userID=Path.GetFileName(user.Name );   
			this.descriptions =descriptions; 

			ownerList=null;
		}	
		public object Get_ParentObject(string className)    
		{
			if (parent==null) return null;
			
			Type parentType=parent.GetType();
			// Matching uses the short type name. Otherwise the search continues at the parent and
			// returns null once the chain ends.
			if (parentType .Name ==className)
				return parent;
			else
			{
				return parentType .InvokeMember("Get_ParentObject",BindingFlags.InvokeMethod ,null , parent ,new object[] {className});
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
				// Only true is passed up to the parent, so clearing the flag stays local.
				if(memberModified &&parent !=null)
				{
					Type parentType=parent.GetType();
					parentType .InvokeMember("MemberModified",BindingFlags.SetProperty ,null , parent ,new object[] {true});
				}
			}
		}
		public bool SaveToNewFolder    
		{
			get
			{
				// getting up the sequence tree
				if (saveToNewFolder) return saveToNewFolder;   
				// A local true wins. Otherwise the value is inherited from the parent, or is false
				// at the top of the chain.
				if (parent !=null)
				{
					Type parentType=parent.GetType();
					return ((bool)(parentType .InvokeMember("SaveToNewFolder",BindingFlags.GetProperty ,null , parent  ,null  )));
				}
				else return false;
			}
			set
			{
				// The comparison uses the inherited value, so setting true while the parent
				// already reports true stores nothing locally.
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
				// An empty local folder means the parent's folder is used.
				if (parent !=null)
				{
					Type parentType=parent.GetType();
					return ((string)(parentType .InvokeMember("NewFolderToSaveTo",BindingFlags.GetProperty ,null , parent  ,null  )));
				}
				else return "";
			}
			set
			{
				if (NewFolderToSaveTo==value) return;
				newFolderToSaveTo=value;
			}
		}	
		//=========================================================
		public void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream,version);
			formatter.Serialize(stream,this.type);
			formatter.Serialize(stream,this.modifiedTime);
			formatter.Serialize(stream,this.userID);
			formatter.Serialize(stream,this.descriptions);
			// Writing the entry counts as saving it, so the modified flag is cleared. DeSerialize
			// reads the same five values in this order.
			MemberModified =false;
		}
		public void DeSerialize(Stream stream, IFormatter formatter)  
		{
			version=(int)formatter.Deserialize(stream);
			this.type=(string)formatter.Deserialize(stream);
			this.modifiedTime=(DateTime)formatter.Deserialize(stream);
			this.userID=(string)formatter.Deserialize(stream);
			this.descriptions=(string)formatter.Deserialize(stream);
			MemberModified =false;
		}
		//=========================================================
		public string Type
		{
			get
			{
				return type;
			}
		}
		public string ModifiedTime
		{
			get
			{
				return (modifiedTime.ToLongDateString()+" : "+modifiedTime.ToLongTimeString ());   
				
			}
			
		}
		public string UserID
		{
			get
			{
				return this.userID ;
			}
		}
		public string Descriptions
		{
			get
			{
				return this.descriptions ;
			}
		}

		internal ModiLogList OwnerList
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
	}
}
