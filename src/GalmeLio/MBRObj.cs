/*
 * Base type for objects that form a parent chain; each keeps a parent reference, common fields and
 * a modification log, and can reach its ancestors by reflection. SaveToNewFolder and
 * NewFolderToSaveTo fall back to the parent's property of the same name when they have no local
 * value, so a setting made on an ancestor carries down the chain. Serialize and DeSerialize handle
 * version, name, descriptions and the log in a fixed order. Subclasses call them first and then
 * append their own fields. A static helper extracts a range of bits from an int.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace GalmeLio
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets instances be used by reference across AppDomain
    /// boundaries.
    /// </summary>
    public class MBRObj : MarshalByRefObject
    {
        public object parent;
        public int randomID;
        public ModiLogList modiLogList;
        public int version = 10;
        public string name = "";
        public string descriptions = "";
        public bool activated = true;
        public bool memberModified = false;
        public bool memberModified_InIndependentFiles = false;
        public bool saveToNewFolder = false;
        public string newFolderToSaveTo = "";
        public DevExpress.XtraBars.Docking.DockPanel linkedDockPanel = null;
        public System.Windows.Forms.Form linkedForm = null;

        public enum enum_memberModified_DetectionDemand { Normal, SetToFalse, SetToTrue, NotChanged }

        public MBRObj(object parent)
        {
            modiLogList = new ModiLogList(this);
            this.parent = parent;
            modiLogList = new ModiLogList(this);
        }

        public static float ConvertObjToFloat(object obj)
        {
            return (float)Convert.ToDouble(obj);
        }

        /// <summary>
        /// Walks upward. It returns the parent when the simple name of the parent's runtime type
        /// equals className. Otherwise it asks the parent to search further if the parent has a
        /// public Get_ParentObject method, and returns null at the top of the chain. The match
        /// ignores namespaces.
        /// </summary>
        public object Get_ParentObject(string className)
        {
            if (parent == null)
                return null;

            Type parentType = parent.GetType();
            if (parentType.Name == className)
                return parent;

            MethodInfo method = parentType.GetMethod("Get_ParentObject");
            if (method != null)
                return parentType.InvokeMember("Get_ParentObject", BindingFlags.InvokeMethod, null, parent, new object[] { className });

            return null;
        }

        public bool MemberModified
        {
            get { return memberModified; }
            set { }
        }

        public bool MemberModified_InIndependentFiles
        {
            get { return memberModified_InIndependentFiles; }
            set { }
        }

        /// <summary>
        /// Calls a member on the parent by name; any exception is swallowed, so a missing member or
        /// a failing call leaves no trace, and the result is discarded.
        /// </summary>
        public void Do_InvokeParentMember(string name, BindingFlags bindingFlags, Binder binder, object[] args)
        {
            if (parent == null)
                return;

            Type parentType = parent.GetType();
            try
            {
                parentType.InvokeMember(name, bindingFlags, binder, parent, args);
            }
            catch
            {
            }
        }

        public bool SaveToNewFolder
        {
            get
            {
                // A local true always wins, and a local false defers to the parent. For example, a
                // parent set to true and a child set to false give true.
                if (saveToNewFolder)
                    return saveToNewFolder;
                if (parent == null)
                    return false;

                try
                {
                    // Reads the parent's public property by reflection; a parent without it, or
                    // with a non-bool value, yields false through the catch.
                    return (bool)parent.GetType().InvokeMember("SaveToNewFolder", BindingFlags.GetProperty, null, parent, null);
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                // Compares with the effective value, so a value equal to the inherited one is not
                // stored locally.
                if (SaveToNewFolder == value) return;
                saveToNewFolder = value;
            }
        }

        public string NewFolderToSaveTo
        {
            get
            {
                // An empty string means "not set here", and the value is then taken from the
                // parent.
                if (newFolderToSaveTo != "")
                    return newFolderToSaveTo;
                if (parent == null)
                    return "";

                try
                {
                    return (string)parent.GetType().InvokeMember("NewFolderToSaveTo", BindingFlags.GetProperty, null, parent, null);
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                if (NewFolderToSaveTo == value) return;
                newFolderToSaveTo = value;
            }
        }

        public DevExpress.XtraBars.Docking.DockPanel LinkedDockPanel
        {
            get { return linkedDockPanel; }
            set
            {
                if (LinkedDockPanel == value) return;
                linkedDockPanel = value;
            }
        }

        public System.Windows.Forms.Form LinkedForm
        {
            get { return linkedForm; }
            set
            {
                if (LinkedForm == value) return;
                linkedForm = value;
            }
        }

        public virtual void Serialize(Stream stream, IFormatter formatter)
        {
            formatter.Serialize(stream, version);
            formatter.Serialize(stream, name);
            formatter.Serialize(stream, descriptions);
            modiLogList.Serialize(stream, formatter);
            // Assigning MemberModified here goes through its setter.
            MemberModified = false;
        }

        public virtual bool DeSerialize(Stream stream, IFormatter formatter)
        {
            // The stored version replaces the default of 10.
            version = (int)formatter.Deserialize(stream);
            name = (string)formatter.Deserialize(stream);
            descriptions = (string)formatter.Deserialize(stream);
            modiLogList.DeSerialize(stream, formatter);
            MemberModified = false;
            return true;
        }

        /// <summary>
        /// Returns the bits from beginBitIdx to endBitIdx inclusive, shifted down to bit 0. For
        /// example, 208 has bits 4, 6 and 7 set, so begin 4 and end 7 give 1+4+8 = 13. It returns 0
        /// when beginBitIdx is greater than endBitIdx.
        /// </summary>
        public static int GetBitRangeToValue(int value, int beginBitIdx, int endBitIdx)
        {
            int result = 0;
            for (int bit = beginBitIdx; bit <= endBitIdx; bit++)
            {
                int mask = 1 << bit;
                if ((value & mask) == mask)
                    result = result + (1 << (bit - beginBitIdx));
            }
            return result;
        }
    }
}
