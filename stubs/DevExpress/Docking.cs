// Stands in for DevExpress.XtraBars.Docking (not available here): dock panels are Windows Forms panels
// docked on the manager's form; panels docked as tabs share one parent panel holding a TabControl.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
	public enum DockingStyle { Left, Top, Bottom, Fill }

	// 0 stands for "not set" (tabs on top)
	public enum TabsPosition { Left = 1, Bottom = 2 }

	public delegate void ActivePanelChangedEventHandler(object sender, ActivePanelChangedEventArgs e);

	/// <summary>
	/// These args carry nothing in this stub, whereas DevExpress passes the new and old panel
	/// (Panel, OldPanel); handlers here must read DockManager.ActivePanel.
	/// </summary>
	public class ActivePanelChangedEventArgs : EventArgs
	{
		internal ActivePanelChangedEventArgs()
		{
		}
	}

	public class DockManager : Component, ISupportInitialize
	{
		private Control form = null;
		private DockPanel activePanel = null;
		private readonly StringCollection topZIndexControls = new StringCollection();

		public event ActivePanelChangedEventHandler ActivePanelChanged;

		public Control Form
		{
			get { return form; }
			set { form = value; }
		}

		public StringCollection TopZIndexControls
		{
			get { return topZIndexControls; }
		}

		public DockPanel ActivePanel
		{
			get { return activePanel; }
			set
			{
				if (value != null && value.ParentPanel != null)
					value.ParentPanel.SelectTab(value);
				SetActive(value);
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		// New panels go in front of the bar dock controls and status bars, so those stay on the outer edges.
		public DockPanel AddPanel(DockingStyle dock)
		{
			DockPanel panel = new DockPanel(this);
			panel.Dock = ToDockStyle(dock);
			if (form != null)
			{
				form.Controls.Add(panel);
				panel.BringToFront();
			}
			return panel;
		}

		internal static DockStyle ToDockStyle(DockingStyle dock)
		{
			switch (dock)
			{
				case DockingStyle.Left:
					return DockStyle.Left;
				case DockingStyle.Bottom:
					return DockStyle.Bottom;
				case DockingStyle.Fill:
					return DockStyle.Fill;
				default:
					return DockStyle.Top;
			}
		}

		internal void SetActive(DockPanel panel)
		{
			if (panel == activePanel)
				return;
			activePanel = panel;
			if (ActivePanelChanged != null)
				ActivePanelChanged(this, new ActivePanelChangedEventArgs());
		}
	}

	/// <summary>
	/// These flags are only stored in this stub: its panels have no caption bar, close, auto-hide
	/// or float buttons whatever is set, while DevExpress dock panels apply them.
	/// </summary>
	public class DockPanelOptions
	{
		public bool ShowAutoHideButton { get; set; }
		public bool AllowFloating { get; set; }
		public bool ShowCloseButton { get; set; }
		public bool AllowDockBottom { get; set; }
		public bool AllowDockFill { get; set; }
	}

	public class DockPanel : Panel
	{
		private readonly DockManager manager;
		private readonly DockPanelOptions options = new DockPanelOptions();
		private string tabText = "";
		private TabsPosition tabsPosition;
		private DockPanel parentPanel = null;
		// only for the parent panel of a tab group
		private TabControl tabs = null;
		private readonly List<DockPanel> tabPanels = new List<DockPanel>();

		internal DockPanel(DockManager manager)
		{
			this.manager = manager;
		}

		public string TabText
		{
			get { return tabText; }
			set
			{
				tabText = value == null ? "" : value;
				UpdateTabText();
			}
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				UpdateTabText();
			}
		}

		public DockPanelOptions Options
		{
			get { return options; }
		}

		public TabsPosition TabsPosition
		{
			get { return tabsPosition; }
			set
			{
				tabsPosition = value;
				if (tabs != null)
					ApplyTabsPosition(value);
				else if (parentPanel != null)
					parentPanel.ApplyTabsPosition(value);
			}
		}

		public DockPanel ParentPanel
		{
			get { return parentPanel; }
		}

		// Puts this panel as a tab at index into the tab group of panel, which is made when there is none.
		public void DockAsTab(DockPanel panel, int index)
		{
			if (panel == this)
				return;
			DockPanel group = panel.parentPanel;
			if (group == null)
			{
				group = new DockPanel(manager);
				group.MakeTabGroup();
				group.Dock = panel.Dock;
				group.Size = panel.Size;
				Control parent = panel.Parent;
				if (parent != null)
				{
					int at = parent.Controls.GetChildIndex(panel);
					parent.Controls.Add(group);
					parent.Controls.SetChildIndex(group, at);
				}
				group.InsertTab(panel, 0);
			}
			if (parentPanel != null)
				parentPanel.RemoveTab(this);
			else if (Parent != null)
				Parent.Controls.Remove(this);
			group.InsertTab(this, index);
		}

		private void MakeTabGroup()
		{
			tabs = new TabControl();
			tabs.Dock = DockStyle.Fill;
			tabs.SelectedIndexChanged += delegate
			{
				int i = tabs.SelectedIndex;
				if (i >= 0 && i < tabPanels.Count)
					manager.SetActive(tabPanels[i]);
			};
			Controls.Add(tabs);
		}

		private void InsertTab(DockPanel panel, int index)
		{
			if (panel.Parent != null)
				panel.Parent.Controls.Remove(panel);
			index = Math.Max(0, Math.Min(index, tabPanels.Count));
			TabPage page = new TabPage(panel.TabCaption());
			panel.Dock = DockStyle.Fill;
			page.Controls.Add(panel);
			tabs.TabPages.Insert(index, page);
			tabPanels.Insert(index, panel);
			panel.parentPanel = this;
			if (panel.tabsPosition != 0)
				ApplyTabsPosition(panel.tabsPosition);
		}

		private void RemoveTab(DockPanel panel)
		{
			int i = tabPanels.IndexOf(panel);
			if (i < 0)
				return;
			TabPage page = tabs.TabPages[i];
			page.Controls.Remove(panel);
			tabs.TabPages.RemoveAt(i);
			tabPanels.RemoveAt(i);
			page.Dispose();
			panel.parentPanel = null;
		}

		internal void SelectTab(DockPanel panel)
		{
			int i = tabPanels.IndexOf(panel);
			if (i >= 0 && tabs.SelectedIndex != i)
				tabs.SelectedIndex = i;
		}

		private void ApplyTabsPosition(TabsPosition position)
		{
			if (position == TabsPosition.Left)
			{
				tabs.Multiline = true;
				tabs.Alignment = TabAlignment.Left;
			}
			else if (position == TabsPosition.Bottom)
			{
				tabs.Alignment = TabAlignment.Bottom;
			}
		}

		// A panel docked on a side takes no more room than the docked controls around it leave.
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			Control parent = Parent;
			if (parent != null && Dock != DockStyle.None && Dock != DockStyle.Fill)
			{
				Size room = parent.DisplayRectangle.Size;
				for (int i = parent.Controls.GetChildIndex(this) + 1; i < parent.Controls.Count; i++)
				{
					Control outer = parent.Controls[i];
					if (outer.Dock == DockStyle.Top || outer.Dock == DockStyle.Bottom)
						room.Height -= outer.Height;
					else if (outer.Dock == DockStyle.Left || outer.Dock == DockStyle.Right)
						room.Width -= outer.Width;
				}
				if ((Dock == DockStyle.Top || Dock == DockStyle.Bottom) && height > room.Height)
					height = Math.Max(0, room.Height);
				if ((Dock == DockStyle.Left || Dock == DockStyle.Right) && width > room.Width)
					width = Math.Max(0, room.Width);
			}
			base.SetBoundsCore(x, y, width, height, specified);
		}

		private string TabCaption()
		{
			return tabText.Length > 0 ? tabText : Text;
		}

		private void UpdateTabText()
		{
			if (parentPanel == null)
				return;
			int i = parentPanel.tabPanels.IndexOf(this);
			if (i >= 0)
				parentPanel.tabs.TabPages[i].Text = TabCaption();
		}
	}
}
