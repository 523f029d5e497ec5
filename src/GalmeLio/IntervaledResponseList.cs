/*
 * Holds the rows of an interval series, one IntervaledResponse per pixel, together with
 * responseDateTimeList, which holds one timestamp per run. Column j of every row's responseAr
 * belongs to timestamp j. RetrieveFromFiles builds both lists from the numbered run files of an
 * application, and RetrieveFrom_AllSelected builds a reduced copy of another list that keeps only
 * its selected rows and selected columns. Inserts, removals, replacements and Clear raise
 * ListChanged so that bound views can refresh, and rows report their own edits through
 * OnRecordChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization ;
using System.Runtime.Serialization.Formatters .Binary ;
using System.IO;

using DevExpress.Data;

namespace GalmeLio
{
	public class IntervaledResponseList : CC_CollectionBase , IXtraListNotify
	{
		/// <summary>
		/// Index of the first response column shown by the rows' SummaryReport properties.
		/// </summary>
		public int position_hScrollBar_Auto_Intervaled_Export=0; 
		
		public ResponseDateTimeList responseDateTimeList=null;
		
		public IntervaledResponseList(System.Object parent):base(parent)
		{
			responseDateTimeList=new ResponseDateTimeList(this);
		}
		public void Serialize(Stream stream, IFormatter formatter)
		{
			// The timestamp list is written before the row count and the rows, and DeSerialize
			// reads them in the same order.
			responseDateTimeList.Serialize (stream,formatter);
			formatter.Serialize(stream, Count);
			for(int i=0;i<this.Count;i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}
		public void DeSerialize(Stream stream, IFormatter formatter)    
		{
			responseDateTimeList.DeSerialize  (stream,formatter);
			int count=(int)formatter.Deserialize(stream);
			Clear();
			for(int i=0;i<count;i++)
			{
				// Each placeholder row is added before it is filled, so it already has this list
				// as its owner and parent when its values arrive.
				this.Add(new IntervaledResponse(this));
				this[i].DeSerialize(stream, formatter);
			}
		}
		
			
		public void RetrieveFromFiles(Application application)   
		{
			responseDateTimeList.Clear();
			Clear();

			MainForm mainForm=Get_ParentObject("MainForm") as MainForm;

			ProgressingForm progressingForm=new ProgressingForm();
			progressingForm.totalCount=10; 
			progressingForm.Show();
			progressingForm.Text="Retrieve From Files  .....";
			progressingForm.UpdateProgressingControls(1);

			int i=0;
			BinaryFormatter  formatter = new BinaryFormatter ();
			formatter.Binder = new SpectrumFileBinder();
			Stream stream;
			Application application_Temp;
			DetectorData detectorData_Temp;
			int min_index=-1;
			int max_index=-1;
		
			while(true)
			{
				// Runs are read from IntervaledApplication_1.spe, IntervaledApplication_2.spe and
				// so on inside the folder named by application.Name. The first missing number ends
				// the loop, and if the first file is absent both lists stay empty.
				string fullName=application.Name+"\\IntervaledApplication_"+(i+1).ToString()+".spe";
				if(!File.Exists (fullName))
					break;
				progressingForm.Text="Retrieving From "+fullName+" .....";
				application_Temp=new Application (null);
				
				using (stream= new FileStream(fullName, FileMode.Open, FileAccess.Read, FileShare.Read))
					application_Temp.DeSerialize (stream,formatter);

				detectorData_Temp=null;
				// The detector data is taken from the run's list for the current application mode
				// and channel. curChannel is 1-based, so channel 1 reads element 0. For any other
				// mode, detectorData_Temp stays null.
				if(mainForm.curApplication ==MainForm.enum_Applications.Intensity_Blank )   
					detectorData_Temp= application_Temp.curDetectorDataList_Intensity_Blank[mainForm.curChannel-1] as DetectorData ;
				else if (mainForm.curApplication ==MainForm.enum_Applications.Intensity_Sample  ) 
					detectorData_Temp= application_Temp.curDetectorDataList_Intensity_Sample[mainForm.curChannel-1] as DetectorData ;
				else if (mainForm.curApplication ==MainForm.enum_Applications.Transmittion  )   
					detectorData_Temp= application_Temp.curDetectorDataList_Transmittion [mainForm.curChannel-1] as DetectorData ;
				else if (mainForm.curApplication ==MainForm.enum_Applications.Absorption  )   
					detectorData_Temp= application_Temp.curDetectorDataList_Absorption  [mainForm.curChannel-1] as DetectorData ;
				
				IntervaledResponse intervaledResponse_Temp;
				// The pixel range is fixed by the first run only and reused for every later run,
				// whose point lists are indexed over the same range.
				if (Count==0)
				{
					int count=application_Temp.curDetectorDataList_Intensity_Blank[mainForm.curChannel-1].detectorPointList.Count;
					// pixelStart and pixelEnd are 1-based and are checked against the blank
					// intensity point count. With pixelStart 10, pixelEnd 2000 and 1024 points,
					// min_index is 9 and max_index falls back to 1023, giving 1015 rows for pixels
					// 10 to 1024.
					if(detectorData_Temp.device .pixelStart -1>=0&&detectorData_Temp.device .pixelStart -1<count)
						min_index =detectorData_Temp.device .pixelStart -1;
					else
						min_index =0;
					if(detectorData_Temp.device .pixelEnd -1>=0&&detectorData_Temp.device .pixelEnd -1<count)
						max_index =detectorData_Temp.device .pixelEnd   -1;
					else
						max_index =count-1;
	
					for(int j=min_index;j<=max_index;j++)
					{
						intervaledResponse_Temp=new IntervaledResponse (this);
						// The fields are set directly, so no ItemChanged is raised before the row
						// is added.
						intervaledResponse_Temp.waveLength =	detectorData_Temp.detectorPointList[j].WaveLength ;  
						intervaledResponse_Temp.pixel =j+1;
						this.Add (intervaledResponse_Temp);
					}
				}
				
				IntervaledResponse intervaledResponse;
				for(int j=min_index;j<=max_index;j++)
				{
					// Row j-min_index corresponds to detector point j, so each run appends one
					// column to every row.
					intervaledResponse=this[j-min_index] as IntervaledResponse;
					intervaledResponse.responseAr.Add(detectorData_Temp.detectorPointList[j].response );  
				}
				// One timestamp is appended per run, in the same order as the response columns,
				// and it starts out selected.
				ResponseDateTime  responseDateTime=new ResponseDateTime (responseDateTimeList);
				responseDateTime.dateTime_Response =application_Temp.dateTimeRun;
				responseDateTime.Selected =true;
				responseDateTimeList.Add (responseDateTime);
			
				progressingForm.UpdateProgressingControls(i);
				i++;
				// When the run count reaches the progress total, the total is tripled: 10, then
				// 30, then 90 and so on.
				if(i>=progressingForm.totalCount)
					progressingForm.totalCount=progressingForm.totalCount*3;
			}
			progressingForm.Dispose ();

		}
		public void RetrieveFrom_AllSelected (IntervaledResponseList intervaledResponseList)
		{	
			Clear();
			responseDateTimeList.Clear();
			
			for(int i=0;i<intervaledResponseList.responseDateTimeList .Count ;i++)
			{
				if((intervaledResponseList.responseDateTimeList[i] as ResponseDateTime).Selected ==true)
				{
					ResponseDateTime  responseDateTime=new ResponseDateTime (responseDateTimeList);
					responseDateTime.dateTime_Response =(intervaledResponseList.responseDateTimeList[i] as ResponseDateTime).dateTime_Response;
					responseDateTime.Selected =true;
					responseDateTimeList.Add (responseDateTime);
				}
			}

			for(int i=0;i<intervaledResponseList .Count ;i++)
			{
				if((intervaledResponseList[i] as IntervaledResponse).Selected ==true)
				{
					IntervaledResponse intervaledResponse=new IntervaledResponse(this);
					intervaledResponse.waveLength =(intervaledResponseList[i] as IntervaledResponse).waveLength;
					intervaledResponse.pixel =(intervaledResponseList[i] as IntervaledResponse).pixel;
					for(int j=0;j<(intervaledResponseList[i] as IntervaledResponse).responseAr.Count;j++)
					{
						// Response column j is kept only when timestamp j of the source is
						// selected. With selections true, false, true, a row's [a, b, c] becomes
						// [a, c]. The source's responseAr and responseDateTimeList are indexed
						// together, so their lengths must match.
						if((intervaledResponseList.responseDateTimeList [j] as ResponseDateTime ).Selected ==true)
							intervaledResponse.responseAr.Add((intervaledResponseList[i] as IntervaledResponse).responseAr[j]);
					}
					this.Add(intervaledResponse);
				}
			}
		}
		//==================================
		protected override void OnInsertComplete(int index, Object value) 
		{
			base.OnInsertComplete (index, value);
			IntervaledResponse intervaledResponse=value as IntervaledResponse;
			// Insertion is where a row gets its owner list, which its change notifications and
			// IndexInList depend on.
			if (intervaledResponse != null)intervaledResponse.OwnerList=this;
				
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, Object value)
		{
			base.OnRemoveComplete (index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		//事件访问：
		private ListChangedEventHandler ListChangedEvent;
		//事件内部激发器：
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
			if (ListChangedEvent != null) ListChangedEvent(this, e);
		}
		public int Add(IntervaledResponse intervaledResponse)
		{
			return List.Add(intervaledResponse);
		}
		public ArrayList InnerList_Ext
		{
			get
			{
				return InnerList;
			}
		}
		public bool Contains(IntervaledResponse intervaledResponse)
		{
			return List.Contains(intervaledResponse);
		}
		public void Remove(IntervaledResponse intervaledResponse)
		{
			List.Remove(intervaledResponse);
		}
		public void Clear()
		{
			// Reset is raised after the items are emptied, so bound views reload the whole list.
			List.Clear();
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}
		public void Insert (int index ,IntervaledResponse intervaledResponse)
		{
			List.Insert(index,intervaledResponse);
		}
		public int IndexOf (object  value )                
		{
			return (List.IndexOf(value));
		}
		public IntervaledResponse this[int index] 
		{ 
			get { return (IntervaledResponse)List[index]; }
			set
			{
				List[index] = value;
				// Replacing a row through the indexer gives it this list as its owner and reports
				// ItemChanged at that index.
				value.OwnerList=this;
				OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
			}
		}
		
		//===================================
		//事件处理器访问：                
		public event ListChangedEventHandler   ListChanged {add{ListChangedEvent += value;} remove{ListChangedEvent -= value;}}

		
		
	}
}
