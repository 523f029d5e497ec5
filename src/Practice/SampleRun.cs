using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Practice
{
	/// <summary>
	/// One time scan: the detector list sampled at its wavelengths, the run time in minutes and
	/// the .sru file it is saved to.
	/// </summary>
	[Serializable()]
	public class SampleRun : MBRObj
	{
		public DetectorDataList detectorDataList = null;
		public SampleRunForm sampleRunForm = null;
		public System.Threading.ManualResetEvent loaded_sampleRunForm = new System.Threading.ManualResetEvent(false);
		public bool isInWaitingState = false;
		public float runTime = 10; // minutes
		public DateTime runDateTime = DateTime.Now;
		public float timeRun = 0; // minutes
		public string fileName = "";

		public SampleRun(object parent) : base(parent)
		{
			detectorDataList = new DetectorDataList(this);
		}

		public DetectorDataList DetectorDataList
		{
			get { return detectorDataList; }
		}

		public float RunTime
		{
			get { return runTime; }
		}

		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, runTime);
			formatter.Serialize(stream, runDateTime);
			formatter.Serialize(stream, timeRun);
			formatter.Serialize(stream, detectorDataList.samplingRateInTimeScan);
			detectorDataList.Serialize(stream, formatter);
			this.MemberModified = false;
		}

		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			runTime = (float)formatter.Deserialize(stream);
			runDateTime = (DateTime)formatter.Deserialize(stream);
			timeRun = (float)formatter.Deserialize(stream);
			detectorDataList.samplingRateInTimeScan = (int)formatter.Deserialize(stream);
			detectorDataList.DeSerialize(stream, formatter);
			// The file holds no value ranges of the curves: they are made again as for new settings.
			detectorDataList.Update_displayedCurveList();
			this.MemberModified = false;
			return true;
		}
	}
}
