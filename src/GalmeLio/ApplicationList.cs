/*
 * Holds Application items on top of CC_CollectionBase and raises ListChanged notifications as the
 * DevExpress IXtraListNotify list. Add, Insert, Remove, Clear and indexer assignment each raise a
 * ListChanged event with the matching change type and index, and added or assigned items get
 * OwnerList set to this list. Serialization writes the count and then each item in order;
 * deserialization clears the list and rebuilds that many items, each constructed with this list
 * passed in.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace GalmeLio
{
	/// <summary>
	/// Summary description for ApplicationList.
	/// </summary>
	public class ApplicationList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{


		public ApplicationList(object parent):base(parent)
		{
		}
		/// <summary>
		/// The layout is the item count followed by each item's own data; DeSerialize reads exactly
		/// this, so the two must change together.
		/// </summary>
		public override void Serialize (Stream stream, IFormatter formatter) 
		{
			formatter.Serialize(stream,this.Count);
			for(int i=0;i<Count;i++)
			{
				this[i].Serialize(stream,formatter);
			}
		}
		public override bool DeSerialize  (Stream stream, IFormatter formatter) 
		{
			int count;
			count=(int)formatter.Deserialize(stream);
			this.Clear();

			for(int i=0;i<count;i++)
			{
				// The item is added before its data is read so that this[i] addresses it; each
				// Application's DeSerialize must consume just what its Serialize wrote.
				this.Add(new Application(this));
				this[i].DeSerialize(stream,formatter);
			}



			return true;
		}
		#region ListChanged event
		private ListChangedEventHandler onListChanged;

		/// <summary>
		/// CollectionBase calls this after List.Add and List.Insert; the as-cast leaves values that
		/// are not Application without an owner.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) {
            base.OnInsertComplete(index, value);
            Application application = value as Application;
            if (application != null) application.OwnerList = this;
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, object value) {
			base.OnRemoveComplete(index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		protected internal void OnRecordChanged(ListChangedEventArgs e) {
			if (onListChanged != null) onListChanged(this, e);
		}
        public int Add(Application application)
        {
            return List.Add(application);
        }
        public System.Collections.ArrayList InnerList_Ext
        {
            get
            {
                return InnerList;
            }
        }
        public bool Contains(Application application)
        {
            return List.Contains(application);
        }
        public void Remove(Application application)
        {
            List.Remove(application);
        }
        /// <summary>
        /// List.Clear does not call OnRemoveComplete for each item, so one Reset notification is
        /// raised here instead.
        /// </summary>
        public void Clear()
        {
            List.Clear();
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        public void Insert(int index, Application application)
        {
            List.Insert(index, application);
        }
        public int IndexOf(Object value)
        {
            return (List.IndexOf(value));
        }
        public Application this[int index]
        {
            get
            {
                return ((Application)(List[index]));
            }
            // CollectionBase's default validation rejects a null value before the owner is set.
            set
            {
                List[index] = value;
                value.OwnerList = this;
                OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }

		public event ListChangedEventHandler ListChanged { 
			// Synchronized locks on the instance while handlers are added or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onListChanged += value; } 
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onListChanged -= value; } }
		#endregion
	}
}
