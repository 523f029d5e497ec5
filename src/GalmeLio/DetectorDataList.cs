/*
 * Holds the detector data for each spectrometer channel and drives acquisition from the
 * spectrometer hardware. LoadAvailableDevices probes interface positions 0 to 7 for each of three
 * device types and keeps the devices that open. StartToRun then loops on its calling thread: it
 * pulls a frame from every open device, recomputes the derived data while holding the
 * tobeExclusivelyUsed mutex, and queues UI updates on the parent MainForm through BeginInvoke,
 * until StopToRun resets isNotAskedToStop. Serialize and DeSerialize write and read the header
 * fields and then each entry in one fixed order. CopyFrom_AvailableDevices reloads a saved list
 * from disk and rebinds its entries to the live devices.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Microsoft.DirectX.AudioVideoPlayback;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace GalmeLio
{
	/// <summary>
	/// List of detector data, one entry per spectrometer channel.
	/// </summary>
	[Serializable]
	public class DetectorDataList : CC_CollectionBase, IXtraListNotify
	{
		/// <summary>
		/// Wraps the public axisUnit field. Assigning the value already held returns without
		/// writing. Serialize and DeSerialize use the field directly.
		/// </summary>
		public enum_AxisUnit AxisUnit
		{
			get
			{
				return axisUnit;
			}
			set
			{
				if (AxisUnit == value) return;
				axisUnit = value;
			}
		}

		public bool isParametersChanged_CopyedTo_CurDetectorDataList = true;

		/// <summary>
		/// Set by the constructor and overwritten by DeSerialize. CopyFrom_AvailableDevices forces
		/// it to DataSavedInFile after reading a file.
		/// </summary>
		public enum_Usage usage = enum_Usage.AvailableDevices;
		public string title = "Spectrum Report";
		public string content = "Spectrum";
		public string operater = "";
		public string remark = "";
		/// <summary>
		/// StartToRun resets this at the start of each run, and the time-based export limit
		/// measures elapsed time from it.
		/// </summary>
		public DateTime dateTimeRun = DateTime.Now;
		/// <summary>
		/// Serialized with the list. LoadAvailableDevices posts its value to the matching check
		/// item as the text "true" or "false".
		/// </summary>
		public bool acquisitionWithBackGroundSpectrumSubtraction = false;

		/// <summary>
		/// Guards the entries and their derived data. The acquisition loop tries it without
		/// blocking on each pass, while LoadAvailableDevices, CopyFrom_AvailableDevices and the end
		/// of StartToRun block on it. Because it is a Mutex, the thread that acquired it must be
		/// the one that releases it.
		/// </summary>
		public Mutex tobeExclusivelyUsed = new Mutex();
		/// <summary>
		/// StartToRun sets this to signalled at the start of every run.
		/// </summary>
		public ManualResetEvent useDynamicRangesWhenCollectingData = new ManualResetEvent(true);

		public enum_AxisUnit axisUnit = enum_AxisUnit.WavelengthAsXAxisUnit;

		/// <summary>
		/// StartToRun sets this to null when it returns, whether the run ended or the devices
		/// failed to open.
		/// </summary>
		public Thread startToRun = null;
		/// <summary>
		/// Signalled means keep acquiring. The loop polls it with a zero timeout on each pass, and
		/// StopToRun resets it.
		/// </summary>
		public ManualResetEvent isNotAskedToStop = new ManualResetEvent(true);
		/// <summary>
		/// Starts unsignalled and is set after the first pass that finishes its calculations.
		/// Nothing in this list resets it.
		/// </summary>
		public ManualResetEvent atleastOneScanAcquired = new ManualResetEvent(false);

		public enum enum_AxisUnit
		{
			WavelengthAsXAxisUnit,
			SensorPixelAsXAxisUnit
		}


		/// <summary>
		/// Experiment_Measurement and Collecting share the value of AvailableDevices, so
		/// comparisons cannot tell the three apart. DataSavedInFile is the only distinct second
		/// value.
		/// </summary>
		public enum enum_Usage
		{
			AvailableDevices,
			DataSavedInFile,
			// The devices found at start: they measure, and their settings may be changed.
			Experiment_Measurement = AvailableDevices,
			Collecting = AvailableDevices,
		}
		

		/// <summary>
		/// Passes the parent to the base collection and stores the usage, which Serialize writes
		/// out later.
		/// </summary>
		public DetectorDataList(object parent, enum_Usage usage) : base(parent)
		{
			this.usage = usage;
		}

		/// <summary>
		/// Write order is base data, usage, title, content, operater, remark, dateTimeRun, the
		/// subtraction flag, axisUnit, the entry count, and then each entry. DeSerialize reads in
		/// exactly this order, so any new field must be added at the same position in both methods.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize (stream, formatter);

			formatter.Serialize(stream, usage);
			
			formatter.Serialize(stream, title);
			formatter.Serialize(stream, content);
			formatter.Serialize(stream, operater);
			formatter.Serialize(stream, remark);

			formatter.Serialize(stream, dateTimeRun);

			formatter.Serialize(stream, acquisitionWithBackGroundSpectrumSubtraction);

			formatter.Serialize(stream, axisUnit);

			//Serializing of detectorData's list.
			formatter.Serialize(stream, Count);
			for (int i = 0; i < Count; i++) 
			{
				this[i].Serialize(stream, formatter);
			}
		}
		/// <summary>
		/// Rebuilds the list from the stream and always returns true. Exceptions from the formatter
		/// propagate, and they can leave the list partly filled.
		/// </summary>
		public bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			usage = (enum_Usage) formatter.Deserialize( stream);
		
			title = (string) formatter.Deserialize( stream);
			content = (string) formatter.Deserialize( stream);
			operater = (string) formatter.Deserialize( stream);
			remark = (string) formatter.Deserialize( stream);

			dateTimeRun = (DateTime) formatter.Deserialize(stream);

			acquisitionWithBackGroundSpectrumSubtraction = (bool) formatter.Deserialize(stream);

			axisUnit = (enum_AxisUnit) formatter.Deserialize(stream);
		
			//read in detectorData List.        
			Clear ();
			int elementCount =  (int) formatter.Deserialize( stream);
			for (int index = 0;  index < elementCount; index++) 
			{
				// Each entry is created with the DeSerialize_Phase type and then fills itself from
				// the stream.
				Add ( new DetectorData(this, Device.enum_Type.DeSerialize_Phase));
				this[index].DeSerialize (stream, formatter);
			}

			MainForm mainForm = (MainForm) Get_ParentObject("MainForm");

			if (mainForm !=null) {

				// Curve lists are refreshed only when a MainForm ancestor is found.
				Update_displayedCurveList();

			}

			// Reset last because Clear, Add and the insert hook all set MemberModified to true
			// during the reload.
			MemberModified = false;

			return true;
		}

		/// <summary>
		/// Gets the smallest first-point time over all detector data.
		/// </summary>
		/// <returns></returns>
		public float GetMinimumTime()
		{
			// Returns -1 for an empty list. The first entry seeds the minimum; for example,
			// per-entry minimums of 3.0, 1.5 and 2.0 give 1.5.
			float min = -1;

			for (int index = 0; index < Count; index++)
			{
				float value = this[index].detectorPointList.GetMinimumTime() ;

				if (index == 0) min = value;
				else if (value < min) min = value;
			}
			return min;

		}

		/// <summary>
		/// Gets the largest last-point time over all detector data.
		/// </summary>
		/// <returns></returns>
		public float GetMaximumTime()
		{
			// Mirrors GetMinimumTime: returns -1 when empty, otherwise the largest per-entry
			// maximum.
			float max = -1;

			for (int index = 0; index < Count; index++)
			{

				float value = this[index].detectorPointList.GetMaximumTime() ;

				if (index == 0) max = value;
				else if (value > max) max = value;
			}
			return max;
		}

		public void InitialDisplayedRanges()
		{
			for (int index = 0; index < Count; index++)
			{
				// Each entry is initialised with a null argument.
				this[index].InitialDisplayedRanges(null);
			}
		
		}

		public void Update_displayedCurveList()
		{
			for (int index = 0; index < Count; index++)
			{
				this[index].Update_displayedCurveList();
			}
		
		}

		public void DisposeZommingAndScrollingControls()
		{
			for (int index = 0; index < Count; index++)
			{
				this[index].displayedCurveList.DisposeZommingAndScrollingControls();
			}
		}

		#region CollectionBase

		/// <summary>
		/// Gives each inserted DetectorData a back-reference to this list, then raises ItemAdded at
		/// the insert index. Values that are not DetectorData only skip the back-reference.
		/// </summary>
		protected override void OnInsertComplete( int index, object value )
		{
			base.OnInsertComplete (index, value);
			DetectorData detectorData = value as DetectorData;
			if (detectorData != null)
			{
				detectorData.OwnerList = this;
			}
			OnRecordChanged( new ListChangedEventArgs( ListChangedType.ItemAdded, index ) );
			MemberModified = true;
		}
	
		/// <summary>
		/// Raises ItemDeleted at the index the item occupied and marks the list modified.
		/// </summary>
		protected override void OnRemoveComplete( int index, object value )
		{
			base.OnRemoveComplete (index, value);
			OnRecordChanged( new ListChangedEventArgs( ListChangedType.ItemDeleted, index ) );
			MemberModified = true;
		}
	
		/// <summary>
		/// Raises ListChanged only when a handler is attached.
		/// </summary>
		protected internal void OnRecordChanged( ListChangedEventArgs e )
		{
			if( ListChanged != null )
				ListChanged( this, e );
		}
	
		public int Add( DetectorData detectorData )
		{
			MemberModified = true;
			// Returns the index the item was stored at.
			return List.Add( detectorData );
		}
	
		public bool Contains( DetectorData detectorData )
		{
			return List.Contains( detectorData );
		}

		public void Remove( DetectorData detectorData )
		{
			List.Remove( detectorData );
			MemberModified = true;
		}
	
		public void Clear() 
		{
			List.Clear();
			MemberModified = true;
		}
	
		public void Insert( int index,  DetectorData detectorData )
		{
			List.Insert( index, detectorData );
			MemberModified = true;
		}
	
		public int IndexOf( object value )
		{
			return List.IndexOf( value );
		}
	
		public DetectorData this[ int index ]  
		{
			get
			{
				// Casts each stored item to DetectorData.
				return ( (DetectorData) List[index] );	
			} 
			set
			{
				List[index] = value;
			}
		}
		
		/// <summary>
		/// Returns null when the item is not in the list or is the last one. For example, with
		/// Count 3, the item at index 2 gives null.
		/// </summary>
		public DetectorData NextDetectorData(DetectorData detectorData)
		{
			int index = IndexOf(detectorData);
			if (index >= 0 && index+1 < Count) return this[index+1];
			else return null;

		}		
		/// <summary>
		/// A missing item gives IndexOf -1, so index-1 is -2 and the method returns null, the same
		/// as for the first item.
		/// </summary>
		public DetectorData PreviousDetectorData(DetectorData detectorData)
		{
			int index = IndexOf(detectorData);
			if (index-1 >= 0 ) return this[index-1];
			else return null;

		}

	
		public event ListChangedEventHandler ListChanged;


		#endregion


		#region Device Open/Close

		/// <summary>
		/// Checks every entry except Compared ones and stops at the first device whose handle is
		/// -1. MP9403 and OTO_Visible_1 are checked by handle only. SMUSBSpecrometer calls
		/// OpenDevice at its stored position before its handle is tested. Entries of other types
		/// count as open, and an empty list returns true.
		/// </summary>
		public bool IsAllDeviceOpened()
		{
			bool  result = true;
			for (int index = 0; index < Count; index++)
			{
				DetectorData detectorData = this[index];
				if (detectorData.purposes == DetectorData.enum_Purposes.Compared) continue;
				if (detectorData.device.type == Device.enum_Type.MP9403)
				{
					MP9403 mP9403 = (MP9403) detectorData.device;
					if (mP9403.hDevice == -1)
					{
						result =false;
						break;
					}
				}
				else if (detectorData.device.type == Device.enum_Type.OTO_Visible_1)
				{
					OTO_Visible_1 oTO_Visible_1 = (OTO_Visible_1) detectorData.device;
					if (oTO_Visible_1.hDevice == -1)
					{
						result= false; 
						break;
					}
				}
				else if (detectorData.device.type == Device.enum_Type.SMUSBSpecrometer)
				{
					SMUSBSpecrometer sMUSBSpecrometer = (SMUSBSpecrometer)  detectorData.device;
					sMUSBSpecrometer.OpenDevice(sMUSBSpecrometer.pCInterfacePos);
					if (sMUSBSpecrometer.hDevice == -1) 
					{
						result = false;
						break;
					}
				}
			}
			return result;
		}

		#endregion

		#region Device Run
		public void StartToRun( )
		{
			// Both events are signalled first, so a stop requested during an earlier run does not
			// end this one at once.
			this.useDynamicRangesWhenCollectingData.Set();
			this.isNotAskedToStop.Set();

			if (!this.IsAllDeviceOpened()) 
			{
				startToRun = null;
				MessageBox.Show ("One or more Spectrometer can not be opened");

				return;
			}


			// Needs a MainForm ancestor, since the result is used directly below.
			MainForm mainForm = (MainForm) Get_ParentObject("MainForm");
			mainForm.BeginInvoke(mainForm.updateControlCaption_Delegate, new object[] {"barStaticItem_OnOffLine", "ON LINE"});

			dateTimeRun = DateTime.Now;

			// countInInterval counts scans toward scanIntervals, and lastTimeInInterval anchors
			// the time interval. countInScanIntervals counts exports toward totalIntervals.
			// countInExport is handed to Auto_Export as a running sequence number.
			int countInInterval = 0;
			DateTime lastTimeInInterval = this.dateTimeRun;
			int countInScanIntervals = 0;

			int countInExport = 0;

			
			// A zero-timeout wait polls the event without blocking, so the loop ends at the first
			// check after StopToRun.
			while (this.isNotAskedToStop.WaitOne(0, true))
			{
				//Scans for data for all devices.
				bool result = true;
				// result turns false when any open device's frame read returns false. An exception
				// only shows a message and leaves result unchanged. Devices whose handle is -1 are
				// skipped.
				for (int index = 0; index < Count; index++)
				{
					DetectorData detectorData = this[index];
					if (detectorData.device.type == Device.enum_Type.MP9403)
					{
						MP9403 mP9403 =(MP9403) detectorData.device;					
						if (mP9403.hDevice != -1)
						{
							try
							{
								bool getFrameResult =  mP9403.GetSpectrumFrame(mP9403.spectrumFrame, -1);
							
								if (getFrameResult == false) result = false;
							}
							catch
							{
								MessageBox.Show("err -- mP9403.GetSpectrumFrame");
							}
						}
					}
					else if (detectorData.device.type == Device.enum_Type.OTO_Visible_1)
					{
						OTO_Visible_1 oTO_Visible_1 = (OTO_Visible_1) detectorData.device;

						if (oTO_Visible_1.hDevice != -1)
						{
							try 
							{	
								bool getFrameResult = oTO_Visible_1.GetSpectrumFrame_ThreadSyn();						
								if (getFrameResult == false) result = false;

							}
							catch
							{
								MessageBox.Show("err -- oTO_Visible_1.GetSpectrumFrame_ThreadSyn");
							}
						}
					}
					else if (detectorData.device.type == Device.enum_Type.SMUSBSpecrometer)
					{
						SMUSBSpecrometer sMUSBSpecrometer = (SMUSBSpecrometer) detectorData.device;
						if (sMUSBSpecrometer.hDevice != -1)
						{
							try 
							{
								bool getFrameResult = sMUSBSpecrometer.GetSpectrumFrame(sMUSBSpecrometer.spectrumFrame, -1);						
								if (getFrameResult == false) result = false;
							}
							catch
							{
								MessageBox.Show("err -- sMUSBSpecrometer.GetSpectrumFrame");
							}

						}
					}
				}

				// On a failed read the run is stopped. continue skips all processing, and the
				// while check then exits.
				if (result == false) //abnormal
				{
					this.StopToRun();
					Thread.Sleep(5);
					continue;
				}

				//Waiting to be synchoronously used.
				if (this.tobeExclusivelyUsed.WaitOne(0, true))
				{
					
					//Calculates all detectorCurveList.
					for (int index = 0; index < Count; index++)
					{
						DetectorData detectorData = this[index];

						// Runs only while the mutex is held. For each entry the points are
						// rebuilt, then CIE 1931 properties are computed, and QC limits are
						// computed only in the Transmittion and Absorption applications.
						detectorData.Update_detectorPointList();
							

						mainForm.cIE.Calculate_CIE1931Properties(detectorData);

						if (mainForm.curApplication == MainForm.enum_Applications.Transmittion ||
							mainForm.curApplication == MainForm.enum_Applications.Absorption )
						{
							detectorData.Calculate_QCLimits();						
						}

					}

					// Released before the UI update is queued. When the mutex is busy, the frames
					// read in this pass are not processed; the thread sleeps 5 ms and scans again.
					this.tobeExclusivelyUsed.ReleaseMutex();

					mainForm.BeginInvoke(mainForm.updateDetectorCurve_UserControl_Delegate, new object[] {});

					this.atleastOneScanAcquired.Set();


					// Exports and limits apply only in continuous mode, which is detected from the
					// button caption text. The end of the run resets that caption.
					if (mainForm.barButtonItem_ContinuousScan.Caption == "Stop Continuous Scan")
					{
						bool needExport = false;
						if (mainForm.application.auto_Export_ByScanIntervals) 
						{
							// Scan-based export takes priority over time-based export. With
							// scanIntervals 5 the counter runs 1 to 5, exports on 5 and resets to
							// 0.
							countInInterval++;
							if (countInInterval == mainForm.application.scanIntervals)
							{
								countInInterval = 0;
								needExport = true;
							}
						}
						else if (mainForm.application.auto_Export_ByTimeIntervals) 
						{
							DateTime now = DateTime.Now;
							TimeSpan timeSpan = now - lastTimeInInterval;
							// The comparison is strict: with timeIntervals 10, an export happens
							// once more than 10 s have passed since the last export or since the
							// run started.
							if (timeSpan.TotalSeconds > mainForm.application.timeIntervals)
							{
								lastTimeInInterval = now;
								needExport = true;
							}
						

						}

						if (needExport) 
						{
							mainForm.application.Auto_Export(countInExport);
							countInExport++;
							if (mainForm.application.auto_Export_ByScanIntervals) 
							{
								countInScanIntervals++;
								// The comparison is strict: with totalIntervals 3, the counts
								// after each export are 1, 2, 3 and 4, so the run stops after the
								// 4th export.
								if (countInScanIntervals  >  mainForm.application.totalIntervals)
								{
									// Only resets the event. The rest of this pass, including the
									// raw-data export, still runs.
									StopToRun();
								}
							}
							else if (mainForm.application.auto_Export_ByTimeIntervals)
							{
								// Total elapsed time is measured from dateTimeRun and checked only
								// when an export has just happened.
								TimeSpan timeSpan = DateTime.Now - this.dateTimeRun;
								if (timeSpan.TotalSeconds >  mainForm.application.totalSeconds)
								{								
									StopToRun();
								}						
							}
						}

						if (mainForm.continuousRawDataExportedToSameFile == true)
						{
							for (int spectrumIndex = 0; spectrumIndex < Count; spectrumIndex++)
							{
								DetectorData tmpDetectorData =this[spectrumIndex];
								// One file per channel, using the 1-based index. Channel 1 maps to
								// Spectrum_RawData_Channel_1.txt under ExportedRawDataFiles_TXT,
								// and the same name is used on every pass.
								string fileName = mainForm.systemDirectory + "\\ExportedRawDataFiles_TXT" + "\\Spectrum_RawData_Channel_" + tmpDetectorData.IndexInList_1_Based ;
								fileName +=  ".txt";
								tmpDetectorData.ExportRawData_Txt_RawDataOnly(fileName);
							}
						}

					}
				}
				else // if the mutex has not been got, sleep the thread.
				{	
					Thread.Sleep(5);
				}	
				
			

			}

			//Waits spectrometer to be released
			this.tobeExclusivelyUsed.WaitOne();
			
			// After the loop exits, this blocks until the mutex is free and then empties every
			// entry's peak list.
			for (int index = 0; index < Count; index++)
			{
				DetectorData detectorData = this[index];
				detectorData.peakList.Clear();
			}

			this.tobeExclusivelyUsed.ReleaseMutex();

			//after updating display must be in main form
			mainForm.BeginInvoke(mainForm.setAllDockPanel_Visible_Delegate, new object[] {});
			mainForm.BeginInvoke(mainForm.updateAllPanelsForNew_CurDetectorData_Delegate, new object[] {});


			// Restores the off-line caption and the continuous-scan button text, which also turns
			// off the caption check inside the loop for the next run.
			mainForm.BeginInvoke(mainForm.updateControlCaption_Delegate,
				new object[] {"barStaticItem_OnOffLine", "OFF Line"});

			mainForm.BeginInvoke(mainForm.updateControlCaption_Delegate,
				new object[] {"barButtonItem_ContinuousScan", "Continuous Scan"});


			startToRun = null;

			// An unsignalled close event means a close was requested, so the form is closed only
			// after acquisition has wound down.
			if (mainForm.isNotAskedToBeClosed.WaitOne(0, true) == false) 
			{
				mainForm.Close();
			}
		}

		/// <summary>
		/// Non-blocking: this resets the event only if it is still signalled and returns at once.
		/// Calling it again has no further effect.
		/// </summary>
		public void StopToRun()
		{
			if (this.isNotAskedToStop.WaitOne(0, true))	this.isNotAskedToStop.Reset();
		}
		
	
		/// <summary>
		/// Adds an MP9403 entry at interface position 0 without opening it, so the list is never
		/// left empty.
		/// </summary>
		public void AddDefault_DetectorData_Internal()
		{
			DetectorData detectorData = new DetectorData(this, Device.enum_Type.MP9403);
			MP9403 mP9403 = (MP9403) detectorData.device;
			mP9403.pCInterfacePos = 0;

			this.Add( detectorData);
		}


		/// <summary>
		/// Returns true when at least one device opened. Otherwise it adds the default entry and
		/// returns false. Both paths release the mutex, and both post the background-subtraction
		/// flag only when the main form has loaded.
		/// </summary>
		public bool LoadAvailableDevices()
		{	
			//lock mutex
			this.tobeExclusivelyUsed.WaitOne();

			MainForm mainForm = (MainForm) Get_ParentObject("MainForm");

			#region Cleas the detector data.
			this.Clear();

			#endregion

			#region load available MP9403 devices

			// One try wraps the whole MP9403 loop, so an exception ends probing of the remaining
			// positions while keeping the devices already added. The other two device types use a
			// try for each position.
			try
			{
				for (int pCInterfacePos = 0; pCInterfacePos < 8; pCInterfacePos++)
				 {
					DetectorData detectorData = new DetectorData(this, Device.enum_Type.MP9403);
					MP9403 mP9403 = (MP9403) detectorData.device;

					mP9403.pCInterfacePos = pCInterfacePos;

					// Position 0 is Blue, 1 is Green and 2 is Yellow; positions 3 to 7 are all
					// Black.
					if (pCInterfacePos == 0) mP9403.curveColor = Color.Blue;
					else  if (pCInterfacePos == 1) mP9403.curveColor = Color.Green;
					else  if (pCInterfacePos == 2) mP9403.curveColor = Color.Yellow;
					else mP9403.curveColor = Color.Black;


					mP9403.hDevice = MP9403.MP9403_OpenDevice(mP9403.pCInterfacePos);

					if (mP9403.hDevice != -1)
					{
						//Reads device features.
						mP9403.Read_DeviceFeatures();

						//Reads calibration data
						mP9403.Read_WL_CalibrationData_From_Device(); 

						// Startup order for an opened MP9403 is features, calibration, cleared
						// digital outputs, then power set to 0 and back to 1 with 100 ms pauses,
						// and finally 20 frames read and discarded.
						mP9403.ClearDOutStates(mP9403.dOutStates);
						MP9403.MP9403_DO(mP9403.hDevice,  mP9403.GetDoutState_Port(mP9403.dOutStates));

						MP9403.MP9403_Power(mP9403.hDevice, mP9403.sensitivity, 0);
						Thread.Sleep(100);
						MP9403.MP9403_Power(mP9403.hDevice, mP9403.sensitivity, 1);
						Thread.Sleep(100);

						//Clears the buffer
						for (int count = 0; count < 20; count ++) mP9403.GetSpectrumFrame(mP9403.spectrumFrame, 4545);

						// good, so add this detectorData into global available detectorDataList.
						this.Add (detectorData);

					}

					
				}



			}
			catch
			{
			}
			#endregion

			
			#region load available OTO_Visible_1 devices
			for (int pCInterfacePos = 0; pCInterfacePos < 8; pCInterfacePos++)
			{
				DetectorData detectorData = new DetectorData(this, Device.enum_Type.OTO_Visible_1);

				try
				{
					OTO_Visible_1 oTO_Visible_1 = (OTO_Visible_1) detectorData.device;

					oTO_Visible_1.pCInterfacePos = pCInterfacePos;

					if (pCInterfacePos == 0) oTO_Visible_1.curveColor = Color.Blue;
					else  if (pCInterfacePos == 1) oTO_Visible_1.curveColor = Color.Green;
					else  if (pCInterfacePos == 2) oTO_Visible_1.curveColor = Color.Yellow;
					else oTO_Visible_1.curveColor = Color.Black;

				

					// The device is added only when it opens and all three reads complete without
					// an exception.
					if (oTO_Visible_1.Open_Device_ThreadSyn())
					{
						//Reads device features.
						oTO_Visible_1.OTO_Read_DeviceFeatures_ThreadSyn();
					
						//Reads BackGround_DarkPixelPositions form device.
						oTO_Visible_1.OTO_Read_BackGround_CalibrationPixelPositions_From_Device_ThreadSyn();
					
						//Reads calibration data
						oTO_Visible_1.OTO_Read_WL_CalibrationData_From_Device_DotNet_ThreadSyn(); 


						// good, so add this detectorData into global available detectorDataList.
						this.Add (detectorData);

					}
				}
				catch
				{
				}


			}
			#endregion

			#region load available SMUSBSpecrometer devices

			for (int pCInterfacePos = 0; pCInterfacePos < 8; pCInterfacePos++)
			{

				DetectorData detectorData = new DetectorData(this, Device.enum_Type.SMUSBSpecrometer);

				try
				{
					SMUSBSpecrometer sMUSBSpecrometer = (SMUSBSpecrometer) detectorData.device;

					sMUSBSpecrometer.pCInterfacePos = pCInterfacePos;

					if (pCInterfacePos == 0) sMUSBSpecrometer.curveColor = Color.Blue;
					else  if (pCInterfacePos == 1) sMUSBSpecrometer.curveColor = Color.Green;
					else  if (pCInterfacePos == 2) sMUSBSpecrometer.curveColor = Color.Yellow;
					else sMUSBSpecrometer.curveColor = Color.Black;


					sMUSBSpecrometer.hDevice = sMUSBSpecrometer.OpenDevice(sMUSBSpecrometer.pCInterfacePos);
						
					// Unlike MP9403, the entry is added before the buffer-clearing reads, so an
					// exception during those reads still leaves it in the list.
					if (sMUSBSpecrometer.hDevice != -1)
					{

						// good, so add this detectorData into global available detectorDataList.
						this.Add (detectorData);

						//Clears the buffer
						for (int count = 0; count < 20; count ++) sMUSBSpecrometer.GetSpectrumFrame(sMUSBSpecrometer.spectrumFrame, 10);

					}
				}
				catch
				{
				}

				
			}

			#endregion

			
			// With no hardware found, the default placeholder keeps Count at 1.
			if (this.Count == 0) 
			{
				this.AddDefault_DetectorData_Internal();
				//release mutex
				this.tobeExclusivelyUsed.ReleaseMutex();	 

				if (mainForm.loaded)
				{
					if (this.acquisitionWithBackGroundSpectrumSubtraction == true)
					{
						mainForm.BeginInvoke(mainForm.updateControlCaption_Delegate,
							new object[] {"barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction", "true"});
					}
					else
					{
						mainForm.BeginInvoke(mainForm.updateControlCaption_Delegate,
							new object[] {"barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction", "false"});
					}
				}
				return false;
			}
			else
			{
				//release mutex
				this.tobeExclusivelyUsed.ReleaseMutex();	 

				if (mainForm.loaded)
				{
					if (this.acquisitionWithBackGroundSpectrumSubtraction == true)
					{
						mainForm.BeginInvoke(mainForm.updateControlCaption_Delegate,
							new object[] {"barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction", "true"});
					}
					else
					{
						mainForm.BeginInvoke(mainForm.updateControlCaption_Delegate,
							new object[] {"barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction", "false"});
					}
				}

				return true;
			}
		}

		/// <summary>
		/// Entries stay in the list. MP9403 devices are closed and their handle set to -1,
		/// OTO_Visible_1 devices go through Close_Device_ThreadSyn, and SMUSBSpecrometer entries
		/// only have their handle set to -1.
		/// </summary>
		public void UnLoadAvailableDevices()
		{	
			for (int index = 0; index < this.Count; index++)
			{
				DetectorData detectorData = this[index];
				if (detectorData.device.type == Device.enum_Type.MP9403)
				{
					MP9403 mP9403 =   (MP9403) detectorData.device;
					if (mP9403.hDevice != -1) 
					{
						MP9403.MP9403_CloseDevice(mP9403.hDevice);
						mP9403.hDevice = -1;
					}
				}
				else if (this[index].device.type == Device.enum_Type.OTO_Visible_1)
				{
					OTO_Visible_1 oTO_Visible_1 = (OTO_Visible_1) detectorData.device;
					if (oTO_Visible_1.hDevice != -1) 
					{
						oTO_Visible_1.Close_Device_ThreadSyn();
					}

				}
				else if (detectorData.device.type == Device.enum_Type.SMUSBSpecrometer)
				{
					SMUSBSpecrometer sMUSBSpecrometer = (SMUSBSpecrometer) detectorData.device;
					if (sMUSBSpecrometer.hDevice != -1) 
					{
						sMUSBSpecrometer.hDevice   = -1;
					}
				}
			}
			

		}

		
		#endregion

		/// <summary>
		/// Holds the list mutex throughout and waits up to 5 s for the system-settings mutex. If
		/// that wait times out, the file is not read, but the curves are still refreshed and the
		/// list mutex is released.
		/// </summary>
		public void CopyFrom_AvailableDevices()
		{
			MainForm mainForm = (MainForm) Get_ParentObject("MainForm");

			this.tobeExclusivelyUsed.WaitOne();
			
			string fileName = mainForm.systemDirectory + "\\availableDevices.bin";
				
			 
			Stream stream = null;
			BinaryFormatter formatter = new BinaryFormatter();
					

			if (mainForm.toUse_SystemSettings.WaitOne(5000, true))
			{		
				try
				{
					stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);					

					//Temperary to use "usage" to save usage enum values.
					this.DeSerialize( stream, formatter);
					this.usage = enum_Usage.DataSavedInFile;

					stream.Close();

					// Entries not marked dataMonmitored are removed only when more than one entry
					// exists. The index-- revisits the item that shifted down: flags [T,F,F,T]
					// become [T,T]. If every flag is false, every entry is removed.
					if (this.Count >1)
					{
						for (int index = 0; index < this.Count; index++)
						{
							if (!this[index].dataMonmitored) 
							{
								this.RemoveAt(index);
								index--;
							}
						}
					}
				
				}
				catch 
				{
					// On any failure both mutexes are released and the method returns without
					// refreshing curves. The list can be left partly deserialized.
					if (stream != null) stream.Close();					
					mainForm.toUse_SystemSettings.ReleaseMutex();
					this.tobeExclusivelyUsed.ReleaseMutex();

					return;
				}
				for (int index = 0; index < this.Count; index++)
				{
					
					//Clears WaveLengthAndFactor_Factor_IntensityCalibration
					this[index].ClearAll_WaveLengthAndFactor_Factor_IntensityCalibration();

					//Synchronizes the device: the available device of the same type at the same
					//interface position, as entries may have been removed above.
					for (int available = 0; available < mainForm.availableDevices.Count; available++)
					{
						// Each entry takes the live device with the same type and interface
						// position; if several match, the last one wins. Entries with no match
						// keep their deserialized device.
						if (mainForm.availableDevices[available].device.type == this[index].device.type && mainForm.availableDevices[available].device.pCInterfacePos == this[index].device.pCInterfacePos)
							this[index].device = mainForm.availableDevices[available].device;
					}
				}

				mainForm.toUse_SystemSettings.ReleaseMutex();				
		
			}
		
			
			this.Update_displayedCurveList();
			this.tobeExclusivelyUsed.ReleaseMutex();

		}

		/// <summary>
		/// Empties each entry's point list while keeping the entries themselves.
		/// </summary>
		public void ClearDetectorPointList()
		{
			for (int index = 0; index < this.Count; index++)
			{
				this[index].detectorPointList.Clear();
			}
		
		}
	}
}
