/*
 * Starts the main window as the program does, then checks by reflection that the docked panels
 * hold their user controls and that each bar item with a working MainForm handler of the matching
 * name is wired to it. The devices file is deleted first, so finding it afterwards shows that the
 * start wrote it. The window is closed and disposed in finally, even when an assertion fails.
 */
using System;
using System.IO;
using System.Reflection;
using DevExpress.XtraBars;
using Xunit;

namespace GalmeLio.Tests
{
	public class StartTests
	{
		// The start as Main makes it: the five panels hold their controls, every menu and tool item
		// that has a handler in MainForm is joined to it, and the devices are written out.
		[Fact]
		public void MainForm_StartsWithItsPanelsAndHandlers()
		{
			File.Delete("availableDevices.bin");
			MainForm mainForm = new MainForm(new string[0]);
			try
			{
				mainForm.Show();
				System.Windows.Forms.Application.DoEvents();

				Assert.Same(mainForm.detectorCurve_UserControl, mainForm.dockPanel_DetectorCurve.Controls[0]);
				Assert.Same(mainForm.rawData_UserControl, mainForm.dockPanel_RawData.Controls[0]);
				Assert.Same(mainForm.noiseLevels_PRCS_UserControl, mainForm.dockPanel_PRCS.Controls[0]);
				Assert.Same(mainForm.detectorPeak_UserControl, mainForm.dockPanel_DetectorPeak.Controls[0]);
				Assert.Same(mainForm.cIE_UserControl, mainForm.dockPanel_CIE.Controls[0]);
				// The curve and CIE panels share one parent panel.
				Assert.Same(mainForm.dockPanel_DetectorCurve.ParentPanel, mainForm.dockPanel_CIE.ParentPanel);
				Assert.True(File.Exists("availableDevices.bin"));

				int joined = 0;
				foreach (FieldInfo field in typeof(MainForm).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// Field barButtonItem_Open, for example, looks for
					// barButtonItem_Open_ItemClick and then barButtonItem_Open_ItemClick_1; a
					// BarEditItem field looks for _EditValueChanged instead.
					string handlerName = field.Name + (field.FieldType == typeof(BarEditItem) ? "_EditValueChanged" : "_ItemClick");
					MethodInfo handler = typeof(MainForm).GetMethod(handlerName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						?? typeof(MainForm).GetMethod(handlerName + "_1", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					// Fields that are no BarItem, have no handler, or whose handler body is two IL
					// bytes or fewer are skipped, the last treated as having nothing to join.
					if (!typeof(BarItem).IsAssignableFrom(field.FieldType) || handler == null || handler.GetMethodBody().GetILAsByteArray().Length <= 2)
						continue;
					// The event's backing delegate is read from the item's private field of that
					// name, which Field finds on the item's type or a base type.
					Delegate events = (Delegate)TestHelpers.Field(field.GetValue(mainForm), field.FieldType == typeof(BarEditItem) ? "EditValueChanged" : "ItemClick");
					Assert.True(events != null && Array.Exists(events.GetInvocationList(), d => d.Method == handler), field.Name + " is not joined to " + handler.Name);
					joined++;
				}
				// Requiring over 40 wired items keeps the loop from passing by skipping
				// everything.
				Assert.True(joined > 40);
			}
			finally
			{
				mainForm.Close();
				mainForm.Dispose();
			}
		}
	}
}
