/*
 * Holds one spectrometer channel's record: the device model, acquisition settings, a response per
 * sensor pixel with an optional background, colour and power results, calibration lists and the
 * curves that display it. Calibration lists are checked and sorted before use. A slope and
 * intercept cached on each wavelength calibration peak drive pixel-to-wavelength conversion in
 * both directions until the first peak's slope is set to -1. Serialize and DeSerialize write and
 * read fields in one fixed order, and ImportRawData can read back the table that ExportRawData_Txt
 * writes. Peak identification runs Initial_DO_PeakIdentification, DO_PeakIdentification and
 * Finalize_DO_PeakIdentification in that order over shared scan fields, and display methods
 * compute padded response windows across all curves while holding the curve list's mutex.
 */
using System.Threading;
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using System.Runtime.Serialization;


namespace GalmeLio
{
	/// <summary>
	/// Instances are persisted through the explicit Serialize and DeSerialize pair below, which
	/// write and read fields by position. A field added to one must be added to the other at the
	/// same position, or every later value is read into the wrong field.
	/// </summary>
	[Serializable()]
	public class DetectorData :MBRObj
	{
		
		/// <summary>
		/// Compared marks a curve loaded for comparison; Update_displayedCurveList then appends
		/// fileName_Compared to its axis text.
		/// </summary>
		public  enum enum_Purposes
		{
			Generic,
			Compared
		}
		public enum_Purposes purposes = enum_Purposes.Generic;

		public string fileName_Compared = "";


		//serialize
		public AcquisitionParameters acquisitionParameters = null;
		/// <summary>
		/// Created by the constructor and by DeSerialize from the device type. It stays null for a
		/// type that none of the three branches handles, and most methods here dereference it.
		/// </summary>
		public Device device = null;
		/// <summary>
		/// One DetectorPoint per sensor pixel, index 0 being the first pixel. The constructor fills
		/// it with pixelForOneFrame zero responses, and ImportRawData pads it back to
		/// PixelForOneFrame.
		/// </summary>
		public DetectorPointList detectorPointList = null;
		/// <summary>
		/// Background response per pixel. It is filled only when the parent list's usage is
		/// Experiment_Measurement and is otherwise left empty.
		/// </summary>
		public DetectorPointList detectorPointList_BackGround = null;
		public float cIEx =0;
		public float cIEy =0;
		public float cIEz =0;
		public float cIEu =0;
		public float cIEv =0;
		public float cCT =0;
		public float purity =0;
		public float visiblePeak =0;
		public float iRPeak =0;
		public float mainWaveLengthValue;

		public float halfPeakHieghtWidth =0;

		public float cRI =0;

		public float lC_VF =0;
		public float lC_E =0;
		public float lx =0;
		public float lm =0;

		public float power_Vis =0;
		public float power_IR =0;
		
		/// <summary>
		/// Results of Calculate_QCLimits; they stay true until that method has run.
		/// </summary>
		public bool qCShortLimit_Pass = true;
		public bool qCLongLimit_Pass = true;



		public PRCS pRCS = null;
		/// <summary>
		/// Background calibration pixel positions, where a zero entry counts as an unused slot.
		/// CheckToCorrect_bG_CaliPixelPos_s keeps them ascending, distinct and at least five
		/// entries long.
		/// </summary>
		public IndexedFloatValueList bG_CaliPixelPos_s = null;
		public PeakList peakList = null;
		/// <summary>
		/// Wavelength calibration peaks pairing a centralPixel with a standardWaveLength. Each peak
		/// also caches slope_WLCali and intercept_WLCali for the line segment that starts at it,
		/// and a slope of -1 on the first peak marks that cache as stale.
		/// </summary>
		public PeakList peakList_WLCali = null;
		public DisplayedCurveList displayedCurveList = null;

		//serialize
		public bool dataMonmitored = true;

		/// <summary>
		/// Normalizes bG_CaliPixelPos_s. Each position is clamped into 0..device.pixelForOneFrame,
		/// the non-zero ones are insertion-sorted ascending with duplicates dropped, and the result
		/// is padded with zeros to five entries. Any clamp, or any entry that sorting moved, brings
		/// up a message asking the user to correct and save the values; the method itself writes
		/// nothing to the device.
		/// </summary>
		public void CheckToCorrect_bG_CaliPixelPos_s()
		{
			bool haveToPushBackToHardware = false;
			int i;
			for( i= 0;i < bG_CaliPixelPos_s.Count;i++)
			{
				if( device != null)
				{
					if(bG_CaliPixelPos_s[i].floatValue > device.pixelForOneFrame)
					{
						bG_CaliPixelPos_s[i].floatValue = (float)device.pixelForOneFrame;
						haveToPushBackToHardware = true;
					}
					else if(bG_CaliPixelPos_s[i].floatValue < 0)
					{
						bG_CaliPixelPos_s[i].floatValue = 0;
						haveToPushBackToHardware = true;
					}
				}
				else
				{
					if(bG_CaliPixelPos_s[i].floatValue > device.pixelForOneFrame)
					{
						bG_CaliPixelPos_s[i].floatValue = (float)device.pixelForOneFrame;
						haveToPushBackToHardware = true;
					}
					else if(bG_CaliPixelPos_s[i].floatValue < 0)
					{
						bG_CaliPixelPos_s[i].floatValue = 0;
						haveToPushBackToHardware = true;
					}
				}

			}
			// Example: {1600, 200, 0, 0, 0} sorts to {200, 1600} and pads to {200, 1600, 0, 0, 0}.
			// Position 0 then differs (1600 against 200), so the message is shown.
			IndexedFloatValueList sortedList = new IndexedFloatValueList(this);
			for(int i1 = 0;i1 < bG_CaliPixelPos_s.Count;i1++)
			{
				bool added = false;
				for(int i2 = 0;i2 < sortedList.Count; i2++)
				{
					// A zero never enters the sorted list and a value already present is skipped,
					// so sortedList holds only distinct positive values.
					if( bG_CaliPixelPos_s[i1].floatValue == 0 || bG_CaliPixelPos_s[i1].floatValue == sortedList[i2].floatValue )
					{
						added = true;
						break;
					}
					else if( bG_CaliPixelPos_s[i1].floatValue < sortedList[i2].floatValue )
					{
						sortedList.Insert(i2, bG_CaliPixelPos_s[i1]);
						added = true;
						break;
					}
				}
				// Reached when the value is larger than every entry so far, or when sortedList is
				// still empty.
				if(! added && bG_CaliPixelPos_s[i1].floatValue != 0)
				{
					sortedList.Add(bG_CaliPixelPos_s[i1]);
				}
			}
			// Pad with zero slots so that indices 0 through 4 exist afterwards.
			for(;sortedList.Count <  5;)
			{
				sortedList.Add(new IndexedFloatValue(sortedList, 0));
			}

			// This comparison runs only when nothing was clamped, because a clamp has already
			// decided that the message is needed.
			if( !haveToPushBackToHardware)
			{
				for(int i1 = 0;i1 < bG_CaliPixelPos_s.Count;i1++)
				{
					if(bG_CaliPixelPos_s[i1].floatValue != sortedList[i1].floatValue)
					{
						haveToPushBackToHardware = true;
						break;
					}
				}
			}
			// With fewer than two non-zero positions, the first two slots fall back to 1 and 2050.
			if( sortedList[0].floatValue == 0 || sortedList[1].floatValue == 0)
			{
				sortedList[0].floatValue = 1;
				sortedList[1].floatValue= 2050;
			}
			bG_CaliPixelPos_s.Clear();
			bG_CaliPixelPos_s = sortedList;

			if(haveToPushBackToHardware)
			{
				MessageBox.Show("BackGround Calibration Pixel Positions modified, input correct and save to Device");
			}
		}
		/// <summary>
		/// Checks peakList_WLCali and rebuilds it sorted by centralPixel. A peak whose pixel does
		/// not fit an int is dropped, and so is a duplicate pixel; a pixel outside
		/// 0..pixelForOneFrame-1 abandons the scan. Unless the scan was abandoned, later peaks
		/// whose standardWaveLength is not above an earlier one are then removed, so both pixel and
		/// wavelength ascend. Fewer than five survivors, or an abandoned scan, replaces the list
		/// with a default set for MP9403 or OTO_Visible_1. Finally the wavelength caches are
		/// cleared, so conversions rebuild from the new list.
		/// </summary>
		public void CheckToCorrect_peakList_WLCali()
		{
			bool haveToPushBackToHardware = false;
			PeakList sortedList = new PeakList(this, PeakList.enum_Usage.WLCali);
			bool pixelToBeCorrected = false;
			for(int i = 0; i <  peakList_WLCali.Count;i++)
			{
				bool inserted = false;
				try
				{
					// The checked conversion throws OverflowException for a pixel outside the int
					// range or for NaN. Marking such a peak as inserted keeps it out of
					// sortedList.
					int p1 = checked((int)peakList_WLCali[i].centralPixel);
				}
				catch(System.Exception )
				{
					inserted = true;
					haveToPushBackToHardware = true;
				}

				// This bound check also runs for a peak that the conversion rejected. The break
				// leaves sortedList partial, which does no harm because pixelToBeCorrected forces
				// the default list below.
				if(peakList_WLCali[i].centralPixel < 0 || peakList_WLCali[i].centralPixel >= device.pixelForOneFrame)
				{
					pixelToBeCorrected = true;
					haveToPushBackToHardware = true;
					break;
				}

				if(! inserted)
				{
					for(int r = 0; r < sortedList.Count;r++)
					{
						// Insertion sort: the peak goes in front of the first entry with a larger
						// pixel, and an equal pixel drops it.
						if( peakList_WLCali[i].centralPixel < sortedList[r].centralPixel )
						{
							sortedList.Insert(r, peakList_WLCali[i]);
							inserted = true;
							break;
						}
						else if( peakList_WLCali[i].centralPixel == sortedList[r].centralPixel )
						{
							inserted = true;
							haveToPushBackToHardware = true;
							break;
						}
					}
				}
				// Also reached for the largest pixel so far, and for the first peak while
				// sortedList is empty.
				if(! inserted)
				{
					sortedList.Add(peakList_WLCali[i]);
				}
			}
			peakList_WLCali.Clear();
			peakList_WLCali = sortedList;
			if( !pixelToBeCorrected )
			{
				for(int i = 0; i < peakList_WLCali.Count;i++)
				{
					for( int r = i + 1; r <  peakList_WLCali.Count;r++ )
					{
						// Removing r and stepping both r and i back makes the outer loop revisit
						// the same i, so every later peak is checked against it again. Example:
						// wavelengths 400, 390, 500 become 400, 500.
						if( peakList_WLCali[r].standardWaveLength <= peakList_WLCali[i].standardWaveLength )
						{
							peakList_WLCali.RemoveAt(r);
							r--;
							i--;
							haveToPushBackToHardware = true;
							break;
						}
					}
				}
			}
			if(peakList_WLCali.Count < 5 || pixelToBeCorrected)
			{
				// Each default peak maps a pixel to the same number as its wavelength, so
				// conversion through it is the identity until real standards are entered. Any
				// other device type keeps its list but still gets the message.
				if(device.type == Device.enum_Type.MP9403)
				{
					peakList_WLCali.Clear();
					Peak peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 254;
					peak.standardWaveLength = 254;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 286;
					peak.standardWaveLength = 286;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 350;
					peak.standardWaveLength = 350;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 450;
					peak.standardWaveLength = 450;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 600;
					peak.standardWaveLength = 600;
				}
				else if(device.type == Device.enum_Type.OTO_Visible_1)
				{
					peakList_WLCali.Clear();
					Peak peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					//this wave length is from mercury_2
					peak.centralPixel = 313.16f;
					peak.standardWaveLength = 313.16f;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 365.01f;
					peak.standardWaveLength = 365.01f;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 404.66f;
					peak.standardWaveLength = 404.66f;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 435.84f;
					peak.standardWaveLength = 435.84f;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 546.08f;
					peak.standardWaveLength = 546.08f;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 639.05f;
					peak.standardWaveLength = 639.05f;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 660.29f;
					peak.standardWaveLength = 660.29f;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 671.44f;
					peak.standardWaveLength = 671.44f;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 873.3f;
					peak.standardWaveLength = 873.3f;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 983.05f;
					peak.standardWaveLength = 983.05f;

					peak = new Peak(peakList_WLCali);
					peakList_WLCali.Add(peak);
					peak.centralPixel = 1278.1f;
					peak.standardWaveLength = 1278.1f;

				}
				haveToPushBackToHardware = true;
			}


			if(haveToPushBackToHardware)
			{
				MessageBox.Show("Wave Length CalibrationData modified, input correct and save to Device");
			}
			// Resets the segment cache and every derived wavelength, so no value computed from the
			// old calibration list survives.
			ClearAll_WaveLengthAndFactor_Factor_IntensityCalibration();
		}
		/// <summary>
		/// Set by the owning list, and used by OnRecordChanged to report this record's changes;
		/// IndexInList below uses parent instead.
		/// </summary>
		internal DetectorDataList OwnerList
		{
			get
			{
				return ownerList;
			}
			 set
			{
				ownerList = value;
			}
		}
		DetectorDataList ownerList = null;
		public int IndexInList
		{
			get
			{
				// Position of this record in its parent list, which also serves as its channel
				// number; per-channel lists such as the blank intensity list and availableDevices
				// are indexed by it. The cast throws if parent is not a DetectorDataList.
				return ((DetectorDataList)parent).IndexOf(this);
			}
		}
		public int IndexInList_1_Based
		{
			get
			{
				return ((DetectorDataList)parent).IndexOf(this) + 1;
			}
		}


