/*
 * Holds the ordered Peak collection used for generic peak lists, filtered peak lists and
 * wavelength calibration, with serialization, list-change notification for DevExpress binding,
 * sorting and manual peak insertion. Every insert sets the peak's OwnerList to this list and
 * raises ListChanged, and every removal raises ListChanged too. Sorting and manual insertion read
 * the parent DetectorData for the device type and detector points. Add, Remove, Clear and Insert
 * set MemberModified, while Add_Internal does not.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using DevExpress.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Drawing;

namespace GalmeLio
{
    [Serializable]
    public class PeakList : CC_CollectionBase, IXtraListNotify
    {
        public enum enum_Usage
        {
            Generic, RetrievePeakList_peakList_Filtered, WLCali
        }

        /// <summary>
        /// tobeExclusivelyUsed is a mutex each list carries for callers to lock it.
        /// </summary>
        public MainForm mainForm = null;
        public Mutex tobeExclusivelyUsed = new Mutex();
        public enum_Usage usage = enum_Usage.Generic;

        public PeakList(Object parent, PeakList.enum_Usage usage)
            : base(parent)
        {
            this.usage = usage;
        }

        /// <summary>
        /// Writes the base data, then usage, then the count and each peak in order; DeSerialize
        /// reads back in the same order.
        /// </summary>
        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, this.usage);
            formatter.Serialize(stream, this.Count);
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            this.usage = (enum_Usage)formatter.Deserialize(stream);
            // Clearing before reading the count means the stream fully replaces existing peaks.
            this.Clear();
            Int32 count = (Int32)formatter.Deserialize(stream);
            for (int i = 0; i < count; i++)
            {
                // Each peak is created with this list as parent and added before its own data is
                // read into it by index.
                this.Add(new Peak(this));
                this[i].DeSerialize(stream, formatter);
            }
            return true;
        }

        /// <summary>
        /// Repoints the inserted peak's OwnerList at this list, so a peak moved between lists
        /// always names its latest owner.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            Peak peak = value as Peak;
            if (peak != null)
            {
                peak.OwnerList = this;
            }
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        private ListChangedEventHandler onListChanged;
        public event ListChangedEventHandler ListChanged
        {
            // Synchronized add and remove lock the instance, so handlers can be attached from
            // several threads.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.onListChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.onListChanged -= value;
            }
        }

        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (this.onListChanged != null)
            {
                this.onListChanged(this, e);
            }
        }


        public int Add(Peak peak)
        {
            int result = this.List.Add(peak);
            MemberModified = true;
            return result;
        }
        /// <summary>
        /// Adds without setting MemberModified, unlike Add.
        /// </summary>
        public int Add_Internal(Peak peak)
        {
            return this.List.Add(peak);
        }
        public bool Contains(Peak peak)
        {
            return (this.List.Contains(peak));
        }
        /// <summary>
        /// Linear search by name; the name indexer below also returns or replaces only the first
        /// match.
        /// </summary>
        public bool Contains(String name)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].name == name)
                {
                    return true;
                }
            }
            return false;
        }
        public void Remove(Peak peak)
        {
            this.List.Remove(peak);
            MemberModified = true;
        }
        public void Clear()
        {
            this.List.Clear();
            MemberModified = true;
        }
        public void Insert(Int32 index, Peak peak)
        {
            this.List.Insert(index, peak);
            MemberModified = true;
        }
        public Int32 IndexOf(Object value)
        {
            return this.List.IndexOf(value);
        }

        public Peak this[int index]
        {
            get { return (Peak)this.List[index]; }
            set { this.List[index] = value; }
        }
        public Peak this[String name]
        {
            get
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].name == name)
                    {
                        return (Peak)this.List[i];
                    }
                }
                return null;
            }
            // When no peak has the name, the setter does nothing.
            set
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].name == name)
                    {
                        this.List[i] = value;
                        return;
                    }
                }
            }
        }



        /// <summary>
        /// Returns null both for the last peak and for a peak not in the list.
        /// </summary>
        public Peak NextPeak(Peak peak)
        {
            int index = this.IndexOf(peak);
            if ((index >= 0) && ((index + 1) < this.Count))
            {
                return this[index + 1];
            }
            return null;
        }
        public Peak PreviousPeak(Peak peak)
        {
            // A missing peak gives index -1, so the check fails and null is returned, as for the
            // first peak.
            int index = this.IndexOf(peak);
            if ((index - 1) >= 0)
            {
                return this[index - 1];
            }
            return null;
        }

        /// <summary>
        /// Insertion sort: each pass takes the current head, places it before the first peak with a
        /// larger CentralPixel, and removes it from this list. Equal values go after existing ones,
        /// so [5, 3, 5] becomes [3, 5, 5] in original order. The sorted peaks are then appended
        /// back, and each Add repoints their OwnerList to this list.
        /// </summary>
        public void SortBy_CentralPixel()
        {
            PeakList tempPeakList = new PeakList(null, this.usage);
            int fromPeakListCount = this.Count;
            for (int i = 0; i < fromPeakListCount; i++)
            {
                Peak peak = this[0];
                if (tempPeakList.Count == 0)
                {
                    tempPeakList.Add(peak);
                }
                else
                {
                    bool addOver = false;
                    for (int j = 0; j < tempPeakList.Count; j++)
                    {
                        Peak peak2 = tempPeakList[j];
                        if (peak.CentralPixel < peak2.CentralPixel)
                        {
                            tempPeakList.Insert(j, peak);
                            addOver = true;
                            break;
                        }
                    }
                    if (!addOver)
                    {
                        tempPeakList.Add(peak);
                    }
                }
                this.RemoveAt(0);
            }
            for (int i = 0; i < fromPeakListCount; i++)
            {
                this.Add(tempPeakList[0]);
                tempPeakList.RemoveAt(0);
            }
        }

        /// <summary>
        /// Sorts by centralPixel while dropping peaks out of the device's pixel range and
        /// duplicates. Here added means the peak was handled, either placed or skipped.
        /// </summary>
        public void Sort_CentralPixels()
        {
            DetectorData detectorData = (DetectorData)this.Get_ParentObject("DetectorData");
            PeakList tempPeakList = new PeakList(detectorData, detectorData.peakList_WLCali.usage);
            for (int i = 0; i < this.Count; i++)
            {
                bool added = false;
                Peak peak = this[i];
                if (detectorData.device.type == Device.enum_Type.MP9403)
                {
                    // For MP9403, pixels below 2 or above its frame length are dropped; for
                    // OTO_Visible_1 the bounds are 200 and 2095.
                    if (((peak.centralPixel < 2f)) || ((peak.centralPixel > MP9403.MP9403_PixelForOneFrame)))
                    {
                        added = true;
                    }
                }
                else if (detectorData.device.type == Device.enum_Type.OTO_Visible_1)
                {
                    if ((peak.centralPixel < 200f) || (peak.centralPixel > OTO_Visible_1.OTO_Visible_1_PixelForOneFrame))
                    {
                        added = true;
                    }
                }
                for (int j = 0; !added && j < tempPeakList.Count; j++)
                {
                    Peak peak2 = tempPeakList[j];
                    // A peak with the same centralPixel as one already kept is dropped, so [300,
                    // 250, 300] yields [250, 300].
                    if (peak.centralPixel == peak2.centralPixel)
                    {
                        added = true;
                        break;
                    }
                    else if (peak.centralPixel < peak2.centralPixel)
                    {
                        tempPeakList.Insert(j, peak);
                        added = true;
                        break;
                    }
                }
                if (added == false)
                {
                    tempPeakList.Add(peak);
                }
            }
            // The list is rebuilt from the temporary copy, and the copy is cleared afterwards.
            this.Clear();
            for (int i = 0; i < tempPeakList.Count; i++)
            {
                this.Add(tempPeakList[i]);
            }
            tempPeakList.Clear();
        }

        /// <summary>
        /// Checks at least 5 peaks, positive wavelengths from index 1 on, and strictly rising
        /// wavelengths across all peaks. [0, 400, 450, 500, 550] passes; a repeated 400 fails. Each
        /// failure shows a message box.
        /// </summary>
        public Boolean IsStandardWaveLengthsReasonableForCalibration()
        {
            if (this.Count < 5) { MessageBox.Show("Not enough Standard Points for Calibration, >= 5 points needed"); return false; }
            for (int i = 1; i < this.Count; i++) // 0 is for Basic Point, assume 0 as always the 0-th peak
            {
                Peak peak = this[i];
                if (peak.standardWaveLength <= 0) { MessageBox.Show("One or more Standard WaveLengths is NOT Reasonable for Calibration"); return false; }
            }
            for (int i = 1; i < this.Count; i++)
            {
                Peak peak = this[i - 1];
                Peak peak2 = this[i];
                if (peak2.standardWaveLength <= peak.standardWaveLength) { MessageBox.Show("One or more Standard WaveLengths is NOT Reasonable for Calibration"); return false; }
            }
            return true;
        }

        public void InsertOneManualRecognizedPeak(Single indexInMatrix_Begin_Selected, Single indexInMatrix_End_Selected)
        {
            // Truncates the selection to whole indices, then clamps both ends into
            // 0..detectorPointList.Count-1.
            indexInMatrix_Begin_Selected = (int)indexInMatrix_Begin_Selected;
            indexInMatrix_End_Selected = (int)indexInMatrix_End_Selected;
            DetectorData detectorData = (DetectorData)this.Get_ParentObject("DetectorData");

            if (indexInMatrix_Begin_Selected >= detectorData.detectorPointList.Count) { indexInMatrix_Begin_Selected = detectorData.detectorPointList.Count - 1; }
            if (indexInMatrix_Begin_Selected < 0) { indexInMatrix_Begin_Selected = 0; }
            if (indexInMatrix_End_Selected >= detectorData.detectorPointList.Count) { indexInMatrix_End_Selected = detectorData.detectorPointList.Count - 1; }
            if (indexInMatrix_End_Selected < 0) { indexInMatrix_End_Selected = 0; }
            Peak newPeak = new Peak(this);
            newPeak.indexInMatrix_Begin = (int)indexInMatrix_Begin_Selected;
            newPeak.indexInMatrix_End = (int)indexInMatrix_End_Selected;
            // The baseline ends take the detector responses at the two selected points before the
            // peak data is calculated.
            newPeak.baseLineBeginResponse = detectorData.detectorPointList[newPeak.indexInMatrix_Begin].Response;
            newPeak.baseLineEndResponse = detectorData.detectorPointList[newPeak.indexInMatrix_End].Response;
            newPeak.CalcBasicPeakData(detectorData.detectorPointList, true);
            int i = 0;
            // Removes every existing peak whose pixel range overlaps the new one; i-- before i++
            // keeps the index on the element that moved into the removed slot.
            while (i < this.Count)
            {
                Peak peak = this[i];
                if (peak.IsPixelRangeOverlaped(newPeak))
                {
                    this.RemoveAt(i);
                    i--;
                }
                i++;
            }
            int precedingPeakIndex = -1;
            // Finds the first peak ending after the new peak begins. With peaks ending at 100 and
            // 300 and a new begin of 200, i stops at 1 and the new peak goes between them.
            for (i = 0; i < this.Count; i++)
            {
                Peak peak = this[i];
                if (newPeak.indexInMatrix_Begin < peak.indexInMatrix_End)
                {
                    break;
                }
                precedingPeakIndex = i;
            }
            // If no earlier peak ends at or before the new begin, the new peak goes to the front.
            if (precedingPeakIndex != -1)
            {
                this.Insert(i, newPeak);
            }
            else
            {
                this.Insert(0, newPeak);
            }
        }
    }
}
