// Stands in for DevExpress.Utils and DevExpress.Data (not available here): the editor view style and the
// list change notification the project's lists implement.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	[Flags]
	public enum StyleOptions { StyleEnabled = 1 }

	public enum HorzAlignment { Default }

	public enum VertAlignment { Center }

	public class ViewStyle
	{
		private readonly Font font;
		private readonly Color backColor;
		private readonly Color foreColor;

		public ViewStyle(string name, string parentName, Font font, string imageList, StyleOptions options, bool flag1, bool flag2, bool flag3, HorzAlignment horzAlignment, VertAlignment vertAlignment, Image image, Color backColor, Color foreColor)
		{
			this.font = font;
			this.backColor = backColor;
			this.foreColor = foreColor;
		}

		internal void ApplyTo(Control control)
		{
			if (font != null)
				control.Font = font;
			if (!backColor.IsEmpty)
				control.BackColor = backColor;
			if (!foreColor.IsEmpty)
				control.ForeColor = foreColor;
		}
	}
}

namespace DevExpress.Data
{
	// A grid bound to such a list follows its ListChanged events.
	public interface IXtraListNotify
	{
		event ListChangedEventHandler ListChanged;
	}
}
