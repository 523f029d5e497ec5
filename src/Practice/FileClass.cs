/*
 * Holds one detector channel's time/response samples together with the curve display settings used
 * to plot them, and writes both to and reads both from a formatter stream. DetectorData owns a
 * DetectorPointList of DetectorPoint samples and a DisplayedCurveList. It reaches sibling channels
 * through its parent DetectorDataList, so axis ranges are computed across all displayed channels.
 * Most range-computing methods wait on the parent list's tobeExclusivelyUsed mutex and release it
 * on every return path. Points report response changes to their owning list, which forwards
 * inserts, removals and changes to ListChanged subscribers.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using GalmeLio;

namespace Practice
{
	#region DetectorData, DetectorDataList, DetectorPoint and DetectorPointList classes
	/// <summary>
	/// One acquisition channel: its samples, its hardware settings and the curves that draw it.
	/// Curve ranges are worked out by comparing this channel with its siblings in the parent
	/// DetectorDataList.
	/// </summary>
	[Serializable]
	public class DetectorData : MBRObj
  {
    #region public variables
    /// <summary>
    /// Parent list cast from the constructor argument; used for sibling lookups and for building
    /// curve labels.
    /// </summary>
    public DetectorDataList detectorDataList = null;
    public DetectorPointList detectorPointList = null;
    public DisplayedCurveList displayedCurveList = null;
    public DetectorCurve_UserControl detectorCurve_UserControl = null;
    public string importRawData_FilaPathName = "";
    public bool importingRawData = false;
    /// <summary>
    /// Zero-based channel number. DeviceChannel_1_Based shows the same value plus one.
    /// </summary>
    public int deviceChannel = 0;
    public int pCInterfacePos = 0;
    /// <summary>
    /// Wavelength shown in curve axis labels and in the export header, truncated to an int there,
    /// so 532.7 appears as 532. The default is 500.
    /// </summary>
    public float waveLengthInTimeScan = 500;
    public int centralPixelInTimeScan = -1;
    /// <summary>
    /// Set through OwnerList. OnRecordChanged does nothing while this is null.
    /// </summary>
    private DetectorDataList ownerList = null;
    #endregion

    #region Constructions
    /// <summary>
    /// The parent must be a DetectorDataList or null because of the cast. With a null parent the
    /// curve list is not created, and DeSerialize needs that list, so only a non-null parent can be
    /// deserialized in full.
    /// </summary>
    public DetectorData(object parent) : base(parent) // for deserialized process only (used in: SampleRun.DeSerialize())
    {
      detectorDataList = (DetectorDataList)parent;
      detectorPointList = new DetectorPointList(this); 
      if(parent == null)
        return;
      displayedCurveList = new DisplayedCurveList(this);
    }

    /// <summary>
    /// Builds count_displayedCurveList curves and reads detectorDataList[i] for each label, so the
    /// parent list must already hold at least that many channels. Axes alternate sides starting on
    /// the left, and the first four curves get black, red, green and blue. For example, a count of
    /// 3 gives left/black, right/red and left/green; a fifth curve keeps DisplayedCurve's default
    /// colour.
    /// </summary>
    public DetectorData(object parent, int count_displayedCurveList) : base(parent)
    {
      detectorDataList = (DetectorDataList)parent;
      detectorPointList = new DetectorPointList(this); 
      displayedCurveList = new DisplayedCurveList(this);
      bool axisLocatedLeft = true;

      for(int i = 0; i < count_displayedCurveList; i ++)
      {
        DisplayedCurve displayedCurve = new DisplayedCurve(displayedCurveList);
        displayedCurve.axisText = "count(s)(波長: " + ((int)(detectorDataList[i].waveLengthInTimeScan)).ToString() + ")";
        displayedCurve.AxisLocatedLeft = axisLocatedLeft;
        if(i == 0)
          displayedCurve.AxisColor = Color.Black;
        else if(i == 1)
          displayedCurve.AxisColor = Color.Red;
        else if(i == 2)
          displayedCurve.AxisColor = Color.Green;
        else if(i == 3)
          displayedCurve.AxisColor = Color.Blue;
        displayedCurveList.Add(displayedCurve); axisLocatedLeft = !axisLocatedLeft;
      }
    }
    #endregion

    #region internal property: OwnerList
    internal DetectorDataList OwnerList {get {return ownerList;} set {ownerList = value;}}
    #endregion

    #region Property
    /// <summary>
    /// Searches the parent list on every call instead of caching the position.
    /// </summary>
    public int IndexInList {get {return ((DetectorDataList)parent).IndexOf(this);} }
    /// <summary>
    /// The first channel in the list reports 1.
    /// </summary>
    public int IndexInList_1_Based {get {return ((DetectorDataList)parent).IndexOf(this)+1;} }
    public int DeviceChannel 
    {	 
      get {return deviceChannel;}
      // Returns early when the value is unchanged, so MemberModified is set only on a real change.
      // Unlike the 1-based setter and PCInterfacePos, this setter raises no list change
      // notification.
      set {if(DeviceChannel == value) return; deviceChannel = value; MemberModified = true;}
    }

    public int DeviceChannel_1_Based 
    {	 
      get {return deviceChannel + 1;}
      // Stores the value minus one, so setting 3 stores deviceChannel 2. It then notifies the
      // owner list and marks the object modified.
      set {if(DeviceChannel_1_Based == value) return; deviceChannel = value - 1; OnRecordChanged(); MemberModified = true;}
    }

    public int PCInterfacePos 
    {	 
      get {return pCInterfacePos;}
      set {if(PCInterfacePos == value) return; pCInterfacePos = value; OnRecordChanged(); MemberModified = true;}
    }

    public float WaveLengthInTimeScan 
    {	 
      get {return waveLengthInTimeScan;}
      set {if(WaveLengthInTimeScan == value) return; waveLengthInTimeScan = value; MemberModified = true;}
    }
		#endregion

    #region OnRecordChanged()
    /// <summary>
    /// Reports this item as ItemChanged at its current index in the owner list, so bound views
    /// refresh that row.
    /// </summary>
    public void OnRecordChanged()
    {
      if(OwnerList != null)
        OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
    }
    #endregion

    #region Serialization and DeSerialization
    #region Serialize(Stream stream, IFormatter formatter) : new method
    /// <summary>
    /// Writes the base data, then deviceChannel, pCInterfacePos and waveLengthInTimeScan, then the
    /// curves, then the points. DeSerialize reads in exactly this order, so a change to one must be
    /// made to the other. Other public fields such as centralPixelInTimeScan are not written here.
    /// </summary>
    new public void Serialize(Stream stream, IFormatter formatter)
    {
			// serialization
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, deviceChannel);								
			formatter.Serialize(stream, pCInterfacePos);			
			formatter.Serialize(stream, waveLengthInTimeScan);

			// displayedCurveList
      displayedCurveList.Serialize(stream, formatter);

			// detectorPointList 
			detectorPointList.Serialize(stream, formatter);
    }
    #endregion

    #region DeSerialize(Stream stream, IFormatter formatter) : new method
    /// <summary>
    /// Mirror of Serialize. The casts expect an int, an int and a float at those positions in the
    /// stream. displayedCurveList must exist, which means the object was built with a non-null
    /// parent.
    /// </summary>
    new public void DeSerialize(Stream stream, IFormatter formatter)
    {
      // deserialize
      base.DeSerialize(stream, formatter);
      deviceChannel = (int)formatter.Deserialize(stream);            
      pCInterfacePos = (int)formatter.Deserialize(stream);            
			waveLengthInTimeScan = (float)formatter.Deserialize(stream);

      // displayedCurveList
      displayedCurveList.DeSerialize(stream, formatter);

			// detectorPointList
			detectorPointList.DeSerialize(stream, formatter);
    }
    #endregion
    #endregion
 
		#region Clear_AllData()
    /// <summary>
    /// Removes only the samples; the channel settings and curve settings stay as they are.
    /// </summary>
    public void Clear_AllData()
		{	
			detectorPointList.Clear();
		}
		#endregion

    #region InitialDisplayedRanges(DisplayedCurveList displayedCurveList)
    /// <summary>
    /// Sets the default view. The time axis runs from its minimum to the run time, with a floor.
    /// The response range is the union over all displayed channels that have data, each padded by
    /// 10% and widened to its DAQ defaults, then clamped to each curve's own limits. A null
    /// argument means this channel's own curve list.
    /// </summary>
    public void InitialDisplayedRanges(DisplayedCurveList displayedCurveList)
    {
      SampleRun parentSampleRun = (SampleRun)Get_ParentObject("SampleRun");
      DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
      // Held until every exit below, so that code waiting on the same mutex does not run while the
      // ranges are computed.
      detectorDataList.tobeExclusivelyUsed.WaitOne();

      DisplayedCurveList displayedCurveList_ToBeUsed = null;
      if(displayedCurveList != null)
        displayedCurveList_ToBeUsed = displayedCurveList;
      else
        displayedCurveList_ToBeUsed = this.displayedCurveList;

      // Time axis
      if(detectorPointList.Count == 0)
      {
        // This channel has no samples. The time axis ends at RunTime but no earlier than 10:
        // RunTime 3 gives 10, RunTime 25 gives 25. Response ranges are left untouched on this
        // path.
        displayedCurveList_ToBeUsed.displayedTimeAxis.displayedBegin = displayedCurveList_ToBeUsed.displayedTimeAxis.minimum;
        if(parentSampleRun.RunTime >= 10) displayedCurveList_ToBeUsed.displayedTimeAxis.displayedEnd = parentSampleRun.RunTime;
        else                   displayedCurveList_ToBeUsed.displayedTimeAxis.displayedEnd = 10.0f;
        displayedCurveList_ToBeUsed.displayedTimeAxis.maximum = displayedCurveList_ToBeUsed.displayedTimeAxis.displayedEnd;
        // Released here because this path returns before the release at the end.
        detectorDataList.tobeExclusivelyUsed.ReleaseMutex();	
        return;
      }

      // With samples present the floor drops to 5, so RunTime 3 gives an end of 5.
      displayedCurveList_ToBeUsed.displayedTimeAxis.displayedBegin = displayedCurveList_ToBeUsed.displayedTimeAxis.minimum;
      if(parentSampleRun.RunTime >= 5) displayedCurveList_ToBeUsed.displayedTimeAxis.displayedEnd = parentSampleRun.RunTime;
      else                        displayedCurveList_ToBeUsed.displayedTimeAxis.displayedEnd = 5.0f;
      // Time axis : END

      displayedCurveList_ToBeUsed.displayedTimeAxis.maximum = displayedCurveList_ToBeUsed.displayedTimeAxis.displayedEnd;

      // Response axis
      float minimum = -1;
      // -1 means "not set yet" for both accumulators; the first qualifying series overwrites them.
      float maximum = -1;

      for(int i = 0; i < displayedCurveList_ToBeUsed.Count; i ++)
      {
        DisplayedCurve displayedCurve = displayedCurveList_ToBeUsed[i];
        // Curve i is paired with channel i by position, so the curve list and the channel list
        // must line up.
        DetectorData tmpDetectorData = detectorDataList[i];
        if(tmpDetectorData.detectorPointList.Count == 0 ||
          displayedCurve.CurveDisplayed == false)
          continue;

        // calculate minimum and/or maximum Response of each series
        float tmpMinimum = tmpDetectorData.GetMinimumResponse();
        float tmpMaximum = tmpDetectorData.GetMaximumResponse();
        // Stretches the measured range so that it always covers minimum_DaqDefault and
        // maximum_DaqDefault.
        if(tmpMinimum > displayedCurve.minimum_DaqDefault) tmpMinimum = displayedCurve.minimum_DaqDefault;
        if(tmpMaximum < displayedCurve.maximum_DaqDefault) tmpMaximum = displayedCurve.maximum_DaqDefault;

        // Padding is one tenth of the span, computed before the zero fallback. Example: responses
        // 100 to 1100 with defaults inside that range give a delta of 100 and a revised range of 0
        // to 1200 before clamping.
        float delta = (tmpMaximum - tmpMinimum) / 10.0f;
        // When both ends are zero the curve's limits are used instead. Delta stays 0 from the zero
        // span, so the limits are not padded.
        if(tmpMinimum == 0 && tmpMaximum == 0)
        {
          tmpMinimum = displayedCurve.minimum;
          tmpMaximum = displayedCurve.maximum;
        }

        // Accodindly revise the minimum and/or maximum
        float revisedMinimum = tmpMinimum - delta;
        // Padding never goes past the curve's own limits; a revised minimum of -5000 with a curve
        // minimum of -1000 becomes -1000.
        if(revisedMinimum < displayedCurve.minimum) revisedMinimum = displayedCurve.minimum;
        float revisedMaximum = tmpMaximum + delta;
        if(revisedMaximum > displayedCurve.maximum) revisedMaximum = displayedCurve.maximum;

        // At last compare the result with the one in last loop
        if(minimum == -1) minimum = revisedMinimum;
        else
          if(minimum > revisedMinimum)
            minimum = revisedMinimum;

        // Keeps the widest range seen so far, so the result is the union across all series.
        if(maximum == -1) maximum = revisedMaximum;
        else
          if(maximum < revisedMaximum)
            maximum = revisedMaximum;
      }
      // calculate minimum and/or maximum Response of each series : END

      // to be consistent with the minimum of maximum values derived from different series
      DisplayedCurve firstDisplayedCurve = displayedCurveList_ToBeUsed[0];
      // After merging, widens once more to the first curve's DAQ defaults.
      if(minimum > firstDisplayedCurve.minimum_DaqDefault) minimum = firstDisplayedCurve.minimum_DaqDefault;
      if(maximum < firstDisplayedCurve.maximum_DaqDefault) maximum = firstDisplayedCurve.maximum_DaqDefault;

      // Response axis : END
      for(int i = 0; i < displayedCurveList_ToBeUsed.Count; i ++)
      {
        DisplayedCurve displayedCurve = displayedCurveList_ToBeUsed[i];
        DetectorData tmpDetectorData = detectorDataList[i];
        if(tmpDetectorData.detectorPointList.Count == 0 ||
           displayedCurve.CurveDisplayed == false)
          continue;

        // Every displayed curve with data gets the same combined range, clipped to its own limits.
        // For example, a combined range of -50 to 1200 stays -50 to 1200 for a curve whose limits
        // are -1000 to 100000.
        displayedCurve.DisplayedBegin = minimum;
        if(displayedCurve.DisplayedBegin < displayedCurve.minimum)
          displayedCurve.DisplayedBegin = displayedCurve.minimum;

        displayedCurve.DisplayedEnd   = maximum;
        if(displayedCurve.DisplayedEnd > displayedCurve.maximum)
          displayedCurve.DisplayedEnd = displayedCurve.maximum;
      }
      // Every normal exit releases the mutex taken at the start.
      detectorDataList.tobeExclusivelyUsed.ReleaseMutex();	
    }
    #endregion

    #region InitialDisplayedRanges_displayedTimeAxis(DisplayedCurveList displayedCurveList)
    /// <summary>
    /// Resets only the time axis. Whether to act depends solely on the channel behind the first
    /// curve; if it has no samples the axis is left unchanged. This method takes no mutex.
    /// </summary>
    public void InitialDisplayedRanges_displayedTimeAxis(DisplayedCurveList displayedCurveList)
    {
      DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");

      DisplayedCurveList displayedCurveList_ToBeUsed = null;
      if(displayedCurveList != null)
        displayedCurveList_ToBeUsed = displayedCurveList;
      else
        displayedCurveList_ToBeUsed = this.displayedCurveList;

      DetectorData tmpDetectorData = null;
      tmpDetectorData = detectorDataList[displayedCurveList_ToBeUsed[0].IndexInList];

      if(tmpDetectorData.detectorPointList.Count == 0)
      {
        return;
      }

      // Time axis
      displayedCurveList_ToBeUsed.displayedTimeAxis.displayedBegin = displayedCurveList_ToBeUsed.displayedTimeAxis.minimum;
      // The end becomes the latest final-sample time among displayed curves, or the run time when
      // that latest time is 0.
      displayedCurveList_ToBeUsed.displayedTimeAxis.displayedEnd   = GetMaximumTime_In_displayedCurveList_detectorPointList(displayedCurveList_ToBeUsed, true);

      displayedCurveList_ToBeUsed.displayedTimeAxis.maximum = displayedCurveList_ToBeUsed.displayedTimeAxis.displayedEnd;
      // Time axis : END
    }
    #endregion

    #region ExportRawData_Txt(string filePathName, GenericIOs.enum_FileFormats fileFormat)
    /// <summary>
    /// Writes this channel's samples as text or into a new Excel workbook. Three header rows come
    /// first ("Export Data:", the sample name with wavelength, and a blank row), then one row per
    /// point holding time and response. If opening the target fails, the user sees a message box
    /// and the method returns before writing anything.
    /// </summary>
    public void ExportRawData_Txt(string filePathName, GenericIOs.enum_FileFormats fileFormat)
    {
      SampleRun parentSampleRun = (SampleRun)Get_ParentObject("SampleRun");
      Stream stream = null;
      StreamWriter sw = null;

      // Placeholders; they are replaced only in the Excel branch.
      object excelApp = new object();
      object excelWorksheet = new object();
      if(fileFormat == GenericIOs.enum_FileFormats.TEXT)
      {
        try
        {
          // FileMode.Create overwrites an existing file, and FileShare.Read lets others read it
          // while it is written.
          stream = new FileStream(filePathName, FileMode.Create, FileAccess.Write, FileShare.Read);
          sw = new StreamWriter(stream);
        }
        catch(Exception ex)
        {
          // The text after " Line: " is the exception's Source property.
          string errorStr = "Error: ";
          errorStr += ex.Message;
          errorStr += " Line: ";
          errorStr += ex.Source;
          MessageBox.Show(errorStr, "Error");
          return;
        }
      }
      else if(fileFormat == GenericIOs.enum_FileFormats.Excel)
      {
        try
        {
          // Late-bound COM automation by ProgID, so the code needs no compile-time Excel
          // reference. If the ProgID is not registered, GetTypeFromProgID returns null and
          // CreateInstance throws, which the catch below reports.
          System.Type excelType = System.Type.GetTypeFromProgID("Excel.Application");
          excelApp = Activator.CreateInstance(excelType);
          object excelWorkbooks = excelApp.GetType().InvokeMember("Workbooks", System.Reflection.BindingFlags.GetProperty, null, excelApp, new object[]{});
          object excelWorkbook = excelWorkbooks.GetType().InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, null, excelWorkbooks, new object[]{});
          object excelWorksheets = excelWorkbook.GetType().InvokeMember("Worksheets", System.Reflection.BindingFlags.GetProperty, null, excelWorkbook, new object[]{});
          // COM collections are 1-based, so Item 1 is the first sheet of the new workbook.
          excelWorksheet = excelWorksheets.GetType().InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, null, excelWorksheets, new object[]{1});
        }
        catch(Exception ex)
        {
          string errorStr = "Error: ";
          errorStr += ex.Message;
          errorStr += " Line: ";
          errorStr += ex.Source;
          MessageBox.Show(errorStr, "Error");
          return;
        }
      }

      string exportStr = "";
      // The counter starts at -1 and is incremented before each write, so the headers land in rows
      // 0 to 2 and the samples start at row 3.
      int excelRowCounter = -1;

      exportStr = "Export Data: ";
      excelRowCounter ++;
      if(fileFormat == GenericIOs.enum_FileFormats.TEXT)
        sw.WriteLine("{0}"
          , exportStr
          );
      else if(fileFormat == GenericIOs.enum_FileFormats.Excel)
        Auto_Intervaled_Export_Form.WriteExcelCell(excelWorksheet, 0, excelRowCounter, exportStr);

      exportStr = "SampleName: " + parentSampleRun.fileName; 
      // The wavelength is truncated to an int, so 532.7 is written as 532.
      exportStr = exportStr + "(WaveLength = " + ((int)waveLengthInTimeScan).ToString() + ")"; 
      excelRowCounter ++;
      if(fileFormat == GenericIOs.enum_FileFormats.TEXT)
        sw.WriteLine("{0}"
          , exportStr
          );
      else if(fileFormat == GenericIOs.enum_FileFormats.Excel)
        Auto_Intervaled_Export_Form.WriteExcelCell(excelWorksheet, 0, excelRowCounter, exportStr);

      exportStr = ""; 
      excelRowCounter ++;
      if(fileFormat == GenericIOs.enum_FileFormats.TEXT)
        sw.WriteLine("{0}"
          , exportStr
          );
      else if(fileFormat == GenericIOs.enum_FileFormats.Excel)
        Auto_Intervaled_Export_Form.WriteExcelCell(excelWorksheet, 0, excelRowCounter, exportStr);

      if(fileFormat == GenericIOs.enum_FileFormats.TEXT)
      {
        for(int i = 0; i < detectorPointList.Count; i ++ )
        {
          // Time is rounded to 3 decimals and response to 4, so 1.23456 and 7.123456 become
          // "1.235, 7.1235". Exact midpoints round to even.
          sw.WriteLine("{0}, {1}", 
            Math.Round(detectorPointList[i].Time, 3), 
            Math.Round(detectorPointList[i].Response, 4));
        }
      }
      else if(fileFormat == GenericIOs.enum_FileFormats.Excel)
      {
        for(int i = 0; i < detectorPointList.Count; i ++ )
        {
          excelRowCounter ++;
          // Time goes in column 0 and response in column 1, with the same rounding as the text
          // format.
          Auto_Intervaled_Export_Form.WriteExcelCell(excelWorksheet, 0, excelRowCounter, System.Convert.ToString(Math.Round(detectorPointList[i].Time, 3)));
          Auto_Intervaled_Export_Form.WriteExcelCell(excelWorksheet, 1, excelRowCounter, System.Convert.ToString(Math.Round(detectorPointList[i].Response, 4)));
        }
      }

      // closing
      if(fileFormat == GenericIOs.enum_FileFormats.TEXT)
      {
        // Closing the writer flushes the buffered lines before the stream is closed.
        sw.Close ();
        stream.Close ();
      }
      else if(fileFormat == GenericIOs.enum_FileFormats.Excel)
      {
        // The workbook is not saved. Excel is made visible and handed to the user, so it stays
        // open for them to inspect or save.
        excelApp.GetType().InvokeMember("Visible", System.Reflection.BindingFlags.SetProperty, null, excelApp, new object[]{true});
        excelApp.GetType().InvokeMember("UserControl", System.Reflection.BindingFlags.SetProperty, null, excelApp, new object[]{true});
      }
    }
    #endregion

    #region Update_displayedCurveList()
    /// <summary>
    /// Rebuilds the curve list from scratch, one curve per channel in the parent list. The zooming
    /// and scrolling controls of the old curves are disposed before the list is cleared. Each new
    /// curve records this type's name and its channel index as its source, and gets the fixed
    /// limits -1000 to 100000.
    /// </summary>
    public void Update_displayedCurveList()
    {
      displayedCurveList.DisposeZommingAndScrollingControls();
      displayedCurveList.Clear();
      DetectorDataList detectorDataList = (DetectorDataList)parent;

      for(int i = 0; i < detectorDataList.Count; i ++)
      {
        DisplayedCurve displayedCurve = new DisplayedCurve(displayedCurveList);
        displayedCurve.axisText = "count(s)(波長: " + ((int)(detectorDataList[i].waveLengthInTimeScan)).ToString() + ")";
        displayedCurve.sourceObjectTypeName = this.GetType().Name;
        displayedCurve.sourceIndex = i;
        if(i == 0)
          displayedCurve.AxisColor = Color.Black;
        else if(i == 1)
          displayedCurve.AxisColor = Color.Red;
        else if(i == 2)
          displayedCurve.AxisColor = Color.Green;
        else if(i == 3)
          displayedCurve.AxisColor = Color.Blue;
        displayedCurve.usage = DisplayedCurve.enum_Usages.DetectorCurve;
        displayedCurve.minimum = -1000;
        displayedCurve.maximum = 100000;
        // Integer division makes i/2*2 equal i only for even i. So i = 2 goes on the left, while i
        // = 3 gives 1*2 = 2 and goes on the right.
        if(i/2 * 2 == i)
          displayedCurve.AxisLocatedLeft = true;
        else
          displayedCurve.AxisLocatedLeft = false;
        displayedCurveList.Add(displayedCurve); 
      }
    }
    #endregion

    #region IsDisplayedResponseRangesExpanded(DisplayedCurveList displayedCurveList)
    /// <summary>
    /// Returns true when the padded response range of all displayed channels reaches beyond the
    /// current displayed begin or end of any displayed curve with data. Returns false when this
    /// channel has no samples or every range already fits.
    /// </summary>
    public bool IsDisplayedResponseRangesExpanded(DisplayedCurveList displayedCurveList)
    {
      DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
      detectorDataList.tobeExclusivelyUsed.WaitOne();

      // The early exit depends only on this channel's own samples.
      if(detectorPointList.Count == 0)
      {
        detectorDataList.tobeExclusivelyUsed.ReleaseMutex();	
        return false;
      }

      DisplayedCurveList displayedCurveList_ToBeUsed = null;
      if(displayedCurveList != null)
        displayedCurveList_ToBeUsed = displayedCurveList;
      else
        displayedCurveList_ToBeUsed = this.displayedCurveList;

      // determine minimum and maximum
      float minimum = -1;
      // -1 marks an unset accumulator. If no series qualifies, both stay -1 and the second loop
      // skips every curve, so the result is false.
      float maximum = -1;
      for(int i = 0; i < displayedCurveList_ToBeUsed.Count; i ++)
      {
        DisplayedCurve displayedCurve = displayedCurveList_ToBeUsed[i];
        DetectorData tmpDetectorData = null;
        // Here each curve finds its channel through IndexInList rather than by its position in the
        // list.
        tmpDetectorData = detectorDataList[displayedCurve.IndexInList];

        if(tmpDetectorData.detectorPointList.Count == 0 ||
          displayedCurve.CurveDisplayed == false)
          continue;
        
        // calculate minimum and/or maximum Response of each series
        float tmpMinimum = tmpDetectorData.detectorPointList.GetMinimumResponse();
        float tmpMaximum = tmpDetectorData.detectorPointList.GetMaximumResponse();
        float delta = (tmpMaximum - tmpMinimum) / 10.0f;
        // The zero fallback here uses the fixed range -200 to 100000, and this method applies no
        // DAQ-default widening.
        if(tmpMinimum == 0 && tmpMaximum == 0)
        {
          tmpMinimum = -200;
          tmpMaximum = 100000;
        }

        // Accodindly revise the minimum and/or maximum
        float revisedMinimum = tmpMinimum - delta;
        if(revisedMinimum < displayedCurve.minimum) revisedMinimum = displayedCurve.minimum;
        float revisedMaximum = tmpMaximum + delta;
        if(revisedMaximum > displayedCurve.maximum) revisedMaximum = displayedCurve.maximum;

        // At last compare the result with the one in last loop
        if(minimum == -1) minimum = revisedMinimum;
        else
          if(minimum > revisedMinimum)
            minimum = revisedMinimum;

        if(maximum == -1) maximum = revisedMaximum;
        else
          if(maximum < revisedMaximum)
            maximum = revisedMaximum;
      }

      // Response axis
      for(int i = 0; i < displayedCurveList_ToBeUsed.Count; i ++)
      {
        DisplayedCurve displayedCurve = displayedCurveList_ToBeUsed[i];
        DetectorData tmpDetectorData = this;
        tmpDetectorData = detectorDataList[displayedCurve.IndexInList];

        if(tmpDetectorData.detectorPointList.Count == 0 ||
          displayedCurve.CurveDisplayed == false)
          continue;

        // Compare the resultant revisedMinimum and revisedMaximum with 
        // displayedMinimum and displayedMaximum of this series
        if(minimum < displayedCurve.DisplayedBegin)
        {	
          detectorDataList.tobeExclusivelyUsed.ReleaseMutex();	
          return true;
        }
        if(maximum > displayedCurve.DisplayedEnd)
        {
          detectorDataList.tobeExclusivelyUsed.ReleaseMutex();	
          return true;
        }
      }
      detectorDataList.tobeExclusivelyUsed.ReleaseMutex();	
      return false;
    }
    #endregion

    #region SetDisplayedDataRanges(float displayedBegin_Time, float displayedEnd_Time, float displayedBegin_Response, float displayedEnd_Response)
    /// <summary>
    /// An argument of -1 leaves that bound unchanged. The time bounds apply to the shared time
    /// axis. The response bounds apply only to the curve bound to this channel and are clamped to
    /// that curve's limits.
    /// </summary>
    public void SetDisplayedDataRanges(float displayedBegin_Time, float displayedEnd_Time, float displayedBegin_Response, float displayedEnd_Response) // For AutoScale and Undo
    {
      DisplayedCurveList displayedCurveList_ToBeUsed = null;
      displayedCurveList_ToBeUsed = this.displayedCurveList;


      DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
      detectorDataList.tobeExclusivelyUsed.WaitOne();
      if(detectorPointList.Count == 0)
      {
        detectorDataList.tobeExclusivelyUsed.ReleaseMutex();	
        return;
      }

      // Time axis
      if(displayedBegin_Time != -1) displayedCurveList_ToBeUsed.displayedTimeAxis.displayedBegin = displayedBegin_Time;
      if(displayedEnd_Time != -1) displayedCurveList_ToBeUsed.displayedTimeAxis.displayedEnd = displayedEnd_Time;
      // Time axis : END

      // Response axis
      for(int i = 0; i < displayedCurveList_ToBeUsed.Count; i ++)
      {
        DisplayedCurve displayedCurve = displayedCurveList_ToBeUsed[i];
        DetectorData tmpDetectorData = null;
        tmpDetectorData = detectorDataList[displayedCurve.IndexInList];
        // Stops at this channel's own curve; the break also ends the loop when that curve has no
        // data or is hidden.
        if(tmpDetectorData == this)
        {
          if(tmpDetectorData.detectorPointList.Count == 0 ||
            displayedCurve.CurveDisplayed == false)
            break;

          if(displayedBegin_Response != -1) 
          {
            // A requested begin below the limit is raised to it; -5000 with a minimum of -1000
            // becomes -1000.
            if(displayedBegin_Response < displayedCurve.minimum)
              displayedBegin_Response = displayedCurve.minimum;

            displayedCurve.DisplayedBegin   = displayedBegin_Response;
          }

          if(displayedEnd_Response != -1) 
          {
            if(displayedEnd_Response > displayedCurve.maximum)
              displayedEnd_Response = displayedCurve.maximum;

            displayedCurve.DisplayedEnd   = displayedEnd_Response;
          }
          break;
        }
      }
      detectorDataList.tobeExclusivelyUsed.ReleaseMutex();	
    }
    #endregion

    #region Draw_DisplayedCurveList(DisplayedCurveList displayedCurveList, PictureBox pictureBox_ToDisplay, Rectangle providedRectangle, Graphics gf, Rectangle clippedRectangle, bool haveToReArrangeLayOut, Rectangle primaryScreen_Bounds)
    /// <summary>
    /// Outlines the given rectangle, saves the clip and transform, re-lays out the curves if asked,
    /// paints them, then restores both settings, so the caller's Graphics is returned in its prior
    /// state.
    /// </summary>
    public void Draw_DisplayedCurveList(DisplayedCurveList displayedCurveList, PictureBox pictureBox_ToDisplay, Rectangle providedRectangle, Graphics gf, Rectangle clippedRectangle, bool haveToReArrangeLayOut, Rectangle primaryScreen_Bounds)
    {
      Pen blackPen = new Pen(Color.Black, 1);
      gf.DrawRectangle(blackPen, 
        providedRectangle.Left, providedRectangle.Top, providedRectangle.Width, providedRectangle.Height);
      blackPen.Dispose();
      Region rg = gf.Clip;
      // The clip is set from a copy of the current region's data; the temporary region is disposed
      // once it has been assigned.
      using (Region clip = new Region(rg.GetRegionData()))
        gf.Clip = clip;
      System.Drawing.Drawing2D.Matrix originalMatrix = gf.Transform;

      if(haveToReArrangeLayOut)
        GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(displayedCurveList, null, pictureBox_ToDisplay, providedRectangle, this);
      GraphicRelateds.PaintObjects_DisplayedCurveList(displayedCurveList, null, gf, clippedRectangle, this, primaryScreen_Bounds, false);
      // Restores the saved clip and transform, then disposes the saved objects.
      gf.Clip = rg;
      gf.Transform = originalMatrix;
      rg.Dispose();
      originalMatrix.Dispose();
    }
    #endregion

    #region GetPointedDetectorPointResponse(int index)
    /// <summary>
    /// An out-of-range index returns 0, which cannot be told apart from a real zero response.
    /// </summary>
    public float GetPointedDetectorPointResponse(int index)
    {
      if(index >= 0 && index < detectorPointList.Count)
        return detectorPointList[index].response;
      return 0;
    }
    #endregion

    #region GetMaximumTime_In_displayedCurveList_detectorPointList(DisplayedCurveList displayedCurveList, bool limitedBy_sampleRun_RunTime)
    /// <summary>
    /// Finds the largest final-sample time among displayed curves. If limitedBy_sampleRun_RunTime
    /// is set and that time is 0, the sample run's runTime is returned instead.
    /// </summary>
    public float GetMaximumTime_In_displayedCurveList_detectorPointList(DisplayedCurveList displayedCurveList, bool limitedBy_sampleRun_RunTime)
    {
      DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");

      DisplayedCurveList displayedCurveList_ToBeUsed = null;
      if(displayedCurveList != null)
        displayedCurveList_ToBeUsed = displayedCurveList;
      else
        displayedCurveList_ToBeUsed = this.displayedCurveList;

      float time = 0;
      for(int i = 0; i < displayedCurveList_ToBeUsed.Count; i ++)
      {
        DisplayedCurve displayedCurve = displayedCurveList_ToBeUsed[i];
        if(displayedCurve.CurveDisplayed)
        {
          DetectorData tmpDetectorData = null;
          tmpDetectorData = detectorDataList[displayedCurve.IndexInList];
          // Uses each list's last point as its latest time, so the points must be stored in time
          // order. For example, curves ending at 12.5 and 8 give 12.5.
          if(tmpDetectorData != null &&
            tmpDetectorData.detectorPointList.GetMaximumTime() > time) 
          {
            time = tmpDetectorData.detectorPointList.GetMaximumTime();
          }
        }
      }  
      // Without the limit, a 0 result is returned as it is.
      if(limitedBy_sampleRun_RunTime == false)
        return time;

      // determine the time for time axis
      SampleRun parentSampleRun = (SampleRun)Get_ParentObject("SampleRun");
      // A time of 0 means no displayed curve had samples, so the run time is used.
      if(time > 0) return time;
      else         return parentSampleRun.runTime;
    }
    #endregion

    #region GetMinimumResponse()
    /// <summary>
    /// Linear scan starting from 99999. An empty list returns 99999, as does a list whose responses
    /// are all above that.
    /// </summary>
    public float GetMinimumResponse()
    {
      float minimum = 99999;

      for(int i = 0; i < detectorPointList.Count; i ++)
        if(detectorPointList[i].Response < minimum)
          minimum = detectorPointList[i].Response;

      return minimum;
    }
    #endregion

    #region GetMaximumResponse()
    /// <summary>
    /// Mirror of GetMinimumResponse starting from -99999; an empty list returns -99999.
    /// </summary>
    public float GetMaximumResponse()
    {
      float maximum = -99999;

      for(int i = 0; i < detectorPointList.Count; i ++)
        if(detectorPointList[i].Response > maximum)
          maximum = detectorPointList[i].Response;

      return maximum;
    }
    #endregion

    #region Members
    #region enum_RawDataTextParsingStatus
    public enum enum_RawDataTextParsingStatus
    { 
      None,
      MainPart,
      ExpPart
    }
    #endregion
    #endregion
  }


	/////////////////////////////////// DetectorPointList ///////////////////////////
	public class DetectorPointList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		#region public variables
    /// <summary>
    /// Backing delegate for the ListChanged event; OnRecordChanged calls it.
    /// </summary>
    private System.ComponentModel.ListChangedEventHandler listChangedHandlers;
		#endregion

		#region Constructions
    public DetectorPointList(object parent) : base(parent)
		{
		}
		#endregion
    #region Serialize(Stream stream, IFormatter formatter)
    public void Serialize(Stream stream, IFormatter formatter)
    {
      // Writes the count first so that DeSerialize knows how many points follow.
      formatter.Serialize(stream, base.Count);
      for(int i = 0; i < base.Count; i ++)
      {
        this[i].Serialize(stream, formatter);
      }
    }
    #endregion
    #region DeSerialize(Stream stream, IFormatter formatter)
    public void DeSerialize(Stream stream, IFormatter formatter)
    {
      int listCount = (int)formatter.Deserialize(stream);
      // Clear first drops any existing points. Each point is added before its data is read, so
      // OnInsertComplete has already set its owner.
      Clear();
      for(int i = 0; i < listCount; i ++)
      {
        Add(new DetectorPoint(this));
        this[i].DeSerialize(stream, formatter);
      }
    }
    #endregion
    #region OnInsertComplete
    /// <summary>
    /// Giving the point its owner lets its Response setter report changes; subscribers then get
    /// ItemAdded at the insert index.
    /// </summary>
    protected override void OnInsertComplete(int index, object value)
    {
      base.OnInsertComplete(index, value);

      DetectorPoint detectorPoint = value as DetectorPoint;
      if (detectorPoint != null)
        detectorPoint.OwnerList = this;
      OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
    }
    #endregion
    #region OnRemoveComplete
    protected override void OnRemoveComplete(int index, object value)
    {
      base.OnRemoveComplete(index, value);

      // Subscribers get ItemDeleted with the index the point had.
      OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
    }
    #endregion
    #region OnRecordChanged
    protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e)
    {
      if (listChangedHandlers != null)
        listChangedHandlers(this, e);
    }
    #endregion
    #region Add
    public int Add(DetectorPoint detectorPoint) 
		{
			return base.List.Add(detectorPoint);
		}
		#endregion
    #region InnerList_Ext
    /// <summary>
    /// Changes made through the raw ArrayList skip the collection's insert and remove hooks, so
    /// they raise no ListChanged and set no owner.
    /// </summary>
    public System.Collections.ArrayList InnerList_Ext
    {
      get{return base.InnerList;}
    }
    #endregion
		#region Contains
		public bool Contains(DetectorPoint detectorPoint) 
		{
			return base.List.Contains(detectorPoint);
		}
		#endregion
		#region Remove
		public void Remove(DetectorPoint detectorPoint) 
		{           
			base.List.Remove(detectorPoint);
		}
		#endregion
		#region Clear
		public void Clear() 
		{           
			base.List.Clear();
		}
		#endregion
		#region Insert
		public void Insert(int index, DetectorPoint detectorPoint) 
		{
			base.List.Insert(index, detectorPoint);
		}
		#endregion
		#region IndexOf
		public int IndexOf(Object value) 
		{
			return base.List.IndexOf(value);
		}
		#endregion
		#region this
		public DetectorPoint this[int index] 
		{
			get {return (DetectorPoint)(base.List[index]);}
			set {base.List[index] = value;}
		}
		#endregion    
    #region GetMinimumTime()
    public float GetMinimumTime()
    {
      if(base.Count == 0)
        return 0;

      return 0;
    }
    #endregion

    #region GetMaximumTime()
    /// <summary>
    /// Returns the last point's time, which is the maximum only if points were added in ascending
    /// time order; an empty list returns 0.
    /// </summary>
    public float GetMaximumTime()
    {
      if(base.Count == 0)
        return 0;

      return this[base.Count -1].Time;
    }
    #endregion

    #region GetMaximumResponse()
    public float GetMaximumResponse()
    {
      float maximum = -99999;

      for(int i = 0; i < base.Count; i ++)
        if(this[i].Response > maximum)
          maximum = this[i].Response;

      return maximum;
    }
    #endregion

    #region GetMinimumResponse()
    public float GetMinimumResponse()
    {
      float minimum = 99999;

      for(int i = 0; i < base.Count; i ++)
        if(this[i].Response < minimum)
          minimum = this[i].Response;

      return minimum;
    }
    #endregion

    #region GetNerestIndexInMatrix_Response(int indexInMatrix_Begin, int indexInMatrix_End, float response_Referenced)
    /// <summary>
    /// Scans the inclusive index range; on a tie the first index wins, and an empty range (begin
    /// &gt; end) returns -1. Example: responses 5, 9 and 12 with a reference of 10 give distances
    /// 5, 1 and 2, so index 1 is returned.
    /// </summary>
    public int GetNerestIndexInMatrix_Response(int indexInMatrix_Begin, int indexInMatrix_End, float response_Referenced)
    {
      float nearestDistance = -1;
      int nearestIndex = -1;
      float distance = -1;

      for(int i = indexInMatrix_Begin; i <= indexInMatrix_End; i ++)
      {
        distance = Math.Abs(response_Referenced - this[i].Response);         
        if(nearestIndex == -1)
        {
          nearestIndex = i;
          nearestDistance = distance;
        }
        else
          if(nearestDistance > distance)
        {
          nearestIndex = i;
          nearestDistance = distance;
        }
      }
      return nearestIndex;
    }
    #endregion

    #region GetNerestIndexInMatrix_Time(float pointedValue_X)
    /// <summary>
    /// Needs at least one point because it reads this[0]; on a tie the lower index wins. Example:
    /// times 0, 0.5 and 1.0 with x = 0.7 give distances 0.7, 0.2 and 0.3, so index 1 is returned.
    /// </summary>
    public int GetNerestIndexInMatrix_Time(float pointedValue_X)
    {
      float nearestDistance = Math.Abs(this[0].Time - pointedValue_X);
      int nearestIndex = 0;

      float distance = 0;

      for(int i = 1; i < base.Count; i ++)
      {
        distance = Math.Abs(this[i].Time - pointedValue_X);
        if(distance < nearestDistance)
        {
          nearestDistance = distance;
          nearestIndex = i;
        }
      }
      return nearestIndex;
    }
    #endregion

    #region ListChanged
    /// <summary>
    /// The Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe calls
    /// cannot lose a handler.
    /// </summary>
    public event System.ComponentModel.ListChangedEventHandler ListChanged
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { listChangedHandlers += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { listChangedHandlers -= value; }
    }
    #endregion
	}
	#endregion
  #region DetectorPoint
  /// <summary>
  /// A single sample pairing a time with a detector response.
  /// </summary>
  [Serializable]
  public class DetectorPoint : MBRObj
  {
    #region public variables
    public float time;
    /// <summary>
    /// Points built with the one-argument constructor keep -1 here and a time of 0.
    /// </summary>
    public float response = -1;
    /// <summary>
    /// Public backing field for OwnerList; IndexInList reads it directly.
    /// </summary>
    public DetectorPointList ownerList = null;
    #endregion

    #region Constructions
    public DetectorPoint(object parent) : base(parent)
    {}
    public DetectorPoint(object parent, float time, float response) : base(parent)
    {
      this.time = time;
      this.response = response;
    }
    #endregion

    #region OnRecordChanged()
    public virtual void OnRecordChanged()
    {
      if(OwnerList != null)
        OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
    }
    #endregion

    #region internal OwnerList
    internal virtual DetectorPointList OwnerList 
    {get {return ownerList;} 
     set {ownerList = value;}
    }
    #endregion

    #region Serialization and DeSerialization
    #region Serialize(Stream stream, IFormatter formatter) : overrides the base one
    /// <summary>
    /// Only time and response are written, in that order; DeSerialize reads them back the same way.
    /// </summary>
    public override void Serialize(Stream stream, IFormatter formatter)
    {
      formatter.Serialize(stream, time);
      formatter.Serialize(stream, response);
    }
    #endregion

    #region DeSerialize(Stream stream, IFormatter formatter) : overrides the base one
    /// <summary>
    /// Always reports success after reading both floats.
    /// </summary>
    public override bool DeSerialize(Stream stream, IFormatter formatter)
    {
      time = (float)formatter.Deserialize(stream);
      response = (float)formatter.Deserialize(stream);
      return true;
    }
    #endregion
    #endregion

    #region Properties
    #region Time
    public float Time 
    {	 
      get {return time;}
      set 
      {
        // Changing Time raises no change notification, unlike Response.
        if(Time == value) return; time = value; 
      }
    }
    #endregion

    #region Response
    public float Response 
    {	 
      get {return response;}
      set 
      {
        // Notifies the owner list only when the value actually changes.
        if(Response == value) return; response = value; 
        OnRecordChanged();
      }
    }
    #endregion

    #region IndexInList
    public int IndexInList 
    {	 
      // The point must already be in a list, which is what sets ownerList.
      get {return ownerList.IndexOf(this);}
    }
    #endregion

    #region IndexInList_1_Based
    public int IndexInList_1_Based 
    {	 
      get {return ownerList.IndexOf(this) + 1;}
    }
    #endregion
    #endregion
  }
  #endregion
}
