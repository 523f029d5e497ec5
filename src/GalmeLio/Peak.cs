/*
 * Holds one detected peak on a detector trace: inclusive Begin/End indexes into a
 * DetectorPointList, the baseline responses at both ends, and the measures derived from them.
 * CalcBasicPeakData expects those four values to be set already. It finds the max and min points,
 * fits a straight baseline between the ends, integrates area, locates the area midpoint and the
 * half-height crossings, and divides height by the detector noise. It then clears the wavelength
 * caches, which the wavelength getters refill on their next read. Setters ignore equal values;
 * otherwise they notify the owning PeakList and set MemberModified. Serialize and DeSerialize walk
 * the same fields in one fixed order after the base class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX.AudioVideoPlayback;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Resources;






namespace GalmeLio
{
	/// <summary>
	/// Serialization of the peak's state goes through the Serialize/DeSerialize overrides below,
	/// which write fields positionally.
	/// </summary>
	[Serializable]
	public class  Peak : MBRObj
	{
		/// <summary>
		/// CalcBasicPeakData sets Filtered, and IndexInList_Filtered counts only peaks holding
		/// Filtered.
		/// </summary>
		public enum enum_SupportedFunctions { Original = 0, Filtered = 1,Original_GPC=10,Filtered_GPC=11};
		public enum_SupportedFunctions    function = enum_SupportedFunctions.Original; 

		/// <summary>
		/// Not written by Serialize, so a loaded peak keeps the constructor default false.
		/// </summary>
		public bool selected = false;
	
		//in unit of (1Hz*1mV)
		public float     area;   

		/// <summary>
		/// Response at the maximum point minus the baseline there, set by CalcBasicPeakData.
		/// </summary>
		public float     height;   

		/// <summary>
		/// The baseline is the straight line from (Time at Begin, baseLineBeginResponse) to (Time
		/// at End, baseLineEndResponse).
		/// </summary>
		public float baseLineBeginResponse = 0;
		public float baseLineEndResponse = 0;

		public float standardWaveLength = -1;

	

        /// <summary>
        /// Indexes into the detector point list; -1 means not set. CalcBasicPeakData scans Begin
        /// through End inclusive and fills Max and Min.
        /// </summary>
        public int indexInMatrix_Begin = -1;
		public int indexInMatrix_End   = -1;
		public int indexInMatrix_Max   = -1;
		public int indexInMatrix_Min   = -1;
		public int indexInMatrix_RT    = -1;
		
		/// <summary>
		/// Indexes of the points chosen at half height on each side of the maximum.
		/// </summary>
		public int indexInMatrix_halfHeightWidth_Begin = -1;
		public int indexInMatrix_halfHeightWidth_End   = -1;

		/// <summary>
		/// -1 marks "not computed"; the wavelength getters fill these lazily and CalcBasicPeakData
		/// clears them back to -1.
		/// </summary>
		public float startWaveLength = -1;
		public float endWaveLength = -1;
		public float centralWaveLength = -1;
		public float fWHM_WaveLength = -1;

		/// <summary>
		/// End Time minus Begin Time, in Time units.
		/// </summary>
		public float     width = -1;  

		/// <summary>
		/// Fractional index where the accumulated area reaches half the total.
		/// </summary>
		public float centralPixel = - 1;

		/// <summary>
		/// Shared by the FWHM and HalfHeightWidth properties; a Time difference.
		/// </summary>
		public float halfHeightWidth     = -1;              

		public float    signalToNoiseRatio  = -1;
		/// <summary>
		/// Not written by Serialize.
		/// </summary>
		public float  intercept_WLCali = -1;
		public float  slope_WLCali = -1;

        /// <summary>
        /// Notified by OnRecordChanged; IndexInList and IndexInList_1_Based call IndexOf on it, so
        /// they need it set.
        /// </summary>
        private PeakList  ownerList = null;

		public Peak(object parent) : base(parent)
		{
		}


		//////////
		//method//
		//////////
		public override  void  	Serialize(Stream stream, IFormatter formatter)
		{
			// DeSerialize reads back in exactly this order, so a field added, removed or moved
			// here must change there too.
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, function);
			formatter.Serialize(stream, baseLineBeginResponse);
			formatter.Serialize(stream, baseLineEndResponse);


			formatter.Serialize(stream, standardWaveLength);


			formatter.Serialize(stream, indexInMatrix_Begin);
			formatter.Serialize(stream, indexInMatrix_End);
			formatter.Serialize(stream, indexInMatrix_Max);
			formatter.Serialize(stream, indexInMatrix_Min);
			formatter.Serialize(stream, indexInMatrix_RT);

			formatter.Serialize(stream, indexInMatrix_halfHeightWidth_Begin);
			formatter.Serialize(stream, indexInMatrix_halfHeightWidth_End);

			formatter.Serialize(stream, startWaveLength);
			formatter.Serialize(stream, endWaveLength);
			formatter.Serialize(stream, centralWaveLength);
			formatter.Serialize(stream, fWHM_WaveLength);

			formatter.Serialize(stream, area);
			formatter.Serialize(stream, height);
			formatter.Serialize(stream, width);
			formatter.Serialize(stream, centralPixel);
			formatter.Serialize(stream, halfHeightWidth);
			formatter.Serialize(stream, signalToNoiseRatio);
		}

		public override  bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			// Each cast must match the type written at the same position, or the read fails.
			function = (enum_SupportedFunctions)formatter.Deserialize(stream);
			baseLineBeginResponse = (float)formatter.Deserialize(stream);
			baseLineEndResponse   = (float)formatter.Deserialize(stream);

			standardWaveLength = (float)formatter.Deserialize(stream);

			indexInMatrix_Begin 		= (int)formatter.Deserialize(stream);
			indexInMatrix_End 			= (int)formatter.Deserialize(stream);
			indexInMatrix_Max 			= (int)formatter.Deserialize(stream);
			indexInMatrix_Min 			= (int)formatter.Deserialize(stream);
			indexInMatrix_RT 			= (int)formatter.Deserialize(stream);
			indexInMatrix_halfHeightWidth_Begin = (int)formatter.Deserialize(stream);
			indexInMatrix_halfHeightWidth_End 	= (int)formatter.Deserialize(stream);

			startWaveLength 	= (float)formatter.Deserialize(stream);
			endWaveLength= (float)formatter.Deserialize(stream);
			centralWaveLength= (float)formatter.Deserialize(stream);
			fWHM_WaveLength= (float)formatter.Deserialize(stream);
		
			area 		= (float)formatter.Deserialize(stream);
			height 		= (float)formatter.Deserialize(stream);
			width 		= (float)formatter.Deserialize(stream);
			centralPixel = (float)formatter.Deserialize(stream);
			halfHeightWidth 	= (float)formatter.Deserialize(stream);
			signalToNoiseRatio	= (float)formatter.Deserialize(stream);

			// A peak just loaded counts as unmodified.
			MemberModified = false;
			return true;
		}

		
	

		//selected

		public bool Selected
		{
			get { return selected;}        
			set 
			{
				// The equal-value guard keeps a repeated assignment from raising a change event or
				// marking the peak modified.
				if(Selected == value)return;
				selected = value;
				OnRecordChanged();	
				MemberModified = true;
			}
		}

		//Name
		public virtual string Name
		{
			get { return name;}        
			set 
			{
				if(Name == value)return;
				name = value;
				OnRecordChanged();	
				MemberModified = true;
			}
		}

		//Descriptions
		public virtual string Descriptions
		{
			get { return descriptions;}        
			set 
			{
				if(Descriptions == value)return;
				descriptions = value;
				OnRecordChanged();	
				MemberModified = true;
			}
		}

		public virtual void  OnRecordChanged() 
		{			
			// With no owner list nothing is raised; the event carries the peak's current index in
			// that list.
			if(OwnerList != null)
			{
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            }
        }

		internal virtual  PeakList OwnerList
		{
			get{return ownerList;}
			set{ownerList = value;}
		}

		/// <summary>
		/// Time of the maximum point, or -1 when there is no DetectorData or Max is unset or out of
		/// range.
		/// </summary>
		public float    Time
		{
			get 
			{
				DetectorData    detectorData = (DetectorData)Get_ParentObject("DetectorData");
				try
				{
					// -1 means no maximum has been found yet, or no detector data holds the peak;
					// the Count check guards against a peak outlasting a shortened point list.
					if(detectorData != null && indexInMatrix_Max != -1 && indexInMatrix_Max <detectorData.detectorPointList.Count)
					{
						return detectorData.detectorPointList[indexInMatrix_Max].Time;
					}
					else
					{
						return -1;
					}
				}
				catch(System.Exception ee)
				{
					// On an exception this shows the peak's index, indexInMatrix_Max and the point
					// count in message boxes, then returns 0.
					System.Windows.Forms.MessageBox.Show("Peak.Time");
					PeakList    peakList = (PeakList)Get_ParentObject("PeakList");
					System.Windows.Forms.MessageBox.Show("peakList.IndexOf : " + peakList.IndexOf(this).ToString());
					System.Windows.Forms.MessageBox.Show("indexInMatrix_Max : " + indexInMatrix_Max.ToString());
					System.Windows.Forms.MessageBox.Show("detectorData.detectorPointList.Count :" + detectorData.detectorPointList.Count.ToString());
					System.Windows.Forms.MessageBox.Show(ee.ToString());
					return 0;
				}
			}
			
		}

		public float StandardWaveLength
		{
			get 
			{
				return standardWaveLength;
			}        
			set 
			{
				if(StandardWaveLength == value)return;
				standardWaveLength = value;
				OnRecordChanged();	
				MemberModified = true;
			}
		}

		/// <summary>
		/// StartPixel and EndPixel return the raw indexes as floats.
		/// </summary>
		public float StartPixel
		{
			get 
			{
				return indexInMatrix_Begin;
			}
			
		}

		public float EndPixel
		{
			get 
			{
				return indexInMatrix_End;
			}
			
		}

		public float  CentralPixel
		{
			get 
			{
				// The getter rounds to two decimals, and the setter compares against that rounded
				// value. With 12.344 stored, the getter reads 12.34, so assigning 12.34 returns
				// early.
				return (float)Math.Round(centralPixel, 2);
			}        
			set 
			{
				if(CentralPixel == value)return;
				centralPixel = value;
				OnRecordChanged();	
				MemberModified = true;
			}
		}
		public float    FWHM
		{
			get{return halfHeightWidth;}
			set
			{
				if(FWHM == value)return;
				halfHeightWidth = value;
				OnRecordChanged();	
				MemberModified = true;     
			}
		}		



		public float StartWaveLength
		{
			get 
			{
				// -1 is the "not computed" marker; the value is cached on first read until
				// CalcBasicPeakData or a new calibration resets it. The pixel passed on is the
				// index plus one.
				if(startWaveLength == -1)
				{
					DetectorData    detectorData = (DetectorData)Get_ParentObject("DetectorData");
					if(detectorData !=null)
					{
						startWaveLength = detectorData.GetWaveLengthFromPixel(indexInMatrix_Begin + 1);
					}
				}
				return startWaveLength;
			}
			
		}




		public float EndWaveLength
		{
			get 
			{
				if(endWaveLength == -1)
				{
					DetectorData    detectorData = (DetectorData)Get_ParentObject("DetectorData");
					if(detectorData !=null)
					{
						endWaveLength = detectorData.GetWaveLengthFromPixel(indexInMatrix_End + 1);
					}
				}
				return endWaveLength;
			}
			
		}

		public float CentralWaveLength
		{
			get 
			{
				if(centralWaveLength == -1)
				{
					DetectorData    detectorData = (DetectorData)Get_ParentObject("DetectorData");
					if(detectorData !=null)
					{
						// centralPixel is fractional, so a fractional pixel (index plus one) is
						// passed.
						centralWaveLength = detectorData.GetWaveLengthFromPixel(centralPixel + 1);
					}
				}
				return centralWaveLength;
			}
			
		}


		public float FWHM_WaveLength
		{
			get 
			{
				// The difference of the wavelengths at the two half-height indexes. With no
				// DetectorData it stays -1 and is tried again on the next read.
				if(fWHM_WaveLength == -1)
				{
					DetectorData    detectorData = (DetectorData)Get_ParentObject("DetectorData");
					if(detectorData !=null)
					{
						fWHM_WaveLength = detectorData.GetWaveLengthFromPixel(indexInMatrix_halfHeightWidth_End + 1);
						fWHM_WaveLength -= detectorData.GetWaveLengthFromPixel(indexInMatrix_halfHeightWidth_Begin + 1);
					}
				}
				return fWHM_WaveLength;
			}
			
		}

		public  int IndexInList
		{
			get{return ownerList.IndexOf(this);}

		}
		public  int IndexInList_1_Based
		{
			get{return ownerList.IndexOf(this)+1;}

		}public  int IndexInList_Filtered
		{
			// Counts the Filtered peaks up to and including this one, 0-based. For [Filtered,
			// Original, Filtered(this)] the count goes 0, then 1, and the result is 1. If this
			// peak is not found as Filtered, the result is the number of Filtered peaks minus one.
			get
			{
				int    localIndex = -1;
				PeakList     peakList = (PeakList)Get_ParentObject("PeakList");
				for(int i=0;i<peakList.Count;i++)
				{
					if(peakList[i].function == enum_SupportedFunctions.Filtered)
					{
						localIndex++;
						if(this == peakList[i])
						{
							return localIndex;
						}
					}
				}
				return localIndex;
			}

		}
		/// <summary>
		/// Adds one only when this peak is found; otherwise it returns the same value as
		/// IndexInList_Filtered.
		/// </summary>
		public  int IndexInList_Filtered_1_Based
		{
			get
			{
				int    localIndex = -1;
				PeakList     peakList = (PeakList)Get_ParentObject("PeakList");
				for(int i=0;i<peakList.Count;i++)
				{
					if(peakList[i].function == enum_SupportedFunctions.Filtered)
					{
						localIndex++;
						if(this == peakList[i])
						{
							return localIndex+1;
						}
					}
				}
				return localIndex;
			}

		}

		//area   

		public float    Area
		{
			get 
			{	
				return area;
			}        
			set 
			{
				if(Area == value)return;
				area = value;
				OnRecordChanged();	
				MemberModified = true;
			}
		}

		//height                    

		public float    Height
		{
			get 
			{
				return height;
			}        
			set 
			{
				if(Height == value)return;
				height = value;
				OnRecordChanged();	
				MemberModified = true;
			}
		}
	
		//width       

		public float    Width
		{
			get 
			{
				return width;
			}        
			set 
			{
				if(Width == value)return;
				width = value;
				OnRecordChanged();	
				MemberModified = true;
			}
		}
	
		//halfHeightWidth       

		public float    HalfHeightWidth
		{
			get 
			{
				return halfHeightWidth;
			}        
			set 
			{
				if(HalfHeightWidth == value)return;
				halfHeightWidth = value;
				OnRecordChanged();	
				MemberModified = true;
			}
		}
	
		//signalToNoiseRatio

		public float    SignalToNoiseRatio
		{
			get 
			{
				return signalToNoiseRatio;
			}        
			set 
			{
				if(SignalToNoiseRatio == value)return;
				signalToNoiseRatio = value;
				OnRecordChanged();	
				MemberModified = true;
			}
		}

		/// <summary>
		/// Requires indexInMatrix_Begin &lt;= indexInMatrix_End within detectorPointList, and both
		/// baseline responses set. The haveToBefiltered argument is not read here.
		/// </summary>
		public void CalcBasicPeakData(DetectorPointList  detectorPointList, bool  haveToBefiltered)
		{
			//The index of begin and end point are stored.

			//find the max point and min point
			//Maxmum is used for RT's calc
			{
				// The first point seeds both extremes. Comparisons are strict, so on ties the
				// earliest index is kept.
				float   maxR = 0;
				float  minR = 0;

				for(int i=indexInMatrix_Begin;i<=indexInMatrix_End;i++)
				{
					DetectorPoint     detectorPoint = detectorPointList[i];
					if(i == indexInMatrix_Begin)
					{
						maxR = detectorPoint.Response;
						indexInMatrix_Max = i;

						minR = detectorPoint.Response;
						indexInMatrix_Min = i;
					}
					else
					{
						if(detectorPoint.Response  >maxR)
						{
							maxR = detectorPoint.Response;
							indexInMatrix_Max = i;
						}
						if(detectorPoint.Response < minR)
						{
							minR = detectorPoint.Response;
							indexInMatrix_Min = i;
						}
					}
				}
			}

			//When calc the area of peak , this baseline need to use
			float    slope;//斜率
			float    intercept;//截距
			// The baseline value at time t is slope * t + intercept, the slope being per unit of
			// Time. If Begin and End have the same Time the divisor is zero and both turn into
			// infinity or NaN.
			slope = (baseLineEndResponse - baseLineBeginResponse)/(detectorPointList[indexInMatrix_End].Time - detectorPointList[indexInMatrix_Begin ].Time);

			// Example: begin (t=1, 10), end (t=3, 14) gives slope = 2 and intercept = 14 - 2*3 =
			// 8, so at t=2 the baseline is 12.
			intercept = baseLineEndResponse - slope * detectorPointList[indexInMatrix_End ].Time;


			// Each step adds (response minus baseline) times the Time step times 60, taken at the
			// right-hand point, so the first point adds nothing. With slope 2 and intercept 8,
			// points at t=1,2,3 with responses 10,16,14 add (16-12)*1*60 = 240, then 0, for an
			// area of 240.
			float     peakArea = 0;
			{			
				PointF lastBaseLinePoint = new PointF(0, 0);
				bool   pastFirstPoint = false;
				for(int i=indexInMatrix_Begin;i<=indexInMatrix_End;i++)
				{
					DetectorPoint     detectorPoint = detectorPointList[i];

					PointF currentBaseLinePoint = new PointF( detectorPoint.Time,  slope * detectorPoint.Time +intercept); //计算面积时以此点作为基线上的点,2004/09/18加入
					if(pastFirstPoint)
					{						
						peakArea = peakArea + (detectorPoint.response- currentBaseLinePoint.Y)*(detectorPoint.Time - lastBaseLinePoint.X)*60;
					}
					else
					{
						pastFirstPoint = true;
					}
					lastBaseLinePoint = currentBaseLinePoint;
				}
				area = peakArea;
			}

			//Center of peak area in pixel;
			{
				// Walks the same strips, and the first strip whose sum passes half the area fixes
				// the index as i-1. m is the area before that strip, and n becomes the area after
				// it. Strips 100, 200, 100 (total 400, half 200) give index Begin+1, m=100,
				// n=400-300=100, so centralPixel = Begin+1.5. If no strip passes half, for example
				// with an area of zero or less, the index and m stay -1.
				float      halfPeakArea = area/2;
				float m = -1, n = -1;
				float    lastArea=0;
				float    areaSum=0;
				int      centralIndexInMatrix=-1;
				bool   pastFirstPoint = false;
				PointF lastBaseLinePoint = new PointF(0, 0);
				for(int i=indexInMatrix_Begin;i<=indexInMatrix_End;i++)
				{
					DetectorPoint     detectorPoint = detectorPointList[i];

					PointF currentBaseLinePoint = new PointF( detectorPoint.Time,  slope * detectorPoint.Time +intercept); //计算面积时以此点作为基线上的点,2004/09/18加入
					if(pastFirstPoint)
					{						
						lastArea   = (detectorPoint.response- currentBaseLinePoint.Y)*(detectorPoint.Time - lastBaseLinePoint.X)*60;
						areaSum   +=  (detectorPoint.response- currentBaseLinePoint.Y)*(detectorPoint.Time - lastBaseLinePoint.X)*60;
						if(centralIndexInMatrix==-1 && areaSum>halfPeakArea)
						{
							centralIndexInMatrix = i-1;
							m = areaSum - lastArea;
							n = areaSum;
						}
					}
					else
					{
						pastFirstPoint = true;
					}
					lastBaseLinePoint = currentBaseLinePoint;
				}
				n = areaSum - n;
				centralPixel = centralIndexInMatrix+m/(m+n);
			}

			//Height
			{
				// The height is measured from the baseline at the maximum point, not from the
				// minimum.
				DetectorPoint     detectorPoint = detectorPointList[indexInMatrix_Max];
				PointF currentBaseLinePoint = new PointF( detectorPoint.Time,  slope * detectorPoint.Time +intercept); //计算面积时以此点作为基线上的点,2004/09/18加入
				height = detectorPoint.response - currentBaseLinePoint.Y;
			}
			//Width
			{
				float  beginTime = detectorPointList[indexInMatrix_Begin].Time;
				float  endTime = detectorPointList[indexInMatrix_End].Time;
				width = endTime- beginTime;
			}

			{
				DetectorPoint     detectorPoint = detectorPointList[indexInMatrix_Max];
				PointF currentBaseLinePoint = new PointF( detectorPoint.Time,  slope * detectorPoint.Time +intercept); //计算面积时以此点作为基线上的点,2004/09/18加入

				// Asks the point list for an index on each side of the maximum (Begin..Max and
				// Max..End) for the level baseline + height/2. The half-height width is the Time
				// difference between those two points.
				indexInMatrix_halfHeightWidth_Begin = detectorPointList.GetNerestIndexInMatrix_Response(indexInMatrix_Begin,indexInMatrix_Max,currentBaseLinePoint.Y+height/2);
				float    HHB1 = detectorPointList[indexInMatrix_halfHeightWidth_Begin].Time;
				indexInMatrix_halfHeightWidth_End = detectorPointList.GetNerestIndexInMatrix_Response(indexInMatrix_Max,indexInMatrix_End,currentBaseLinePoint.Y+height/2);
				float    HHB2 = detectorPointList[indexInMatrix_halfHeightWidth_End].Time;
				
				halfHeightWidth = HHB2 - HHB1;
			}
			//SNR
			{
				// Uses the noise amplitude of the parent DetectorData; a zero amplitude gives an
				// infinite float ratio.
				DetectorData    detectorData = (DetectorData)Get_ParentObject("DetectorData");
				signalToNoiseRatio = height/detectorData.pRCS.NoiseAmplititude;
			}
			// The wavelengths cached from the old indexes are read again from the new ones.
			startWaveLength = endWaveLength = centralWaveLength = fWHM_WaveLength = -1;
			// Marks the peak Filtered, which makes it count in IndexInList_Filtered.
			function = enum_SupportedFunctions.Filtered;
			MemberModified = true;

		}
	
		/// <summary>
		/// True when the end pixels are equal, or when this range starts before the other's start
		/// and ends after it. It is also true when both start at the same pixel, or this one starts
		/// strictly inside the other. Because &amp;&amp; binds before ||, the last clause reads as
		/// equal start OR (start after other's start AND before its end). Ranges 5..8 and 8..12
		/// only touch, so the result is false.
		/// </summary>
		public bool  IsPixelRangeOverlaped(Peak peak_Compared)
		{
			if(EndPixel == peak_Compared.EndPixel
				|| (StartPixel < peak_Compared.StartPixel  &&  EndPixel > peak_Compared.StartPixel)
				|| (StartPixel == peak_Compared.StartPixel || StartPixel > peak_Compared.StartPixel  && StartPixel < peak_Compared.EndPixel)
			
				)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

	}
}
