/*
 * Unit tests of the program's own list and geometry classes, made without a window: bounded
 * adding, clipping a line to a rectangle, ListChanged notices from Clear and the indexer, binary
 * save and load through SaveAndLoad, release of a file after a failed read, the ModiLog folder
 * taken from its owner, and reading plain numbers into pairs. Each test builds its own objects,
 * most with a null owner. Two tests write temporary files and remove them in finally, and one
 * changes the thread's culture and puts it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Xunit;

namespace GalmeLio.Tests
{
	public class OwnClassesTests
	{
		[Fact]
		public void IndexedFloatValueList_BoundedAdd_KeepsTheNewest()
		{
			IndexedFloatValueList list = new IndexedFloatValueList(null);
			for (int i = 1; i <= 7; i++)
			{
				// The second argument caps the list at five, so adding 1 to 7 drops 1 and 2,
				// leaving 3 to 7; the 1-based indexes are renumbered, giving the newest index 5.
				list.Add(new IndexedFloatValue(list, i), 5);
			}
			Assert.Equal(5, list.Count);
			Assert.Equal(3f, list[0].FloatValue);
			Assert.Equal(7f, list[4].FloatValue);
			Assert.Equal(5, list[4].IndexInList_1_Based);
		}

		[Fact]
		public void RectangleClip_KeepsInside_CutsCrossing_CollapsesOutside()
		{
			// The assertions show a rectangle spanning x 0 to 100 and y 0 to 50.
			CEO_RectangleClip clip = new CEO_RectangleClip(0, 0, 100, 50);
			bool lastOutBounds = false;
			PointF first = PointF.Empty;

			PointF p1 = new PointF(10, 10), p2 = new PointF(90, 40);
			Assert.True(clip.GetClippedLineToDraw(ref p1, ref p2, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics));
			Assert.Equal(new PointF(10, 10), p1);
			Assert.Equal(new PointF(90, 40), p2);
			Assert.False(lastOutBounds);

			// The second end lies far below the bottom edge, so it is cut to y = 50 and
			// lastOutBounds is set.
			p1 = new PointF(50, 25);
			p2 = new PointF(50, 1e9f);
			Assert.True(clip.GetClippedLineToDraw(ref p1, ref p2, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.BaseLineSection_Right));
			Assert.Equal(new PointF(50, 25), p1);
			Assert.Equal(new PointF(50, 50), p2);
			Assert.True(lastOutBounds);

			// The segment rises 10 over 140, a slope of 1/14; cut at x = 0 it gives y = 20 + 20/14
			// ≈ 21.429, and at x = 100 it gives 20 + 120/14 ≈ 28.571.
			p1 = new PointF(-20, 20);
			p2 = new PointF(120, 30);
			clip.GetClippedLineToDraw(ref p1, ref p2, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics);
			Assert.Equal(0.0, p1.X, 3);
			Assert.Equal(20 + 20 / 14.0, p1.Y, 3);
			Assert.Equal(100.0, p2.X, 3);
			Assert.Equal(20 + 120 / 14.0, p2.Y, 3);

			// Both ends lie below y = 50, so nothing is drawn and the two ends are made equal.
			p1 = new PointF(-20, 60);
			p2 = new PointF(120, 80);
			Assert.False(clip.GetClippedLineToDraw(ref p1, ref p2, ref lastOutBounds, ref first, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics));
			Assert.Equal(p1, p2);
		}

		// A bound grid follows ListChanged: emptying a list must say so, and an axis put in by
		// the indexer must belong to the list like an inserted one.
		[Fact]
		public void Lists_ClearAndReplace_TellListeners()
		{
			List<ListChangedType> events = new List<ListChangedType>();
			ListChangedEventHandler record = delegate(object sender, ListChangedEventArgs e) { events.Add(e.ListChangedType); };
			DisplayedCurveList curves = new DisplayedCurveList(null);
			DisplayedTimeAxisList axes = new DisplayedTimeAxisList(curves);
			ApplicationList applications = new ApplicationList(null);
			ResponseDateTimeList times = new ResponseDateTimeList(null);
			PairedFloatValueList pairs = new PairedFloatValueList(null);
			IntervaledResponseList responses = new IntervaledResponseList(null);
			pairs.Add(new PairedFloatValue(pairs, 380, 0.5f));
			axes.Add(new DisplayedTimeAxis(axes));
			// The modification log list inside pairs is watched as well, since it is cleared on
			// its own below.
			foreach (DevExpress.Data.IXtraListNotify list in new DevExpress.Data.IXtraListNotify[] { curves, axes, applications, times, pairs, responses, pairs.modiLogList })
				list.ListChanged += record;

			curves.Clear();
			applications.Clear();
			times.Clear();
			pairs.Clear();
			responses.Clear();
			pairs.modiLogList.Clear();
			// Six lists are cleared, giving one Reset each; axes is left for the second part.
			Assert.Equal("Reset Reset Reset Reset Reset Reset", string.Join(" ", events));

			events.Clear();
			DisplayedTimeAxis axis = new DisplayedTimeAxis(axes);
			axes[0] = axis;
			axis.AxisColor = Color.Red;
			axes.Clear();
			// The first ItemChanged comes from the indexer, the second from the colour change on
			// the replacing axis, and Reset from Clear.
			Assert.Equal("ItemChanged ItemChanged Reset", string.Join(" ", events));
		}

		/// <summary>
		/// Each side gets a new BinaryFormatter, and the stream is rewound in between so the load
		/// reads from the first byte written.
		/// </summary>
		static void SaveAndLoad(Action<Stream, IFormatter> save, Action<Stream, IFormatter> load)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				save(stream, new BinaryFormatter());
				stream.Position = 0;
				load(stream, new BinaryFormatter());
			}
		}

		[Fact]
		public void AxisAndIntervaledResponseLists_SaveAndLoad_KeepTheirData()
		{
			DisplayedCurveList curves = new DisplayedCurveList(null);
			curves.displayedRangeSaved = true;
			DisplayedTimeAxisList axes = new DisplayedTimeAxisList(curves);
			axes.Add(new DisplayedTimeAxis(axes));
			axes[0].axisText = "Time (min)";
			axes[0].displayedEnd = 5;
			// The loading list shares the same curves owner as the saved one.
			DisplayedTimeAxisList axesLoaded = new DisplayedTimeAxisList(curves);
			SaveAndLoad(axes.Serialize, (s, f) => axesLoaded.DeSerialize(s, f));
			Assert.Equal("Time (min)", axesLoaded[0].axisText);
			Assert.Equal(5f, axesLoaded[0].displayedEnd);

			IntervaledResponseList responses = new IntervaledResponseList(null);
			IntervaledResponse response = new IntervaledResponse(responses);
			response.waveLength = 500;
			response.pixel = 201;
			response.responseAr.Add(1234.5f);
			responses.Add(response);
			IntervaledResponseList responsesLoaded = new IntervaledResponseList(null);
			SaveAndLoad(responses.Serialize, responsesLoaded.DeSerialize);
			Assert.Equal(500f, responsesLoaded[0].waveLength);
			Assert.Equal(201f, responsesLoaded[0].pixel);
			Assert.Equal(1234.5f, (float)responsesLoaded[0].responseAr[0]);
		}

		// Auto intervaled export reading back a folder whose first file is not a spectrum: the
		// failure comes through, and the file is not left open.
		[Fact]
		public void IntervaledResponseList_RetrieveFromCorruptFile_ReleasesTheFile()
		{
			// A GUID in the folder name keeps runs from colliding with each other's files.
			string folder = Path.Combine(Path.GetTempPath(), "OwnClassesTests_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, "IntervaledApplication_1.spe");
			File.WriteAllText(path, "not a spectrum");
			Application application = new Application(null);
			// RetrieveFromFiles looks for the files in the folder named by the application's Name.
			application.Name = folder;
			try
			{
				Assert.ThrowsAny<Exception>(() => new IntervaledResponseList(null).RetrieveFromFiles(application));
				// Opening with FileShare.None throws while any other handle to the file is still
				// open, so getting here shows the failed read released it.
				using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				{
				}
			}
			finally
			{
				// The list is copied first because disposing forms changes OpenForms during the
				// loop; any ProgressingForm the failed retrieval left open is disposed.
				foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
					if (form is ProgressingForm)
						form.Dispose();
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void ModiLogs_WithoutAFolderOfTheirOwn_TakeTheOwnersFolder()
		{
			PairedFloatValueList pairs = new PairedFloatValueList(null);
			pairs.NewFolderToSaveTo = "Runs";
			ModiLog modiLog = new ModiLog(pairs.modiLogList, "Edit");
			pairs.modiLogList.Add(modiLog);
			Assert.Equal("Runs", pairs.modiLogList.NewFolderToSaveTo);
			Assert.Equal("Runs", modiLog.NewFolderToSaveTo);
		}

		// Numbers run together by a sign, an 'e' that starts no exponent, and a culture whose
		// decimal separator is a comma.
		[Fact]
		public void PairedFloatValueList_ImportRawData_ReadsPlainNumbers()
		{
			string path = Path.Combine(Path.GetTempPath(), "OwnClassesTests_" + Guid.NewGuid().ToString("N") + ".txt");
			// The expected pairs show "1-2" read as 1 and 2, and the second line giving the pair
			// (3, 5).
			File.WriteAllText(path, "1-2\t1.5e-1 2.5\n3 4e 5\n");
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// German culture uses a comma as decimal separator, so reading "1.5e-1" as 0.15 shows
			// the parsing does not follow the current culture.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				PairedFloatValueList pairs = new PairedFloatValueList(null);
				pairs.ImportRawData(path);
				Assert.Equal(3, pairs.Count);
				Assert.Equal(new PointF(1, 2), new PointF(pairs[0].floatValue_1, pairs[0].floatValue_2));
				Assert.Equal(new PointF(0.15f, 2.5f), new PointF(pairs[1].floatValue_1, pairs[1].floatValue_2));
				Assert.Equal(new PointF(3, 5), new PointF(pairs[2].floatValue_1, pairs[2].floatValue_2));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
				File.Delete(path);
			}
		}
	}
}