		/// <summary>
		/// These setters skip an unchanged value but raise no change notification. Call
		/// OnRecordChanged when the owning list must learn of a change.
		/// </summary>
		public bool DataMonmitored
		{
			get
			{
				return dataMonmitored;
			}
			set
			{
				if( this.DataMonmitored == value)
				{
					return;
				}
				dataMonmitored = value;
			}
		}
		
		public float CIEx
		{
			get
			{
				return cIEx;
			}
			set
			{
				if( this.CIEx == value)
				{
					return;
				}
				this.cIEx = value;
			}
		}
		
		public float CIEy
		{
			get
			{
				return cIEy;
			}
			set
			{
				if( this.CIEy == value)
				{
					return;
				}
				this.cIEy = value;
			}
		}
		
		public float CIEz
		{
			get
			{
				return cIEz;
			}
			set
			{
				if( this.CIEz == value)
				{
					return;
				}
				this.cIEz = value;
			}
		}
		
		public float CIEu
		{
			get
			{
				return cIEu;
			}
			set
			{
				if( this.CIEu == value)
				{
					return;
				}
				this.cIEu = value;
			}
		}
		
		public float CIEv
		{
			get
			{
				return cIEv;
			}
			set
			{
				if( this.CIEv == value)
				{
					return;
				}
				this.cIEv = value;
			}
		}
		
		public float CCT
		{
			get
			{
				return cCT;
			}
			set
			{
				if( this.CCT == value)
				{
					return;
				}
				this.cCT = value;
			}
		}
		
