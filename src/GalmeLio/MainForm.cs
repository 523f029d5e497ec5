/*
 * Main-window state and helpers for a multi-detector spectrum program. The constructor first
 * splits the command-line arguments into wavelength-calibration pairs and a spectrum file path. It
 * then builds the form, creates the Application object and calls LoadAvailableDevices,
 * LoadPowerStandardData and CopyFrom_AvailableDevices in that order. Four detector data lists hang
 * off application, and curApplication plus the 1-based curChannel pick which list and entry
 * CurDetectorDataList and CurDetectorData return. Static helpers load images, normalise dragged
 * rectangles, probe whether a file name is writable, play sounds, and draw outlines through a
 * native library in NOT-XOR mode, so a second identical draw erases the first.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;


using DevExpress.XtraBars.Docking;
using Microsoft.DirectX.AudioVideoPlayback;


namespace GalmeLio
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Toolbar, menu and editor items of the form. The public ones, such as the channel editor,
		/// the continuous-scan button, the background-subtraction check and the pixel-index and
		/// sensor-value status items, are the ones other classes can reach directly.
		/// </summary>
		private DevExpress.XtraBars.BarSubItem barSubItem1;
		private DevExpress.XtraBars.BarCheckItem barCheckItem2;
		private DevExpress.XtraBars.BarCheckItem barCheckItem3;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
		private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
		private DevExpress.XtraBars.BarStaticItem barStaticItem1;
		public DevExpress.XtraBars.BarEditItem barEditItem_Channel;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox4;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_Channel;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_DeviceFeaturesAndSettings_RawData;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_DeviceFeaturesAndSettings_System;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_RecognizePeaks;
		private DevExpress.XtraBars.BarSubItem barSubItem_View;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_RecognizePeak;
		private DevExpress.XtraBars.BarSubItem barButtonItem_SpectrumFunctions;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ClearPeaks;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_New;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Test;
		public DevExpress.XtraBars.BarButtonItem barButtonItem_ContinuousScan;
		private DevExpress.XtraBars.BarCheckItem barCheckItem_WavelengthAsXAxisUnit;
		private DevExpress.XtraBars.BarCheckItem barCheckItem_SensorPixelAsXAxisUnit;
		private DevExpress.XtraBars.BarSubItem barSubItem_BackGroundSpectrum;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SetAsBackGroundSpectrum;
		public DevExpress.XtraBars.BarCheckItem barCheckItem_AcquisitionWithBackGroundSpectrumSubtraction;
		private DevExpress.XtraBars.BarSubItem barSubItem_Print;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_PrintGraph;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Informations;
		public DevExpress.XtraBars.BarStaticItem barStaticItem_PixelIndex;
		public DevExpress.XtraBars.BarStaticItem barStaticItem_SensorValue;
		private DevExpress.XtraBars.Bar bar4;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_IntegrationTime;
		private DevExpress.XtraBars.BarEditItem barEditItem_IntegrationTime;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox5;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_ScansAveraged;
		private DevExpress.XtraBars.BarEditItem barEditItem_ScansAveraged;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox6;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_BoxcarWidth;
		private DevExpress.XtraBars.BarEditItem barEditItem_BoxcarWidth;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox7;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox8;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_Application;
		private DevExpress.XtraBars.BarEditItem barEditItem_Application;
		private DevExpress.XtraBars.BarCheckItem barCheckItem_ByScanIntervals;
		private DevExpress.XtraBars.BarCheckItem barCheckItem_ByTimeIntervals;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Auto_Intervaled_Export;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_InitialDisplayedRanges;
		private DevExpress.XtraBars.BarSubItem barSubItem2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Contact;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Manual_1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Manual_2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ManualRecognizeOnePeak;
		private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_doInternalBackGroundCorrection;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_doInternalBackGroundCorrection;
		private DevExpress.XtraBars.BarButtonItem barButtonItem3;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Test4;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_TimScan;
		private DevExpress.XtraBars.BarCheckItem barCheckItem_ContinuousRawDataExportedToSameFile;
		private DevExpress.XtraBars.BarSubItem barSubItem_Edit;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_CopyForCompare;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_PasteForCompare;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ClearAllCompred;
		private DevExpress.XtraBars.BarButtonItem barButtonItem4;
		private DevExpress.XtraBars.BarButtonItem barButtonItem5;
		private DevExpress.XtraBars.BarButtonItem barButtonItem6;
		private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem1;
		private DevExpress.XtraBars.Bar bar_ToolButtons;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_File_SaveButton;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_File_OpenButton;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Acquisition_ContinuousScanButton;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_LogoLarge;
		private DevExpress.XtraBars.Bar bar_Transmittance;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox9;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_TransmittanceQCType;
		private DevExpress.XtraBars.BarEditItem barEditItem_TransmittanceQCType;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox10;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox11;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox12;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox13;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_QCShortWaveLengthStart;
		private DevExpress.XtraBars.BarEditItem barEditItem_QCShortWaveLengthStart;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_QCShortWaveLengthEnd;
		private DevExpress.XtraBars.BarEditItem barEditItem_QCShortWaveLengthEnd;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_QCLongWaveLengthStart;
		private DevExpress.XtraBars.BarEditItem barEditItem_QCLongWaveLengthStart;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_QCLongWaveLengthEnd;
		private DevExpress.XtraBars.BarEditItem barEditItem_QCLongWaveLengthEnd;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_QCShortLimit;
		private DevExpress.XtraBars.BarEditItem barEditItem_QCShortLimit;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox14;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_QCLongLimit;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox15;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox16;
		private DevExpress.XtraBars.BarEditItem barEditItem_QCLongLimit;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;

		private DevExpress.XtraBars.BarSubItem barSubItem_File;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Open;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Save;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SaveAs;
		private DevExpress.XtraBars.BarSubItem barSubItem_RawData;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_RawData_Export;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_RawData_Import;
		private DevExpress.XtraBars.BarSubItem barSubItem_Acquisition;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SingleScan;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.Bar bar3;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;

		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;

		public DevExpress.XtraBars.BarStaticItem barStaticItem_OnOffLine;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_PixelToWaveLengthMapping;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;

		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;

		/// <summary>
		/// Kernel32 Beep: a tone of Freq hertz for Duration milliseconds. The call blocks until the
		/// tone ends.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("Kernel32.dll")]
		public static extern bool Beep(int Freq,int Duration) ;
		/// <summary>
		/// Tells Windows through esFlags that the calling thread needs the system or display kept
		/// awake. It returns the previous state, or zero on failure.
		/// </summary>
		[DllImport("Kernel32.dll")]
		public static extern uint SetThreadExecutionState(uint esFlags);
		/// <summary>
		/// winmm PlaySound. SetLastError makes Marshal.GetLastWin32Error meaningful after a false
		/// return.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("winmm.DLL", EntryPoint = "PlaySound",
			  SetLastError = true)]
		public static extern bool PlaySound(	string szSound,
												IntPtr hMod,
												PlaySoundFlags flags);


		/// <summary>
		/// Plays a fixed WAV file through DirectX AudioVideoPlayback. The name has no directory, so
		/// it is resolved against the process's current directory at call time, not against
		/// systemDirectory. Nothing here catches exceptions, so a failure in the Audio constructor
		/// or in Play reaches the caller.
		/// </summary>
		public static void AudioPlay()
		{
			string fileName = "CEO_Dong.wav";
			Microsoft.DirectX.AudioVideoPlayback.Audio audio = new Microsoft.DirectX.AudioVideoPlayback.Audio(fileName,true);
			audio.Play();
		}


		/// <summary>
		/// Loads an image after swapping every backslash for the platform's separator, so
		/// Windows-style relative paths also resolve where the separator is '/'. Any failure
		/// returns null, so callers must test for null. This includes a null name, because Replace
		/// throws on it, and a missing or undecodable file. Image.FromFile keeps the file locked
		/// until the returned image is disposed.
		/// </summary>
		public static System.Drawing.Image Image_FromFile(string fileName)
		{
			try
			{
				return System.Drawing.Image.FromFile(fileName.Replace('\\', Path.DirectorySeparatorChar));
			}
			catch(System.Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// Turns two corner points taken in any order into a rectangle with non-negative width and
		/// height. The smaller coordinate on each axis becomes the upper-left corner. For example,
		/// (30, 5) and (10, 40) give X 10, Y 5, width 20, height 35. Equal coordinates on an axis
		/// give zero size on that axis.
		/// </summary>
		public static Rectangle GetNormalizedRectangle(int point0_X, int point0_Y, int point1_X, int point1_Y)
		{
			int ulCorner_X;
			int ulCorner_Y;
			int lrCorner_X;
			int lrCorner_Y;

			if (point0_X < point1_X)
			{
				ulCorner_X = point0_X;
				lrCorner_X = point1_X;
			}
			else
			{
				ulCorner_X = point1_X;
				lrCorner_X = point0_X;
			}

			if (point0_Y < point1_Y)
			{
				ulCorner_Y = point0_Y;
				lrCorner_Y = point1_Y;
			}
			else
			{
				ulCorner_Y = point1_Y;
				lrCorner_Y = point0_Y;
			}

			return new Rectangle(ulCorner_X, ulCorner_Y,lrCorner_X - ulCorner_X,lrCorner_Y - ulCorner_Y);
		}

		/// <summary>
		/// Draws the outline of rectangle on gf's device context through the native helper, passing
		/// Left/Top and Right/Bottom as the two corners. The mix is NOT-XOR only for this draw and
		/// is set back to plain copy afterwards. Drawing the same rectangle twice with the same pen
		/// therefore restores the pixels beneath it. While the HDC is held, gf must not be used for
		/// GDI+ drawing, hence the ReleaseHdc at the end.
		/// </summary>
		public static void Win32_Rectangle(Graphics gf,Rectangle rectangle,string penColor,string penStyle,int penWidth)
		{
			IntPtr gfhdc = gf.GetHdc() ;

			MainForm.SetROP2_Win32PInvoke(gfhdc,"R2_NOTXORPEN"); 
			MainForm.Rectangle_Win32PInvoke(gfhdc,rectangle.Left,rectangle.Top,rectangle.Right,rectangle.Bottom,penColor,penStyle,penWidth);
			MainForm.SetROP2_Win32PInvoke(gfhdc,"R2_COPYPEN"); 

			gf.ReleaseHdc(gfhdc);
		}


		
		/// <summary>
		/// Helpers in Win32PInvoke.dll take a device context plus the pen colour, pen style and
		/// draw mode as strings. The mode strings passed in this file are GDI raster-operation
		/// names.
		/// </summary>
		[DllImport("Win32PInvoke.dll" )]
		public static extern int SetROP2_Win32PInvoke(IntPtr hdc,string fnDrawMode); 

		[DllImport("Win32PInvoke.dll")]
		public static extern bool Rectangle_Win32PInvoke(IntPtr hdc,int ulCornerX,int ulCornerY,int lrCornerX,int lrCornerY,
														string penColor,string penStyle,int	penWidth	);

		/// <summary>
		/// Draws a segment from the device context's current position to (nXEnd, nYEnd).
		/// Win32_DrawGraphicsPath chains these calls after a single MoveToEx.
		/// </summary>
		[DllImport("Win32PInvoke.dll")]
		public static extern bool LineTo_Win32PInvoke(IntPtr hdc,int nXEnd,int nYEnd,
														string penColor,string penStyle,int	penWidth	);




		[DllImport("Win32PInvoke.dll")]
		private static extern bool Rectangle_Win32PInvoke_Test(IntPtr hdc,int ulCornerX,int ulCornerY,int lrCornerX,int lrCornerY,
																string penColor,string penStyle,int	penWidth	);

		/// <summary>
		/// Sets the current position that the next LineTo_Win32PInvoke call starts from.
		/// </summary>
		[DllImport("Win32PInvoke.dll")]
		private static extern bool MoveToEx_Win32PInvoke(IntPtr hdc,int X,int Y,
														string penColor,string penStyle,int	penWidth	);

	
		/// <summary>
		/// Traces graphicsPath as a polyline in NOT-XOR mode: it moves to the first point, then
		/// draws a line to each later point in order. With toBeClosed and at least three points,
		/// one more segment returns to the start, so A, B, C draws A-B, B-C and C-A. Two points
		/// give one segment even when toBeClosed is set, and an empty path draws nothing. Curve
		/// control points are joined by straight lines. The int casts cut toward zero, so 12.7
		/// becomes 12.
		/// </summary>
		public static void Win32_DrawGraphicsPath(Graphics gf,GraphicsPath graphicsPath,bool toBeClosed,
												string penColor,string penStyle,int	penWidth)
		{
			IntPtr gfhdc = gf.GetHdc() ;

			MainForm.SetROP2_Win32PInvoke(gfhdc,"R2_NOTXORPEN"); 

			if(graphicsPath.PointCount > 0)
			{
				PointF point = (PointF)graphicsPath.PathPoints.GetValue(0);
				MainForm.MoveToEx_Win32PInvoke(gfhdc, (int)point.X,(int)point.Y,penColor,penStyle,penWidth);
			}

			if(graphicsPath.PointCount > 1)
			{
				for(int i = 1; i <( graphicsPath.PathPoints.Length);i++)
				{
					PointF point = (PointF)graphicsPath.PathPoints.GetValue(i);
					MainForm.LineTo_Win32PInvoke(gfhdc,(int)point.X,(int)point.Y,penColor,penStyle,penWidth); 
				}
			}

			if(graphicsPath.PointCount > 2)
			{
				if(toBeClosed == true)
				{
					PointF point = (PointF)graphicsPath.PathPoints.GetValue(0);
					MainForm.LineTo_Win32PInvoke(gfhdc,(int)point.X,(int)point.Y,penColor,penStyle,penWidth); 
				}
			}

			gf.ReleaseHdc(gfhdc);
		}



		/// <summary>
		/// Checks that a file can be written under the given name by creating an empty file and
		/// deleting it again. While fileName + ".txt" or fileName itself exists, "_A" is appended, e.g.
		/// "run" becomes "run_A" if run.txt exists, so no existing file is touched. The probe itself
		/// is created without the ".txt" extension. Any exception, including an empty or malformed
		/// name, yields false.
		/// </summary>
		public static bool ValidFileName(string fileName)
		{
			string fileName_New = fileName;

			try
			{
				// Each pass appends one more suffix. For example, if run.txt and run_A both exist,
				// the probe name becomes run_A_A.
				while (File.Exists(fileName_New + ".txt") || File.Exists(fileName_New))
				{
					fileName_New = fileName_New + "_A";
				}
				
				// FileMode.Create would truncate an existing file, but the loop has already moved
				// past any name that exists. The stream is closed at once so that the open handle
				// does not block the delete.
				Stream stream1 = new FileStream(fileName_New,FileMode.Create,FileAccess.Write,FileShare.Read);
				stream1.Close();
			}
			catch(System.Exception ex)
			{

				// Clean-up touches only the probe name. File.Delete does not throw for a file that
				// was never created, and the inner catch swallows other errors, such as a missing
				// directory.
				if(fileName != "")
				{
					try
					{
						File.Delete(fileName_New);
					}
					catch{}
				}
				return false;
			}

			File.Delete(fileName_New);
			return true;
		}
		

		public DevExpress.XtraBars.Docking.DockManager dm;

		/// <summary>
		/// The device list that the per-application lists are copied from.
		/// CopyFrom_AvailableDevices reads its Count, so it must be set before that call; the
		/// constructor calls LoadAvailableDevices just before it.
		/// </summary>
		public DetectorDataList availableDevices = null;

		/// <summary>
		/// Application here names the type in this namespace. That type is found before the
		/// imported System.Windows.Forms.Application, so code that needs the WinForms class must
		/// qualify it.
		/// </summary>
		public Application application = null;

		/// <summary>
		/// Selects which of the four lists on application CurDetectorDataList returns and which
		/// list CopyFrom_AvailableDevices refreshes.
		/// </summary>
		public enum_Applications curApplication = enum_Applications.Intensity_Blank;

		/// <summary>
		/// Maps curApplication to the matching list on application, and yields null for any other
		/// enum value. It dereferences application, so it only works once the constructor has
		/// created that object.
		/// </summary>
		public DetectorDataList CurDetectorDataList
		{
			get
			{
				if(curApplication == enum_Applications.Intensity_Blank)
				{
					return application.curDetectorDataList_Intensity_Blank;				
				}
				else if(curApplication == enum_Applications.Intensity_Sample)
				{
					return application.curDetectorDataList_Intensity_Sample;				
				}
				else if(curApplication == enum_Applications.Transmittion)
				{
					return application.curDetectorDataList_Transmittion;				
				}
				else if(curApplication == enum_Applications.Absorption)
				{
					return application.curDetectorDataList_Absorption;				
				}

				return null;
			}
		}


		/// <summary>
		/// curChannel is 1-based: channel 1 reads index 0 and channel n reads n - 1. When
		/// CurDetectorDataList is null this fails, and the valid channels are bounded by that
		/// list's size.
		/// </summary>
		public DetectorData CurDetectorData 
		{
			get
			{
				return CurDetectorDataList[curChannel-1];
			}
		}


		/// <summary>
		/// Each panel stays null until something assigns it, so code reaching a panel must allow
		/// for null.
		/// </summary>
		public DockPanel dockPanel_DetectorCurve = null;
		public DockPanel dockPanel_RawData = null;
		public DockPanel dockPanel_PRCS = null;
		public DockPanel dockPanel_DetectorPeak = null;
		public DockPanel dockPanel_CIE = null;
		
		public bool finishedLoading = false;

		/// <summary>
		/// The current directory, captured once in the constructor after InitializeComponent. It
		/// does not follow later changes of the current directory.
		/// </summary>
		public string systemDirectory = "";

		
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		public MainForm(string[] args)
		{
			string joinedArguments = "";			
			int i;
			for(i = 0;i< args.Length;i++)
			{
				if(args[i] == "WLCaliStdList")
				{
					i++;

					for(; i <( args.Length);i++)
					{
						centralPixel_PDA_AR.Add((float)Convert.ToDouble(args[i]));

						i++;
						standardWaveLength_PDA_AR.Add((float)Convert.ToDouble(args[i]));
					}

					// Tokens after the pair list are never joined, so the spectrum marker has to
					// come before WLCaliStdList.
					break;
				}

				joinedArguments = joinedArguments + " " + args[i];
			}


			// Everything after the marker becomes the spectrum path, spaces included, so a path
			// split across several arguments is rejoined with single spaces. For example, Run1
			// Spectrum_FilePathName:C:\My Data\x.spc yields the path C:\My Data\x.spc and the
			// title text " :  Run1 ". product_Company still holds its empty initial value at this
			// point.
			string spectrumFilePathName_Marker = "Spectrum_FilePathName:";
			int spectrumFilePathNameIndex_Begin = joinedArguments.IndexOf(spectrumFilePathName_Marker);


			if(spectrumFilePathNameIndex_Begin > -1)
			{
				this.spectrum_FilePathName_ChromManager = joinedArguments.Substring(spectrumFilePathNameIndex_Begin + spectrumFilePathName_Marker.Length);

				this.Text = this.product_Company + " : " + joinedArguments.Substring(0,spectrumFilePathNameIndex_Begin);
			}

			// The controls are built before the form is handed to new Application(this) and to the
			// loaders that follow.
			InitializeComponent();

			systemDirectory = Directory.GetCurrentDirectory();
			
			application = new Application(this);

			LoadAvailableDevices();
			
			LoadPowerStandardData();



			// This call dereferences both application and availableDevices, so it must follow
			// their creation and loading.
			CopyFrom_AvailableDevices();

			cIE = new CIE(this);
		}


		public PlaySound ps1 = null;
		public PlaySound ps2 = null;
		public PlaySound ps3 = null;
		public PlaySound ps4 = null;


		public string spectrum_FilePathName_ChromManager = "";

		/// <summary>
		/// Filled in pairs by the constructor as boxed floats. Index k of both lists belongs to the
		/// same calibration pair, so the two lists grow together.
		/// </summary>
		public ArrayList centralPixel_PDA_AR = new ArrayList();
		public ArrayList standardWaveLength_PDA_AR = new ArrayList();

		public CIE cIE = null;
		


		public DetectorCurve_UserControl detectorCurve_UserControl = null;
		public RawData_UserControl rawData_UserControl = null;
		public NoiseLevels_PRCS_UserControl pRCS_UserControl = null;
		public NoiseLevels_PRCS_UserControl noiseLevels_PRCS_UserControl = null;

		
		public DetectorPeak_UserControl detectorPeak_UserControl = null;
		public CIE_UserControl cIE_UserControl = null;
		

		/// <summary>
		/// 1-based channel number used by CurDetectorData as an index plus one.
		/// </summary>
		public int curChannel = 1;
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Channel = null;
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Application = null;
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_IntegrationTime = null;
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_ScansAveraged = null;
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_BoxcarWidth = null;

		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_TransmittanceQCType = null;
		

		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_QCShortWaveLengthStart = null;
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_QCShortWaveLengthEnd = null;
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_QCLongWaveLengthStart = null;
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_QCLongWaveLengthEnd = null;

		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_QCShortLimit = null;
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_QCLongLimit = null;

		public string product_Company = "";
		public bool loaded = false;

		/// <summary>
		/// Initial values in place before the constructor body runs; LoadPowerStandardData is
		/// called after these initialisers.
		/// </summary>
		public double power_Standard = 10;
		public double current_Standard = 0;
		public double voltage_Standard = 0;
		public double lm_Standard = 0;

		public double constant_power_Calibraion_Vis = 1;
		public double constant_power_Calibraion_IR = 1;
		public double constant_power_Calibraion_Lm = 1;
		
		/// <summary>
		/// Created without an owner. Mutex ownership is per thread, so each wait must be released
		/// on the same thread that acquired it.
		/// </summary>
		public System.Threading.Mutex toUse_SystemSettings = new System.Threading.Mutex();




		public bool called_barCheckItem_SensorPixelAsXAxisUnit_ItemClick = false;

		public bool updating_acquisitionParameters_ToolBar = false;
		

		/// <summary>
		/// If the Intensity_Blank list's count differs from the device count, all four lists are
		/// recopied; otherwise only the list for curApplication is refreshed. For example, with two
		/// devices and a blank list of one entry, all four lists are recopied. Only the blank list
		/// is compared, so it stands for all four. An unlisted curApplication value recopies
		/// nothing.
		/// </summary>
		public void CopyFrom_AvailableDevices()
		{
			if(application.curDetectorDataList_Intensity_Blank.Count != availableDevices.Count)
			{
				application.curDetectorDataList_Intensity_Blank.CopyFrom_AvailableDevices();
				application.curDetectorDataList_Intensity_Sample.CopyFrom_AvailableDevices();
				application.curDetectorDataList_Transmittion.CopyFrom_AvailableDevices();
				application.curDetectorDataList_Absorption.CopyFrom_AvailableDevices();

				return;
			}


			if(curApplication == enum_Applications.Intensity_Blank)
			{
				application.curDetectorDataList_Intensity_Blank.CopyFrom_AvailableDevices();
			}
			else
				if(curApplication == enum_Applications.Intensity_Sample)
			{
				application.curDetectorDataList_Intensity_Sample.CopyFrom_AvailableDevices();
			}
			else
				if(curApplication == enum_Applications.Transmittion)
			{
				application.curDetectorDataList_Transmittion.CopyFrom_AvailableDevices();
			}
			else
				if(curApplication == enum_Applications.Absorption)
			{
				application.curDetectorDataList_Absorption.CopyFrom_AvailableDevices();
			}
		}

		public UpdateControlCaption_Delegate updateControlCaption_Delegate = null;
		public UpdateAllPanelsForNew_CurDetectorData_Delegate updateAllPanelsForNew_CurDetectorData_Delegate = null;
		/// <summary>
		/// Starts signalled, so waiters pass straight through until something calls Reset, and they
		/// block until the next Set.
		/// </summary>
		public System.Threading.ManualResetEvent isNotUsing_UpdateAllPanelsForNew_CurDetectorData = new System.Threading.ManualResetEvent(true);

		public UpdateDetectorCurve_UserControl_Delegate updateDetectorCurve_UserControl_Delegate = null;

		public SetAllDockPanel_Visible_Delegate setAllDockPanel_Visible_Delegate = null;

		public Update_PixelIndexCaption_Delegate update_PixelIndexCaption_Delegate = null;
		public Update_SensorValueCaption_Delegate update_SensorValueCaption_Delegate = null;

		public string CurDetectorDataList_FilePathName = "";


		/// <summary>
		/// Created without an owner, like toUse_SystemSettings, and subject to the same same-thread
		/// release rule.
		/// </summary>
		public System.Threading.Mutex toUsingToPrinting = new System.Threading.Mutex();

		public ArrayList remarks = new ArrayList();
		public System.Drawing.Font font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
		public System.Drawing.Color color = Color.Black;
		public System.Drawing.Color backColor = Color.LightBlue;

		public bool process_barEditItem_Channel_EditValueChanged = true;
		public bool process_barEditItem_Application_EditValueChanged = true;

		public DeviceFeaturesAndSettings_Form deviceFeaturesAndSettings_Form = null;

		public Practice.SampleRunForm sampleRunForm = null;

		public ContinuousScan_Delegate continuousScan_Delegate = null;

		/// <summary>
		/// Starts signalled. Code that waits on it passes immediately until it is Reset.
		/// </summary>
		public System.Threading.ManualResetEvent isNotAskedToBeClosed = new System.Threading.ManualResetEvent(true);

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components starts null, so it is disposed only if something has assigned it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public bool continuousRawDataExportedToSameFile = false;
	}
}
