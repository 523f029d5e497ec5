/*
 * Holds a sample run's detector channels, saves and restores them through an IFormatter, and runs
 * a time-scan acquisition that samples a device spectrum into each channel until a run timer or a
 * stop request ends it. DetectorDataList keeps run metadata and raises ListChanged and sets
 * MemberModified when items are added, removed, replaced or cleared. StartToRun loops while the
 * isNotAskedToStop event is set, guards channel data with tobeExclusivelyUsed and the device
 * list's mutex, posts plot updates to the form, and writes the sample run to its file when the
 * loop ends. MBRObj supplies parent lookup by type name and passes modified flags and folder
 * settings up the parent chain through reflection.
 */
using System;
using System.ComponentModel;
using System.Timers; 
using System.Windows.Forms;
using System.Threading;
using System.IO;
using GalmeLio;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace Practice
{
    /// <summary>
    /// Items are DetectorData; the parent SampleRun is looked up once at construction, and
    /// StartToRun uses its form, RunTime and fileName.
    /// </summary>
    [Serializable]
    public class DetectorDataList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
        private ListChangedEventHandler listChangedHandlers;

        public enum enum_Usage
        {
            AvailableDevices = 0,
            DataSavedInFile = 1
        }

        public SampleRun sampleRun = null;
        public bool isParametersChanged_CopyedTo_curDetectorDataList = true;
        public enum_Usage usage = enum_Usage.AvailableDevices;
        public string title = "SampleRun";
        public string content = "Spectrum";
        public string operater = "";
        public string remark = "";
        public DateTime dateTimeRun = DateTime.Now;

        /// <summary>
        /// Samples per second in the acquisition loop, which sleeps (1 / rate) * 1000 ms between
        /// samples; for example, a rate of 4 gives 250 ms.
        /// </summary>
        public int samplingRateInTimeScan = 1;

        /// <summary>
        /// Held by StartToRun while it maps pixels, clears point lists, appends samples and writes
        /// the file, so channel data is not changed by two holders at once.
        /// </summary>
        public System.Threading.Mutex tobeExclusivelyUsed = new System.Threading.Mutex();
        public System.Threading.ManualResetEvent useDynamicRangesWhenCollectingData = new System.Threading.ManualResetEvent(true);

        /// <summary>
        /// Device channel whose spectrum is sampled; StartToRun needs it set, and its parent list
        /// must be a GalmeLio.DetectorDataList, whose mutex is also taken while sampling.
        /// </summary>
        public GalmeLio.DetectorData detectorData_Device = null;
        public bool isTriggered = false;
        public System.Threading.Thread startToRun = null;
        /// <summary>
        /// Set means the run may continue; StopToRun resets it to end the acquisition loop, and
        /// StartToRun sets it at the start and again after saving.
        /// </summary>
        public System.Threading.ManualResetEvent isNotAskedToStop = new System.Threading.ManualResetEvent(true);
        public System.Timers.Timer runTimeTimer = null;

        public DetectorDataList(object parent)
            : base(parent)
        {
            // Walks up the parent chain until it finds an object whose type name is SampleRun;
            // sampleRun is null if none is found.
            sampleRun = (SampleRun)Get_ParentObject("SampleRun");
        }

        /// <summary>
        /// Writes the base data, then the metadata, then the count, then each channel; DeSerialize
        /// reads back in exactly this order, so both must change together.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, usage);
            formatter.Serialize(stream, title);
            formatter.Serialize(stream, content);
            formatter.Serialize(stream, operater);
            formatter.Serialize(stream, remark);
            formatter.Serialize(stream, dateTimeRun);

            formatter.Serialize(stream, this.Count);
            for (int i = 0; i < this.Count; ++i)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        public bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            usage = (enum_Usage)formatter.Deserialize(stream);
            title = (string)formatter.Deserialize(stream);
            content = (string)formatter.Deserialize(stream);
            operater = (string)formatter.Deserialize(stream);
            remark = (string)formatter.Deserialize(stream);
            dateTimeRun = (DateTime)formatter.Deserialize(stream);

            // Clear raises a Reset notification and marks the list modified; MemberModified is
            // reset to false at the end because Clear and Add set it.
            this.Clear();
            int nDetectorData = (int)formatter.Deserialize(stream);
            for (int i = 0; i < nDetectorData; ++i)
            {
                // The channel is added before its data is read so that this[i] refers to it and it
                // already has this list as its parent.
                Add(new DetectorData(this));
                this[i].DeSerialize(stream, formatter);
            }

            this.MemberModified = false;
            return true;
        }

        /// <summary>
        /// Seeds from the first channel's minimum and keeps the smallest; for example, minima 0.5,
        /// 0.2 and 0.7 give 0.2. Returns -1 for an empty list.
        /// </summary>
        public float GetMinimumTime()
        {
            float minimumTime = -1;
            for (int i = 0; i < this.Count; ++i)
            {
                float minTime = this[i].detectorPointList.GetMinimumTime();
                if (i == 0)
                {
                    minimumTime = minTime;
                }
                else if (minTime < minimumTime)
                {
                    minimumTime = minTime;
                }
            }

            return minimumTime;
        }

        /// <summary>
        /// Seeds from the first channel's maximum and keeps the largest; for example, maxima 3, 9
        /// and 4 give 9. Returns -1 for an empty list.
        /// </summary>
        public float GetMaximumTime()
        {
            float maximumTime = -1;
            for (int i = 0; i < this.Count; ++i)
            {
                float maxTime = this[i].detectorPointList.GetMaximumTime();
                if (i == 0)
                {
                    maximumTime = maxTime;
                }
                else if (maxTime > maximumTime)
                {
                    maximumTime = maxTime;
                }
            }

            return maximumTime;
        }

        public void InitialDisplayedRanges()
        {
            for (int i = 0; i < this.Count; ++i)
            {
                this[i].InitialDisplayedRanges(null);
            }

        }

        public void Update_displayedCurveList()
        {
            for (int i = 0; i < this.Count; ++i)
                this[i].Update_displayedCurveList();
        }

        public void DisposeZommingAndScrollingControls() 
        {
            for (int i = 0; i < this.Count; ++i)
                this[i].displayedCurveList.DisposeZommingAndScrollingControls();
        }

        /// <summary>
        /// Runs after the base collection inserts through Add or Insert; it sets the back-reference
        /// OwnerList and tells ListChanged subscribers the new index.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            DetectorData detectorData = value as DetectorData;
            if (detectorData != null)
            {
                detectorData.OwnerList = this;
            }
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            this.MemberModified = true;
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            this.MemberModified = true;
        }
        /// <summary>
        /// Calls the combined handler delegate directly; it does nothing when no one has
        /// subscribed.
        /// </summary>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (listChangedHandlers != null)
            {
                listChangedHandlers(this, e);
            }
        }

        public event ListChangedEventHandler ListChanged
        {
            // Synchronized locks on this instance, so subscribing and unsubscribing from several
            // threads do not lose handlers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                listChangedHandlers += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                listChangedHandlers -= value;
            }
        }

        /// <summary>
        /// Returns the index where the channel landed, from the base List.
        /// </summary>
        public int Add(DetectorData detectorData)
        {
            this.MemberModified = true;
            return (List.Add(detectorData));
        }

        public bool Contains(DetectorData detectorData)
        {
            return (List.Contains(detectorData));
        }

        public void Remove(DetectorData detectorData)
        {
            List.Remove(detectorData);
            this.MemberModified = true;
        }

        public void Clear()
        {
            List.Clear();
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            this.MemberModified = true;
        }

        public void Insert(int index, DetectorData detectorData)
        {
            List.Insert(index, detectorData);
            this.MemberModified = true;
        }

        public int IndexOf(object value)
        {
            return (List.IndexOf(value));
        }

        public DetectorData this[int index]
        {
            get { return (DetectorData)List[index]; }
            // Replacing an item sets OwnerList and raises ItemChanged here, in the setter itself.
            set
            {
                List[index] = value;
                value.OwnerList = this;
                OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
                this.MemberModified = true;
            }
        }

        /// <summary>
        /// Returns null when the channel is the last one or is not in the list.
        /// </summary>
        public DetectorData NextDetectorData(DetectorData detectorData)
        {
            int k = this.IndexOf(detectorData);
            if (k >= 0 && k + 1 < this.Count)
            {
                return this[k + 1];
            }

            return null;
        }

        public DetectorData PreviousDetectorData(DetectorData detectorData)
        {
            // IndexOf gives -1 for a channel that is not in the list, so k - 1 is negative and
            // null is returned, the same as for the first channel.
            int k = this.IndexOf(detectorData);
            if (k - 1 >= 0)
            {
                return this[k - 1];
            }

            return null;
        }

        /// <summary>
        /// The timer is created with AutoReset false, so this fires once, RunTime minutes after the
        /// trigger, and ends the loop through StopToRun.
        /// </summary>
        private void runTimeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.StopToRun();
        }

        /// <summary>
        /// Blocks until the run stops, then saves the run; it clears startToRun when it finishes.
        /// It samples the device into each channel at samplingRateInTimeScan.
        /// </summary>
        public void StartToRun()
        {

            // Marks the run as waiting and opens both events, so a stop left over from the last
            // run does not end this one at once.
            this.sampleRun.isInWaitingState = true;
            this.useDynamicRangesWhenCollectingData.Set();
            this.isNotAskedToStop.Set();

            SampleRunForm sampleRunForm = this.sampleRun.sampleRunForm;
            // Posts update_DPB_Delegate to the plot control's thread with -1, -1 and does not wait
            // for it.
            sampleRunForm.detectorCurve_UC.detectorCurve_DPB.BeginInvoke(sampleRunForm.detectorCurve_UC.detectorCurve_DPB.update_DPB_Delegate, -1, -1);

            GalmeLio.DetectorDataList detectorDataList_Device = (GalmeLio.DetectorDataList)this.detectorData_Device.Get_ParentObject("DetectorDataList");

            // Maps each channel's time-scan wavelength to a device pixel once; the sampling branch
            // then reads that pixel directly.
            this.tobeExclusivelyUsed.WaitOne();
            for (int i = 0; i < this.Count; ++i)
            {
                DetectorData detectorData = this[i];
                detectorData.centralPixelInTimeScan = this.detectorData_Device.GetPixelFromWaveLength(detectorData.waveLengthInTimeScan);
            }
            this.tobeExclusivelyUsed.ReleaseMutex();

            DateTime dtLastTime = DateTime.Now;
            DateTime dtRunStart = DateTime.Now;

            // RunTime is in minutes; for example, RunTime 5 gives 5 * 1000 * 60 = 300000 ms.
            this.runTimeTimer = new System.Timers.Timer(this.sampleRun.RunTime * 1000.0f * 60.0f); // in units of ms
            this.runTimeTimer.Elapsed += new System.Timers.ElapsedEventHandler(runTimeTimer_Elapsed);
            this.runTimeTimer.AutoReset = false;

            sampleRunForm.BeginInvoke(sampleRunForm.status_barStaticItemCaptionChange_Delegate, "等待啟動訊號");
            // Setting this before the loop makes its first pass take the trigger branch.
            this.isTriggered = true;

            int nDataToStartToUpdateDPB = 0;

            // A zero timeout makes WaitOne a non-blocking test; the loop ends on the pass after
            // StopToRun resets the event.
            while (this.isNotAskedToStop.WaitOne(0, true))
            {
                if (this.isTriggered == true)
                {
                    // Trigger branch: clears every channel's points and restarts the time base, so
                    // samples count from the trigger, not from the call.
                    this.isTriggered = false;
                    this.tobeExclusivelyUsed.WaitOne();
                    this.sampleRun.runDateTime = DateTime.Now;
                    for (int i = 0; i < this.Count; ++i)
                    {
                        DetectorData detectorData = this[i];
                        detectorData.detectorPointList.Clear();
                        nDataToStartToUpdateDPB = 0;
                        dateTimeRun = DateTime.Now;
                        dtLastTime = this.dateTimeRun;
                        dtRunStart = this.dateTimeRun;
                    }

                    this.tobeExclusivelyUsed.ReleaseMutex();

                    sampleRunForm.detectorCurve_UC.detectorCurve_DPB.BeginInvoke(sampleRunForm.detectorCurve_UC.detectorCurve_DPB.update_DPB_Delegate, -1, -1);

                    // The timer starts only here, so the run length is measured from the trigger.
                    this.runTimeTimer.Start();
                    sampleRunForm.BeginInvoke(sampleRunForm.status_barStaticItemCaptionChange_Delegate, "正在接收偵檢器訊號");
                    sampleRunForm.detectorCurve_UC.detectorCurve_DPB.haveToReArrangeLayOut.Set();
                    this.InitialDisplayedRanges();
                    sampleRunForm.detectorCurve_UC.detectorCurve_DPB.BeginInvoke(sampleRunForm.detectorCurve_UC.detectorCurve_DPB.update_DPB_Delegate, -1, -1);

                    this.sampleRun.isInWaitingState = false;
                }
                else
                {
                    float response = 0.0f;

                    // Takes this list's mutex first and then the device list's, and releases them
                    // in reverse order; code that takes both in the opposite order could deadlock
                    // with this loop.
                    this.tobeExclusivelyUsed.WaitOne();
                    detectorDataList_Device.tobeExclusivelyUsed.WaitOne();

                    // Each sample's x value is minutes since the trigger; for example, 90 s gives
                    // 1.5.
                    TimeSpan sinceRunStart = DateTime.Now - dtRunStart;
                    for (int i = 0; i < this.Count; ++i)
                    {
                        DetectorData detectorData = this[i];

                        response = this.detectorData_Device.detectorPointList[detectorData.centralPixelInTimeScan].response;
                        detectorData.detectorPointList.Add(new DetectorPoint(detectorData.detectorPointList, (float)sinceRunStart.TotalMinutes, response));
                    }

                    detectorDataList_Device.tobeExclusivelyUsed.ReleaseMutex();
                    this.tobeExclusivelyUsed.ReleaseMutex();

                    TimeSpan sinceLastUpdate = DateTime.Now - dtLastTime;
                    // Plot updates are limited to about one every two seconds. Each update covers
                    // points from the last end index to Count - 1; for example, with 25 points and
                    // a start of 0 it posts (0, 24), and the next update starts at 24.
                    if (sinceLastUpdate.TotalSeconds > 2)
                    {
                        sampleRunForm.detectorCurve_UC.detectorCurve_DPB.BeginInvoke(sampleRunForm.detectorCurve_UC.detectorCurve_DPB.update_DPB_Delegate, nDataToStartToUpdateDPB, this[0].detectorPointList.Count - 1);
                        nDataToStartToUpdateDPB = this[0].detectorPointList.Count - 1;
                        dtLastTime = DateTime.Now;
                    }

                    Thread.Sleep((int)((1.0f / this.samplingRateInTimeScan) * 1000));
                }

            }

            // After the loop: the timer is stopped so it cannot fire into a later run, and timeRun
            // records the minutes since the last trigger.
            this.runTimeTimer.Stop();
            this.sampleRun.timeRun = (float)(DateTime.Now - this.dateTimeRun).TotalMinutes;

            if (this.sampleRun.isInWaitingState)
            {
                this.sampleRun.isInWaitingState = false;
            }
            // The whole SampleRun is written with BinaryFormatter under the mutex, so no samples
            // change while it is written; FileMode.Create overwrites an existing file.
            this.tobeExclusivelyUsed.WaitOne();
            Stream stream = new FileStream(this.sampleRun.fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
            BinaryFormatter formatter = new BinaryFormatter();
            this.sampleRun.Serialize(stream, formatter);
            stream.Close();
            this.tobeExclusivelyUsed.ReleaseMutex();
            // The event is set again so a later StopToRun or StartToRun begins from the "may
            // continue" state.
            this.isNotAskedToStop.Set();
            sampleRunForm.detectorCurve_UC.detectorCurve_DPB.BeginInvoke(sampleRunForm.detectorCurve_UC.detectorCurve_DPB.update_DPB_Delegate, nDataToStartToUpdateDPB, this[0].detectorPointList.Count - 1);
            this.startToRun = null;
            sampleRunForm.BeginInvoke(sampleRunForm.status_barStaticItemCaptionChange_Delegate, "Ready");
        }
// end function

        public void StopToRun()
        {
            // Resets only if the event is still set, so calling this twice, or after the run
            // ended, changes nothing.
            if (this.isNotAskedToStop.WaitOne(0, true))
            {
                this.isNotAskedToStop.Reset();
            }
        }

	} // end class DetectorDataList


	/// <summary>
	/// Base object with a parent link, a version, a name, descriptions and a modification log. Its
	/// modified flags and folder settings go up the parent chain by reflection on member names, so
	/// any parent in the chain only needs public members with those names.
	/// </summary>
	public class MBRObj
	{
		public enum enum_memberModified_DetectionDemand
		{
			Normal,
			SetToFalse,
			SetToTrue,
			NotChanged
		}

		/// <summary>
		/// Any object; only its runtime type name and its reflected members are used.
		/// </summary>
		public Object parent;
		public int randomID;
		public ModiLogList modiLogList;
		public int version = 10;
		public string name = "";
		public string descriptions = "";
		public bool activated = true;
		public bool memberModified = true;
		public bool memberModified_InIndependentFiles = true;
		public bool saveToNewFolder = false;
		public string newFolderToSaveTo = "";
		public DevExpress.XtraBars.Docking.DockPanel linkedDockPanel = null;
        public Form linkedForm = null;

		public MBRObj(object parent)
		{
			this.modiLogList = new ModiLogList(this);
			this.parent = parent;
			modiLogList = new ModiLogList(this);
		}

		public static float ConvertObjToFloat(object obj)
		{
			return (float)System.Convert.ToDouble(obj);
		}
		/// <summary>
		/// Compares the parent's simple type name, not its full name, and otherwise calls the
		/// parent's own public Get_ParentObject, so the search goes up the chain; it returns null
		/// at a parent that has no such method or no parent.
		/// </summary>
		public Object Get_ParentObject(string className)
		{
			if (this.parent == null)
			{
				return null;
			}
			else
			{
				Type pt = this.parent.GetType();
				if (pt.Name == className)
				{
					return parent;
				}
				else
				{
					System.Reflection.MethodInfo pGet_ParentObject = pt.GetMethod("Get_ParentObject");
					if (pGet_ParentObject != null)
					{
						return pt.InvokeMember("Get_ParentObject", System.Reflection.BindingFlags.InvokeMethod, null, parent, new object[] {className});
					}
					else
					{
						return null;
					}
				}
			}
		}

		public bool MemberModified
		{
			get
			{
				return this.memberModified;
			}
            // The type name picks the behaviour: SampleRun passes value, true or false, to its
            // parent's MemberModified_InIndependentFiles, Sequence passes value to its parent's
            // MemberModified, and both swallow reflection errors.
            set
            {
                if (this.GetType().Name == "SampleRun")
                {
                    this.memberModified = value;

                    if (this.parent != null)
                    {
                        Type pt = this.parent.GetType();
                        try
                        {
                            pt.InvokeMember("MemberModified_InIndependentFiles",
                                      System.Reflection.BindingFlags.SetProperty,
                                      null,
                                      this.parent,
                                      new object[] { value });
                        }
                        catch
                        { }
                    }
                    return;
                }
                else if (this.GetType().Name == "Sequence")
                {
                    this.memberModified = value;
                    Type pt = this.parent.GetType();
                    try
                    {
                        pt.InvokeMember("MemberModified",
                                  System.Reflection.BindingFlags.SetProperty,
                                  null,
                                  this.parent,
                                  new object[] { value });
                    }
                    catch
                    { }
                    return;
                }

                // For other types only true goes up, and only when the parent has a member named
                // MemberModified, so clearing a child's flag leaves its ancestors marked.
                this.memberModified = value;
                if (this.memberModified && this.parent != null)
                {
                    System.Type pt = this.parent.GetType();
                    System.Reflection.MemberInfo[] mbInfoArr = pt.GetMember("MemberModified");
                    if (mbInfoArr.Length > 0) // "MemberModified" does exist as Field, Event, Method, Property, Type of MemberInfo.
                    {
                        pt.InvokeMember("MemberModified",
                                  System.Reflection.BindingFlags.SetProperty,
                                  null,
                                  this.parent,
                                  new object[] { true });
                    }
                }

            }
		}

		public bool MemberModified_InIndependentFiles
		{
			get
			{
				return this.memberModified_InIndependentFiles;
			}
			set
			{
				// Like MemberModified for other types: true goes up the chain when the parent has
				// this member, and false stays local.
				this.memberModified_InIndependentFiles = value;
				if (this.memberModified_InIndependentFiles == true)
				{
					if (this.parent != null)
					{
						Type pt = this.parent.GetType();
						System.Reflection.MemberInfo[] mbInfoArr = pt.GetMember("MemberModified_InIndependentFiles");
						if (mbInfoArr.Length > 0)
						{
							pt.InvokeMember("MemberModified_InIndependentFiles",
											System.Reflection.BindingFlags.SetProperty,
											null,
											this.parent,
											new object[] { true });
						}
					}
				}
			}
		}

		/// <summary>
		/// Does nothing when there is no parent, and swallows any reflection or call exception, so
		/// failures are silent.
		/// </summary>
		public void Do_InvokeParentMember(string name, System.Reflection.BindingFlags bindingFlags, System.Reflection.Binder binder, object[] args)
		{
			if (this.parent != null)
			{
				Type pt = this.parent.GetType();
				try
				{
					pt.InvokeMember(name,
								bindingFlags,
								binder,
								this.parent,
								args);

				}
				catch
				{ }
			}
		}

		public bool SaveToNewFolder
		{
			get
			{
				// Falls back to the parent when the own flag is false. Because the setter compares
				// with this inherited value, setting false cannot override a true that comes from
				// the parent.
				if (this.saveToNewFolder == true)
				{
					return this.saveToNewFolder;
				}
				else
				{
					if (this.parent != null)
					{
						Type pt = this.parent.GetType();
						try
						{
							return (bool)pt.InvokeMember("SaveToNewFolder",
															System.Reflection.BindingFlags.GetProperty,
															null,
															this.parent,
															null);
						}
						catch
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
			}
			set
			{
				if (this.SaveToNewFolder == value)
				{
					return;
				}
				else
				{
					this.saveToNewFolder = value;
				}
			}
		}

		public string NewFolderToSaveTo
		{
			get
			{
				// An empty own value means the parent's folder is inherited; a parent error or no
				// parent gives "".
				if (this.newFolderToSaveTo != "")
				{
					return this.newFolderToSaveTo;
				}
				else
				{
					if (this.parent != null)
					{
						Type pt = this.parent.GetType();
						try
						{
							return (string)pt.InvokeMember("NewFolderToSaveTo",
															System.Reflection.BindingFlags.GetProperty,
															null,
															this.parent,
															null);
						}
						catch
						{
							return "";
						}
					}
					else
					{
						return "";
					}
				}
			}
			set
			{
				if (this.NewFolderToSaveTo == value)
				{
					return;
				}
				else
				{
					this.newFolderToSaveTo = value;
				}
			}
		}

        public DevExpress.XtraBars.Docking.DockPanel LinkedDockPanel
        {
            get
            {
                return this.linkedDockPanel;
            }
            set
            {
                if (this.LinkedDockPanel != value)
                {
                    this.linkedDockPanel = value;
                }
            }
        }
        public Form LinkedForm
        {
            get
            {
                return this.linkedForm;
            }
            set
            {
                if (this.LinkedForm != value)
                {
                    this.linkedForm = value;
                }
            }
        }
		/// <summary>
		/// Writes version, name, descriptions and the modification log, in the order DeSerialize
		/// reads them, then clears MemberModified; for types other than SampleRun and Sequence,
		/// that false does not reach the parent.
		/// </summary>
		public virtual void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, this.version);
			formatter.Serialize(stream, this.name);
			formatter.Serialize(stream, this.descriptions);
			modiLogList.Serialize(stream, formatter); 

			this.MemberModified = false;		
		}

		public virtual bool DeSerialize(Stream stream, IFormatter formatter)
		{
			// Reads the fields back in the order Serialize wrote them; a stream written in any
			// other order fails on the casts.
			this.version = (int)formatter.Deserialize(stream) ;
			this.name = (string)formatter.Deserialize(stream) ;
			this.descriptions = (string)formatter.Deserialize(stream) ;
			modiLogList.DeSerialize(stream, formatter);

			this.MemberModified = false;
			return true;
		}

		/// <summary>
		/// Takes bits beginBitIdx to endBitIdx inclusive and shifts them down to bit 0; for
		/// example, 44 (101100 in binary) with bits 2 to 3 gives 1 + 2 = 3. It returns 0 when begin
		/// is greater than end.
		/// </summary>
		public static int GetBitRangeToValue(int paramInt, int beginBitIdx, int endBitIdx)
		{
			int mask;
			int ret = 0;
			for (int i = beginBitIdx; i <= endBitIdx; ++i)
			{
				mask = 1 << i;
				if ((mask & paramInt) == mask)
				{
					ret = ret + (1 << (i - beginBitIdx));
				}
			}

			return ret;
		}
	} // end class MBRObj
} // end namespace Practice
