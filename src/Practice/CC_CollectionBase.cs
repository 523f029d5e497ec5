/*
 * A CollectionBase that keeps a reference to its owner and reaches that owner only through
 * reflection. It uses the owner to find an ancestor of a given type name, to pass "modified" flags
 * upward and to borrow the save-folder settings when its own are unset. Serialize writes version,
 * name and then the modification log. DeSerialize reads them back in that same order. Both clear
 * MemberModified when they finish.
 */
using System;
using System.Collections;
using System.IO;
using GalmeLio;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace Practice
{
	/////////////////////////////////////// CC_CollectionBase ///////////////////////////////////////
	public class CC_CollectionBase:CollectionBase
	{
		public object parent;
		public int randomID;

		public int version=10;
		public string name="";
		public ModiLogList modiLogList;

		public object AddNew()
		{
			return null;
		}

		public bool AllowEdit
		{
			get {return true;}
		}
    
		public bool  memberModified=true;
		public bool  memberModified_InIndependentFiles=true;
		public bool saveToNewFolder=false;
		public string newFolderToSaveTo="";

     
		/// <summary>
		/// The modification log is created with this collection as its owner, before parent is
		/// assigned.
		/// </summary>
		public CC_CollectionBase(object parent)
		{
			modiLogList= new ModiLogList(this);
			this.parent=parent;
		}

		/// <summary>
		/// Walks up the owner chain by simple type name, without the namespace. If the parent's
		/// type is named className, the parent is returned. Otherwise the request is passed to the
		/// parent's own Get_ParentObject. For example, if A owns this and B owns A, asking for "B"
		/// reaches A's method, which returns B. The result is null when the chain ends or a link
		/// has no such method.
		/// </summary>
		public object Get_ParentObject(string className)
		{
			if(parent==null)  return null;
			

			Type parentType=parent.GetType();
			if(parentType.Name==className) return parent;
			

			MethodInfo methodInfo=parentType.GetMethod("Get_ParentObject");
			if(methodInfo!=null)
			{
				return parentType.InvokeMember("Get_ParentObject",
					BindingFlags.InvokeMethod, null, this.parent,
					new object[]{className});
			}
			return null;
		}

     
		/// <summary>
		/// The setter stores value; setting true also pushes true to the owner's MemberModified,
		/// while clearing leaves the owner as it is.
		/// </summary>
		public bool MemberModified
		{
			get {return memberModified;}
			set
			{
				memberModified=value;
				if(memberModified && parent!=null)
				{
					Type parentType=parent.GetType();
					MemberInfo[] memberInfos=parentType.GetMember("MemberModified");
					if(memberInfos.Length>0)
					{
						parentType.InvokeMember("MemberModified",
							BindingFlags.SetProperty, null, this.parent,
							new object[] {true});
					}
				}
			}
		}

		public bool MemberModified_InIndependentFiles
		{
			get {return memberModified_InIndependentFiles;}
			set
			{
				// The value is stored; the owner is notified, with true, only when it is true.
				memberModified_InIndependentFiles=value;
				if(memberModified_InIndependentFiles==true)
				{
					if(parent!=null)
					{
						Type parentType=parent.GetType();
						MemberInfo[] memberInfos=parentType.GetMember("MemberModified_InIndependentFiles");
						if(memberInfos.Length>0)
						{
							parentType.InvokeMember("MemberModified_InIndependentFiles",
								BindingFlags.SetProperty, null, this.parent,
								new object[] {true});
						}
					}
				}
			}
		}

		/// <summary>
		/// Exceptions thrown by the invoked member are swallowed. A missing member or a failing
		/// call is therefore silent.
		/// </summary>
		public void Do_InvokeParentMember(string name,
			BindingFlags bindingFlags, Binder binder, object[] args)
		{
			if(parent!=null)
			{
				Type parentType=parent.GetType();
				try
				{
					parentType.InvokeMember(name,
						bindingFlags, binder, this.parent, args);
				}
				catch
				{}
			}
         
		}
         
               
		/// <summary>
		/// An own value of true wins. Otherwise the owner's SaveToNewFolder is read, so the owner
		/// must expose a bool property of that name. The setter compares against this combined
		/// getter. Setting true while the owner already reports true stores nothing, and the own
		/// flag stays false.
		/// </summary>
		public bool SaveToNewFolder
		{
			get 
			{
				if(saveToNewFolder)  return saveToNewFolder;

				if(parent!=null)
				{
					Type parentType=parent.GetType();
					return (bool)parentType.InvokeMember("SaveToNewFolder",
						BindingFlags.GetProperty, null, this.parent, null);
				}
				return false;
			}
			set
			{
				if(SaveToNewFolder==value) return ;
				saveToNewFolder=value;
			}
		}

		/// <summary>
		/// An empty own string counts as unset and defers to the owner's NewFolderToSaveTo. As with
		/// SaveToNewFolder, the setter stores nothing when the combined getter already returns that
		/// value.
		/// </summary>
		public string NewFolderToSaveTo
		{
			get 
			{
				if(newFolderToSaveTo!="")  return newFolderToSaveTo;

				if(parent!=null)
				{
					Type parentType=parent.GetType();
					return (string)parentType.InvokeMember("NewFolderToSaveTo",
						BindingFlags.GetProperty, null, this.parent, null);
				}
				return "";
			}
			set
			{
				if(NewFolderToSaveTo==value) return ;
				newFolderToSaveTo=value;
			}
		}

		public virtual void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			formatter.Serialize(stream, this.version);
			formatter.Serialize(stream, this.name);
			this.modiLogList.Serialize(stream, formatter);

			// Setting false never notifies the owner, so the owner's flag is left as it was.
			this.MemberModified=false;
		}

		public virtual bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			this.version=(int)(formatter.Deserialize(stream));
			this.name=(string)(formatter.Deserialize(stream));
			this.modiLogList.DeSerialize(stream, formatter);
			this.MemberModified=false;

			return true;
		}
	
	}	//////////////////// End of CC_CollectionBase /////////////////////


}//////////////////// End of namespace Practice
