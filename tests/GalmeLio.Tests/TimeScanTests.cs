using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Practice;
using Xunit;

namespace GalmeLio.Tests
{
	public class TimeScanTests
	{
		// The four channels as SampleRunForm's constructor makes them.
		static SampleRun NewSampleRun()
		{
			SampleRun sampleRun = new SampleRun(null);
			foreach (float waveLength in new float[] { 500, 550, 600, 650 })
			{
				Practice.DetectorData detectorData = new Practice.DetectorData(sampleRun.detectorDataList);
				detectorData.waveLengthInTimeScan = waveLength;
				sampleRun.detectorDataList.Add(detectorData);
			}
			sampleRun.detectorDataList.Update_displayedCurveList();
			return sampleRun;
		}

		static void AddPoint(Practice.DetectorData detectorData, float time, float response)
		{
			detectorData.detectorPointList.Add(new Practice.DetectorPoint(detectorData.detectorPointList, time, response));
		}

		[Fact]
		public void Sru_SaveThenOpen_GivesBackSettingsAndPoints()
		{
			SampleRun saved = NewSampleRun();
			saved.runTime = 20;
			saved.detectorDataList.samplingRateInTimeScan = 5;
			saved.detectorDataList[2].waveLengthInTimeScan = 610;
			AddPoint(saved.detectorDataList[1], 0.25f, 1234.5f);
			AddPoint(saved.detectorDataList[1], 0.5f, 1240f);
			string path = Path.Combine(Path.GetTempPath(), "TimeScanTests_roundtrip.sru");
			using (Stream stream = new FileStream(path, FileMode.Create))
				saved.Serialize(stream, new BinaryFormatter());

			SampleRun opened = NewSampleRun();
			opened.detectorDataList.Clear();
			using (Stream stream = File.OpenRead(path))
				opened.DeSerialize(stream, new BinaryFormatter());

			Assert.Equal(20f, opened.RunTime);
			Assert.Equal(5, opened.DetectorDataList.samplingRateInTimeScan);
			Assert.Equal(4, opened.DetectorDataList.Count);
			Assert.Equal(610f, opened.DetectorDataList[2].waveLengthInTimeScan);
			Assert.Equal(4, opened.DetectorDataList[0].displayedCurveList.Count);
			Assert.Equal(2, opened.DetectorDataList[1].detectorPointList.Count);
			Assert.Equal(0.5f, opened.DetectorDataList[1].detectorPointList[1].Time);
			Assert.Equal(1240f, opened.DetectorDataList[1].detectorPointList[1].Response);
			Assert.False(opened.MemberModified);
			File.Delete(path);
		}

		[Fact]
		public void ExportRawData_Text_WritesHeaderAndTimeResponsePairs()
		{
			SampleRun sampleRun = NewSampleRun();
			sampleRun.fileName = "run1.sru";
			AddPoint(sampleRun.detectorDataList[1], 0.25f, 1234.5f);
			AddPoint(sampleRun.detectorDataList[1], 0.5f, 1240f);
			string path = Path.Combine(Path.GetTempPath(), "TimeScanTests_export.txt");

			sampleRun.detectorDataList[1].ExportRawData_Txt(path, GenericIOs.enum_FileFormats.TEXT);

			string[] lines = File.ReadAllLines(path);
			Assert.Equal("SampleName: run1.sru(WaveLength = 550)", lines[1]);
			Assert.Equal(string.Format("{0}, {1}", 0.25, 1234.5), lines[3]);
			Assert.Equal(string.Format("{0}, {1}", 0.5, 1240), lines[4]);
			Assert.Equal(5, lines.Length);
			File.Delete(path);
		}
	}
}
