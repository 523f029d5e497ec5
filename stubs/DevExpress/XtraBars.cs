// Stands in for DevExpress.XtraBars (not available here): the bar manager puts its bars on its Form or
// UserControl as a Windows Forms MenuStrip (MainMenu), ToolStrips and a StatusStrip (StatusBar), hosted in
// the BarDockControls; each link of a bar item becomes a ToolStripItem that follows the item's properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
	// 0 stands for "not set" (a top bar)
	public enum BarDockStyle { Top = 1, Bottom = 2 }

	[Flags]
	public enum BarCanDockStyle { Bottom = 16 }

	public enum BarItemVisibility { Always, Never }

	[Flags]
	public enum BarLinkUserDefines { PaintStyle = 1, Width = 2 }

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	/// <summary>
	/// The args carry no Item or Link in this stub, unlike DevExpress, where e.Item names the
	/// clicked item. Handlers here must use sender, which is the BarItem.
	/// </summary>
	public class ItemClickEventArgs : EventArgs
	{
		internal ItemClickEventArgs()
		{
		}
	}

	public delegate void ItemCancelEventHandler(object sender, ItemCancelEventArgs e);

	public class ItemCancelEventArgs : CancelEventArgs
	{
		internal ItemCancelEventArgs()
		{
		}
	}

	internal enum ViewPlace { Menu, Bar, Status, DropDown }

	internal class ViewTag
	{
		public LinkPersistInfo link;
		public ViewPlace place;

		public ViewTag(LinkPersistInfo link, ViewPlace place)
		{
			this.link = link;
			this.place = place;
		}
	}

	public class BarManager : Component, ISupportInitialize
	{
		private Control form = null;
		private Bar mainMenu = null;
		private Bar statusBar = null;
		private bool initializing = false;
		private bool dirty = false;
		private readonly Bars bars;
		private readonly BarDockControls dockControls;
		private readonly BarManagerItems items;
		private readonly RepositoryItemCollection repositoryItems = new RepositoryItemCollection();

		public BarManager()
		{
			bars = new Bars(this);
			dockControls = new BarDockControls(this);
			items = new BarManagerItems(this);
		}

		public Control Form
		{
			get { return form; }
			set
			{
				form = value;
				Changed();
			}
		}

		public Bars Bars
		{
			get { return bars; }
		}

		public BarDockControls DockControls
		{
			get { return dockControls; }
		}

		public BarManagerItems Items
		{
			get { return items; }
		}

		public RepositoryItemCollection RepositoryItems
		{
			get { return repositoryItems; }
		}

		public Bar MainMenu
		{
			get { return mainMenu; }
			set
			{
				mainMenu = value;
				Changed();
			}
		}

		public Bar StatusBar
		{
			get { return statusBar; }
			set
			{
				statusBar = value;
				Changed();
			}
		}

		public int MaxItemId { get; set; }

		public DevExpress.XtraBars.Docking.DockManager DockManager { get; set; }

		public void BeginInit()
		{
			initializing = true;
		}

		public void EndInit()
		{
			initializing = false;
			if (dirty)
				Changed();
		}

		// Structural changes (bars, links, form) rebuild the strips, once the designer code is through.
		internal void Changed()
		{
			dirty = true;
			if (initializing || form == null)
				return;
			dirty = false;
			Build();
		}

		// Runs an update of the views on the thread of the host control.
		internal void RunOnHost(MethodInvoker action)
		{
			Control host = form;
			if (host != null && host.IsDisposed)
				return;
			if (host != null && host.IsHandleCreated && host.InvokeRequired)
				host.BeginInvoke(action);
			else
				action();
		}

		internal BarDockControl GetDock(DockStyle side)
		{
			foreach (BarDockControl dock in dockControls)
			{
				if (dock.side == side)
					return dock;
			}
			return null;
		}

		private void Build()
		{
			if (dockControls.Count == 0)
			{
				for (int i = 0; i < 4; i++)
					dockControls.list.Add(new BarDockControl());
			}
			DockStyle[] sides = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
			for (int i = 0; i < dockControls.Count; i++)
			{
				BarDockControl dock = dockControls[i];
				dock.manager = this;
				dock.side = i < 4 ? sides[i] : DockStyle.Top;
				dock.Dock = dock.side;
				dock.bars.Clear();
				if (dock.Parent == null)
					form.Controls.Add(dock);
			}
			foreach (BarItem item in items)
				item.views.Clear();
			HashSet<BarItem> cleared = new HashSet<BarItem>();
			foreach (Bar bar in bars)
				ClearViews(bar.LinksPersistInfo, cleared);

			foreach (Bar bar in bars)
			{
				bar.manager = this;
				ViewPlace place = bar == mainMenu ? ViewPlace.Menu : (bar == statusBar ? ViewPlace.Status : ViewPlace.Bar);
				ToolStrip strip = bar.GetStrip(place);
				List<ToolStripItem> old = new List<ToolStripItem>();
				foreach (ToolStripItem v in strip.Items)
					old.Add(v);
				strip.SuspendLayout();
				strip.Items.Clear();
				foreach (ToolStripItem v in old)
					v.Dispose();
				foreach (LinkPersistInfo link in bar.LinksPersistInfo)
					AddLinkView(strip.Items, link, place);
				strip.ResumeLayout(false);
				bool bottom = place == ViewPlace.Status || bar.DockStyle == BarDockStyle.Bottom;
				BarDockControl dock = GetDock(bottom ? DockStyle.Bottom : DockStyle.Top);
				if (dock == null)
					continue;
				if (strip.Parent != dock)
					dock.Controls.Add(strip);
				dock.bars.Add(bar);
			}
			foreach (BarDockControl dock in dockControls)
				dock.PerformLayout();
		}

		private static void ClearViews(LinksInfo links, HashSet<BarItem> cleared)
		{
			foreach (LinkPersistInfo link in links)
			{
				if (link.Item == null || !cleared.Add(link.Item))
					continue;
				link.Item.views.Clear();
				BarSubItem sub = link.Item as BarSubItem;
				if (sub != null)
					ClearViews(sub.LinksPersistInfo, cleared);
			}
		}

		internal void AddLinkView(ToolStripItemCollection target, LinkPersistInfo link, ViewPlace place)
		{
			BarItem item = link.Item;
			if (item == null)
				return;
			if (item.manager == null)
				item.manager = this;
			if (link.beginGroup && target.Count > 0)
				target.Add(new ToolStripSeparator());
			ToolStripItem view = item.CreateView(link, place);
			view.Tag = new ViewTag(link, place);
			item.views.Add(view);
			item.UpdateView(view);
			target.Add(view);
		}
	}

	public class Bars : IEnumerable
	{
		private readonly BarManager manager;
		private readonly List<Bar> list = new List<Bar>();

		internal Bars(BarManager manager)
		{
			this.manager = manager;
		}

		public void AddRange(Bar[] bars)
		{
			foreach (Bar bar in bars)
			{
				bar.manager = manager;
				list.Add(bar);
			}
			manager.Changed();
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	public class BarDockControls : IEnumerable
	{
		private readonly BarManager manager;
		internal readonly List<BarDockControl> list = new List<BarDockControl>();

		internal BarDockControls(BarManager manager)
		{
			this.manager = manager;
		}

		public void Add(BarDockControl dockControl)
		{
			dockControl.manager = manager;
			list.Add(dockControl);
			manager.Changed();
		}

		internal int Count
		{
			get { return list.Count; }
		}

		internal BarDockControl this[int index]
		{
			get { return list[index]; }
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	public class BarManagerItems : IEnumerable
	{
		private readonly BarManager manager;
		private readonly List<BarItem> list = new List<BarItem>();

		internal BarManagerItems(BarManager manager)
		{
			this.manager = manager;
		}

		public void AddRange(BarItem[] items)
		{
			foreach (BarItem item in items)
			{
				item.manager = manager;
				list.Add(item);
			}
			manager.Changed();
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	public class LinkPersistInfo
	{
		internal BarItem Item;
		internal bool beginGroup = false;
		internal bool visible = true;
		internal int width = 0;

		public LinkPersistInfo(BarItem item)
		{
			Item = item;
		}

		public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string caption, bool beginGroup, bool recent, bool visible, int width)
		{
			Item = item;
			this.beginGroup = beginGroup;
			this.visible = visible;
			this.width = width;
		}
	}

	// The links of a bar or a sub item.
	public class LinksInfo : IEnumerable
	{
		private readonly List<LinkPersistInfo> list = new List<LinkPersistInfo>();
		internal event EventHandler Changed;

		public void AddRange(LinkPersistInfo[] links)
		{
			list.AddRange(links);
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	/// <summary>
	/// AllowQuickCustomization and DrawDragBorder are only stored in this stub: its strips never
	/// show the customization button or drag border that DevExpress bars draw when these are set.
	/// </summary>
	public class BarOptions
	{
		public bool MultiLine { get; set; }
		public bool UseWholeRow { get; set; }
		public bool AllowQuickCustomization { get; set; }
		public bool DrawDragBorder { get; set; }
	}

	public class AppearanceOptions
	{
		public bool UseFont { get; set; }
	}

	public class BarAppearance
	{
		private readonly AppearanceOptions options = new AppearanceOptions();

		public Font Font { get; set; }

		public AppearanceOptions Options
		{
			get { return options; }
		}
	}

	public class Bar
	{
		internal BarManager manager = null;
		internal ToolStrip strip = null;
		private ViewPlace stripPlace;
		private bool visible = true;
		private readonly LinksInfo linksPersistInfo = new LinksInfo();
		private readonly BarOptions optionsBar = new BarOptions();
		private readonly BarAppearance appearance = new BarAppearance();

		public Bar()
		{
			linksPersistInfo.Changed += delegate
			{
				if (manager != null)
					manager.Changed();
			};
		}

		public string BarName { get; set; }
		public string Text { get; set; }
		public int DockCol { get; set; }
		public int DockRow { get; set; }
		public BarDockStyle DockStyle { get; set; }
		public BarCanDockStyle CanDockStyle { get; set; }
		public int Offset { get; set; }

		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				if (manager == null || strip == null)
					return;
				manager.RunOnHost(delegate
				{
					strip.Visible = visible;
					BarDockControl dock = strip.Parent as BarDockControl;
					if (dock != null)
						dock.PerformLayout();
				});
			}
		}

		public LinksInfo LinksPersistInfo
		{
			get { return linksPersistInfo; }
		}

		public BarOptions OptionsBar
		{
			get { return optionsBar; }
		}

		public BarAppearance Appearance
		{
			get { return appearance; }
		}

		internal ToolStrip GetStrip(ViewPlace place)
		{
			if (strip != null && stripPlace != place)
			{
				strip.Dispose();
				strip = null;
			}
			if (strip == null)
			{
				if (place == ViewPlace.Menu)
					strip = new MenuStrip();
				else if (place == ViewPlace.Status)
					strip = new StatusStrip();
				else
					strip = new ToolStrip();
				stripPlace = place;
				strip.AutoSize = false;
				strip.Dock = System.Windows.Forms.DockStyle.None;
				// The grip is always hidden, so bars here can't be dragged to another row or side
				// and CanDockStyle has no effect; DevExpress bars can be dragged between their
				// allowed dock places.
				strip.GripStyle = ToolStripGripStyle.Hidden;
				strip.CanOverflow = !optionsBar.MultiLine;
				StatusStrip status = strip as StatusStrip;
				if (status != null)
					status.SizingGrip = false;
			}
			strip.Text = Text;
			if (optionsBar.MultiLine)
				strip.LayoutStyle = ToolStripLayoutStyle.Flow;
			if (appearance.Options.UseFont && appearance.Font != null)
				strip.Font = appearance.Font;
			strip.Visible = visible;
			return strip;
		}
	}

	// Hosts the strips of the bars docked on one side of the form and takes their height.
	public class BarDockControl : Control
	{
		internal BarManager manager = null;
		internal DockStyle side = DockStyle.Top;
		internal readonly List<Bar> bars = new List<Bar>();
		private bool layingOut = false;

		public BarDockControl()
		{
			Size = new Size(0, 0);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (layingOut)
				return;
			layingOut = true;
			try
			{
				LayoutStrips();
			}
			finally
			{
				layingOut = false;
			}
		}

		private void LayoutStrips()
		{
			if (side == DockStyle.Left || side == DockStyle.Right)
			{
				if (Width != 0)
					Width = 0;
				return;
			}
			int width = Parent != null ? Parent.ClientSize.Width : Width;
			List<Bar> shown = new List<Bar>();
			foreach (Bar bar in bars)
			{
				if (bar.strip == null)
					continue;
				bar.strip.Visible = bar.Visible;
				if (bar.Visible)
					shown.Add(bar);
			}
			// rows by DockRow, the status bar last; bars of a row side by side by DockCol
			shown.Sort(delegate (Bar a, Bar b)
			{
				int sa = (manager != null && a == manager.StatusBar) ? 1 : 0;
				int sb = (manager != null && b == manager.StatusBar) ? 1 : 0;
				if (sa != sb)
					return sa - sb;
				if (a.DockRow != b.DockRow)
					return a.DockRow - b.DockRow;
				if (a.DockCol != b.DockCol)
					return a.DockCol - b.DockCol;
				return bars.IndexOf(a) - bars.IndexOf(b);
			});
			int y = 0;
			int x = 0;
			int rowHeight = 0;
			int row = int.MinValue;
			foreach (Bar bar in shown)
			{
				ToolStrip strip = bar.strip;
				bool whole = bar.OptionsBar.UseWholeRow || (manager != null && (bar == manager.MainMenu || bar == manager.StatusBar));
				int preferred = PreferredWidth(strip);
				if (bar.DockRow != row || (x > 0 && (whole || x + preferred > width)))
				{
					y += rowHeight;
					rowHeight = 0;
					x = 0;
					row = bar.DockRow;
				}
				if (bar.Offset > x && bar.Offset < width)
					x = bar.Offset;
				int w = whole ? width - x : Math.Min(preferred, width - x);
				if (w < 1)
					w = 1;
				int h = bar.OptionsBar.MultiLine ? FlowHeight(strip, w) : LineHeight(strip);
				strip.Bounds = new Rectangle(x, y, w, h);
				x += w;
				rowHeight = Math.Max(rowHeight, h);
			}
			y += rowHeight;
			if (Height != y)
				Height = y;
		}

		private static Size ItemSize(ToolStripItem item)
		{
			Size s = item.GetPreferredSize(Size.Empty);
			return new Size(s.Width + item.Margin.Horizontal, s.Height + item.Margin.Vertical);
		}

		private static int PreferredWidth(ToolStrip strip)
		{
			int w = strip.Padding.Horizontal + 4;
			foreach (ToolStripItem item in strip.Items)
			{
				if (item.Available)
					w += ItemSize(item).Width;
			}
			return w;
		}

		private static int LineHeight(ToolStrip strip)
		{
			int h = 18;
			foreach (ToolStripItem item in strip.Items)
			{
				if (item.Available)
					h = Math.Max(h, ItemSize(item).Height);
			}
			return h + strip.Padding.Vertical + 2;
		}

		private static int FlowHeight(ToolStrip strip, int width)
		{
			int x = 0;
			int lineHeight = 0;
			int total = 0;
			int inner = width - strip.Padding.Horizontal;
			foreach (ToolStripItem item in strip.Items)
			{
				if (!item.Available)
					continue;
				Size s = ItemSize(item);
				if (x > 0 && x + s.Width > inner)
				{
					total += lineHeight;
					x = 0;
					lineHeight = 0;
				}
				x += s.Width;
				lineHeight = Math.Max(lineHeight, s.Height);
			}
			total += Math.Max(lineHeight, 18);
			return total + strip.Padding.Vertical + 2;
		}
	}

	public class BarItem
	{
		private string caption = "";
		private Image glyph = null;
		private bool enabled = true;
		private BarItemVisibility visibility = BarItemVisibility.Always;
		internal BarManager manager = null;
		internal readonly List<ToolStripItem> views = new List<ToolStripItem>();

		public event ItemClickEventHandler ItemClick;

		public string Caption
		{
			get { return caption; }
			set
			{
				caption = value == null ? "" : value;
				UpdateViews();
			}
		}

		public int Id { get; set; }

		public string Name { get; set; }

		public Image Glyph
		{
			get { return glyph; }
			set
			{
				glyph = value;
				UpdateViews();
			}
		}

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				UpdateViews();
			}
		}

		public BarItemVisibility Visibility
		{
			get { return visibility; }
			set
			{
				visibility = value;
				UpdateViews();
			}
		}

		internal virtual ToolStripItem CreateView(LinkPersistInfo link, ViewPlace place)
		{
			ToolStripItem view;
			if (place == ViewPlace.Menu || place == ViewPlace.DropDown)
				view = new ToolStripMenuItem();
			else
				view = new ToolStripButton();
			view.Click += View_Click;
			return view;
		}

		internal virtual void UpdateView(ToolStripItem view)
		{
			ViewTag tag = view.Tag as ViewTag;
			view.Text = caption;
			view.ToolTipText = caption;
			view.Image = glyph;
			view.Enabled = enabled;
			view.Available = visibility == BarItemVisibility.Always && (tag == null || tag.link.visible);
			if (view is ToolStripMenuItem || view is ToolStripLabel)
				view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			else if (glyph != null && caption.Length > 0)
				view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			else if (glyph != null)
				view.DisplayStyle = ToolStripItemDisplayStyle.Image;
			else
				view.DisplayStyle = ToolStripItemDisplayStyle.Text;
		}

		internal void UpdateViews()
		{
			if (views.Count == 0)
				return;
			MethodInvoker update = delegate
			{
				foreach (ToolStripItem view in views.ToArray())
				{
					UpdateView(view);
					ToolStrip owner = view.Owner;
					while (owner is ToolStripDropDown && ((ToolStripDropDown)owner).OwnerItem != null)
						owner = ((ToolStripDropDown)owner).OwnerItem.Owner;
					if (owner != null && owner.Parent is BarDockControl)
						owner.Parent.PerformLayout();
				}
			};
			if (manager != null)
				manager.RunOnHost(update);
			else
				update();
		}

		// Makes new views for the links in place of the old ones (an edit item whose editor changed).
		internal void RecreateViews()
		{
			foreach (ToolStripItem old in views.ToArray())
			{
				ViewTag tag = old.Tag as ViewTag;
				ToolStrip owner = old.Owner;
				views.Remove(old);
				if (owner == null || tag == null)
					continue;
				int index = owner.Items.IndexOf(old);
				ToolStripItem view = CreateView(tag.link, tag.place);
				view.Tag = tag;
				owner.Items.RemoveAt(index);
				owner.Items.Insert(index, view);
				views.Add(view);
				UpdateView(view);
				old.Dispose();
				if (owner.Parent is BarDockControl)
					owner.Parent.PerformLayout();
			}
		}

		protected void RaiseItemClick()
		{
			if (ItemClick != null)
				ItemClick(this, new ItemClickEventArgs());
		}

		private void View_Click(object sender, EventArgs e)
		{
			RaiseItemClick();
		}
	}

	public class BarButtonItem : BarItem
	{
	}

	public class BarLargeButtonItem : BarButtonItem
	{
		internal override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			view.ImageScaling = ToolStripItemImageScaling.None;
		}
	}

	public class BarCheckItem : BarItem
	{
		private bool isChecked = false;

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				isChecked = value;
				UpdateViews();
			}
		}

		internal override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			if (view is ToolStripMenuItem)
				((ToolStripMenuItem)view).Checked = isChecked;
			else if (view is ToolStripButton)
				((ToolStripButton)view).Checked = isChecked;
		}
	}

	public class BarStaticItem : BarItem
	{
		private StringAlignment textAlignment = StringAlignment.Center;
		private BorderStyles border;

		public StringAlignment TextAlignment
		{
			get { return textAlignment; }
			set
			{
				textAlignment = value;
				UpdateViews();
			}
		}

		public BorderStyles Border
		{
			get { return border; }
			set
			{
				border = value;
				UpdateViews();
			}
		}

		internal override ToolStripItem CreateView(LinkPersistInfo link, ViewPlace place)
		{
			ToolStripLabel view = place == ViewPlace.Status ? new ToolStripStatusLabel() : new ToolStripLabel();
			view.Click += delegate { RaiseItemClick(); };
			return view;
		}

		internal override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			if (textAlignment == StringAlignment.Near)
				view.TextAlign = ContentAlignment.MiddleLeft;
			else if (textAlignment == StringAlignment.Far)
				view.TextAlign = ContentAlignment.MiddleRight;
			else
				view.TextAlign = ContentAlignment.MiddleCenter;
			ToolStripStatusLabel label = view as ToolStripStatusLabel;
			if (label != null)
			{
				label.BorderSides = border == BorderStyles.NoBorder ? ToolStripStatusLabelBorderSides.None : ToolStripStatusLabelBorderSides.All;
				label.BorderStyle = Border3DStyle.SunkenOuter;
			}
		}
	}

	public class BarSubItem : BarItem
	{
		private readonly LinksInfo linksPersistInfo = new LinksInfo();

		public BarSubItem()
		{
			linksPersistInfo.Changed += delegate
			{
				if (manager != null)
					manager.Changed();
			};
		}

		public LinksInfo LinksPersistInfo
		{
			get { return linksPersistInfo; }
		}

		internal override ToolStripItem CreateView(LinkPersistInfo link, ViewPlace place)
		{
			ToolStripDropDownItem view;
			if (place == ViewPlace.Menu || place == ViewPlace.DropDown)
				view = new ToolStripMenuItem();
			else
				view = new ToolStripDropDownButton();
			foreach (LinkPersistInfo sub in linksPersistInfo)
			{
				if (sub.Item == null || sub.Item == this)
					continue;
				if (manager != null)
					manager.AddLinkView(view.DropDownItems, sub, ViewPlace.DropDown);
			}
			return view;
		}
	}

	public class BarEditItem : BarItem
	{
		private RepositoryItem edit = null;
		private object editValue = null;
		private Font ownFont = null;
		private bool useOwnFont = false;
		private bool showing = false;

		public event EventHandler EditValueChanged;
		public event ItemCancelEventHandler ShowingEditor;

		public RepositoryItem Edit
		{
			get { return edit; }
			set
			{
				edit = value;
				RecreateViews();
			}
		}

		public object EditValue
		{
			get { return editValue; }
			set
			{
				bool changed = !object.Equals(editValue, value);
				editValue = value;
				UpdateViews();
				if (changed && EditValueChanged != null)
					EditValueChanged(this, EventArgs.Empty);
			}
		}

		public Font OwnFont
		{
			get { return ownFont; }
			set
			{
				ownFont = value;
				UpdateViews();
			}
		}

		public bool UseOwnFont
		{
			get { return useOwnFont; }
			set
			{
				useOwnFont = value;
				UpdateViews();
			}
		}

		internal override ToolStripItem CreateView(LinkPersistInfo link, ViewPlace place)
		{
			Control editor;
			RepositoryItemComboBox combo = edit as RepositoryItemComboBox;
			if (combo != null)
			{
				ComboBox box = new ComboBox();
				box.DropDownStyle = ComboBoxStyle.DropDown;
				combo.Attach(box);
				box.SelectionChangeCommitted += delegate
				{
					if (box.SelectedIndex >= 0)
						Commit(box.SelectedItem);
				};
				editor = box;
			}
			else if (edit is RepositoryItemCheckEdit)
			{
				CheckBox check = new CheckBox();
				check.Click += delegate { Commit(check.Checked); };
				editor = check;
			}
			else if (edit is RepositoryItemProgressBar)
			{
				editor = new ProgressBar();
			}
			else
			{
				editor = new TextBox();
			}
			if (editor is TextBox || editor is ComboBox)
			{
				editor.KeyDown += delegate (object sender, KeyEventArgs e)
				{
					if (e.KeyCode == Keys.Enter)
						CommitText(editor);
				};
				editor.Leave += delegate { CommitText(editor); };
			}
			editor.MouseDown += Editor_MouseDown;
			int width = link.width > 0 ? link.width : 100;
			editor.Size = new Size(width, editor.Height);
			editor.MinimumSize = new Size(width, 0);
			ToolStripControlHost view = new ToolStripControlHost(editor);
			view.AutoSize = false;
			view.Size = new Size(editor.Width, editor.Height);
			return view;
		}

		internal override void UpdateView(ToolStripItem view)
		{
			ViewTag tag = view.Tag as ViewTag;
			view.Enabled = Enabled;
			view.Available = Visibility == BarItemVisibility.Always && (tag == null || tag.link.visible);
			ToolStripControlHost host = view as ToolStripControlHost;
			if (host == null)
				return;
			Control editor = host.Control;
			if (useOwnFont && ownFont != null)
				editor.Font = ownFont;
			string text = editValue == null ? "" : editValue.ToString();
			ComboBox box = editor as ComboBox;
			if (box != null)
			{
				int index = editValue == null ? -1 : box.Items.IndexOf(editValue);
				if (box.SelectedIndex != index)
					box.SelectedIndex = index;
				if (box.Text != text)
					box.Text = text;
			}
			else if (editor is CheckBox)
			{
				bool check = false;
				try
				{
					check = editValue != null && Convert.ToBoolean(editValue);
				}
				catch (FormatException)
				{
				}
				((CheckBox)editor).Checked = check;
			}
			else if (editor is ProgressBar)
			{
				ProgressBar bar = (ProgressBar)editor;
				int value = 0;
				try
				{
					value = editValue == null ? 0 : Convert.ToInt32(editValue);
				}
				catch (FormatException)
				{
				}
				bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, value));
			}
			else if (editor.Text != text)
			{
				editor.Text = text;
			}
			host.Size = new Size(editor.Width, editor.Height);
		}

		private void CommitText(Control editor)
		{
			string text = editor.Text;
			if (text == (editValue == null ? "" : editValue.ToString()))
				return;
			object value = text;
			ComboBox box = editor as ComboBox;
			if (box != null)
			{
				foreach (object item in box.Items)
				{
					if (item != null && item.ToString() == text)
					{
						value = item;
						break;
					}
				}
			}
			Commit(value);
		}

		private void Commit(object value)
		{
			EditValue = value;
		}

		/// <summary>
		/// In this stub, ShowingEditor is raised on a mouse press in an editor that is always
		/// shown, and Cancel only moves focus to the editor's parent. In DevExpress, Cancel keeps
		/// the in-place editor from opening.
		/// </summary>
		private void Editor_MouseDown(object sender, MouseEventArgs e)
		{
			if (showing || ShowingEditor == null)
				return;
			showing = true;
			try
			{
				ItemCancelEventArgs args = new ItemCancelEventArgs();
				ShowingEditor(this, args);
				if (args.Cancel && ((Control)sender).Parent != null)
					((Control)sender).Parent.Focus();
			}
			finally
			{
				showing = false;
			}
		}
	}
}