		/// <summary>
		/// Raises ItemChanged for this record's position in OwnerList, and does nothing when no
		/// owner list is set.
		/// </summary>
		public void OnRecordChanged()
		{
			if(OwnerList != null)
			{
				OwnerList.OnRecordChanged( new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
			}
		}
		/// <summary>
		/// Builds an empty record for the given device type. The child lists are created first,
		/// then the matching device model, then one zero-response point per pixel. The background
		/// list gets points only when the parent DetectorDataList is used for
		/// Experiment_Measurement, so the three known device types need such a parent to exist. An
		/// unknown type leaves device null and both point lists empty.
		/// </summary>
		public DetectorData(object parent, Device.enum_Type deviceType) : base(parent)
		{
			DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");

			this.acquisitionParameters = new AcquisitionParameters(this);
			this.detectorPointList = new DetectorPointList(this);
			this.detectorPointList_BackGround = new DetectorPointList(this);
			if(deviceType == Device.enum_Type.MP9403)
			{
				device = new MP9403(this);
				
				for(int i = 0; i < device.pixelForOneFrame; i++)
				{
					this.detectorPointList.Add( new DetectorPoint(detectorPointList, 0));
				}

				if(detectorDataList.usage == DetectorDataList.enum_Usage.Experiment_Measurement)
				{
					for(int i = 0; i < device.pixelForOneFrame; i++)
					{
						this.detectorPointList_BackGround.Add( new DetectorPoint(detectorPointList_BackGround, 0));
					}
				}
			}
			else if(deviceType == Device.enum_Type.OTO_Visible_1)
			{
				device = new OTO_Visible_1(this);
				
				for(int i = 0; i < device.pixelForOneFrame; i++)
				{
					this.detectorPointList.Add( new DetectorPoint(detectorPointList, 0));
				}

				if(detectorDataList.usage == DetectorDataList.enum_Usage.Experiment_Measurement)
				{
					for(int i = 0; i < device.pixelForOneFrame; i++)
					{
						this.detectorPointList_BackGround.Add( new DetectorPoint(detectorPointList_BackGround, 0));
					}
				}
			}
			else if(deviceType == Device.enum_Type.SMUSBSpecrometer)
			{
				device = new SMUSBSpecrometer(this);
				
				for(int i = 0; i < device.pixelForOneFrame; i++)
				{
					this.detectorPointList.Add( new DetectorPoint(detectorPointList, 0));
				}

				if(detectorDataList.usage == DetectorDataList.enum_Usage.Experiment_Measurement)
				{
					for(int i = 0; i < device.pixelForOneFrame; i++)
					{
						this.detectorPointList_BackGround.Add( new DetectorPoint(detectorPointList_BackGround, 0));
					}
				}
				
			}


			this.pRCS = new PRCS(this);
			this.bG_CaliPixelPos_s = new IndexedFloatValueList(this);
			// MP9403 and OTO_Visible_1 start with background calibration positions 200 and 1600
			// plus three empty slots; other types start with an empty list.
			if(deviceType == Device.enum_Type.MP9403 || deviceType == Device.enum_Type.OTO_Visible_1)
			{
				this.bG_CaliPixelPos_s.Add( new IndexedFloatValue(bG_CaliPixelPos_s, 200));
				this.bG_CaliPixelPos_s.Add( new IndexedFloatValue(bG_CaliPixelPos_s, 1600));
				this.bG_CaliPixelPos_s.Add( new IndexedFloatValue(bG_CaliPixelPos_s, 0));
				this.bG_CaliPixelPos_s.Add( new IndexedFloatValue(bG_CaliPixelPos_s, 0));
				this.bG_CaliPixelPos_s.Add( new IndexedFloatValue(bG_CaliPixelPos_s, 0));
			}
			this.peakList = new PeakList(this, PeakList.enum_Usage.Generic);
			this.peakList_WLCali = new PeakList(this, PeakList.enum_Usage.WLCali);
			this.displayedCurveList = new DisplayedCurveList(this);
		}

		/// <summary>
		/// True after Set_cubic_splineData has passed at least five calibration pairs to
		/// Device.set_cubic_spline; ClearAll_WaveLengthAndFactor_Factor_IntensityCalibration resets
		/// it.
		/// </summary>
		public bool cubic_splineDataSet = false;
		/// <summary>
		/// Writes every persisted value in a fixed order that DeSerialize reads back. The device
		/// type goes out ahead of the device's own data so that the reader can construct the right
		/// device class before reading into it; device must therefore not be null here.
		/// </summary>
		public void Serialize( System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			formatter.Serialize(stream, purposes);
			formatter.Serialize(stream, fileName_Compared);

			this.acquisitionParameters.Serialize(stream, formatter);
			formatter.Serialize(stream, this.device.type);
			this.device.Serialize(stream, formatter);
			this.detectorPointList.Serialize(stream, formatter);
			this.detectorPointList_BackGround.Serialize(stream, formatter);

			formatter.Serialize(stream, cIEx);
			formatter.Serialize(stream, cIEy);
			formatter.Serialize(stream, cIEz);
			formatter.Serialize(stream, cIEu);
			formatter.Serialize(stream, cIEv);
			formatter.Serialize(stream, cCT);
			formatter.Serialize(stream, purity);
			formatter.Serialize(stream, visiblePeak);
			formatter.Serialize(stream, iRPeak);
			formatter.Serialize(stream, mainWaveLengthValue);
			formatter.Serialize(stream, halfPeakHieghtWidth);
			formatter.Serialize(stream, cRI);

			formatter.Serialize(stream, lC_VF);
			formatter.Serialize(stream, lC_E);
			formatter.Serialize(stream, lx);
			formatter.Serialize(stream, lm);
			formatter.Serialize(stream, power_Vis);
			formatter.Serialize(stream, power_IR);

			formatter.Serialize(stream, qCShortLimit_Pass);
			formatter.Serialize(stream, qCLongLimit_Pass);

			this.pRCS.Serialize(stream, formatter);
			this.bG_CaliPixelPos_s.Serialize(stream, formatter);
			this.peakList.Serialize(stream, formatter);
			this.peakList_WLCali.Serialize(stream, formatter);
			this.displayedCurveList.Serialize(stream, formatter);
			formatter.Serialize(stream, dataMonmitored);
		}		
		
        /// <summary>
        /// Reads values in exactly the order Serialize wrote them, filling the child objects the
        /// constructor created, so it must run on a constructed instance. The device is rebuilt
        /// from the stored type; an unrecognized type keeps the current device object and reads
        /// into that.
        /// </summary>
        public void DeSerialize( System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			purposes = (enum_Purposes)formatter.Deserialize(stream);
			fileName_Compared = (string)formatter.Deserialize(stream);
			this.acquisitionParameters.DeSerialize(stream, formatter);
			Device.enum_Type deviceType = (Device.enum_Type)formatter.Deserialize(stream);
			if(deviceType == Device.enum_Type.MP9403)
			{
				device = new MP9403(this);
			}
			else if(deviceType == Device.enum_Type.OTO_Visible_1)
			{
				device = new OTO_Visible_1(this);
			}
			else if(deviceType == Device.enum_Type.SMUSBSpecrometer)
			{
				device = new SMUSBSpecrometer(this);
			}
			this.device.DeSerialize(stream, formatter);
			this.detectorPointList.DeSerialize(stream, formatter);
			this.detectorPointList_BackGround.DeSerialize(stream, formatter);

			cIEx = (float)formatter.Deserialize(stream);
			cIEy = (float)formatter.Deserialize(stream);
			cIEz = (float)formatter.Deserialize(stream);
			cIEu = (float)formatter.Deserialize(stream);
			cIEv = (float)formatter.Deserialize(stream);
			cCT = (float)formatter.Deserialize(stream);
			purity = (float)formatter.Deserialize(stream);
			visiblePeak = (float)formatter.Deserialize(stream);
			iRPeak = (float)formatter.Deserialize(stream);
			mainWaveLengthValue = (float)formatter.Deserialize(stream);
			halfPeakHieghtWidth = (float)formatter.Deserialize(stream);
			cRI = (float)formatter.Deserialize(stream);

			lC_VF = (float)formatter.Deserialize(stream);
			lC_E = (float)formatter.Deserialize(stream);
			lx = (float)formatter.Deserialize(stream);
			lm = (float)formatter.Deserialize(stream);
			power_Vis = (float)formatter.Deserialize(stream);
			power_IR = (float)formatter.Deserialize(stream);

			qCShortLimit_Pass = (bool)formatter.Deserialize(stream);
			qCLongLimit_Pass = (bool)formatter.Deserialize(stream);

			this.pRCS.DeSerialize(stream, formatter);
			this.bG_CaliPixelPos_s.DeSerialize(stream, formatter);

			this.peakList.DeSerialize(stream, formatter);


			this.peakList_WLCali.DeSerialize(stream, formatter);
			
			this.displayedCurveList.DeSerialize(stream, formatter);
			dataMonmitored = (bool)formatter.Deserialize(stream);
		}
		/// <summary>
		/// Replaces detectorPointList with numbers read from the file named by
		/// importRawData_FilaPathName. A file carrying the table header that ExportRawData_Txt
		/// writes is read from the dashed line after that header, and only every third number, the
		/// intensity column, is kept. In any other file each number becomes a point. Reading stops
		/// once a full frame is loaded, and a short file is padded with zero points.
		/// </summary>
		public void ImportRawData()
		{
			this.detectorPointList.Clear();

			System.IO.FileStream fsin = new System.IO.FileStream(this.importRawData_FilaPathName, System.IO.FileMode.Open, 
                                                                 System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
			StreamReader inStream = new StreamReader(fsin);
			string text = inStream.ReadToEnd();
			bool includePixelIndexColumn = false;
			int pixelIndexImported = -1;
			// Skipping past the header keeps out the numbers in the export's preamble, such as the
			// serial number, settings and results.
			int index = text.IndexOf("Pixel Index,  Wavelength (nm),  Intensity(counts)");
			if(index > -1)
			{
				String marker = "--------------------------------------";
				index = text.IndexOf(marker, index);
				if(index > -1)
				{
					text = text.Substring(index + marker.Length);
					includePixelIndexColumn = true;
				}
			}

			// A hand-written number scanner. A number starts on a sign, a dot or a digit. It ends
			// on any other character, on a second sign or a second dot, or on a sign after the
			// dot. 'E' or 'e' after a main part switches to the exponent part. A lone ".", "+" or
			// "-" is discarded instead of being parsed. The line end added here ends a number at
			// the end of the file too.
			text += "\n";
			int index_Char = 0;
			enum_RawDataTextParsingStatus status = enum_RawDataTextParsingStatus.None;
			string st_Char = "";
			string accumulatedString = "";
			bool signInMainPartExisted = false;
			bool dotInMainPartExisted = false;
			string accumulatedString_Exp = "";
			bool signInExpPartExisted = false;
			bool dotInExpPartExisted = false;
			string extractedString = "";
			bool valueExtracted = false;
			float f; 
			DetectorPoint detectorPoint;
			// Each character either extends the current number, closes it, or is ignored. A closed
			// number sets valueExtracted and is consumed at the bottom of the same iteration.
			for(; index_Char < text.Length;index_Char++ )
			{
				st_Char = text[index_Char] + "";
				if( st_Char == "+" || st_Char == "-")
				{
					if(status == enum_RawDataTextParsingStatus.None)
					{
						status = enum_RawDataTextParsingStatus.MainPart;
						accumulatedString += st_Char;
						signInMainPartExisted = true;
					}
					else if(status == enum_RawDataTextParsingStatus.MainPart)
					{
						if(!signInMainPartExisted && !dotInMainPartExisted)
						{
							signInMainPartExisted = true;
							accumulatedString += st_Char;
						}
						else
						{
							// A number made only of a sign or a dot is dropped instead of being
							// parsed.
							if(accumulatedString != "." && accumulatedString != "+" && accumulatedString != "-")
							{
								extractedString = accumulatedString;
								valueExtracted = true;
							}
							status = enum_RawDataTextParsingStatus.None;
							accumulatedString = "";
							signInMainPartExisted = false;
							dotInMainPartExisted = false;
						}
					}
					else if(status == enum_RawDataTextParsingStatus.ExpPart)
					{
						if(!signInExpPartExisted && !dotInExpPartExisted)
						{
							signInExpPartExisted = true;
							accumulatedString_Exp += st_Char;
						}
						else
						{
							if(accumulatedString_Exp != "." && accumulatedString_Exp != "+" && accumulatedString_Exp != "-")
							{
								extractedString = accumulatedString + accumulatedString_Exp;
								valueExtracted = true;
							}
							status = enum_RawDataTextParsingStatus.None;
							accumulatedString = "";
							signInMainPartExisted = false;
							dotInMainPartExisted = false;
						}
					}
				}
				else if( st_Char == ".")
				{
					if(status == enum_RawDataTextParsingStatus.None)
					{
						status = enum_RawDataTextParsingStatus.MainPart;
						accumulatedString += st_Char;
						dotInMainPartExisted = true;
					}
					else if(status == enum_RawDataTextParsingStatus.MainPart)
					{
						if(!dotInMainPartExisted)
						{
							dotInMainPartExisted = true;
							accumulatedString += st_Char;
						}
						else
						{
							if(accumulatedString != "." && accumulatedString != "+" && accumulatedString != "-")
							{
								extractedString = accumulatedString;
								valueExtracted = true;
							}
							status = enum_RawDataTextParsingStatus.None;
							accumulatedString = "";
							signInMainPartExisted = false;
							dotInMainPartExisted = false;
						}
					}
					else if(status == enum_RawDataTextParsingStatus.ExpPart)
					{
						if(!dotInExpPartExisted)
						{
							dotInExpPartExisted = true;
							accumulatedString_Exp += st_Char;
						}
						else
						{
							if(accumulatedString_Exp != "." && accumulatedString_Exp != "+" && accumulatedString_Exp != "-")
							{
								extractedString = accumulatedString + accumulatedString_Exp;
								valueExtracted = true;
							}
							status = enum_RawDataTextParsingStatus.None;
							accumulatedString = "";
							signInMainPartExisted = false;
							dotInMainPartExisted = false;
						}
					}
				}
				else if( st_Char == "E" || st_Char == "e")
				{
					// An E with no number in front of it is ignored, so letters in words do not
					// start numbers.
					if(status == enum_RawDataTextParsingStatus.None)
					{
						status = enum_RawDataTextParsingStatus.None;
						accumulatedString = "";
						signInMainPartExisted = false;
						dotInMainPartExisted = false;
					}
					else if(status == enum_RawDataTextParsingStatus.MainPart)
					{
						if(accumulatedString != "." && accumulatedString != "+" && accumulatedString != "-")
						{
							// The exponent text starts with the letter itself, so the joined
							// string reads like 1.2e3.
							status = enum_RawDataTextParsingStatus.ExpPart;
							accumulatedString_Exp = st_Char;
							signInExpPartExisted = false;
							dotInExpPartExisted = false;
						}
						else
						{
							status = enum_RawDataTextParsingStatus.None;
							accumulatedString = "";
							signInMainPartExisted = false;
							dotInMainPartExisted = false;
						}
					}
					else if(status == enum_RawDataTextParsingStatus.ExpPart)
					{
						if( accumulatedString_Exp != "." && accumulatedString_Exp != "+" && accumulatedString_Exp != "-")
						{
							extractedString = accumulatedString + accumulatedString_Exp;
							valueExtracted = true;
						}
						status = enum_RawDataTextParsingStatus.None;
						accumulatedString = "";
						signInMainPartExisted = false;
						dotInMainPartExisted = false;
					}
				}
				else if( Char.IsDigit(text[index_Char]) )
				{
					if(status == enum_RawDataTextParsingStatus.None)
					{
						status = enum_RawDataTextParsingStatus.MainPart;
						accumulatedString += st_Char;
					}
					else if(status == enum_RawDataTextParsingStatus.MainPart)
					{
						accumulatedString += st_Char;
					}
					else if(status == enum_RawDataTextParsingStatus.ExpPart)
					{
						accumulatedString_Exp += st_Char;
					}
				}
				else 
				{
					if(status == enum_RawDataTextParsingStatus.None)
					{
						status = enum_RawDataTextParsingStatus.None;
						accumulatedString = "";
						signInMainPartExisted = false;
						dotInMainPartExisted = false;
					}
					else if(status == enum_RawDataTextParsingStatus.MainPart)
					{
						if(accumulatedString != "." && accumulatedString != "+" && accumulatedString != "-" )
						{
							extractedString = accumulatedString;
							valueExtracted = true;
						}
						status = enum_RawDataTextParsingStatus.None;
						accumulatedString = "";
						signInMainPartExisted = false;
						dotInMainPartExisted = false;
					}
					else if(status == enum_RawDataTextParsingStatus.ExpPart)
					{
						if(  accumulatedString_Exp != "." && accumulatedString_Exp != "+" && accumulatedString_Exp != "-")
						{
							extractedString = accumulatedString + accumulatedString_Exp;
							valueExtracted = true;
						}
						status = enum_RawDataTextParsingStatus.None;
						accumulatedString = "";
						signInMainPartExisted = false;
						dotInMainPartExisted = false;
					}
				}
				if(valueExtracted)
				{
					f = (float)Convert.ToDouble(extractedString);
					if(includePixelIndexColumn)
					{
						pixelIndexImported ++;
						if(pixelIndexImported == 2)
						{
							detectorPoint = new DetectorPoint(this.detectorPointList, f);
							this.detectorPointList.Add(detectorPoint);
							pixelIndexImported = -1;
						}
					}
					else
					{
						detectorPoint = new DetectorPoint(this.detectorPointList, f);
						this.detectorPointList.Add(detectorPoint);
					}
					// Stop at a full frame, so trailing numbers such as the export's closing
					// timestamp are not read.
					if(this.detectorPointList.Count >= device.PixelForOneFrame)
					{
						break;
					}
					extractedString = "";
					valueExtracted = false;
				}
			}

			// Pad a short file with zero responses so the list holds PixelForOneFrame points.
			while(this.detectorPointList.Count < this.device.PixelForOneFrame)
			{
				DetectorPoint paddingPoint = new DetectorPoint(this.detectorPointList, 0);
				this.detectorPointList.Add(paddingPoint);
			}
			inStream.Close();
			fsin.Close();
		}
		/// <summary>
		/// Writes a report in three parts. A preamble holds list details, acquisition settings, the
		/// device range and the computed results with their rounding. A dashed table follows with
		/// the 1-based pixel index, the wavelength to one decimal and the response rounded to whole
		/// counts, and the export time comes last. The table header and dashes match what
		/// ImportRawData looks for, so the file can be imported again.
		/// </summary>
		public void ExportRawData_Txt(string filePathName)
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			DetectorDataList detectorDataList =  (DetectorDataList)Get_ParentObject("DetectorDataList");

			Stream stream = new FileStream(filePathName , FileMode.Create, FileAccess.Write, FileShare.Read);
			StreamWriter outFile = new StreamWriter(stream);

			try
			{
				outFile.WriteLine("{0}",  detectorDataList.title + "Raw Data");
				outFile.WriteLine("{0}", "--------------------------------------");
				outFile.WriteLine("{0}",  "Spectrometer Serial Number: " + this.device.deviceID);
				outFile.WriteLine("{0}",  detectorDataList.content + "(DateTime Run: " + detectorDataList.dateTimeRun.ToString() + ")");
				outFile.WriteLine("{0}",  "Operater: " + detectorDataList.operater);
				outFile.WriteLine("{0}",  "Remark: " + detectorDataList.remark);
				outFile.WriteLine("{0}",  "Channel: " + this.IndexInList_1_Based.ToString());
				outFile.WriteLine("{0}",  "Device Type: " + Convert.ToString( this.device.type));
				outFile.WriteLine("{0}",  "Integration Time: " + Convert.ToString(this.acquisitionParameters.integrationTime));
				outFile.WriteLine("{0}",  "Scans Averaged: " + Convert.ToString(this.acquisitionParameters.scansAveraged));
				outFile.WriteLine("{0}",  "Boxcar Width: " + Convert.ToString(this.acquisitionParameters.boxcarWidth));
				outFile.WriteLine("{0}",  "Internal BackGnd Correced: " + Convert.ToString(this.acquisitionParameters.doInternalBackGroundCorrection));
				outFile.WriteLine("{0}",  "Back Ground Subtraction: " + detectorDataList.acquisitionWithBackGroundSpectrumSubtraction.ToString());
				outFile.WriteLine("{0}",  "Wave Length Start: " + Convert.ToString(this.device.waveLengthStart));
				outFile.WriteLine("{0}",  "Wave Length End: " + Convert.ToString(this.device.waveLengthEnd));
				outFile.WriteLine("{0}",  "Pixel Start: " + Convert.ToString(this.device.pixelStart));
				outFile.WriteLine("{0}",  "Pixel End: " + Convert.ToString(this.device.pixelEnd));

				outFile.WriteLine("{0}",  "cIEx: " + Convert.ToString(Math.Round(this.cIEx, 3)));
				outFile.WriteLine("{0}",  "cIEy: " + Convert.ToString(Math.Round(this.cIEy, 3)));
				outFile.WriteLine("{0}",  "cIEz: " + Convert.ToString(Math.Round(this.cIEz, 3)));
				outFile.WriteLine("{0}",  "cIEu: " + Convert.ToString(Math.Round(this.cIEu, 3)));
				outFile.WriteLine("{0}",  "cIEv: " + Convert.ToString(Math.Round(this.cIEv, 3)));
				outFile.WriteLine("{0}",  "色溫: " + Convert.ToString(Math.Round(this.cCT, 0)));
				outFile.WriteLine("{0}",  "純度: " + Convert.ToString(Math.Round(this.purity, 0)));
				outFile.WriteLine("{0}",  "可見光波峰值: " + Convert.ToString(Math.Round(this.visiblePeak, 0)));
				outFile.WriteLine("{0}",  "紅外線波峰值: " + Convert.ToString(Math.Round(this.iRPeak, 0)));
				outFile.WriteLine("{0}",  "主波長: " + Convert.ToString(Math.Round(this.mainWaveLengthValue, 1)));
				outFile.WriteLine("{0}",  "半波寬: " +  Convert.ToString(Math.Round(this.halfPeakHieghtWidth, 1)));
				outFile.WriteLine("{0}",  "顯色指數: " +  Convert.ToString(Math.Round(this.cRI, 1)));

				outFile.WriteLine("{0}",  "重心波長_視函數: " +  Convert.ToString(Math.Round(this.lC_VF, 0)));
				outFile.WriteLine("{0}",  "重心波長_能量: " +  Convert.ToString(Math.Round(this.lC_E, 0)));
				outFile.WriteLine("{0}",  "照度: " +  Convert.ToString(Math.Round(this.lx, 3)));
				outFile.WriteLine("{0}",  "光通量: " +  Convert.ToString(Math.Round(this.lm, 3)));
				outFile.WriteLine("{0}",  "可見光功率(Watt): " +  Convert.ToString(Math.Round(this.power_Vis, 1)));
				outFile.WriteLine("{0}",  "紅外光功率(Watt): " +  Convert.ToString(Math.Round(this.power_IR, 1)));

				// Standard power, current and voltage come from MainForm rather than from this
				// record, so every channel writes the same values.
				outFile.WriteLine("{0}",  "標準功率(Watt): " +  Convert.ToString(Math.Round(mainForm.power_Standard, 3)));
				outFile.WriteLine("{0}",  "標準電流(A): " +  Convert.ToString(Math.Round(mainForm.current_Standard, 3)));
				outFile.WriteLine("{0}",  "標準電壓(V): " +  Convert.ToString(Math.Round(mainForm.voltage_Standard, 3)));

				outFile.WriteLine("{0}", "--------------------------------------");
				outFile.WriteLine("{0}, {1}, {2}",  "Pixel Index",  " Wavelength (nm)",  " Intensity(counts)");
				outFile.WriteLine("{0}", "--------------------------------------");


				for(int i = 0; i <  this.detectorPointList.Count; i++)
				{
					// Columns are left-padded to widths 6, 10 and 10.
					outFile.WriteLine("{0}, {1}, {2}",  
						StringHelper.GetLeftPaddedString(this.detectorPointList[i].IndexInList_1_Based.ToString(), 6),  
						StringHelper.GetLeftPaddedString(Convert.ToString(Math.Round(this.detectorPointList[i].WaveLength, 1)), 10),  
						StringHelper.GetLeftPaddedString(Convert.ToString(Math.Round(this.detectorPointList[i].Response, 0)), 10));
				}

				outFile.WriteLine("{0}", "--------------------------------------");
				outFile.WriteLine("{0}", "Exported DateTime: " + DateTime.Now.ToString() );
			}
			catch(Exception)
			{
				// An exception while writing is not rethrown, and the file keeps what was written
				// up to that point.
				outFile.Close();
				stream.Close();
			}
			outFile.Close();			
			stream.Close();
		}
		/// <summary>
		/// Writes only wavelength and response pairs, one per point, with no header. The file is
		/// opened without sharing, so opening fails while another handle holds it. The write is
		/// retried up to ten times with a 1 ms pause, and after the last failure the method returns
		/// without raising.
		/// </summary>
		public void ExportRawData_Txt_RawDataOnly(string filePathName)
		{


			Stream stream = null;
			StreamWriter outFile = null;

			for(int trial = 0; trial < 10;trial ++)
			{
				stream = null;
				outFile = null;
				try
				{
					stream = new FileStream(filePathName , FileMode.Create, FileAccess.Write, FileShare.None);
					outFile = new StreamWriter(stream);

					for(int i = 0; i <  this.detectorPointList.Count; i++)
					{
						outFile.WriteLine("{0}, {1}", 
							StringHelper.GetLeftPaddedString(Convert.ToString(Math.Round(this.detectorPointList[i].WaveLength, 1)), 10),  
							StringHelper.GetLeftPaddedString(Convert.ToString(Math.Round(this.detectorPointList[i].Response, 0)), 10));
					}
				}
				catch(Exception)
				{
					// Clean up the failed attempt before retrying; stream and writer are reset to
					// null at the top of the next attempt.
					if(stream != null)
					{
						stream.Close();
					}
					if(outFile != null)
					{
						outFile.Close();
					}
					Thread.Sleep(1);
					continue;
				}
				break;
			}


			if(outFile != null)
			{
				outFile.Close();
			}
			if(stream != null)
			{
				stream.Close();
			}
		}
		/// <summary>
		/// Writes a two-line heading (a column list and a blank line), then one row per peak: its
		/// list index, its central wavelength and its width in wavelength, both rounded to one
		/// decimal. A writing error is not rethrown, as in ExportRawData_Txt.
		/// </summary>
		public void Export_peakList(string filePathName)
		{
			int i;
			Stream stream = new FileStream(filePathName , FileMode.Create, FileAccess.Write, FileShare.None);
			StreamWriter outFile = new StreamWriter(stream);
			string st = "Index, WaveLength , Half Height Width" ;
			outFile.WriteLine("{0}",  st);
			st = "";
			outFile.WriteLine("{0}",  st);
			try
			{
				for (i = 0; i < peakList.Count; i++)
				{
					st =	peakList[i].IndexInList.ToString() + ", " + 
						Math.Round(peakList[i].CentralWaveLength, 1).ToString()  + ", " +   
						Math.Round(peakList[i].FWHM_WaveLength, 1).ToString() ;
					
					outFile.WriteLine("{0}",  st);
				}
			}
			catch(Exception)
			{
				outFile.Close();
				stream.Close();
			}
			outFile.Close();			
			stream.Close();

		}
		/// <summary>
		/// Rebuilds this record's displayedCurveList with one curve for every record in the parent
		/// list, not just this one, so each record carries the full overlay. Old zooming and
		/// scrolling controls are disposed before the list is cleared. Ranges and axis text depend
		/// on the parent list: the transmittance and absorption lists are matched by reference, the
		/// CIE lists by name, and any other list gets the intensity defaults.
		/// </summary>
		public void Update_displayedCurveList()
		{
			int i;
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			this.displayedCurveList.DisposeZommingAndScrollingControls();
			this.displayedCurveList.Clear();

			DetectorDataList detectorDataList = (DetectorDataList)this.parent;
			for(i = 0; i < detectorDataList.Count; i++)
			{
				DisplayedCurve displayedCurve = new DisplayedCurve(displayedCurveList);
				// A single-channel list leaves the detector number out of the axis text.
				if( detectorDataList.Count == 1)
				{
					displayedCurve.axisText = "Intensity(counts)";
				}
				else
				{
					displayedCurve.axisText = "Intensity(counts)" + ",Detector:" + (i + 1).ToString();
				}


				displayedCurve.sourceObjectTypeName = this.GetType().Name;
				displayedCurve.sourceIndex = i;
				// Only the first four curves get a colour here; later curves keep whatever colour
				// DisplayedCurve starts with.
				if(i == 0)
				{
					displayedCurve.AxisColor = Color.Black;
				}
				else if(i == 1)
				{
					displayedCurve.AxisColor = Color.Red;			
				}
				else if(i == 2)
				{
					displayedCurve.AxisColor = Color.Green;
				}
				else if(i == 3)
				{
					displayedCurve.AxisColor = Color.Blue;
				}
				displayedCurve.usage = DisplayedCurve.enum_Usages.DetectorCurve;

				// Wide default bounds, which the range methods clamp to.
				displayedCurve.minimum = -1000000;
				displayedCurve.maximum = 1000000;


				if(detectorDataList == mainForm.application.curDetectorDataList_Transmittion)
				{
					// Transmittance is a percentage, so the bounds leave a little room around 0 to
					// 100.
					displayedCurve.minimum = -1;
					displayedCurve.maximum = 105;
					if( detectorDataList.Count == 1)
					{
						displayedCurve.axisText = "Transmittion";
					}
					else
					{
						displayedCurve.axisText = "Transmittion%" + ",Detector:" + (i + 1).ToString();
					}
				}
				else if(detectorDataList == mainForm.application.curDetectorDataList_Absorption)
				{
					displayedCurve.minimum = -3;
					displayedCurve.maximum = 10;
					if( detectorDataList.Count == 1)
					{
						displayedCurve.axisText = "Absorption";
					}
					else
					{
						displayedCurve.axisText = "Absorption" + ",Detector:" + (i + 1).ToString();
					}
				}
				else if( detectorDataList.name == "cIE_CIEXYZ_DetectorDataList")
				{
					// The CIE lists also set an initial visible window, the same one that
					// InitialDisplayedRanges applies.
					displayedCurve.minimum = -2;
					displayedCurve.maximum = 12;
					displayedCurve.displayedBegin = -0.1f;
					displayedCurve.displayedEnd = 1f;
					if( detectorDataList.Count == 1)
					{
						displayedCurve.axisText = "y";
					}
					else
					{
						displayedCurve.axisText = "y" + ",Detector:" + (i + 1).ToString();
					}
				}
				else if( detectorDataList.name == "cIE_CIELUV_DetectorDataList")
				{
					displayedCurve.minimum = -2;
					displayedCurve.maximum = 12;
					displayedCurve.displayedBegin = -0.1f;
					displayedCurve.displayedEnd = 0.7f;
					if( detectorDataList.Count == 1)
					{
						displayedCurve.axisText = "v";
					}
					else
					{
						displayedCurve.axisText = "v" + ",Detector:" + (i + 1).ToString();
					}
				}

				// Integer division makes this an even test: curves 0, 2 and so on put their axis
				// on the left, and curves 1, 3 and so on put it on the right.
				if(i / 2 * 2 == i)
				{
					displayedCurve.AxisLocatedLeft = true;
				}
				else
				{
					displayedCurve.AxisLocatedLeft = false;
				}

				if( detectorDataList[i].purposes == DetectorData.enum_Purposes.Compared)
				{
					displayedCurve.axisText = displayedCurve.axisText + "(" +  detectorDataList[i].fileName_Compared + ")";
				}
				this.displayedCurveList.Add(displayedCurve);
			}
		}
		/// <summary>
		/// Reports whether any displayed curve's visible window is narrower than the data now
		/// needs. For each displayed curve the response range is padded by a tenth of its span on
		/// both sides, clamped to the curve's minimum and maximum, and merged into a union over all
		/// curves. A curve whose DisplayedBegin lies above the union's begin, or whose DisplayedEnd
		/// lies below its end, makes the result true. The mutex is released before each return that
		/// follows taking it.
		/// </summary>
		public bool IsDisplayedResponseRangesExpanded(DisplayedCurveList displayedCurveList)
		{
			if( this.detectorPointList.Count == 0)
			{
				return false;
			}
			DisplayedCurveList curveList = null;
			if(displayedCurveList != null)
			{
				curveList = displayedCurveList;
			}
			else
			{
				curveList = this.displayedCurveList;
			}
	        curveList.tobeExclusivelyUsed.WaitOne();

			// -1 stands for "not yet set", so the first curve's bounds are taken as they are.
			float totalDisplayedBegin = -1;
			float totalDisplayedEnd = -1;
			DetectorDataList detectorDataList_parent = (DetectorDataList)this.parent;

			int i;

			for(i = 0; i < curveList.Count; i++)
			{
				DisplayedCurve displayedCurve = curveList[i];
		
				DetectorData detectorData = null;

				if(displayedCurve.purpose == DisplayedCurve.enum_Purposes.DetectorData)
				{
					detectorData = detectorDataList_parent[displayedCurve.IndexInList];
				}

				if( detectorData.detectorPointList.Count != 0 && displayedCurve.CurveDisplayed)
				{
					float resolution;
					float displayedBegin;
					float displayedEnd;
					float maximumResponse = detectorData.detectorPointList.GetMaximumResponse();
					float minimumResponse = detectorData.detectorPointList.GetMinimumResponse();
					// Example: responses 100 to 1100 give a resolution of 100 and a padded range
					// of 0 to 1200. The resolution is computed before the all-zero fallback, so an
					// all-zero curve gets exactly -2000 to 70000.
					resolution = (maximumResponse - minimumResponse) / 10;
					if(minimumResponse == 0 && maximumResponse == 0)
					{
						minimumResponse = -2000;
						maximumResponse = 70000;
					}
					displayedBegin = minimumResponse - resolution;

					if(displayedBegin < displayedCurve.minimum)
					{
						displayedBegin = displayedCurve.minimum;
					}
					displayedEnd = maximumResponse + resolution;
					if(displayedEnd > displayedCurve.maximum)
					{
						displayedEnd = displayedCurve.maximum;
					}


					if(totalDisplayedBegin == - 1)
					{
						totalDisplayedBegin = displayedBegin;
					}
					else if(totalDisplayedBegin > displayedBegin)
					{
						totalDisplayedBegin = displayedBegin;
					}
					if(totalDisplayedEnd == -1)
					{
						totalDisplayedEnd = displayedEnd;
					}
					else if(totalDisplayedEnd < displayedEnd)
					{
						totalDisplayedEnd = displayedEnd;
					}
				}
			}

			for(i = 0; i < curveList.Count; i++)
			{
				DisplayedCurve displayedCurve = curveList[i];
		
				DetectorData detectorData = this;

				if(displayedCurve.purpose == DisplayedCurve.enum_Purposes.DetectorData)
				{
					detectorData = detectorDataList_parent[displayedCurve.IndexInList];
				}

				if( detectorData.detectorPointList.Count != 0 && displayedCurve.CurveDisplayed)
				{
					// Example: with a union of 0 to 1200, a curve showing 50 to 1200 starts above
					// 0, so the range has expanded.
					if(totalDisplayedBegin < displayedCurve.DisplayedBegin)
					{
						curveList.tobeExclusivelyUsed.ReleaseMutex();
						return true;
					}
					else if(totalDisplayedEnd > displayedCurve.DisplayedEnd)
					{
						curveList.tobeExclusivelyUsed.ReleaseMutex();
						return true;
					}
				}
			}

			curveList.tobeExclusivelyUsed.ReleaseMutex();
			return false;
		}

		/// <summary>
		/// Sets the initial visible windows. CIE lists get fixed windows on the time axis and on
		/// every curve, and the method returns at once. Otherwise the time axis spans the parent
		/// list's minimum to maximum time, and every displayed curve gets the same padded union of
		/// response ranges, computed as in IsDisplayedResponseRangesExpanded and clamped to the
		/// curve's own bounds. A null argument means this record's own displayedCurveList.
		/// </summary>
		public void InitialDisplayedRanges(DisplayedCurveList displayedCurveList)
		{
			DisplayedCurveList curveList = null;
			if(displayedCurveList != null)
			{
				curveList = displayedCurveList;
			}
			else
			{
				curveList = this.displayedCurveList;
			}

			int i;

			DetectorDataList detectorDataList_parent = (DetectorDataList)Get_ParentObject("DetectorDataList");


			if( detectorDataList_parent.name ==  "cIE_CIEXYZ_DetectorDataList")
			{
				curveList.displayedTimeAxis.displayedBegin = -0.1f;
				curveList.displayedTimeAxis.displayedEnd = 1f;
				for(i = 0; i < curveList.Count; i++)
				{
					DisplayedCurve displayedCurve = curveList[i];
					displayedCurve.displayedBegin = -0.1f;
					displayedCurve.displayedEnd = 1f;
				}
				// Returns before the curve list's mutex is taken, so the CIE branches run without
				// that lock.
				return;
			}
			else if( detectorDataList_parent.name ==  "cIE_CIELUV_DetectorDataList")
			{
				curveList.displayedTimeAxis.displayedBegin = -0.1f;
				curveList.displayedTimeAxis.displayedEnd = 0.7f;
				for(i = 0; i < curveList.Count; i++)
				{
					DisplayedCurve displayedCurve = curveList[i];
					displayedCurve.displayedBegin = -0.1f;
					displayedCurve.displayedEnd = 0.7f;
				}
				return;
			}

			// A record without points keeps its existing windows.
			if( this.detectorPointList.Count == 0)
			{
				return;
			}

			curveList.displayedTimeAxis.displayedBegin = detectorDataList_parent.GetMinimumTime();
			curveList.displayedTimeAxis.displayedEnd = detectorDataList_parent.GetMaximumTime();
			// The axis maximum is moved to the data's last time as well.
			curveList.displayedTimeAxis.maximum = curveList.displayedTimeAxis.displayedEnd;


			curveList.tobeExclusivelyUsed.WaitOne();

			float totalDisplayedBegin = -1;
			float totalDisplayedEnd = -1;

			for(i = 0; i < curveList.Count; i++)
			{
				DisplayedCurve displayedCurve = curveList[i];
		
				DetectorData detectorData = null;

				if(displayedCurve.purpose == DisplayedCurve.enum_Purposes.DetectorData)
				{
					detectorData = detectorDataList_parent[displayedCurve.IndexInList];
				}

				if(detectorData.detectorPointList.Count != 0 && displayedCurve.CurveDisplayed)
				{
					float resolution;
					float displayedBegin;
					float displayedEnd;
					float maximumResponse = detectorData.detectorPointList.GetMaximumResponse();
					float minimumResponse = detectorData.detectorPointList.GetMinimumResponse();
					resolution = (maximumResponse - minimumResponse) / 10;
					if(minimumResponse == 0 && maximumResponse == 0)
					{
						minimumResponse = -2000;
						maximumResponse = 70000;
					}
					displayedBegin = minimumResponse - resolution;

					if(displayedBegin < displayedCurve.minimum)
					{
						displayedBegin = displayedCurve.minimum;
					}
					displayedEnd = maximumResponse + resolution;
					if(displayedEnd > displayedCurve.maximum)
					{
						displayedEnd = displayedCurve.maximum;
					}


					if(totalDisplayedBegin == - 1)
					{
						totalDisplayedBegin = displayedBegin;
					}
					else if(totalDisplayedBegin > displayedBegin)
					{
						totalDisplayedBegin = displayedBegin;
					}
					if(totalDisplayedEnd == -1)
					{
						totalDisplayedEnd = displayedEnd;
					}
					else if(totalDisplayedEnd < displayedEnd)
					{
						totalDisplayedEnd = displayedEnd;
					}
				}
			}

			for(i = 0; i < curveList.Count; i++)
			{
				DisplayedCurve displayedCurve = curveList[i];
		
				DetectorData detectorData = this;

				if(displayedCurve.purpose == DisplayedCurve.enum_Purposes.DetectorData)
				{
					detectorData = detectorDataList_parent[displayedCurve.IndexInList];
				}

				if(	 detectorData.detectorPointList.Count != 0 && displayedCurve.CurveDisplayed)
				{
					// Every displayed curve gets the union window, so overlaid channels share one
					// response scale.
					displayedCurve.DisplayedBegin = totalDisplayedBegin;
					if(displayedCurve.DisplayedBegin < displayedCurve.minimum)
					{
						displayedCurve.DisplayedBegin = displayedCurve.minimum;
					}
					 displayedCurve.DisplayedEnd = totalDisplayedEnd;
					if(displayedCurve.DisplayedEnd > displayedCurve.maximum)
					{
						displayedCurve.DisplayedEnd = displayedCurve.maximum;
					}
				}
			}
			curveList.tobeExclusivelyUsed.ReleaseMutex();
		}
		/// <summary>
		/// Resets the time axis of the given list to run from its own minimum to this record's last
		/// point time, and makes that time the axis maximum. Does nothing for a record without
		/// points.
		/// </summary>
		public void InitialDisplayedRanges_displayedTimeAxis(DisplayedCurveList displayedCurveList)
		{
			if( this.detectorPointList.Count == 0)
			{
				return;
			}

			displayedCurveList.displayedTimeAxis.displayedBegin = displayedCurveList.displayedTimeAxis.minimum;
			displayedCurveList.displayedTimeAxis.displayedEnd = detectorPointList.GetMaximumTime();
			displayedCurveList.displayedTimeAxis.maximum = displayedCurveList.displayedTimeAxis.displayedEnd;
		}			
		/// <summary>
		/// Applies a requested window, where any argument equal to -1 leaves that bound as it was.
		/// The time bounds go straight to the time axis. The response bounds go only to the
		/// displayed curve whose record is this one, clamped to its minimum and maximum; a begin
		/// below the minimum, for example, becomes the minimum. The UI control is then asked to
		/// redraw through Threadings.BeginInvoke, provided it exists and is not being disposed.
		/// </summary>
		public void SetDisplayedDataRanges ( float displayedBegin_Time, float displayedEnd_Time, float displayedBegin_Response, float displayedEnd_Response)
		{
			DetectorDataList detectorDataList_parent = (DetectorDataList)Get_ParentObject("DetectorDataList");


			if( this.detectorPointList.Count == 0)
			{
				return;
			}

			if(displayedBegin_Time != -1)
			{
				displayedCurveList.displayedTimeAxis.displayedBegin = displayedBegin_Time;
			}
			if(displayedEnd_Time != -1)
			{
				displayedCurveList.displayedTimeAxis.displayedEnd = displayedEnd_Time;
			}

			displayedCurveList.tobeExclusivelyUsed.WaitOne();

			int i;
			for(i = 0; i < displayedCurveList.Count; i++)
			{
				DisplayedCurve displayedCurve = displayedCurveList[i];
		
				DetectorData detectorData = null;

				if(displayedCurve.purpose == DisplayedCurve.enum_Purposes.DetectorData)
				{
					detectorData = detectorDataList_parent[displayedCurve.IndexInList];
				}
				if(  detectorData == this)
				{
					// A hidden or empty curve keeps its window, and the loop stops because only
					// one curve belongs to this record.
					if(  detectorData.detectorPointList.Count <= 0 || !displayedCurve.CurveDisplayed)
					{
						break;
					}

					if(displayedBegin_Response != -1)
					{
						if(displayedBegin_Response < displayedCurve.minimum)
						{
							displayedBegin_Response = displayedCurve.minimum;
						}

			

						displayedCurve.DisplayedBegin = displayedBegin_Response;
					}
			
					// Only the begin bound was given.
					if(displayedEnd_Response == -1)
					{
						break;
					}

					if(displayedEnd_Response > displayedCurve.maximum)
					{
						displayedEnd_Response = displayedCurve.maximum;
					}
			
					displayedCurve.DisplayedEnd = displayedEnd_Response;
					break;
				}
			}

			displayedCurveList.tobeExclusivelyUsed.ReleaseMutex();

			if(detectorCurve_UserControl != null)
			{
				if(detectorCurve_UserControl.Disposing == false)
				{
					Threadings.BeginInvoke(detectorCurve_UserControl, detectorCurve_UserControl.updateDisplayedDataRanges_Delegate, new object[0]);
				}
			}
			
		}
		public enum enum_RawDataTextParsingStatus
		{
			None,
			MainPart,
			ExpPart
		}
		public string importRawData_FilaPathName ="";
		public bool importingRawData =false;

		/// <summary>
		/// Per-record lock. UpdateAll_WaveLengthCalibration takes it on the blank list's record
		/// while copying that record's wavelengths.
		/// </summary>
		public Mutex tobeExclusivelyUsed = new Mutex();
		public Mutex tobeExclusivelyUsed_displayedCurveList = new Mutex();
		public DetectorCurve_UserControl detectorCurve_UserControl = null;


		/// <summary>
		/// Scan state shared by Initial_DO_PeakIdentification, DO_PeakIdentification and
		/// Finalize_DO_PeakIdentification, which must run in that order. curPeak_PI is the peak
		/// being traced, and pendingPeak_PI is a finished peak waiting to be accepted. The
		/// der_First_0 pair records whether the first slope has turned negative and its lowest
		/// value since then.
		/// </summary>
		public 	int index_DetectorPoint_PI = 0;
		public Peak curPeak_PI = null;
		public Peak previousAcceptdPeak_PI = null;
		public Peak pendingPeak_PI = null;
		public bool negativeValueDetected_der_First_0 = false;
		public float minimumValue_Afetr_negativeValueDetected_der_First_0 = 0;

		/// <summary>
		/// Held by UpdatePeakIdentification, so only one identification run uses the scan state at
		/// a time.
		/// </summary>
		public Mutex toUse_DO_PeakIdentificationProcess = new Mutex();
		public float minResponse_DO_PeakIdentification = -1;
		public float maxResponse_DO_PeakIdentification = -1;

		/// <summary>
		/// The enum declares only None, and this class only ever assigns None, so each test against
		/// None below succeeds.
		/// </summary>
		public enum enum_newPeak_FixedTimeRange_Status
		{
			None,
		};
		public enum_newPeak_FixedTimeRange_Status newPeak_FixedTimeRange_Status = enum_newPeak_FixedTimeRange_Status.None;

		/// <summary>
		/// Prepares a run by refreshing the slope thresholds in pRCS, emptying peakList and
		/// resetting the scan state. The loop leaves index_DetectorPoint_PI equal to the point
		/// count, and DO_PeakIdentification then sets its own start index. A System.Threading.Mutex
		/// can be taken again by the thread that already owns it, which UpdatePeakIdentification
		/// relies on when it holds the parent lock around this call.
		/// </summary>
		public void Initial_DO_PeakIdentification()
		{
			DetectorDataList detectorDataList_parent
					= (DetectorDataList)Get_ParentObject("DetectorDataList");
			detectorDataList_parent.tobeExclusivelyUsed.WaitOne();


	
			this.pRCS.UpdateSlopes();
			this.peakList.Clear();
			newPeak_FixedTimeRange_Status = enum_newPeak_FixedTimeRange_Status.None;

	
			this.index_DetectorPoint_PI = 0;
	

			while(index_DetectorPoint_PI < detectorPointList.Count)
			{
				index_DetectorPoint_PI++;
			}
			curPeak_PI = null;
			previousAcceptdPeak_PI = null;
			pendingPeak_PI = null;

			this.negativeValueDetected_der_First_0 = false;
			this.minimumValue_Afetr_negativeValueDetected_der_First_0 = 0;
			 detectorDataList_parent.tobeExclusivelyUsed.ReleaseMutex();
		}
		/// <summary>
		/// Scans the spectrum for peaks with a slope state machine. A peak starts where the first
		/// slope exceeds pRCS.BeginSlope. Once the slope has turned negative, its lowest value is
		/// tracked, and the peak ends when the slope exceeds BeginSlope again or rises above
		/// pRCS.EndSlope after that low point. An ended peak becomes pending and is added to
		/// peakList when the scan has moved far enough past it or when the next peak ends. Returns
		/// the begin index of the first pending peak it settles, or -1 if it settles none.
		/// </summary>
		public int DO_PeakIdentification()
		{
			DetectorDataList detectorDataList_parent
					= (DetectorDataList)Get_ParentObject("DetectorDataList");
			detectorDataList_parent.tobeExclusivelyUsed.WaitOne();

			int return_indexInMatrix_Begin = -1;

			// The scan stops three points before the last, so the index + 2 lookups stay in range;
			// with 2048 points it ends at index 2044. It starts at index 30, skipping the first
			// points.
			int index_DetectorPoint_End = detectorPointList.Count - 1;
			index_DetectorPoint_End--;
			index_DetectorPoint_End = index_DetectorPoint_End -  2;
			index_DetectorPoint_PI = 30;
			while (index_DetectorPoint_PI <= index_DetectorPoint_End
					&& this.index_DetectorPoint_PI < this.detectorPointList.Count)
			{
				DetectorPoint detectorPoint0 = this.detectorPointList[this.index_DetectorPoint_PI];

				DetectorPoint detectorPoint1 = detectorPointList[index_DetectorPoint_PI + 1];
				DetectorPoint detectorPoint2 = detectorPointList[index_DetectorPoint_PI + 2];
				// Each slope divides the response change by the time change times 60.
				float slope1
						= (detectorPoint1.Response - detectorPoint0.Response) / ((detectorPoint1.Time - detectorPoint0.Time) * 60f);
				float slope2
						= (detectorPoint2.Response - detectorPoint1.Response) / ((detectorPoint2.Time - detectorPoint1.Time) * 60f);
				float slopesSlope
						= Math.Abs(( slope2 - slope1) / ((detectorPoint2.Time - detectorPoint1.Time)* 60f));



				// A pending peak is accepted once the scan has gone more than a tenth of the
				// peak's duration past its end without a new peak being traced. Example: a peak
				// from time 10 to 12 is accepted at the first point after time 12.2.
				if(this.pendingPeak_PI != null && this.curPeak_PI == null)
				{
					bool accept = false;

					if(this.newPeak_FixedTimeRange_Status
							== enum_newPeak_FixedTimeRange_Status.None)
					{
						float totalTime
								= detectorPointList[pendingPeak_PI.indexInMatrix_End].Time
									- detectorPointList[pendingPeak_PI.indexInMatrix_Begin].Time;
						float timeToAccept
								= detectorPoint0.Time
									- detectorPointList[pendingPeak_PI.indexInMatrix_End].Time;
						if(timeToAccept / totalTime > 0.1f)
						{
							accept = true;
						}
					}
					if(accept)
					{
						pendingPeak_PI.parent = this.peakList;
						// peakList holds at most 2000 peaks, and a peak whose begin and end
						// indices are equal is never added. Either way the peak still counts
						// toward the returned begin index.
						if(this.peakList.Count < 2000
								&& pendingPeak_PI.indexInMatrix_End != pendingPeak_PI.indexInMatrix_Begin)
						{
							this.peakList.Add(this.pendingPeak_PI);
							this.pendingPeak_PI.CalcBasicPeakData(this.detectorPointList, true);
						}
						if(return_indexInMatrix_Begin == -1)
						{
							return_indexInMatrix_Begin = pendingPeak_PI.indexInMatrix_Begin;
						}
						this.pendingPeak_PI = null;
					}
				}
				// Start a new peak at the current point, with its baseline beginning at that
				// point's response.
				if(this.curPeak_PI == null && slope1 > this.pRCS.BeginSlope)
				{
					this.curPeak_PI = new Peak(null);
					this.curPeak_PI.indexInMatrix_Begin = index_DetectorPoint_PI;
					this.curPeak_PI.indexInMatrix_Max = index_DetectorPoint_PI;
					this.curPeak_PI.indexInMatrix_Min = index_DetectorPoint_PI;
					this.curPeak_PI.baseLineBeginResponse
							= detectorPointList[curPeak_PI.indexInMatrix_Begin].Response;


				}
				else if(this.curPeak_PI != null)
				{
					bool terminate = false;

					if(this.newPeak_FixedTimeRange_Status
							== enum_newPeak_FixedTimeRange_Status.None)
					{
						// The first negative slope after the rise: the responses have started
						// falling.
						if( !this.negativeValueDetected_der_First_0
								&& slope1 < 0)
						{
							this.negativeValueDetected_der_First_0 = true;
							this.minimumValue_Afetr_negativeValueDetected_der_First_0 = slope1;
						}
						if( this.negativeValueDetected_der_First_0
								&& slope1 > this.pRCS.BeginSlope)
						{
							terminate = true;
						}
						else if( this.negativeValueDetected_der_First_0)
						{
							if(slope1 <= this.minimumValue_Afetr_negativeValueDetected_der_First_0)
							{
								this.minimumValue_Afetr_negativeValueDetected_der_First_0 = slope1;
							}
							else if(slope1 > this.pRCS.EndSlope)
							{
							terminate = true;
						}
						}
					}


					if(terminate)
					{

						this.negativeValueDetected_der_First_0 = false;
						this.curPeak_PI.indexInMatrix_End =  index_DetectorPoint_PI;					
						this.curPeak_PI.baseLineEndResponse = this.detectorPointList[curPeak_PI.indexInMatrix_End].Response;


						// With no pending peak, the finished peak simply waits to be accepted.
						if(pendingPeak_PI == null)
						{
							if(this.newPeak_FixedTimeRange_Status
									== enum_newPeak_FixedTimeRange_Status.None)
							{
								this.pendingPeak_PI = this.curPeak_PI;
								this.pendingPeak_PI.baseLineBeginResponse
										= this.detectorPointList[pendingPeak_PI.indexInMatrix_Begin].Response;
							}
						}
						else
						{
							if(this.newPeak_FixedTimeRange_Status
									== enum_newPeak_FixedTimeRange_Status.None)
							{
								// Two adjacent peaks. slopePreviousPeak is the pending peak's rise
								// from its baseline, slopeCurPeak runs across the current peak,
								// and tempSlope is a shared baseline from the pending peak's begin
								// to the current end. Example: pending from (t 0, R 10) to (t 2, R
								// 30) gives 10, and current from (3, 25) to (5, 15) gives -5.
								// tempSlope (15-10)/5 = 1 lies between them, so the pending end
								// baseline becomes 1 × 2 + 10 = 12.
								float slopePreviousPeak
										= (this.detectorPointList[pendingPeak_PI.indexInMatrix_End].Response
											- pendingPeak_PI.baseLineBeginResponse)
										/ (this.detectorPointList[pendingPeak_PI.indexInMatrix_End].Time
											- this.detectorPointList[pendingPeak_PI.indexInMatrix_Begin].Time);
								float slopeCurPeak
										= (this.detectorPointList[curPeak_PI.indexInMatrix_End].Response
											- this.detectorPointList[curPeak_PI.indexInMatrix_Begin].Response)
										/ (this.detectorPointList[curPeak_PI.indexInMatrix_End].Time
											- this.detectorPointList[curPeak_PI.indexInMatrix_Begin].Time);

								float tempSlope
										= (this.detectorPointList[curPeak_PI.indexInMatrix_End].Response
											- this.pendingPeak_PI.baseLineBeginResponse)
										/ (this.detectorPointList[curPeak_PI.indexInMatrix_End].Time
											- this.detectorPointList[pendingPeak_PI.indexInMatrix_Begin].Time);
								if( tempSlope < slopePreviousPeak && tempSlope > slopeCurPeak)
								{
									float intercept
											= this.detectorPointList[this.curPeak_PI.indexInMatrix_End].Response
											- tempSlope
											* this.detectorPointList[this.curPeak_PI.indexInMatrix_End].Time;
									pendingPeak_PI.baseLineEndResponse
											= tempSlope
											* this.detectorPointList[pendingPeak_PI.indexInMatrix_End].Time
											+ intercept;
								}
								// The current peak then starts where the pending peak ends, on the
								// same baseline point, so the two share a boundary.
								this.curPeak_PI.indexInMatrix_Begin = pendingPeak_PI.indexInMatrix_End;
								this.curPeak_PI.baseLineBeginResponse = pendingPeak_PI.baseLineEndResponse;

							}


							pendingPeak_PI.parent = this.peakList;
							if(peakList.Count < 2000
									&& pendingPeak_PI.indexInMatrix_End != pendingPeak_PI.indexInMatrix_Begin)
							{
								this.peakList.Add(pendingPeak_PI);
								pendingPeak_PI.CalcBasicPeakData(this.detectorPointList, true);
							}
							if(return_indexInMatrix_Begin == -1)
							{
								return_indexInMatrix_Begin = pendingPeak_PI.indexInMatrix_Begin;
							}

							if(this.newPeak_FixedTimeRange_Status
									== enum_newPeak_FixedTimeRange_Status.None)
							{
								// The current peak takes the pending slot and is settled later.
								this.pendingPeak_PI = this.curPeak_PI;
							}
						}
						this.curPeak_PI = null;

						terminate = false;
					}
				}

				this.index_DetectorPoint_PI++;
			} // end of while

			detectorDataList_parent.tobeExclusivelyUsed.ReleaseMutex();
			return return_indexInMatrix_Begin;
		}
		/// <summary>
		/// Closes a run after the last DO_PeakIdentification. The scan index is set to the last
		/// scanned position. A pending peak and a peak still being traced both get an end index one
		/// before that position; the traced peak's baseline end is read at the position itself.
		/// Both are added under the same limits, and all scan state is reset for the next run.
		/// Example: with 2048 points the position is 2044, so both ends become 2043. Returns the
		/// first settled begin index, or -1.
		/// </summary>
		public int Finalize_DO_PeakIdentification()
		{

			DetectorDataList detectorDataList_parent
					= (DetectorDataList)Get_ParentObject("DetectorDataList");
			detectorDataList_parent.tobeExclusivelyUsed.WaitOne();

			int return_indexInMatrix_Begin = -1;


			int index_DetectorPoint_End = this.detectorPointList.Count - 1;
			index_DetectorPoint_End--;
			index_DetectorPoint_End = index_DetectorPoint_End -  2;

			if(this.detectorPointList.Count - 1 < index_DetectorPoint_End)
			{
				detectorDataList_parent.tobeExclusivelyUsed.ReleaseMutex();

				return -1;
			}

			if( this.index_DetectorPoint_PI < this.detectorPointList.Count)
			{
				this.index_DetectorPoint_PI = index_DetectorPoint_End;
			}


			if(this.pendingPeak_PI != null)
			{
				this.pendingPeak_PI.parent = peakList;

				if( this.index_DetectorPoint_PI < this.detectorPointList.Count)
				{
					this.pendingPeak_PI.indexInMatrix_End = this.index_DetectorPoint_PI - 1;
				}

				if( this.peakList.Count < 2000
						&& this.pendingPeak_PI.indexInMatrix_End != this.pendingPeak_PI.indexInMatrix_Begin)
				{
					this.peakList.Add(this.pendingPeak_PI);
					this.pendingPeak_PI.CalcBasicPeakData(this.detectorPointList, true);
				}
				if(return_indexInMatrix_Begin == -1)
				{
					return_indexInMatrix_Begin = pendingPeak_PI.indexInMatrix_Begin;
				}
				this.pendingPeak_PI = null;
			}
			if(this.curPeak_PI != null)
			{
				this.curPeak_PI.indexInMatrix_End = index_DetectorPoint_PI;
				this.curPeak_PI.baseLineEndResponse = this.detectorPointList[curPeak_PI.indexInMatrix_End].Response;
				this.curPeak_PI.parent = peakList;
				if( this.index_DetectorPoint_PI < this.detectorPointList.Count)
				{
					this.curPeak_PI.indexInMatrix_End = this.index_DetectorPoint_PI - 1;
				}
				if( this.peakList.Count < 2000
						&& this.curPeak_PI.indexInMatrix_End != this.curPeak_PI.indexInMatrix_Begin)
				{
					this.peakList.Add(this.curPeak_PI);
					this.curPeak_PI.CalcBasicPeakData(this.detectorPointList, true);
				}
				if(return_indexInMatrix_Begin == -1)
				{
					return_indexInMatrix_Begin = curPeak_PI.indexInMatrix_Begin;
				}
				this.pendingPeak_PI = null;

			}


			this.index_DetectorPoint_PI = 0;
			this.curPeak_PI = null;
			this.previousAcceptdPeak_PI = null;
			this.pendingPeak_PI = null;

			this.negativeValueDetected_der_First_0 = false;
			this.minimumValue_Afetr_negativeValueDetected_der_First_0 = 0;

			detectorDataList_parent.tobeExclusivelyUsed.ReleaseMutex();
			return return_indexInMatrix_Begin;
		}
		/// <summary>
		/// Runs a full identification. It shows a progress form and switches the parent's x axis to
		/// sensor pixels for the run, restoring the previous unit afterwards. The three steps are
		/// called in order while both toUse_DO_PeakIdentificationProcess and the parent lock are
		/// held.
		/// </summary>
		public void UpdatePeakIdentification()
		{
			DetectorDataList detectorDataList_Parent
					= (DetectorDataList)Get_ParentObject("DetectorDataList");

			DetectorDataList.enum_AxisUnit	axisUnit
					= detectorDataList_Parent.axisUnit;

			detectorDataList_Parent.axisUnit
					= DetectorDataList.enum_AxisUnit.SensorPixelAsXAxisUnit;

			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.Text
					= "Update peak identification";
			progressingForm.totalCount
					= 10;
			progressingForm.UpdateProgressingControls(5);


			toUse_DO_PeakIdentificationProcess.WaitOne();
			detectorDataList_Parent.tobeExclusivelyUsed.WaitOne();


			Initial_DO_PeakIdentification();
			DO_PeakIdentification();
			Finalize_DO_PeakIdentification();

			detectorDataList_Parent.tobeExclusivelyUsed.ReleaseMutex();
			toUse_DO_PeakIdentificationProcess.ReleaseMutex();


			progressingForm.Dispose();

			detectorDataList_Parent.axisUnit = axisUnit;
		}
		/// <summary>
		/// Draws the border, optionally re-lays out the curve list for the given rectangle, and
		/// paints it. The clip is replaced by a copy so painting can change it, and both clip and
		/// transform are restored at the end, leaving the caller's Graphics as it was.
		/// </summary>
		public void Draw_DisplayedCurveList( DisplayedCurveList displayedCurveList,
											PictureBox pictureBox_ToDisplay,
											Rectangle providedRectangle,
											Graphics gf, 
											Rectangle clippedRectangle,
											bool haveToReArrangeLayOut,
											Rectangle primaryScreen_Bounds)
		{
			Pen borderPen = new Pen(new SolidBrush(Color.Black), 1);
			gf.DrawRectangle( borderPen, providedRectangle.Left, providedRectangle.Top, providedRectangle.Width, providedRectangle.Height);

			Region saveClip = gf.Clip;
			gf.Clip = new Region(saveClip.GetRegionData());
			System.Drawing.Drawing2D.Matrix saveMatrix = gf.Transform;

			if( haveToReArrangeLayOut)
			{
				GraphicRelateds.ReArrangeLayOut_DisplayedCurveList ( displayedCurveList, 
																	 null,
																	 pictureBox_ToDisplay,
																	 providedRectangle,
																	 this);
			}
			GraphicRelateds.PaintObjects_DisplayedCurveList ( displayedCurveList,
															 null,
															 gf,
															 clippedRectangle,
															 this,
															 primaryScreen_Bounds);

			gf.Clip = saveClip;
			gf.Transform = saveMatrix;

		}
		/// <summary>
		/// Returns the response at an x position. On a wavelength axis, index is a wavelength, and
		/// the first point in list order whose wavelength exceeds it is used. On a pixel axis,
		/// index is a zero-based point index. No match, an out-of-range index or any other axis
		/// unit gives 0.
		/// </summary>
		public float GetPointedDetectorPointResponse(int index)
		{
			DetectorDataList detectorDataList_parent
					= (DetectorDataList)Get_ParentObject("DetectorDataList");
			if(detectorDataList_parent.axisUnit == DetectorDataList.enum_AxisUnit.WavelengthAsXAxisUnit)
			{
				for( int i = 0 ; i < this.detectorPointList.Count ; i++)
				{
					if( this.detectorPointList[i].WaveLength > index)
					{
						return this.detectorPointList[i].response;
					}
				}
			}
			else if(detectorDataList_parent.axisUnit == DetectorDataList.enum_AxisUnit.SensorPixelAsXAxisUnit)
			{
				if(index >= 0 && index < this.detectorPointList.Count)
				{
					return this.detectorPointList[index].response;
				}
				return 0;
			}
			return 0;
		}
		/// <summary>
		/// Setting the first calibration peak's slope to -1 marks the segment cache stale, so the
		/// next pixel or wavelength conversion rebuilds it. Every derived point and peak wavelength
		/// is set to -1 and the spline flag is cleared, all under the parent lock.
		/// </summary>
		public void ClearAll_WaveLengthAndFactor_Factor_IntensityCalibration()
		{
			DetectorDataList detectorDataList_parent
					= (DetectorDataList)Get_ParentObject("DetectorDataList");
			detectorDataList_parent.tobeExclusivelyUsed.WaitOne();

			if(this.peakList_WLCali.Count > 0)
			{
				this.peakList_WLCali[0].slope_WLCali = -1;
			}


			for(int i = 0; i < this.detectorPointList.Count;i++)
			{
				this.detectorPointList[i].waveLength = -1;
			}

			for(int i = 0; i < this.peakList.Count; i++)
			{
				this.peakList[i].startWaveLength = -1;
				this.peakList[i].endWaveLength = -1;
				this.peakList[i].centralWaveLength = -1;
				this.peakList[i].fWHM_WaveLength = -1;
			}
			this.cubic_splineDataSet = false;
			detectorDataList_parent.tobeExclusivelyUsed.ReleaseMutex();
		}
		/// <summary>
		/// Points in the blank intensity list get wavelength -1. Every other list copies each
		/// point's wavelength from the blank list's record with the same channel index, under that
		/// record's own lock. The blank record must have at least as many points as this one.
		/// </summary>
		public void UpdateAll_WaveLengthCalibration()
		{
			DetectorDataList detectorDataList_parent
					= (DetectorDataList)Get_ParentObject("DetectorDataList");
			detectorDataList_parent.tobeExclusivelyUsed.WaitOne();
			if( detectorDataList_parent.name ==  "curDetectorDataList_Intensity_Blank")
			{
				for(int i = 0; i < this.detectorPointList.Count;i++)
				{
					this.detectorPointList[i].waveLength = -1;
				}
			}
			else
			{
				Application application = (Application)Get_ParentObject("Application");
				if(application != null)
				{
					DetectorDataList detectorDataList_Intensity_Blank = application.curDetectorDataList_Intensity_Blank;
					detectorDataList_Intensity_Blank[this.IndexInList].tobeExclusivelyUsed.WaitOne();
					for(int i = 0; i < this.detectorPointList.Count;i++)
					{
						this.detectorPointList[i].waveLength
							= detectorDataList_Intensity_Blank[this.IndexInList].detectorPointList[i].waveLength;
					}
					detectorDataList_Intensity_Blank[this.IndexInList].tobeExclusivelyUsed.ReleaseMutex();
				}
			}
			detectorDataList_parent.tobeExclusivelyUsed.ReleaseMutex();
		}
		/// <summary>
		/// Adds each selected peak from this record's peakList to the given calibration list,
		/// unless its pixel range overlaps a peak already there, including peaks added earlier in
		/// the same call. Only pixel data is copied, so the standard wavelength is left for the
		/// user to enter. The list is sorted by central pixel afterwards.
		/// </summary>
		public void AddNewCaliStds(PeakList peakList_WLCali)
		{
			for(int index_Peak = 0; index_Peak < peakList.Count;index_Peak++)
			{
				Peak peak = peakList[index_Peak];

				if(peak.Selected == false)
				{
					continue;
				}

				bool overlaped = false;
				for(int i = 0; i < peakList_WLCali.Count;i++)
				{
					Peak peakCali = peakList_WLCali[i];

					if(peak.IsPixelRangeOverlaped(peakCali))
					{
						overlaped = true;
						break;
					}
				}
				if(overlaped == false)
				{
					Peak peakToAdd = new Peak(peakList_WLCali);
					peakToAdd.indexInMatrix_Begin = peak.indexInMatrix_Begin;
					peakToAdd.indexInMatrix_End = peak.indexInMatrix_End;
					peakToAdd.centralPixel = peak.centralPixel;
					peakToAdd.halfHeightWidth = peak.halfHeightWidth;
					peakList_WLCali.Add(peakToAdd);
				}
			}
			peakList_WLCali.SortBy_CentralPixel();
		}
		/// <summary>
		/// Needs at least five calibration peaks; with fewer it returns and the flag keeps its
		/// value. Otherwise it passes an n-by-2 array of (central pixel, standard wavelength) rows
		/// to Device.set_cubic_spline, which receives the row count by reference, and marks the
		/// spline data as set.
		/// </summary>
		public void Set_cubic_splineData()
		{
			if(peakList_WLCali.Count < 5)
			{
				return ;
			}
			int nRecords = peakList_WLCali.Count;
			float[,] pixelWaveLengthPairs = new float[nRecords,2];
			for(int i = 0; i < peakList_WLCali.Count;i++)
			{
				pixelWaveLengthPairs[i, 0] = peakList_WLCali[i].CentralPixel;
				pixelWaveLengthPairs[i, 1] = peakList_WLCali[i].StandardWaveLength;
			}

			Device.set_cubic_spline(pixelWaveLengthPairs, ref nRecords, -1, 1);
			
			this.cubic_splineDataSet = true;
		}
		/// <summary>
		/// Converts a 1-based pixel to a wavelength. MP9403 and OTO_Visible_1 use a piecewise-linear
		/// fit through the calibration peaks, SMUSBSpecrometer uses the device's per-pixel wavelength
		/// table, and any other device returns the pixel unchanged.
		/// </summary>
		public float GetWaveLengthFromPixel(float indexPixel_OneBased)
		{	
			if(device.type == Device.enum_Type.MP9403 || device.type == Device.enum_Type.OTO_Visible_1)
			{
				// With fewer than five calibration peaks, the pixel number is returned as the
				// wavelength.
				if(peakList_WLCali.Count < 5)
				{
					return indexPixel_OneBased;
				}
				// Rebuild the segment cache: segment i runs from peak i to peak i+1, and the last
				// peak reuses the previous segment, so pixels beyond it extrapolate. Example:
				// peaks at pixel 100 (400 nm) and pixel 200 (450 nm) give slope 0.5 and intercept
				// 350. The division needs distinct central pixels, which
				// CheckToCorrect_peakList_WLCali enforces.
				if(peakList_WLCali[0].slope_WLCali == -1)
				{
				Peak peak_Smaller = null;
				Peak peak_Greater = null;
				int	index = 0;
				for(; index < peakList_WLCali.Count - 1;index++)
				{
					peak_Smaller = peakList_WLCali[index];
					peak_Greater = peakList_WLCali[index + 1];
					peak_Smaller.slope_WLCali = (peak_Greater.standardWaveLength - peak_Smaller.standardWaveLength) / (peak_Greater.centralPixel - peak_Smaller.centralPixel);
					peak_Smaller.intercept_WLCali = peak_Greater.standardWaveLength - peak_Smaller.slope_WLCali * peak_Greater.centralPixel;
				}
				peak_Smaller = peakList_WLCali[index - 1];
				peak_Greater = peakList_WLCali[index];
				peak_Greater.slope_WLCali = peak_Smaller.slope_WLCali;
				peak_Greater.intercept_WLCali = peak_Smaller.intercept_WLCali;
				}

				int foundIndex = -1;
				// Pick the last peak whose central pixel is at or below the input; pixels below
				// the first peak use segment 0. Example, with the peaks above: pixel 150 gives 0.5
				// × 150 + 350 = 425.
				for(int index = peakList_WLCali.Count - 1;index >= 0;index --)
				{
					Peak peak = peakList_WLCali[index];
					if(foundIndex == -1)
					{
						if(indexPixel_OneBased >= peak.centralPixel)
						{
							foundIndex = index;
							break;
						}
					}
				}
				if(foundIndex == -1)
				{
					foundIndex = 0;
				}
				return peakList_WLCali[foundIndex].slope_WLCali * indexPixel_OneBased + peakList_WLCali[foundIndex].intercept_WLCali;
			}
			else if(device.type == Device.enum_Type.SMUSBSpecrometer)
			{
				SMUSBSpecrometer sMUSBSpecrometer = (SMUSBSpecrometer)device;

				// pWLs is zero-based, so one is taken off the one-based pixel. The cast truncates,
				// so pixel 10.7 reads pWLs[9].
				return (float)sMUSBSpecrometer.pWLs[(int)(indexPixel_OneBased - 1)];
			}
			else
			{
				return  indexPixel_OneBased;
			}
		}

		/// <summary>
		/// Inverse of GetWaveLengthFromPixel. MP9403 and OTO_Visible_1 invert the same line segments,
		/// and the result is truncated to int.
		/// </summary>
		public int  GetPixelFromWaveLength(float waveLength)
		{
			if(device.type == Device.enum_Type.MP9403 || device.type == Device.enum_Type.OTO_Visible_1)
			{
			// With fewer than five peaks, the wavelength is returned as the pixel, matching the
			// forward conversion.
			if(peakList_WLCali.Count < 5)
			{
				return (int)waveLength;
			}
			// The same cache rebuild as in GetWaveLengthFromPixel.
			if(peakList_WLCali[0].slope_WLCali == -1)
			{
				Peak peak_Smaller = null;
			Peak peak_Greater = null;
			int	index = 0;
				for(; index < peakList_WLCali.Count - 1;index++)
				{
					peak_Smaller = peakList_WLCali[index];
					peak_Greater = peakList_WLCali[index + 1];
					peak_Smaller.slope_WLCali = (peak_Greater.standardWaveLength - peak_Smaller.standardWaveLength) / (peak_Greater.centralPixel - peak_Smaller.centralPixel);
					peak_Smaller.intercept_WLCali = peak_Greater.standardWaveLength - peak_Smaller.slope_WLCali * peak_Greater.centralPixel;
			}
			peak_Smaller = peakList_WLCali[index - 1];
			peak_Greater = peakList_WLCali[index];
			peak_Greater.slope_WLCali = peak_Smaller.slope_WLCali;
			peak_Greater.intercept_WLCali = peak_Smaller.intercept_WLCali;
			}

				int foundIndex = -1;
				// Segments are chosen by standard wavelength, which relies on wavelengths
				// ascending with pixels. Example: 425 nm gives (425 - 350) / 0.5 = 150.
				for(int index = peakList_WLCali.Count - 1;index >= 0;index --)
				{
					Peak peak = peakList_WLCali[index];
					if(foundIndex == -1)
					{
					if(waveLength >= peak.standardWaveLength)
						{
							foundIndex = index;
							break;
						}
					}
				}
				if(foundIndex == -1)
				{
					foundIndex = 0;
				}
				return (int)((waveLength - peakList_WLCali[foundIndex].intercept_WLCali) / peakList_WLCali[foundIndex].slope_WLCali);
			}
			else if(device.type == Device.enum_Type.SMUSBSpecrometer)
			{
				SMUSBSpecrometer sMUSBSpecrometer = (SMUSBSpecrometer)device;
				
				// Binary search over pWLs[0 .. pixelForOneFrame - 1], which must ascend. It
				// returns a zero-based index: that of the largest entry not above the wavelength,
				// or 0 below the first entry. Example: with pWLs 400, 401, 402, 403 and 402.5 nm,
				// the search narrows to low 2 and high 3 and returns 2.
				int low = 0;
				int high = sMUSBSpecrometer.pixelForOneFrame;
				int index_Closer = high;
				while(true)
				{
					if(low == high)
					{
						break;
					}
					if(high - low == 1)
					{
						index_Closer = low;
						high = low;
					}
					else
					{
						index_Closer = (int)(low + (high - low) / 2.0f);
						if(waveLength > sMUSBSpecrometer.pWLs[index_Closer])
						{
							low = index_Closer;
						}
						else if(waveLength == sMUSBSpecrometer.pWLs[index_Closer])
						{
							low = index_Closer;
							high = index_Closer;
						}
						else if(waveLength < sMUSBSpecrometer.pWLs[index_Closer])
						{
							high = index_Closer;
						}
					}
				}
				return index_Closer;
			}
			else
			{
				return  (int)waveLength;
			}
		}

		/// <summary>
		/// Prepares this record for a new intensity calibration. Integration times and each point's
		/// calibration intensities and factors are cleared, and each response is set to 1000.
		/// Wavelengths are copied by index from the source list, which must have at least as many
		/// points.
		/// </summary>
		public void AddNewLightIntensityCalibrationStds(DetectorPointList detectorPointList_Source)
		{
			detectorPointList.integrationTimes.Clear();

			for(int i = 0; i < detectorPointList.Count;i++)
			{
				DetectorPoint detectorPoint = detectorPointList[i];
				detectorPoint.caliIntensities.Clear();
				detectorPoint.caliFactors.Clear();

				detectorPoint.response = 1000;
				detectorPoint.waveLength = detectorPointList_Source[i].waveLength;
			}
		}

		/// <summary>
		/// Loads the latest device frame into the responses. Background subtraction uses the
		/// background list of the availableDevices record at this record's channel index. The frame
		/// length must not exceed the point count.
		/// </summary>
		public void Update_detectorPointList()
		{
			if( device.hDevice == -1)
			{
				return;
			}
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			if(mainForm.availableDevices.acquisitionWithBackGroundSpectrumSubtraction == false)
			{
				for(int i = 0; i < device.spectrumFrame.Length; i++)
				{
					detectorPointList[i].response = device.spectrumFrame[i];
				}
			}
			else
			{
				for(int i = 0; i < device.spectrumFrame.Length; i++)
				{
					detectorPointList[i].response = device.spectrumFrame[i] - mainForm.availableDevices[IndexInList].detectorPointList_BackGround[i].response;
				}
			}

			DetectorDataList detectorDataList_parent =  (DetectorDataList)Get_ParentObject("DetectorDataList");
			Application application = (Application)Get_ParentObject("Application");

			// Transmittance is the sample over the blank times 100, and absorbance is log10 of the
			// blank over the sample, both against the blank record of the same channel. Example:
			// blank 2000 and sample 500 give 25 and log10 4 ≈ 0.602. A zero response in these
			// divisions yields an infinite or NaN value.
			if(detectorDataList_parent == mainForm.application.curDetectorDataList_Transmittion )
			{
				for(int i = 0; i < device.spectrumFrame.Length; i++)
				{
					DetectorPoint detectorPoint =  application.curDetectorDataList_Intensity_Blank[this.IndexInList].detectorPointList[i];
					detectorPointList[i].response = detectorPointList[i].response / detectorPoint.response * 100;
				}
			}
			else if(detectorDataList_parent == mainForm.application.curDetectorDataList_Absorption )
			{
				for(int i = 0; i < device.spectrumFrame.Length; i++)
				{
					DetectorPoint detectorPoint =  application.curDetectorDataList_Intensity_Blank[this.IndexInList].detectorPointList[i];
					detectorPointList[i].response = (float)Math.Log10(detectorPoint.response / detectorPointList[i].response);
				}
			}
		}
		/// <summary>
		/// Sums the responses over the pixels that GetPixelFromWaveLength returns for 380 and 780
		/// nm, inclusive, stopping at the end of the point list.
		/// </summary>
		public double IntegrateVoltage(float waveLengthBegin, float waveLengthEnd)
		{
			int pixelToStart = GetPixelFromWaveLength( 380);
			int pixelToEnd = GetPixelFromWaveLength( 780);
			double return_ResponseSum = 0;

			for(int i = pixelToStart; i <= pixelToEnd && i < this.detectorPointList.Count; i++)
			{
				return_ResponseSum = return_ResponseSum + detectorPointList[i].response;
			}
			return return_ResponseSum;
		}
		/// <summary>
		/// A range passes only when it holds at least one response above its limit and at least one
		/// at or below it, so the spectrum must cross the limit within the range. Example:
		/// responses 5, 20, 8 against a limit of 10 pass, while responses all above 10 fail. A
		/// range whose start pixel exceeds its end checks nothing and fails. The pixel bounds index
		/// detectorPointList directly, so they must lie within it.
		/// </summary>
		public void Calculate_QCLimits()
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

			int pixelShortStart = GetPixelFromWaveLength( mainForm.application.qCShortStart);
			int pixelShortEnd = GetPixelFromWaveLength( mainForm.application.qCShortEnd);

			bool greater = false;
			bool less = false;
			for(int i = pixelShortStart; i <= pixelShortEnd ; i++)
			{
				if( detectorPointList[i].response > mainForm.application.qCShortLimit)
				{
					greater = true;
				}
				else
				{
					less = true;
				}
			}
			if( greater == true && less == true)
			{
				this.qCShortLimit_Pass = true;
			}
			else
			{
				this.qCShortLimit_Pass = false;
			}

			greater = false;
			less = false;
			int pixelLongStart = GetPixelFromWaveLength( mainForm.application.qCLongStart);
			int pixelLongEnd = GetPixelFromWaveLength( mainForm.application.qCLongEnd);
			for(int i = pixelLongStart; i <= pixelLongEnd ; i++)
			{
				if( detectorPointList[i].response > mainForm.application.qCLongLimit)
				{
					greater = true;
				}
				else
				{
					less = true;
				}
			}
			if( greater == true)
			{
				if( less == true)
				{
					this.qCLongLimit_Pass = true;
					return;
				}
			}
			this.qCLongLimit_Pass = false;
		}
	}
}
