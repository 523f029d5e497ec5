/*
 * A DetectorPointList holds DetectorPoints plus a list of integer integration times, and
 * serializes both in a fixed order. Insert and remove hooks assign each point's owner and forward
 * list-change notifications to handlers registered on `ListChanged`. Points also report their own
 * edits back through `OnRecordChanged`. Range helpers derive axis limits and minimum or maximum
 * responses from the parent DetectorDataList's axis unit and the device's pixel and wavelength
 * settings. `GetNerestIndexInMatrix_Response` finds the point whose response is closest to a
 * reference value.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.IO;

using DevExpress.Data;
using System.Windows.Forms;

namespace GalmeLio
{
	public class DetectorPointList : CC_CollectionBase, IXtraListNotify
	{
        /// <summary>
        /// The single delegate behind the `ListChanged` event. `OnRecordChanged` invokes it.
        /// </summary>
        System.ComponentModel.ListChangedEventHandler onListChanged_DefaultHandler;        

        /// <summary>
        /// Elements must be boxed ints, because `Serialize` casts each one to int.
        /// </summary>
        public System.Collections.ArrayList integrationTimes = new System.Collections.ArrayList();

        public DetectorPointList(object parent):base(parent)
        {
        }

#region New Serialization Function
        /// <summary>
        /// Stream layout: the integration-time count, then each time, then the point count, then
        /// each point's own `Serialize` block. `DeSerialize` must read the same sequence.
        /// </summary>
        public void Serialize(System.IO.Stream stream, IFormatter formatter)
        {
        // save integration times
        formatter.Serialize(stream, integrationTimes.Count);
        for ( int i=0; i < integrationTimes.Count;  i++)
        {
            formatter.Serialize(stream, (int)integrationTimes[i]);
        }
        
        // save detector point
        formatter.Serialize(stream, Count);
        for(int i=0; i<Count; i++)
        {			
            this[i].Serialize(stream, formatter);			
        }
        }

        /// <summary>
        /// Integration times are appended without clearing the existing list, while the points are
        /// cleared and rebuilt from the stream.
        /// </summary>
        public void DeSerialize(System.IO.Stream stream, IFormatter formatter)
        {
            int nTmp = 0;

            // restore integration time
            nTmp = (int)formatter.Deserialize(stream);
            for (int i = 0; i < nTmp; i++)
            {
                integrationTimes.Add(0);
                integrationTimes[i] = (int)formatter.Deserialize(stream);                
            }

            // restore detector points
            nTmp = (int)formatter.Deserialize(stream);
            Clear();
            for(int i=0; i<nTmp; ++i)
            {			
                // Adding the point before `DeSerialize` makes `OnInsertComplete` set its owner, so
                // index-based properties work while it loads. An ItemAdded notification also fires
                // for each restored point.
                Add(new DetectorPoint(this));
                this[i].DeSerialize(stream, formatter);
            }
        }
#endregion

#region List Changed Event
		/// <summary>
		/// Runs the base hook first, then makes the list the point's owner, then notifies
		/// subscribers with the insertion index.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) 
		{
            base.OnInsertComplete(index, value);
            DetectorPoint detectorPoint = value as DetectorPoint;
			if (detectorPoint != null) 
			{
                detectorPoint.OwnerList = this;
			}			
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		
		protected override void OnRemoveComplete(int index, object value) 
		{
			base.OnRemoveComplete(index, value);
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		/// <summary>
		/// Called by this list's own hooks and by `DetectorPoint.OnRecordChanged`. It does nothing
		/// when no handler is registered.
		/// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
            if (onListChanged_DefaultHandler != null)
                onListChanged_DefaultHandler(this, e);			
		}		
#endregion

#region List Manipulation
		public int Add(DetectorPoint detectorPoint)
		{
			return List.Add(detectorPoint);
		}
        /// <summary>
        /// Exposes the underlying ArrayList. Changes made through it bypass the insert and remove
        /// hooks, so no owner is set and no notification is sent.
        /// </summary>
        public ArrayList InnerList_Ext
        {
            get { return InnerList; }
        }

		public bool Contains(DetectorPoint detectorPoint) 
		{
			return List.Contains(detectorPoint);
		}
	
		public void Remove(DetectorPoint detectorPoint) 
		{
			List.Remove(detectorPoint);
		}
							
        public void Clear()
        {
            List.Clear();
        }


		public void Insert(int index, DetectorPoint detectorPoint) 
		{
			List.Insert(index, detectorPoint);			
		}
		
		/// <summary>
		/// Accepts any object and returns -1 when it is not in the list.
		/// </summary>
		public int IndexOf(object value) 
		{
			return List.IndexOf(value);
		}
		
		public DetectorPoint this[int index] 
		{
			get 
			{
				return (DetectorPoint)List[index];
			}
			set 
			{
				List[index] = value;				
			}		
		}
#endregion

        /// <summary>
        /// Returns 0 for an empty list. In wavelength mode, it takes the pixel index of the
        /// device's start wavelength and steps back 50 points if the result stays at or above 0,
        /// then returns that point's `Time` (index 120 gives point 70). An index out of range
        /// yields 0. In pixel mode it returns `pixelStart` minus 50 when that is non-negative, so
        /// 80 gives 30 and 30 stays 30.
        /// </summary>
        public float GetMinimumTime()
        {
            if (Count == 0)
                return 0;

            DetectorDataList detectorDataList =  (DetectorDataList)Get_ParentObject("DetectorDataList");
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            if (detectorDataList.axisUnit == DetectorDataList.enum_AxisUnit.WavelengthAsXAxisUnit)
            {
                int idx = detectorData.GetPixelFromWaveLength(detectorData.device.waveLengthStart);
                if ((idx - 50) >= 0)
                    idx -= 50;
                if (idx >= 0 && idx < Count)
                {
                    return this[idx].Time;
                }
                else
                    return 0;
            }
            else
            {
                if ((detectorData.device.pixelStart - 50) >= 0)
                    return detectorData.device.pixelStart - 50;
                else
                    return detectorData.device.pixelStart;
            }
        }

        /// <summary>
        /// Returns 0 for an empty list. In wavelength mode, it steps the end wavelength's pixel
        /// index forward 50 points if that stays below `Count`, and falls back to the last point's
        /// `Time` when out of range. In pixel mode it returns `pixelEnd` - 1 + 50 when below
        /// `pixelForOneFrame`, otherwise `pixelEnd` - 1; for example, `pixelEnd` 1000 with a frame
        /// of 2048 gives 1049.
        /// </summary>
        public float GetMaximumTime()
        {
            if (Count == 0)
                return 0;
            DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            if (detectorDataList.axisUnit == DetectorDataList.enum_AxisUnit.WavelengthAsXAxisUnit)
            {
                int idx = detectorData.GetPixelFromWaveLength(detectorData.device.waveLengthEnd);
                if ((idx + 50) < Count)
                    idx += 50;
                if (idx >= 0 && idx < Count)
                {
                    return this[idx].Time;
                }
                else
                    return this[Count - 1].Time;
            }
            else
            {				
                if ((detectorData.device.pixelEnd - 1+ 50) < detectorData.device.pixelForOneFrame)
                    return detectorData.device.pixelEnd - 1 + 50;
                else
                    return detectorData.device.pixelEnd - 1;
            }
        }

        /// <summary>
        /// In wavelength mode the 1-based device pixels are turned into 0-based indices. The scan
        /// covers `pixelStart` - 1 through `pixelEnd` - 1 inclusive when both are inside the list
        /// (`pixelStart` 1 and `pixelEnd` 3 scan indices 0 to 2); otherwise it scans the whole
        /// list. An empty list returns the -99999 starting value.
        /// </summary>
        public float GetMaximumResponse()
        {
            DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
            float maxResponse = -99999;
            if (detectorDataList.axisUnit == DetectorDataList.enum_AxisUnit.WavelengthAsXAxisUnit)
            {
                DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
                if ((detectorData.device.pixelStart - 1) > -1 && (detectorData.device.pixelStart - 1) < Count && (detectorData.device.pixelEnd - 1) > -1 && (detectorData.device.pixelEnd - 1) < Count)
                {
                    for (int i = detectorData.device.pixelStart - 1; i < detectorData.device.pixelEnd; i++)
                    {
                        if (this[i].Response > maxResponse)
                            maxResponse = this[i].Response;
                    }
                }
                else
                {
                    for (int i = 0; i < Count; i++)
                    {
                        if (this[i].Response > maxResponse)
                            maxResponse = this[i].Response;
                    }
                }
            }
            else
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Response > maxResponse)
                        maxResponse = this[i].Response;
                }
            }
            return maxResponse;
        }

        /// <summary>
        /// Mirrors `GetMaximumResponse` with the same range rule. An empty list returns the 99999
        /// starting value.
        /// </summary>
        public float GetMinimumResponse()
        {
            DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
            float minResponse = 99999;
            if (detectorDataList.axisUnit == DetectorDataList.enum_AxisUnit.WavelengthAsXAxisUnit)
            {
                DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
                if ((detectorData.device.pixelStart - 1) > -1 && (detectorData.device.pixelStart - 1) < Count && (detectorData.device.pixelEnd - 1) > -1 && (detectorData.device.pixelEnd - 1) < Count)
                {
                    for (int i = detectorData.device.pixelStart - 1; i < detectorData.device.pixelEnd;i++)
                    {
                        if (this[i].Response < minResponse)
                            minResponse = this[i].Response;
                    }
                }
                else
                {
                    for (int i = 0; i < Count; i++)
                    {
                        if (this[i].Response < minResponse)
                            minResponse = this[i].Response;
                    }
                }
            }
            else
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Response < minResponse)
                        minResponse = this[i].Response;
                }
            }

            return minResponse;
        }

        /// <summary>
        /// Scans `indexInMatrix_Begin` through `indexInMatrix_End` inclusive, keeping the first
        /// index with the smallest absolute difference, since ties do not replace it. For example,
        /// responses 5, 9, 7 with reference 8 give distances 3, 1, 1, so the index of 9 wins.
        /// Returns -1 when begin exceeds end; both bounds must be valid indices.
        /// </summary>
        public int GetNerestIndexInMatrix_Response(int indexInMatrix_Begin, int indexInMatrix_End, float response_Referenced)
        {
            float distance_Min = -1;
            int idx_PointReturned = -1;
            float distance_Temp = -1;            
            for(int i=indexInMatrix_Begin; i<=indexInMatrix_End; ++i)
            {                  
                distance_Temp = Math.Abs(response_Referenced - this[i].Response);
                if(idx_PointReturned == -1)
                {
                    idx_PointReturned = i;
                    distance_Min = distance_Temp;
                }
                else if(distance_Min > distance_Temp)
                {
                    idx_PointReturned = i;
                    distance_Min = distance_Temp;
                }                
            }
            return idx_PointReturned;
        }

        /// <summary>
        /// The add and remove accessors are marked Synchronized, so handler registration locks on
        /// this instance.
        /// </summary>
        public event System.ComponentModel.ListChangedEventHandler ListChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
     System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.onListChanged_DefaultHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(
     System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.onListChanged_DefaultHandler -= value;
            }
        }
	}
}
