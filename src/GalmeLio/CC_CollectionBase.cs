/*
 * Base collection that links to a parent object and looks things up through the chain of parents
 * by reflection. Get_ParentObject climbs the chain by calling each parent's own Get_ParentObject
 * until a type name matches. SaveToNewFolder and NewFolderToSaveTo return a local value when one
 * is set and otherwise read the same-named property from the parent, which repeats up the chain
 * when the parent is also of this kind. Serialize and DeSerialize handle version, name and the
 * modification log in matching order, and a subclass such as ApplicationList replaces them with
 * its own layout.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Runtime.Serialization;
namespace GalmeLio
{
    public class CC_CollectionBase : CollectionBase
    {
        public object parent;

        public int randomID;
        public ModiLogList modiLogList;
        public Object AddNew()
        {
            return null;
        }
        public bool AllowEdit
        {
            
            get
            {
                return true;
            }
        }


        


        /// <summary>
        /// Default of 10, replaced by the stored value on DeSerialize.
        /// </summary>
        public int version = 10;
        public string name = "";
        public bool memberModified = false;
        public bool memberModified_InIndependentFiles = false;

        public bool saveToNewFolder = false;
        public string newFolderToSaveTo = "";

        
       
		/// <summary>
		/// parent may be null; the parent lookups then return null, false or an empty string.
		/// </summary>
		public CC_CollectionBase(object parent)
		{
			modiLogList = new ModiLogList(this);
            this.parent = parent;
        }
		/// <summary>
		/// Matches on the simple type name only. If the parent is not that type but has a public
		/// Get_ParentObject, the search continues from the parent; otherwise it ends with null.
		/// </summary>
		public object Get_ParentObject( string className)
		{
            if (this.parent == null)
            {
                return null;
            }
            else
            {
                Type type = this.parent.GetType();
               
                    

                if (type.Name == className)
                    return this.parent;

                MethodInfo methodInfo = type.GetMethod("Get_ParentObject");
                 if (methodInfo != null)
                {


                    return type.InvokeMember("Get_ParentObject", BindingFlags.InvokeMethod, null, this.parent, new object[] { className });
                }
                else
                {
                    return null;
                }

               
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
                }
            }

            public bool MemberModified_InIndependentFiles
            {
                get
                {
                    return memberModified_InIndependentFiles;
                }
                set
                {
                }
            }

        

        /// <summary>
        /// Does nothing when parent is null; any exception from the lookup or from the invoked
        /// member is swallowed, so the caller gets neither a result nor an error.
        /// </summary>
        public void Do_InvokeParentMember(string name, System.Reflection.BindingFlags bindingFlags, System.Reflection.Binder binder, object[] args)
        {


            if (this.parent == null)
            {

            }
            else
            {
                Type type = this.parent.GetType();
                try
                {
                    type.InvokeMember(name, bindingFlags, binder, this.parent, args);
                }
                catch
                {
                }


            }
        }
        /// <summary>
        /// A local true wins, and otherwise the parent's value is used; the parent must have a
        /// public SaveToNewFolder property or InvokeMember throws. For example, local false with
        /// parent true reads true, so setting true returns early, stores nothing and keeps
        /// following the parent.
        /// </summary>
        public bool SaveToNewFolder
        {
            get
            {
                if (saveToNewFolder)
                    return  saveToNewFolder;
                else if (this.parent != null)
                {
                    Type type = this.parent.GetType();
                    return  (bool)type.InvokeMember("SaveToNewFolder", BindingFlags.GetProperty, null, this.parent, null);
                }
                else
                    return false;
            }
            set
            {
                if (SaveToNewFolder == value)
                    return;

                 saveToNewFolder=value;

                
            }
        }
        public string NewFolderToSaveTo
        {
            get
            {
                // An empty string means no local value, so the parent's folder is used.
                if (newFolderToSaveTo != "")
                    return newFolderToSaveTo;
                else if (this.parent != null)
                {
                    Type type = this.parent.GetType();
                    return (string)type.InvokeMember("NewFolderToSaveTo", BindingFlags.GetProperty, null, this.parent, null);
                }
                else
                    return "";
            }
            // Setting a value equal to what is currently returned, including one inherited from
            // the parent, stores nothing.
            set
            {
                if (NewFolderToSaveTo == value)
                    return;

                newFolderToSaveTo = value;


            }
        }

		/// <summary>
		/// Writes version, name, then the modification log; DeSerialize reads them in the same
		/// order with casts that throw if the stream holds other types.
		/// </summary>
		public virtual void Serialize (Stream stream, IFormatter formatter) 
		{
            formatter.Serialize(stream, this.version);
			formatter.Serialize(stream,this.name);
            modiLogList.Serialize(stream, formatter);

            MemberModified = false;
		}
		public virtual bool DeSerialize  (Stream stream, IFormatter formatter) 
		{
            this.version= (int)formatter.Deserialize(stream);
			this.name=(string)formatter.Deserialize(stream);
			this.modiLogList.DeSerialize(stream,formatter);
            
            MemberModified = false;
			return true;
		}


    }
}
