/*
 * Represents one row of an interval series: the wavelength and the 1-based pixel of a detector
 * point, plus responseAr, which holds one float response per retrieved run in column order. The
 * property setters skip unchanged values and otherwise report ItemChanged to the owning
 * IntervaledResponseList, which assigns ownerList when the row is inserted. The SummaryReport_0 to
 * SummaryReport_5 properties expose a six-column window of responseAr that starts at the parent
 * list's scroll offset.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;

namespace GalmeLio
{
	[Serializable()]
	public class IntervaledResponse:MBRObj
	{
		public float waveLength=-1;
		public float pixel=-1;
		
		public ArrayList responseAr=new ArrayList();
		public IntervaledResponseList ownerList=null;
		
		
		public bool Selected
		{
			get
			{
				return activated;
			}
			set
			{
				if (Selected==value) return;
				activated = value;
				OnRecordChanged();
			}
		}
		public float  WaveLength
		{
			get
			{
				return waveLength;
			}
			set
			{
				if (WaveLength==value) return;
				waveLength = value;
				OnRecordChanged();
			}
		}
		public float  Pixel
		{
			get
			{
				return pixel;
			}
			set
			{
				if (Pixel==value) return;
				pixel = value;
				OnRecordChanged();
			}
		}
		
		public IntervaledResponse(System.Object parent):base(parent)
		{

		}
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream,Selected);
			formatter.Serialize(stream,WaveLength);
			formatter.Serialize(stream,Pixel);
			formatter.Serialize(stream,responseAr.Count);
			// Each element is unboxed as float, so responseAr must hold only float values.
			// DeSerialize reads Selected, WaveLength, Pixel, the count and the values back in this
			// exact order.
			for(int i=0;i<responseAr.Count;i++)
				formatter.Serialize(stream,(float)responseAr[i]);
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			Selected =(bool)formatter.Deserialize(stream);
			WaveLength=(float)formatter.Deserialize(stream);
			Pixel=(float)formatter.Deserialize(stream);
			// The old responses are discarded before reading, so the list ends with exactly the
			// stored number of values.
			responseAr.Clear();
			int count=(int)formatter.Deserialize (stream);  
			for(int i=0;i<count;i++)
			{
				float response=(float)formatter.Deserialize (stream);
				responseAr.Add(response);
			}
			return true;
		}
		public string GetValueString_SummaryReport (int index_SummaryReportProperties)
		{
			IntervaledResponseList intervaledResponseList=parent as IntervaledResponseList;
			// The column shown is the requested index plus the parent's scroll offset. With offset
			// 4 and index 2, this reads responseAr[6] when there are more than 6 values and
			// returns an empty string otherwise.
			if(index_SummaryReportProperties+intervaledResponseList.position_hScrollBar_Auto_Intervaled_Export <responseAr.Count)
				return responseAr[index_SummaryReportProperties+intervaledResponseList.position_hScrollBar_Auto_Intervaled_Export ].ToString();
			else
				return "";
		}
		public string SummaryReport_0 
		{
			get
			{
				return GetValueString_SummaryReport(0);
			}
		}
		public string SummaryReport_1 
		{
			get
			{
				return GetValueString_SummaryReport(1);
			}
		}
		public string SummaryReport_2 
		{
			get
			{
				return GetValueString_SummaryReport(2);
			}
		}
		public string SummaryReport_3 
		{
			get
			{
				return GetValueString_SummaryReport(3);
			}
		}
		public string SummaryReport_4 
		{
			get
			{
				return GetValueString_SummaryReport(4);
			}
		}
		public string SummaryReport_5 
		{
			get
			{
				return GetValueString_SummaryReport(5);
			}
		}
	
		public virtual void OnRecordChanged()
		{ 
			if (OwnerList!=null) OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}
	
		internal virtual IntervaledResponseList OwnerList
		{
			get
			{
				return  ownerList;
			}
			set
			{
				ownerList=value;
			}
		}
		public int IndexInList
		{
			get
			{
				// This needs ownerList, which is set only when the row is inserted into an
				// IntervaledResponseList. IndexInList_1_Based adds 1 to the same lookup.
				return   ownerList.IndexOf(this);
			}
		}
		public int IndexInList_1_Based
		{
			get
			{
				return   ownerList.IndexOf(this)+1;
			}
		}
	
	}
}
