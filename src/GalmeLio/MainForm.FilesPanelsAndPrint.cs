/*
 * Handles the main window's menu and toolbar actions for peaks, files, printing and channel or
 * application selection, and rebuilds the docked panels whenever the current detector data
 * changes. Many actions first check whether the collection thread in
 * CurDetectorDataList.startToRun is alive, and refuse with a message if it is.
 * UpdateAllPanelsForNew_CurDetectorData is the hub: creating, opening, importing, manual peak
 * recognition and channel or application changes all end by calling it. It rebinds each panel
 * while holding the shared tobeExclusivelyUsed mutex. Printing builds a one-page PrintDocument
 * whose page handler lays out text blocks and the curve as fractions of the page, under the
 * toUsingToPrinting mutex.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Security;


using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

using System.Windows.Forms;
using System.IO.Ports;



namespace GalmeLio
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Works in two clicks. The first click runs the sensor-pixel X axis handler, asks the user
		/// to zoom in, and sets the flag. The second click asks for confirmation. On OK it turns
		/// the visible window into one peak, refreshes the panels and clears the flag, so the next
		/// click starts over. On Cancel the flag stays set, so the next click asks again.
		/// </summary>
		private void barButtonItem_ManualRecognizeOnePeak_ItemClick(object sender, DevExpress .XtraBars .ItemClickEventArgs e)
		{
			if (!called_barCheckItem_SensorPixelAsXAxisUnit_ItemClick )
			{
				// The X axis handler is run directly, with null sender and arguments, rather than
				// through a menu click.
				barCheckItem_SensorPixelAsXAxisUnit_ItemClick (null ,null );
				MessageBox.Show ("Please Zoom In the peak to be manually recognized to fill the window");
				called_barCheckItem_SensorPixelAsXAxisUnit_ItemClick = true ;
			}
			else if (MessageBox.Show ("The section of curve in the window will be recognized into one peak","Confirm manually peak recognition",MessageBoxButtons.OKCancel)==DialogResult.OK )
			{
				// The new peak spans exactly the time range now on screen, from DisplayedBegin to
				// DisplayedEnd.
				CurDetectorData.peakList .InsertOneManualRecognizedPeak (CurDetectorData.displayedCurveList .displayedTimeAxis .DisplayedBegin ,CurDetectorData.displayedCurveList .displayedTimeAxis .DisplayedEnd );
				UpdateAllPanelsForNew_CurDetectorData ();
                called_barCheckItem_SensorPixelAsXAxisUnit_ItemClick = false;
			}

		}

		/// <summary>
		/// Clearing is refused while the collection thread is alive. Otherwise the curve is redrawn
		/// and the peak grid is told to re-read its source, so it shows no rows left over from the
		/// old list.
		/// </summary>
		private void barButtonItem_ClearPeaks_ItemClick(object sender, DevExpress .XtraBars .ItemClickEventArgs e)
		{
			if (CurDetectorDataList.startToRun !=null && CurDetectorDataList .startToRun .IsAlive )
			{
				MessageBox.Show ("Running Data Collection");
			}
			else
			{
				CurDetectorData.peakList.Clear ();
				detectorCurve_UserControl .UpdateUsedDetectorData ();
				detectorPeak_UserControl .gridControl_DetectorPeak .RefreshDataSource ();
				
			}
		}

		/// <summary>
		/// Makes the curve dock panel fill the client area. When the panel sits inside a parent
		/// panel, the parent is resized instead of the panel itself.
		/// </summary>
		private void MainForm_SizeChanged(object sender, System.EventArgs e)
		{
			if (dockPanel_DetectorCurve!=null && dockPanel_DetectorCurve .ParentPanel !=null )
			{
				dockPanel_DetectorCurve .ParentPanel .Size =new Size (this .ClientSize .Width ,this.ClientSize.Height );
			}
			else if (dockPanel_DetectorCurve !=null)
			{
				dockPanel_DetectorCurve .Size =new Size (this .ClientSize .Width ,this.ClientSize.Height );
			}
		}
		
		/// <summary>
		/// Copies the acquisition settings of the current channel into the toolbar editors.
		/// Channels are 1-based, so channel 1 reads availableDevices[0]. Any exception, such as
		/// curChannel being outside the device list, is swallowed, and the editors keep their old
		/// values.
		/// </summary>
		public void Update_acquisitionParameters_ToolBar()
		{
			try
			{
				// The flag is true only while the editors are being written. It is cleared after
				// the try block, whether or not that block threw.
				updating_acquisitionParameters_ToolBar =true ;
				barEditItem_IntegrationTime .EditValue =availableDevices [curChannel -1].acquisitionParameters .IntegrationTime ;
				barEditItem_ScansAveraged .EditValue =availableDevices [curChannel -1].acquisitionParameters .ScansAveraged ;
				barEditItem_BoxcarWidth .EditValue =availableDevices [curChannel -1].acquisitionParameters .BoxcarWidth ;

				if (availableDevices [curChannel -1].acquisitionParameters .doInternalBackGroundCorrection )
				{
					barButtonItem_doInternalBackGroundCorrection .Glyph =Image_FromFile (systemDirectory +"\\Images\\CHECKMRK.bmp");
				}
				else
				{
					barButtonItem_doInternalBackGroundCorrection .Glyph =Image_FromFile (systemDirectory +"\\Images\\Not_Checked.bmp");
				}
				
			}
			catch 
			{
			}

			updating_acquisitionParameters_ToolBar =false ;
			
		}

		/// <summary>
		/// Sets a status item by its name. A name that matches none of the three branches does
		/// nothing.
		/// </summary>
		public void UpdateControlCaption(string controlName, string caption)
		{
			if (controlName=="barStaticItem_OnOffLine" )
			{
				barStaticItem_OnOffLine .Caption =caption ;
			}
			else if (controlName=="barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction" )
			{
				// Only the exact, case-sensitive string "true" checks the item; any other caption
				// unchecks it.
				if (caption   =="true")
				{
					barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction .Checked =true ;
				}
				else 
				{
					barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction .Checked =false ;
				}
			}
			else if (controlName=="barButtonItem_ContinuousScan" )
			{
				barButtonItem_ContinuousScan .Caption =caption ;
				// The caption decides the glyph. "Continuous Scan" means the start state: the
				// start image is shown and the application selector is enabled again. Any other
				// caption shows the stop image and leaves the selector's enabled state as it is.
				if (barButtonItem_ContinuousScan .Caption =="Continuous Scan" )
				{
					barButtonItem_Acquisition_ContinuousScanButton .Glyph =Image_FromFile (systemDirectory +"\\Images\\Start.jpg");
					barEditItem_Application .Enabled =true ;
				}
				else 
				{
					barButtonItem_Acquisition_ContinuousScanButton .Glyph =Image_FromFile (systemDirectory +"\\Images\\Stop.jpg");
				}
			}
		}

		/// <summary>
		/// Rebinds every panel to CurDetectorData. The method waits at most one second for the
		/// shared mutex; on timeout it returns silently and nothing is updated.
		/// </summary>
		public void UpdateAllPanelsForNew_CurDetectorData()
		{
			if (CurDetectorDataList. tobeExclusivelyUsed .WaitOne (1000,true) )
			{
				// A Mutex can be taken again by the thread that already owns it, so a nested call
				// on the same thread would pass the wait above. The reset event blocks that case:
				// when it is not set, an update is already under way and this call backs out.
				if (!isNotUsing_UpdateAllPanelsForNew_CurDetectorData.WaitOne (0,true) )
				{
					CurDetectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
					return;
				}
				else
				{
					isNotUsing_UpdateAllPanelsForNew_CurDetectorData .Reset ();

					// The picture box's tag is handed its old detector data before the control is
					// pointed at the new data.
					GraphicRelateds.On_DetectorCurve_UserControl_Disposed (detectorCurve_UserControl .pictureBox_DetectorCurve_Tag ,detectorCurve_UserControl .pictureBox_DetectorCurve_Tag .detectorData );
				
					detectorCurve_UserControl .detectorData =CurDetectorData ;
					
					// Load runs before UpdateUsedDetectorData, so the control is set up for the
					// new data before it is asked to use it.
					detectorCurve_UserControl .DO_DetectorCurve_UserControl_Load ();
					detectorCurve_UserControl .UpdateUsedDetectorData ();
            


				
					// The raw-data grid, the PRCS panels and the peak grid are rebound only when
					// no collection thread object exists at all. Once a run has been started, they
					// keep their earlier bindings.
					if (CurDetectorDataList .startToRun ==null )//Not run
					{
						rawData_UserControl .detectorData =CurDetectorData ;
						rawData_UserControl .gridControl_RawData .DataSource =this .CurDetectorData .detectorPointList ;
						rawData_UserControl .DO_Load_gridControl_RawData ();
						rawData_UserControl .gridControl_RawData .RefreshDataSource ();
                        
						pRCS_UserControl .detectorData =CurDetectorData ;
						pRCS_UserControl .pRCS =CurDetectorData .pRCS ;

						noiseLevels_PRCS_UserControl .detectorData =CurDetectorData ;
						noiseLevels_PRCS_UserControl .pRCS =CurDetectorData .pRCS ;
						noiseLevels_PRCS_UserControl .UpdateControls ();
						
						detectorPeak_UserControl .detectorData =CurDetectorData ;
						detectorPeak_UserControl .gridControl_DetectorPeak .DataSource =CurDetectorData .peakList ;
						detectorPeak_UserControl .gridControl_DetectorPeak .RefreshDataSource ();
						}
					

					// The CIE panel, the acquisition toolbar and the transmittance QC selector are
					// refreshed whether or not a run exists.
					cIE_UserControl .detectorData =CurDetectorData ;
					cIE_UserControl .CIE_UserControl_Load (null ,null );
					cIE_UserControl .UpdateUsedDetectorData ();

					Update_acquisitionParameters_ToolBar ();

					this.barEditItem_TransmittanceQCType.EditValue = this.application.transmittanceQCTypes;

					// The event is set again before the mutex is released, so the next caller
					// finds both free.
					isNotUsing_UpdateAllPanelsForNew_CurDetectorData .Set ();
					CurDetectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
				}
			}

		}


		/// <summary>
		/// Redraws the curve while data is being collected. The redraw is skipped in two cases: a
		/// run exists and a stop has been requested, or the mouse is being processed. Unlike
		/// UpdateAllPanelsForNew_CurDetectorData, this method waits on the mutex with no timeout.
		/// </summary>
		public void UpdateDetectorCurve_UserControl()
		{
			// Held only while a run winds down: the stop flag stays reset after a Single Scan.
			if (CurDetectorDataList .startToRun != null && !CurDetectorDataList .isNotAskedToStop .WaitOne (0,true) )
			{
				return;
			}

			// A mouse action on the curve is in progress, so this redraw is dropped rather than
			// queued.
			if (detectorCurve_UserControl .pictureBox_DetectorCurve_Tag .inMouseProcessing .WaitOne (0,true) )
			{
				return;
			}

			CurDetectorDataList .tobeExclusivelyUsed .WaitOne ();
			
			// Flags the curve so the next paint recomputes its layout before drawing.
			detectorCurve_UserControl .pictureBox_DetectorCurve_Tag .haveToReArrangeLayOut .Set ();
			// With dynamic ranges on, the displayed ranges are reset whenever
			// IsDisplayedResponseRangesExpanded reports true, and only then is the curve
			// repainted.
			if (CurDetectorDataList .useDynamicRangesWhenCollectingData .WaitOne (0,true) )
			{
				if (detectorCurve_UserControl . detectorData .IsDisplayedResponseRangesExpanded (null ))
				{
					detectorCurve_UserControl . detectorData .InitialDisplayedRanges (null );
				}
				detectorCurve_UserControl .pictureBox_DetectorCurve_Tag .pictureBox_DetectorCurve .Refresh();
			}
			else
			{
				detectorCurve_UserControl .pictureBox_DetectorCurve_Tag .pictureBox_DetectorCurve .Refresh();
			}


			detectorCurve_UserControl .pictureBox_DetectorCurve.BringToFront ();;
			// The CIE panel is updated under the same mutex, so it reads the same data as the
			// curve that was just drawn.
			cIE_UserControl .UpdateUsedDetectorData ();
			
			CurDetectorDataList.tobeExclusivelyUsed.ReleaseMutex ();

		}

		/// <summary>
		/// The CIE panel is shown only for the Intensity_Blank application. This is the same rule
		/// the application selector applies.
		/// </summary>
		public void SetAllDockPanel_Visible()
		{
			rawData_UserControl.Visible =true ;
			pRCS_UserControl .Visible =true ;
			noiseLevels_PRCS_UserControl.Visible =true;
			detectorPeak_UserControl .Visible =true ;
			if (curApplication ==enum_Applications.Intensity_Blank )
			{
				cIE_UserControl .Visible =true;
			}
			else
			{
				cIE_UserControl .Visible =false;
			}
		}

		public void Update_PixelIndexCaption(string newValue)
		{
			barStaticItem_PixelIndex.Caption =newValue;
		}

		public void Update_SensorValueCaption(string newValue)
		{
			barStaticItem_SensorValue.Caption =newValue;
		}
		
		/// <summary>
		/// Imports raw points from a text file. The import is refused while collection runs, and
		/// cancelling the dialog returns before any data is touched.
		/// </summary>
		private void barButtonItem_RawData_Import_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (CurDetectorDataList.startToRun !=null && CurDetectorDataList .startToRun .IsAlive )
			{
				MessageBox.Show ("Running Data Collection");
			}
			else
			{
				CurDetectorDataList. DisposeZommingAndScrollingControls ();;
				OpenFileDialog openFileDialog1 = new OpenFileDialog();
				openFileDialog1.DefaultExt = "txt";
				openFileDialog1.InitialDirectory = systemDirectory + "\\RawDataFiles_TXT_ToBeImported";
				openFileDialog1.Title = "Please select a Raw Data Points plan text file(ASCII file)";
			
				if (openFileDialog1.ShowDialog (this)!=DialogResult.OK )
				{
					return ;
				}
			
				// ImportRawData reads its input path from this property, so the path must be set
				// before the call.
				CurDetectorData.importRawData_FilaPathName =openFileDialog1.FileName ;
				openFileDialog1.Dispose ();
			
				// importingRawData is true only for the length of the ImportRawData call.
				CurDetectorData.importingRawData =true ;
				CurDetectorData.ImportRawData ();
				CurDetectorData.importingRawData =false ;
				
				// The displayed ranges are reset for the imported points before the panels are
				// rebuilt from them.
				CurDetectorData.InitialDisplayedRanges (null);
				
				UpdateAllPanelsForNew_CurDetectorData ();
			}
		}

		/// <summary>
		/// Starts an empty document: a new Application, fresh copies of the available devices,
		/// channel 1 and Intensity_Blank.
		/// </summary>
		private void barButtonItem_New_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (CurDetectorDataList.startToRun !=null && CurDetectorDataList .startToRun .IsAlive )
			{
				MessageBox.Show ("Running Data Collection");
			}
			else
			{
				CurDetectorDataList. DisposeZommingAndScrollingControls ();
				
				application =new Application (this);
				CopyFrom_AvailableDevices ();
				
				curChannel =1;
				curApplication =enum_Applications .Intensity_Blank;
				repositoryItemComboBox_Channel.Items.Clear ();
				// The channel list is rebuilt as 1 to Count. For example, three detector data
				// entries give the choices 1, 2 and 3.
				for (int i=0;i<CurDetectorDataList.Count;i++)
				{
					repositoryItemComboBox_Channel.Items.Add (i+1);
				}
				// Clearing the flag makes the channel handler return at once. Setting the editor
				// here therefore triggers no validation and no second panel update.
				process_barEditItem_Channel_EditValueChanged =false ;
				barEditItem_Channel.EditValue =curChannel;
				process_barEditItem_Channel_EditValueChanged =true ;
				UpdateAllPanelsForNew_CurDetectorData ();
				// An empty path makes a later Save fall through to Save As.
				CurDetectorDataList_FilePathName="";
				
				// The window title is changed only when spectrum_FilePathName_ChromManager is
				// empty.
				if (spectrum_FilePathName_ChromManager =="" )
				{
					this .Text =product_Company +" : " +"New";
				}
			}
		}

		/// <summary>
		/// Opens a .spe file by deserializing it into a new Application. The BinaryFormatter uses
		/// SpectrumFileBinder to resolve the types it reads.
		/// </summary>
		private void barButtonItem_Open_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (CurDetectorDataList.startToRun !=null && CurDetectorDataList .startToRun .IsAlive )
			{
				MessageBox.Show ("Running Data Collection");
			}
			else
			{
				CurDetectorDataList. DisposeZommingAndScrollingControls ();
				Stream myStream;
				OpenFileDialog openFileDialog1 = new OpenFileDialog();
				
				openFileDialog1.Filter = "Spectrum files (*.spe)|*.spe";
				openFileDialog1.FilterIndex = 1;
				openFileDialog1.RestoreDirectory = false;
				openFileDialog1.InitialDirectory = systemDirectory +"\\Examples";
				
				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					if((myStream = openFileDialog1.OpenFile()) != null)
					{
						
						application =new Application (this);
						BinaryFormatter deserializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
						deserializer.Binder = new SpectrumFileBinder();
						application.DeSerialize (myStream,deserializer) ;
						myStream .Close ();
						
						// After loading, the channel is reset to 1 and the channel list is rebuilt
						// from the loaded list's count, with the handler guarded as in New.
						curChannel =1;
						repositoryItemComboBox_Channel.Items.Clear ();
						for (int i=0;i<CurDetectorDataList.Count;i++)
						{
							repositoryItemComboBox_Channel.Items.Add (i+1);
						}
						process_barEditItem_Channel_EditValueChanged =false ;
						barEditItem_Channel.EditValue =curChannel;
						process_barEditItem_Channel_EditValueChanged =true ;
						
						CurDetectorData.InitialDisplayedRanges (null);
						
						UpdateAllPanelsForNew_CurDetectorData ();
						
						// The path is remembered, so a plain Save later writes back to the same
						// file.
						CurDetectorDataList_FilePathName=openFileDialog1 .FileName ;
						this.Text =product_Company +" : " +Path.GetFileName (CurDetectorDataList_FilePathName);
					}
				}
			}
		}

		/// <summary>
		/// Serializes the application and closes the stream it was given; the caller must not use
		/// the stream afterwards. The title is taken from CurDetectorDataList_FilePathName, so that
		/// path must be set before the call.
		/// </summary>
		public void Do_Save(Stream stream)
		{
			BinaryFormatter serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			application.Serialize (stream, serializer) ;
			stream .Close ();
			this.Text =product_Company +" : " +Path.GetFileName (CurDetectorDataList_FilePathName);;
		}

		/// <summary>
		/// Cancelling the dialog changes nothing, and the stored path stays as it was.
		/// </summary>
		public void Do_SaveAs()
		{
			Stream myStream=null;
			SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog1.Filter = "Spectrum files (*.spe)|*.spe";
			saveFileDialog1.FilterIndex = 1;
			saveFileDialog1.RestoreDirectory = false;
			
			if(saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				myStream = saveFileDialog1.OpenFile();
				if(myStream != null)
				{
					CurDetectorDataList_FilePathName =saveFileDialog1.FileName;
					Do_Save (myStream);
					
					CurDetectorDataList_FilePathName =saveFileDialog1.FileName;
					this.Text =product_Company +" : " +Path.GetFileName (CurDetectorDataList_FilePathName);;
				}
			}
		}
      

		/// <summary>
		/// With a stored path, the file is rewritten in place: FileMode.Create truncates any
		/// existing content. Without one, Save As is used.
		/// </summary>
		private void barButtonItem_Save_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (CurDetectorDataList_FilePathName !="" )
			{
				Stream writer = new FileStream(CurDetectorDataList_FilePathName,  FileMode .Create ,FileAccess .Write ,FileShare .Read );
				Do_Save (writer);
			}
			else
			{
				Do_SaveAs ();
			}
		}

		private void barButtonItem_SaveAs_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Do_SaveAs ();
		}

		/// <summary>
		/// Created on first use and then kept, so the printer choice and settings carry over from
		/// one print job to the next.
		/// </summary>
		private PrintDialog printDialog=null ;
		public PrintDialog PrintDialog
		{
			get
			{
				if (printDialog ==null)
				{
					//sets up the dialog box
					printDialog = new PrintDialog();
					printDialog.PrinterSettings =new PrinterSettings ();
				}
				return printDialog;
			}
		}

		/// <summary>
		/// Shows the print information form modally, working on the current detector data list.
		/// </summary>
		private void barButtonItem_Informations_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			PrintedInformations_Form printedInformations_Form =new PrintedInformations_Form ();
			printedInformations_Form.curDetectorDataList =CurDetectorDataList;
			printedInformations_Form.ShowDialog ();
		}
		
		/// <summary>
		/// Prints one page without showing the print dialog. If the print mutex cannot be taken
		/// within 10 seconds, the method returns and nothing is printed. The mutex is released at
		/// the end of printDocument_PrintPage.
		/// </summary>
		private void barButtonItem_PrintGraph_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!toUsingToPrinting .WaitOne (10000,true) )
			{
				return;
			}
			
			PrintDocument printDocument1=new PrintDocument ();

			// The document shares the dialog's PrinterSettings object, so the page range set below
			// is also written into the dialog's settings.
			printDocument1.PrinterSettings =PrintDialog.PrinterSettings ;
			// Minimum, maximum, from and to are all 1, so the job is limited to page 1.
			printDocument1.PrinterSettings .MinimumPage =1;
			printDocument1.PrinterSettings .MaximumPage =1;
			printDocument1.PrinterSettings .FromPage =printDocument1.PrinterSettings .MinimumPage ;
			printDocument1.PrinterSettings .ToPage =printDocument1.PrinterSettings .MaximumPage;
			printDocument1.PrintPage+=new PrintPageEventHandler(this.printDocument_PrintPage);
			printDocument1.EndPrint +=new PrintEventHandler(this.printDocument_EndPrint);
			
			printDocument1.Print();
		}

		/// <summary>
		/// Turns fractions of drawingRectangle into a rectangle. For example, a rectangle at
		/// (50,50) of size 700x1000 with top 0.05, left 0.2, bottom 0.1 and right 0.8 gives x=190,
		/// y=100, width 420 and height 50.
		/// </summary>
		private System.Drawing.RectangleF NewRectangleF_DisplayedObject (Rectangle drawingRectangle,float currentYRatioTop,float currentXRatioLeft,float currentYRatioBottom,float currentXRatioRight)
		{			
			return new RectangleF (drawingRectangle.Left +drawingRectangle.Width*currentXRatioLeft ,drawingRectangle.Top+drawingRectangle .Height *currentYRatioTop ,drawingRectangle .Width*(currentXRatioRight -currentXRatioLeft ),drawingRectangle .Height*(currentYRatioBottom -currentYRatioTop));
		}

		/// <summary>
		/// Lays out the page inside a frame inset 5% from each edge. For an 850x1100 page this
		/// gives (42,55) with size 765x990. In height fractions, the title spans 0.05 to 0.10 and
		/// the description, operator and remark rows each take 0.025. The curve spans 0.25 to 0.65,
		/// and two parameter blocks span 0.7 to 0.95.
		/// </summary>
		private void printDocument_PrintPage(object sender,  System.Drawing.Printing.PrintPageEventArgs e)
		{
			Rectangle drawingRectangle=new Rectangle (e.PageBounds .Left +(int )(e.PageBounds .Width *5.0f/100.0f),e.PageBounds .Top +(int )(e.PageBounds .Height *5.0f/100.0f),(int )(e.PageBounds.Width *90.0f/100.0f),(int )(e.PageBounds.Height *90.0f/100.0f));
			Graphics gf= e.Graphics ;
			float currentYRatioTop;
			float currentYRatioBottom;
			float currentXRatioLeft;
			float currentXRatioRight;

			currentYRatioTop=0.05f;
			currentXRatioLeft=0.20f ;
			currentYRatioBottom=0.1f;
			currentXRatioRight=0.8f;
			RectangleF drawedRectangleF =NewRectangleF_DisplayedObject (drawingRectangle,currentYRatioTop,currentXRatioLeft,currentYRatioBottom ,currentXRatioRight);

			// remarks is a shared field, so it is cleared before each block is filled and drawn.
			remarks.Clear ();
			remarks .Add (CurDetectorDataList .title );
			DisplayMultiLineRemark (drawedRectangleF ,gf,true );

			currentYRatioTop=0.15f;
			currentXRatioLeft=0.0f ;
			currentYRatioBottom=currentYRatioTop +0.025f;
			currentXRatioRight=1.0f;
			RectangleF drawedRectangleF_2 =NewRectangleF_DisplayedObject (drawingRectangle,currentYRatioTop,currentXRatioLeft,currentYRatioBottom ,currentXRatioRight);

			remarks.Clear ();
			remarks .Add (CurDetectorDataList .content +"("+CurDetectorDataList .dateTimeRun .ToString ()+")");
			DisplayMultiLineRemark (drawedRectangleF_2 ,gf,false );

			currentYRatioTop=0.175f;
			currentXRatioLeft=0.0f ;
			currentYRatioBottom=currentYRatioTop +0.025f;
			currentXRatioRight=1.0f;
			RectangleF drawedRectangleF_3 =NewRectangleF_DisplayedObject (drawingRectangle,currentYRatioTop,currentXRatioLeft,currentYRatioBottom ,currentXRatioRight);
			
			remarks.Clear ();
			remarks .Add ("Operater: " +CurDetectorDataList .operater);
			DisplayMultiLineRemark (drawedRectangleF_3 ,gf,false );

			currentYRatioTop=0.2f;
			currentXRatioLeft=0.0f ;
			currentYRatioBottom=currentYRatioTop +0.025f;
			currentXRatioRight=1.0f;
			RectangleF drawedRectangleF_4 =NewRectangleF_DisplayedObject (drawingRectangle,currentYRatioTop,currentXRatioLeft,currentYRatioBottom ,currentXRatioRight);
			
			remarks.Clear ();
			remarks .Add ("Remark: " +CurDetectorDataList .remark);
			DisplayMultiLineRemark (drawedRectangleF_4 ,gf,false );

			currentYRatioTop=0.25f;
			currentXRatioLeft=0.0f ;
			currentYRatioBottom=0.65f;
			currentXRatioRight=1.0f;
			RectangleF drawedRectangleF_5 =NewRectangleF_DisplayedObject (drawingRectangle,currentYRatioTop,currentXRatioLeft,currentYRatioBottom ,currentXRatioRight);

			// The curve area is truncated to whole pixels, because Draw_DisplayedCurveList takes a
			// Rectangle.
			Rectangle displayedRectangle =new Rectangle ((int)drawedRectangleF_5.Left ,(int )drawedRectangleF_5.Top ,(int )drawedRectangleF_5.Width ,(int )drawedRectangleF_5.Height);

			CurDetectorData .Draw_DisplayedCurveList (CurDetectorData .displayedCurveList ,null,displayedRectangle  ,gf,displayedRectangle,true ,Screen .PrimaryScreen .Bounds );

			currentYRatioTop=0.7f;
			currentXRatioLeft=0.0f ;
			currentYRatioBottom=0.95f;
			currentXRatioRight=0.45f;
			RectangleF drawedRectangleF_6 =NewRectangleF_DisplayedObject (drawingRectangle,currentYRatioTop,currentXRatioLeft,currentYRatioBottom ,currentXRatioRight);

			remarks.Clear ();
			remarks .Add ("Channel: " +curChannel .ToString ());
			// Every detail row reads the current channel's entry at curChannel-1.
			remarks .Add ("Device Type: " +Convert .ToString (CurDetectorDataList [curChannel -1].device .type ));
			remarks .Add ("Integration Time: " +Convert .ToString (CurDetectorDataList [curChannel -1].acquisitionParameters .integrationTime ));
			remarks .Add ("Scans Averaged: " +Convert .ToString (CurDetectorDataList [curChannel -1].acquisitionParameters .scansAveraged ));
			remarks .Add ("Boxcar Width: " +Convert .ToString (CurDetectorDataList [curChannel -1].acquisitionParameters .boxcarWidth ));
			remarks .Add ("Correct Dark Electrical: " +Convert .ToString (CurDetectorDataList [curChannel -1].acquisitionParameters .correctDarkElectrical ));
			remarks .Add ("Back Ground Subtraction: " +CurDetectorDataList .acquisitionWithBackGroundSpectrumSubtraction .ToString ());
			DisplayMultiLineRemark (drawedRectangleF_6 ,gf,false );

			currentYRatioTop=0.7f;
			currentXRatioLeft=0.55f ;
			currentYRatioBottom=0.95f;
			currentXRatioRight=1.0f;
			RectangleF drawedRectangleF_7 =NewRectangleF_DisplayedObject (drawingRectangle,currentYRatioTop,currentXRatioLeft,currentYRatioBottom ,currentXRatioRight);

			remarks.Clear ();
			remarks .Add ("Wave Length Start: " +Convert .ToString (CurDetectorDataList [curChannel -1].device .waveLengthStart ));
			remarks .Add ("Wave Length End: " +Convert .ToString (CurDetectorDataList [curChannel -1].device .waveLengthEnd ));
			remarks .Add ("Pixel Start: " +Convert .ToString (CurDetectorDataList [curChannel -1].device .pixelStart ));
			remarks .Add ("Pixel End: " +Convert .ToString (CurDetectorDataList [curChannel -1].device .pixelEnd ));
			DisplayMultiLineRemark (drawedRectangleF_7 ,gf,false );

			// Releases the mutex taken in barButtonItem_PrintGraph_ItemClick.
			toUsingToPrinting .ReleaseMutex ();
		}

		/// <summary>
		/// Draws the lines in remarks inside the rectangle. The font size is the largest one that
		/// fits the longest line, and all lines share that size.
		/// </summary>
		public void DisplayMultiLineRemark(RectangleF drawedRectangleF, Graphics gf, bool haveToCenterAligned)
		{
			string maxLengthRemark="";
			maxLengthRemark="New Remark";
			if (remarks.Count >0)
			{
				maxLengthRemark=(string )remarks[0];
			}

			// The longest line is picked by character count, not by measured width. With an empty
			// list the placeholder "New Remark" stays.
			for (int i=1;i<remarks .Count;i++)
			{
				if (((string)remarks[i]).Length >maxLengthRemark.Length )
				{
					maxLengthRemark=(string)remarks[i];
				}
			}

			SizeF sizeF_MaximumRemarkSingleLine =new SizeF (0.0f,0.0f);
			int fontSize=72;
			Font measuringFont=null ;
			// The search tries sizes from 72 down to 1. It stops at the first size where the
			// longest line is narrower than the rectangle and shorter than one row. For example,
			// in a 400x60 area with 3 lines, each row must be under 20 high. Size 1 is accepted
			// without being measured.
			while(true)
			{
				measuringFont = new Font(font. FontFamily ,fontSize, font.Style);
				if (fontSize ==1)
					break;
				else
				{
					sizeF_MaximumRemarkSingleLine=gf .MeasureString (maxLengthRemark,measuringFont);
					if (remarks.Count >0 && (sizeF_MaximumRemarkSingleLine .Width  <drawedRectangleF .Width  && sizeF_MaximumRemarkSingleLine.Height <drawedRectangleF.Height /remarks .Count ))
					{
						break;
					}
					else if (remarks .Count ==0 && (sizeF_MaximumRemarkSingleLine .Width < drawedRectangleF.Width  && sizeF_MaximumRemarkSingleLine .Height < drawedRectangleF .Height))
					{
						break;
					}
				}
				fontSize-- ;
			}

			Font drawingFont =new Font (font.FontFamily  ,fontSize,font.Style );
			if (remarks .Count >0)
			{
				// Row height is truncated to an integer. For example, 60/7 gives 8, which leaves
				// the spare pixels at the bottom.
				int rowHeight=(int )(drawedRectangleF.Height /remarks .Count );
				for (int i=0;i<remarks .Count ;i++)
				{
					RectangleF currentRemarkPlace=new RectangleF (drawedRectangleF .Left ,drawedRectangleF .Top+rowHeight*i,drawedRectangleF .Width ,rowHeight);
					if (!haveToCenterAligned)
						gf .DrawString ((string )remarks[i],drawingFont,new SolidBrush (color),currentRemarkPlace);
					else
					{
						// measuringFont was created at the size chosen by the search, so it
						// measures the same widths as drawingFont. The line is then centred
						// horizontally.
						SizeF currentRemarkSizeF =gf .MeasureString ((string )remarks[i],measuringFont);
						currentRemarkPlace=new RectangleF (drawedRectangleF .Left+(drawedRectangleF.Width -currentRemarkSizeF.Width )/2.0f,drawedRectangleF .Top+rowHeight*i ,currentRemarkSizeF .Width ,rowHeight);
						gf .DrawString ((string )remarks[i],drawingFont,new SolidBrush (color),currentRemarkPlace);
					}
				}
                        
				// Left-aligned blocks are framed across the full rectangle. Centred blocks get a
				// frame as wide as the longest line, centred the same way as the text.
				Pen pen=new Pen (new SolidBrush(Color.Black),1);				
				if (!haveToCenterAligned)
					gf.DrawRectangle (pen,drawedRectangleF .Left ,drawedRectangleF .Top ,drawedRectangleF .Width ,drawedRectangleF .Height );
				else
					gf.DrawRectangle (pen,drawedRectangleF.Left +(drawedRectangleF .Width -sizeF_MaximumRemarkSingleLine .Width )/2.0f,drawedRectangleF .Top   ,sizeF_MaximumRemarkSingleLine .Width ,drawedRectangleF .Height );
			}
			else
			{
				// With no lines, the placeholder is drawn in red with a red frame.
				gf .DrawString (maxLengthRemark,drawingFont ,new SolidBrush (Color.Red),drawedRectangleF );
				Pen pen=new Pen (new SolidBrush(Color.Red),1);
				gf.DrawRectangle (pen,drawedRectangleF .Left ,drawedRectangleF .Top ,drawedRectangleF .Width ,drawedRectangleF .Height );
			}
		}

		/// <summary>
		/// After the print job, the on-screen curve recomputes its layout and repaints.
		/// </summary>
		private void printDocument_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			detectorCurve_UserControl .pictureBox_DetectorCurve_Tag .haveToReArrangeLayOut .Set ();
			detectorCurve_UserControl .pictureBox_DetectorCurve .Refresh ();
		}

		/// <summary>
		/// Exports the current channel's raw points to text. If the mutex is not free within 3
		/// seconds, nothing happens. On both OK and cancel, the dialog is disposed and the mutex is
		/// released.
		/// </summary>
		private void barButtonItem_RawData_Export_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (CurDetectorDataList. tobeExclusivelyUsed .WaitOne (3000,true) )
			{
				SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
				
				saveFileDialog1.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
				// FilterIndex 2 preselects "All files (*.*)".
				saveFileDialog1.FilterIndex = 2 ;
				saveFileDialog1.RestoreDirectory = false ;
				saveFileDialog1.DefaultExt ="txt";
				saveFileDialog1. InitialDirectory =systemDirectory +"\\ExportedRawDataFiles_TXT";
				saveFileDialog1.Title ="Please keyin or select a text file(ASCII file) name to save the Raw Data Points";
			
				if (saveFileDialog1.ShowDialog(this ) ==DialogResult.OK )
				{
					CurDetectorData.ExportRawData_Txt (saveFileDialog1.FileName );
					saveFileDialog1.Title ="Exporting Raw Data  ...  ...";
				}
				saveFileDialog1.Dispose ();
				CurDetectorDataList .tobeExclusivelyUsed .ReleaseMutex ();
			}
		}

		/// <summary>
		/// Changes from code are ignored while the guard flag is false. Text that does not parse
		/// becomes -1. That value, or a number not in the list (such as 5 when there are 3
		/// channels), restores the previous channel with the guard off and shows a message.
		/// </summary>
		private void barEditItem_Channel_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!process_barEditItem_Channel_EditValueChanged  )
				return ;
			
			int value ;
			try
			{
				value =Convert.ToInt32 (barEditItem_Channel.EditValue );
			}
			catch 
			{
				value =-1;
			}
			
			if (value ==-1 ||!repositoryItemComboBox_Channel.Items .Contains (value ))
			{
				process_barEditItem_Channel_EditValueChanged  =false ;
				barEditItem_Channel .EditValue =curChannel ;
				process_barEditItem_Channel_EditValueChanged =true ;
				MessageBox .Show ("invalid value");
				return ;
			}
			
			curChannel =value ;
				
			
			UpdateAllPanelsForNew_CurDetectorData ();
		}

		/// <summary>
		/// Any running continuous scan is stopped first, before the new value is checked, so even
		/// an invalid choice stops the scan. An invalid value restores the previous application,
		/// with the guard off.
		/// </summary>
		private void barEditItem_Application_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!process_barEditItem_Application_EditValueChanged )
				return ;

			if (CurDetectorDataList .startToRun !=null && barButtonItem_ContinuousScan .Caption =="Stop Continuous Scan" )
			{
				CurDetectorDataList.StopToRun ();
				barButtonItem_ContinuousScan .Caption ="Continuous Scan";
				barButtonItem_Acquisition_ContinuousScanButton .Glyph =Image_FromFile (systemDirectory +"\\Images\\Start.jpg");
			}
		
		
			if (!repositoryItemComboBox_Application .Items .Contains (barEditItem_Application .EditValue ) )
			{
				process_barEditItem_Application_EditValueChanged  =false ;
				barEditItem_Application .EditValue =curApplication ;
				process_barEditItem_Application_EditValueChanged =true ;
				MessageBox .Show ("invalid value");
				return ;
			}
		
			// The editor's value is cast directly to the enum. This works only because the check
			// above accepts nothing but items from the combo list.
			curApplication =(enum_Applications )barEditItem_Application .EditValue ;
			UpdateAllPanelsForNew_CurDetectorData ();
			
			// The transmittance toolbar is shown only for Transmittion and Absorption.
			if (curApplication ==enum_Applications.Transmittion || curApplication ==enum_Applications.Absorption )
			{
				bar_Transmittance.Visible =true;
			}
			else
			{
				bar_Transmittance.Visible =false;
			}

			if (curApplication ==enum_Applications.Intensity_Blank )
			{
				cIE_UserControl .Visible =true;
			}
			else
			{
				cIE_UserControl .Visible =false;
			}
		}

		/// <summary>
		/// Creates a new settings form on each click and keeps it in the field. The form gets the
		/// data list and a back-reference to this window, and is shown modally.
		/// </summary>
		private void barButtonItem_DeviceFeaturesAndSettings_RawData_ItemClick(object sender, DevExpress.XtraBars .ItemClickEventArgs e)
		{
			deviceFeaturesAndSettings_Form =new DeviceFeaturesAndSettings_Form ();
			deviceFeaturesAndSettings_Form .detectorDataList =CurDetectorDataList ;
			deviceFeaturesAndSettings_Form .mainForm =this ;
			deviceFeaturesAndSettings_Form.ShowDialog (this);
		}
	}
}
