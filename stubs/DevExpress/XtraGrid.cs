// Stands in for DevExpress.XtraGrid (not available here): the grid control shows the rows of its list
// through a Windows Forms DataGridView in virtual mode; its view makes one column per public property of
// the list items, edited cells are written back into the items, and bands are drawn above the columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
	public class GridEmbeddedNavigator
	{
		public string Name { get; set; }
	}

	public class GridControl : UserControl, ISupportInitialize
	{
		internal readonly DataGridView grid = new DataGridView();
		private readonly Panel bandHeader = new Panel();
		private readonly ComboBox comboEditor = new ComboBox();
		private readonly GridEmbeddedNavigator embeddedNavigator = new GridEmbeddedNavigator();
		private readonly Dictionary<string, PropertyInfo> properties = new Dictionary<string, PropertyInfo>();
		private object dataSource = null;
		private IList list = null;
		internal Type itemType = null;
		private GridView mainView = null;
		private bool layoutDirty = false;
		private bool layoutPosted = false;
		private bool refreshPosted = false;
		private bool editing = false;
		private object pendingValue = null;
		private bool hasPendingValue = false;
		private int comboRow = -1;
		private GridColumn comboColumn = null;

		public GridControl()
		{
			grid.Dock = DockStyle.Fill;
			grid.VirtualMode = true;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.AllowUserToResizeRows = false;
			grid.RowHeadersWidth = 24;
			grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
			grid.BackgroundColor = SystemColors.Window;
			grid.CellValueNeeded += Grid_CellValueNeeded;
			grid.CellValuePushed += Grid_CellValuePushed;
			grid.CellBeginEdit += Grid_CellBeginEdit;
			grid.CellEndEdit += delegate { editing = false; };
			grid.CellValidating += Grid_CellValidating;
			grid.CellClick += Grid_CellClick;
			grid.CurrentCellDirtyStateChanged += Grid_CurrentCellDirtyStateChanged;
			grid.CellContentClick += Grid_CurrentCellDirtyStateChanged;
			grid.DataError += delegate (object sender, DataGridViewDataErrorEventArgs e)
			{
				e.ThrowException = false;
				if (e.RowIndex >= 0 && e.RowIndex < grid.RowCount && e.Exception != null)
					grid.Rows[e.RowIndex].ErrorText = e.Exception.Message;
			};
			grid.Scroll += delegate
			{
				HideComboEditor();
				bandHeader.Invalidate();
			};
			grid.ColumnWidthChanged += delegate { bandHeader.Invalidate(); };
			grid.Resize += delegate { bandHeader.Invalidate(); };

			bandHeader.Dock = DockStyle.Top;
			bandHeader.Height = 20;
			bandHeader.Visible = false;
			bandHeader.Paint += BandHeader_Paint;

			comboEditor.DropDownStyle = ComboBoxStyle.DropDown;
			comboEditor.Visible = false;
			comboEditor.SelectionChangeCommitted += delegate { CommitComboEditor(true); };
			// Enter is the editor's own key, not the grid's (which would move the row).
			comboEditor.PreviewKeyDown += delegate (object sender, PreviewKeyDownEventArgs e) { e.IsInputKey |= e.KeyCode == Keys.Enter; };
			comboEditor.KeyDown += delegate (object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter)
					CommitComboEditor(true);
				else if (e.KeyCode == Keys.Escape)
					HideComboEditor();
			};
			comboEditor.Leave += delegate { CommitComboEditor(false); };
			grid.Controls.Add(comboEditor);

			Controls.Add(grid);
			Controls.Add(bandHeader);
			grid.BringToFront();
		}

		public object DataSource
		{
			get { return dataSource; }
			set
			{
				IXtraListNotify notify = list as IXtraListNotify;
				if (notify != null)
					notify.ListChanged -= List_ListChanged;
				dataSource = value;
				// Only an IList gives rows in this stub. A source that is only an IListSource,
				// such as a DataTable, leaves the grid empty, whereas DevExpress binds to it.
				list = value as IList;
				itemType = ItemTypeOf(list);
				notify = list as IXtraListNotify;
				if (notify != null)
					notify.ListChanged += List_ListChanged;
				if (mainView != null && mainView.Columns.Count == 0 && itemType != null)
					mainView.PopulateColumns(itemType);
				ApplyLayout();
			}
		}

		public GridView MainView
		{
			get { return mainView; }
			set
			{
				mainView = value;
				if (value != null && value.GridControl != this)
					value.GridControl = this;
				LayoutChanged();
			}
		}

		public GridEmbeddedNavigator EmbeddedNavigator
		{
			get { return embeddedNavigator; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		// Shows the rows again as the list holds them now.
		public void RefreshDataSource()
		{
			if (IsHandleCreated && InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(RefreshDataSource));
				return;
			}
			if (itemType == null && list != null)
			{
				itemType = ItemTypeOf(list);
				if (itemType != null && mainView != null && mainView.Columns.Count == 0)
				{
					mainView.PopulateColumns(itemType);
					layoutDirty = true;
				}
			}
			if (layoutDirty)
				ApplyLayout();
			else
				RefreshRows();
		}

		internal int FocusedRow
		{
			get { return grid.CurrentCellAddress.Y; }
		}

		internal GridColumn FocusedColumn
		{
			get
			{
				if (comboEditor.Visible && comboColumn != null)
					return comboColumn;
				int c = grid.CurrentCellAddress.X;
				if (c < 0 || c >= grid.Columns.Count)
					return null;
				return grid.Columns[c].Tag as GridColumn;
			}
		}

		// Column changes are gathered and shown together.
		internal void LayoutChanged()
		{
			layoutDirty = true;
			if (layoutPosted || !IsHandleCreated)
				return;
			layoutPosted = true;
			BeginInvoke(new MethodInvoker(delegate
			{
				layoutPosted = false;
				if (layoutDirty)
					ApplyLayout();
			}));
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (layoutDirty)
				ApplyLayout();
			else
				RefreshRows();
		}

		private static Type ItemTypeOf(IList list)
		{
			if (list == null)
				return null;
			foreach (PropertyInfo p in list.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				ParameterInfo[] index = p.GetIndexParameters();
				if (index.Length == 1 && index[0].ParameterType == typeof(int) && p.PropertyType != typeof(object))
					return p.PropertyType;
			}
			if (list.Count > 0 && list[0] != null)
				return list[0].GetType();
			return null;
		}

		private PropertyInfo PropertyOf(Type type, string name)
		{
			if (type == null || name == null)
				return null;
			string key = type.FullName + "." + name;
			PropertyInfo found;
			if (properties.TryGetValue(key, out found))
				return found;
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (p.Name == name && p.GetIndexParameters().Length == 0)
				{
					found = p;
					break;
				}
			}
			properties[key] = found;
			return found;
		}

		private void ApplyLayout()
		{
			layoutDirty = false;
			HideComboEditor();
			if (grid.IsCurrentCellInEditMode)
				grid.CancelEdit();
			editing = false;
			grid.Rows.Clear();
			grid.Columns.Clear();
			if (mainView == null)
				return;
			bool autoWidth = mainView.OptionsView.ColumnAutoWidth;
			grid.AutoSizeColumnsMode = autoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
			grid.MultiSelect = mainView.OptionsSelection.MultiSelect;
			foreach (GridColumn column in mainView.ShownColumns())
			{
				PropertyInfo p = PropertyOf(itemType, column.FieldName);
				DataGridViewColumn c;
				if (p != null && p.PropertyType == typeof(bool))
					c = new DataGridViewCheckBoxColumn();
				else
					c = new DataGridViewTextBoxColumn();
				c.Name = column.FieldName;
				c.HeaderText = column.Caption;
				c.Tag = column;
				// Columns here can never be sorted, whatever OptionsCustomization.AllowSort holds.
				// In DevExpress, clicking a header sorts the column when AllowSort is on.
				c.SortMode = DataGridViewColumnSortMode.NotSortable;
				c.MinimumWidth = Math.Max(2, column.MinWidth);
				c.Width = Math.Max(c.MinimumWidth, column.Width);
				if (autoWidth)
					c.FillWeight = Math.Max(1, column.Width);
				c.ReadOnly = column.IsReadOnly(p);
				grid.Columns.Add(c);
				if (column.band != null && column.band.Fixed == FixedStyle.Left)
					c.Frozen = true;
			}
			BandedGridView banded = mainView as BandedGridView;
			if (banded != null)
			{
				if (banded.ColumnPanelRowHeight > 0)
					grid.ColumnHeadersHeight = banded.ColumnPanelRowHeight + 4;
				if (banded.RowHeight > 0)
					grid.RowTemplate.Height = banded.RowHeight;
			}
			bandHeader.Visible = banded != null && banded.Bands.Count > 0;
			bandHeader.Invalidate();
			RefreshRows();
		}

		private void RefreshRows()
		{
			int count = list == null ? 0 : list.Count;
			if (grid.Columns.Count == 0)
			{
				grid.Rows.Clear();
				return;
			}
			if (grid.RowCount != count)
			{
				HideComboEditor();
				grid.RowCount = count;
			}
			grid.Invalidate();
		}

		private void List_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (!IsHandleCreated)
				return;
			if (refreshPosted)
				return;
			refreshPosted = true;
			BeginInvoke(new MethodInvoker(delegate
			{
				refreshPosted = false;
				RefreshRows();
			}));
		}

		private object ItemAt(int row)
		{
			IList l = list;
			if (l == null || row < 0 || row >= l.Count)
				return null;
			try
			{
				return l[row];
			}
			catch (ArgumentOutOfRangeException)
			{
				return null;
			}
		}

		private GridColumn ColumnAt(int index)
		{
			if (index < 0 || index >= grid.Columns.Count)
				return null;
			return grid.Columns[index].Tag as GridColumn;
		}

		private void Grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			object item = ItemAt(e.RowIndex);
			GridColumn column = ColumnAt(e.ColumnIndex);
			if (item == null || column == null)
				return;
			PropertyInfo p = PropertyOf(item.GetType(), column.FieldName);
			if (p == null)
				return;
			try
			{
				e.Value = p.GetValue(item, null);
			}
			catch (TargetInvocationException)
			{
				e.Value = null;
			}
		}

		private static object ConvertTo(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return Enum.Parse(type, value.ToString(), true);
			return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
		}

		private void WriteValue(int row, GridColumn column, object value)
		{
			object item = ItemAt(row);
			if (item == null || column == null)
				return;
			PropertyInfo p = PropertyOf(item.GetType(), column.FieldName);
			if (p == null || !p.CanWrite)
				return;
			p.SetValue(item, ConvertTo(value, p.PropertyType), null);
		}

		private void Grid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			object value = hasPendingValue ? pendingValue : e.Value;
			hasPendingValue = false;
			WriteValue(e.RowIndex, ColumnAt(e.ColumnIndex), value);
		}

		// The value as the column's property takes it; throws when the text does not convert.
		private object ParseValue(GridColumn column, object value)
		{
			PropertyInfo p = PropertyOf(itemType, column.FieldName);
			if (p == null)
				return value;
			if (value is string && ((string)value).Length == 0 && p.PropertyType.IsValueType)
				throw new FormatException();
			return ConvertTo(value, p.PropertyType);
		}

		// Raises ValidatingEditor; returns the value to write, or sets error when the value is refused.
		private bool ValidateValue(GridColumn column, object raw, out object value, out string error)
		{
			error = "";
			try
			{
				value = ParseValue(column, raw);
			}
			catch (Exception ex)
			{
				if (!(ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException))
					throw;
				value = raw;
				error = "Invalid value";
				return false;
			}
			if (mainView == null)
				return true;
			BaseContainerValidateEditorEventArgs args = new BaseContainerValidateEditorEventArgs(value);
			mainView.RaiseValidatingEditor(args);
			value = args.Value;
			if (!args.Valid)
			{
				error = args.ErrorText.Length > 0 ? args.ErrorText : "Invalid value";
				return false;
			}
			return true;
		}

		private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			GridColumn column = ColumnAt(e.ColumnIndex);
			if (column != null && mainView != null)
			{
				CustomRowCellEditEventArgs args = new CustomRowCellEditEventArgs(column);
				mainView.RaiseCustomRowCellEdit(args);
				// Only a combo box item changes the editor here. Any other repository item that a
				// handler assigns is ignored and the plain text cell is used, whereas DevExpress
				// edits the cell with whatever editor the item describes.
				RepositoryItemComboBox combo = args.RepositoryItem as RepositoryItemComboBox;
				if (combo != null)
				{
					e.Cancel = true;
					ShowComboEditor(e.RowIndex, e.ColumnIndex, column, combo);
					return;
				}
			}
			editing = true;
		}

		private void Grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (!editing || !grid.IsCurrentCellInEditMode)
				return;
			GridColumn column = ColumnAt(e.ColumnIndex);
			if (column == null)
				return;
			object value;
			string error;
			DataGridViewRow row = grid.Rows[e.RowIndex];
			if (ValidateValue(column, e.FormattedValue, out value, out error))
			{
				row.ErrorText = "";
				pendingValue = value;
				hasPendingValue = true;
			}
			else
			{
				row.ErrorText = error;
				e.Cancel = true;
			}
		}

		private void Grid_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0 || grid.Columns[e.ColumnIndex].ReadOnly)
				return;
			if (!grid.IsCurrentCellInEditMode)
				grid.BeginEdit(true);
		}

		// A check box writes into its item at once (Mono's grid raises no dirty event for it, only CellContentClick).
		private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			if (grid.IsCurrentCellInEditMode && grid.CurrentCell is DataGridViewCheckBoxCell)
				grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		private void ShowComboEditor(int row, int col, GridColumn column, RepositoryItemComboBox combo)
		{
			comboRow = row;
			comboColumn = column;
			comboEditor.Items.Clear();
			foreach (object item in combo.Items)
				comboEditor.Items.Add(item);
			object value = null;
			object item0 = ItemAt(row);
			PropertyInfo p = item0 == null ? null : PropertyOf(item0.GetType(), column.FieldName);
			if (p != null)
				value = p.GetValue(item0, null);
			comboEditor.Text = value == null ? "" : value.ToString();
			Rectangle r = grid.GetCellDisplayRectangle(col, row, false);
			comboEditor.Bounds = new Rectangle(r.X, r.Y, r.Width, comboEditor.Height);
			comboEditor.Visible = true;
			comboEditor.BringToFront();
			comboEditor.Focus();
		}

		private void HideComboEditor()
		{
			if (!comboEditor.Visible)
				return;
			comboColumn = null;
			comboRow = -1;
			comboEditor.Visible = false;
		}

		private void CommitComboEditor(bool keepOnError)
		{
			if (!comboEditor.Visible || comboColumn == null)
				return;
			object raw = comboEditor.SelectedIndex >= 0 ? comboEditor.SelectedItem : comboEditor.Text;
			object value;
			string error;
			int row = comboRow;
			if (row >= 0 && row < grid.RowCount)
			{
				if (ValidateValue(comboColumn, raw, out value, out error))
				{
					grid.Rows[row].ErrorText = "";
					WriteValue(row, comboColumn, value);
				}
				else
				{
					grid.Rows[row].ErrorText = error;
					if (keepOnError)
					{
						MessageBox.Show(error);
						comboEditor.Focus();
						return;
					}
				}
			}
			HideComboEditor();
			grid.Invalidate();
			if (keepOnError)
				grid.Focus();
		}

		private void BandHeader_Paint(object sender, PaintEventArgs e)
		{
			BandedGridView banded = mainView as BandedGridView;
			if (banded == null)
				return;
			Graphics g = e.Graphics;
			foreach (GridBand band in banded.Bands)
			{
				Rectangle span = Rectangle.Empty;
				for (int i = 0; i < grid.Columns.Count; i++)
				{
					GridColumn column = grid.Columns[i].Tag as GridColumn;
					if (column == null || column.band != band)
						continue;
					Rectangle r = grid.GetColumnDisplayRectangle(i, false);
					if (r.Width <= 0)
						continue;
					span = span.IsEmpty ? r : Rectangle.Union(span, r);
				}
				if (span.Width <= 0)
					continue;
				Rectangle box = new Rectangle(span.X + grid.Left, 0, span.Width - 1, bandHeader.Height - 1);
				g.FillRectangle(SystemBrushes.Control, box);
				g.DrawRectangle(SystemPens.ControlDark, box);
				TextRenderer.DrawText(g, band.Caption, Font, box, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	[Flags]
	public enum ColumnOptions { ReadOnly = 1, CanFiltered = 2 }

	// 0 stands for "not set" (not fixed)
	public enum FixedStyle { Left = 1 }

	public class OptionsColumn
	{
		private readonly GridColumn column;
		private bool allowEdit = true;

		internal OptionsColumn(GridColumn column)
		{
			this.column = column;
		}

		public bool AllowEdit
		{
			get { return allowEdit; }
			set
			{
				allowEdit = value;
				column.Changed();
			}
		}
	}

	public class GridColumn
	{
		private string fieldName = "";
		private string caption = "";
		private int visibleIndex = -1;
		private int width = 75;
		private int minWidth = 20;
		private ColumnOptions options;
		private readonly OptionsColumn optionsColumn;
		internal GridView view = null;
		internal GridBand band = null;

		public GridColumn()
		{
			optionsColumn = new OptionsColumn(this);
		}

		public string FieldName
		{
			get { return fieldName; }
			set
			{
				fieldName = value == null ? "" : value;
				Changed();
			}
		}

		public string Caption
		{
			get { return caption; }
			set
			{
				caption = value == null ? "" : value;
				Changed();
			}
		}

		// -1 hides the column; the shown ones go in the order of their indexes.
		public int VisibleIndex
		{
			get { return visibleIndex; }
			set
			{
				visibleIndex = value;
				Changed();
			}
		}

		public int Width
		{
			get { return width; }
			set
			{
				width = value;
				Changed();
			}
		}

		public int MinWidth
		{
			get { return minWidth; }
			set
			{
				minWidth = value;
				Changed();
			}
		}

		public ColumnOptions Options
		{
			get { return options; }
			set
			{
				options = value;
				Changed();
			}
		}

		public OptionsColumn OptionsColumn
		{
			get { return optionsColumn; }
		}

		internal bool IsReadOnly(PropertyInfo property)
		{
			if ((options & ColumnOptions.ReadOnly) != 0 || !optionsColumn.AllowEdit)
				return true;
			return property == null || !property.CanWrite || property.GetSetMethod() == null;
		}

		internal void Changed()
		{
			GridView v = view != null ? view : (band != null ? band.view : null);
			if (v != null)
				v.Changed();
		}
	}

	public class GridColumnCollection : IEnumerable
	{
		private readonly GridView view;
		private readonly List<GridColumn> list = new List<GridColumn>();

		internal GridColumnCollection(GridView view)
		{
			this.view = view;
		}

		public GridColumn this[int index]
		{
			get { return list[index]; }
		}

		public GridColumn this[string fieldName]
		{
			get
			{
				foreach (GridColumn column in list)
				{
					if (column.FieldName == fieldName)
						return column;
				}
				return null;
			}
		}

		public int Count
		{
			get { return list.Count; }
		}

		public void Clear()
		{
			foreach (GridColumn column in list)
				column.view = null;
			list.Clear();
			view.Changed();
		}

		/// <summary>
		/// Add is internal in this stub, so code outside the library can only get columns through
		/// PopulateColumns. In DevExpress, GridColumnCollection.Add is public.
		/// </summary>
		internal void Add(GridColumn column)
		{
			column.view = view;
			list.Add(column);
			view.Changed();
		}

		internal int IndexOf(GridColumn column)
		{
			return list.IndexOf(column);
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

	public class CustomRowCellEditEventArgs : EventArgs
	{
		private readonly GridColumn column;

		internal CustomRowCellEditEventArgs(GridColumn column)
		{
			this.column = column;
		}

		public GridColumn Column
		{
			get { return column; }
		}

		public RepositoryItem RepositoryItem { get; set; }
	}

	public class GridOptionsView
	{
		private readonly GridView view;
		private bool columnAutoWidth = true;

		internal GridOptionsView(GridView view)
		{
			this.view = view;
		}

		/// <summary>
		/// These three flags are only stored, and no layout code here reads them. In DevExpress,
		/// ShowGroupPanel is on by default and shows the group panel above the column headers.
		/// </summary>
		public bool ShowGroupPanel { get; set; }
		public bool ShowFilterPanel { get; set; }
		public bool ShowGroupedColumns { get; set; }

		public bool ColumnAutoWidth
		{
			get { return columnAutoWidth; }
			set
			{
				columnAutoWidth = value;
				view.Changed();
			}
		}
	}

	public class GridOptionsCustomization
	{
		public bool AllowSort { get; set; }
	}

	public class GridOptionsSelection
	{
		private readonly GridView view;
		private bool multiSelect = false;

		internal GridOptionsSelection(GridView view)
		{
			this.view = view;
		}

		public bool MultiSelect
		{
			get { return multiSelect; }
			set
			{
				multiSelect = value;
				view.Changed();
			}
		}
	}

	public class GridView : ISupportInitialize
	{
		private GridControl gridControl = null;
		private readonly GridColumnCollection columns;
		private readonly GridOptionsView optionsView;
		private readonly GridOptionsCustomization optionsCustomization = new GridOptionsCustomization();
		private readonly GridOptionsSelection optionsSelection;

		public event BaseContainerValidateEditorEventHandler ValidatingEditor;
		public event CustomRowCellEditEventHandler CustomRowCellEdit;

		public GridView()
		{
			columns = new GridColumnCollection(this);
			optionsView = new GridOptionsView(this);
			optionsSelection = new GridOptionsSelection(this);
		}

		public GridControl GridControl
		{
			get { return gridControl; }
			set
			{
				gridControl = value;
				if (value != null && value.MainView != this)
					value.MainView = this;
			}
		}

		public string Name { get; set; }

		public string GroupPanelText { get; set; }

		public int DetailHeight { get; set; }

		public GridColumnCollection Columns
		{
			get { return columns; }
		}

		// The row of the focused cell, -1 when there is none.
		public int FocusedRowHandle
		{
			// Here a row index stands in for the handle, and the stub gives -1 when nothing is
			// focused. DevExpress gives GridControl.InvalidRowHandle (int.MinValue) instead.
			get { return gridControl == null ? -1 : gridControl.FocusedRow; }
		}

		public GridColumn FocusedColumn
		{
			get { return gridControl == null ? null : gridControl.FocusedColumn; }
		}

		public GridOptionsView OptionsView
		{
			get { return optionsView; }
		}

		public GridOptionsCustomization OptionsCustomization
		{
			get { return optionsCustomization; }
		}

		public GridOptionsSelection OptionsSelection
		{
			get { return optionsSelection; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		internal void Changed()
		{
			if (gridControl != null && gridControl.MainView == this)
				gridControl.LayoutChanged();
		}

		internal void PopulateColumns(Type itemType)
		{
			HashSet<string> names = new HashSet<string>();
			int index = 0;
			foreach (PropertyInfo p in itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!p.CanRead || p.GetIndexParameters().Length > 0 || !names.Add(p.Name))
					continue;
				GridColumn column = new GridColumn();
				column.FieldName = p.Name;
				column.Caption = p.Name;
				column.VisibleIndex = index++;
				columns.Add(column);
			}
		}

		internal virtual List<GridColumn> ShownColumns()
		{
			List<GridColumn> shown = new List<GridColumn>();
			foreach (GridColumn column in columns)
			{
				if (column.VisibleIndex >= 0)
					shown.Add(column);
			}
			SortByVisibleIndex(shown);
			return shown;
		}

		internal static void SortByVisibleIndex(List<GridColumn> shown)
		{
			List<GridColumn> order = new List<GridColumn>(shown);
			shown.Sort(delegate (GridColumn a, GridColumn b)
			{
				if (a.VisibleIndex != b.VisibleIndex)
					return a.VisibleIndex - b.VisibleIndex;
				return order.IndexOf(a) - order.IndexOf(b);
			});
		}

		internal void RaiseValidatingEditor(BaseContainerValidateEditorEventArgs e)
		{
			if (ValidatingEditor != null)
				ValidatingEditor(this, e);
		}

		internal void RaiseCustomRowCellEdit(CustomRowCellEditEventArgs e)
		{
			if (CustomRowCellEdit != null)
				CustomRowCellEdit(this, e);
		}
	}
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
	public class BandedGridColumn : GridColumn
	{
	}

	public class GridBandColumnCollection
	{
		private readonly GridBand band;
		internal readonly List<BandedGridColumn> list = new List<BandedGridColumn>();

		internal GridBandColumnCollection(GridBand band)
		{
			this.band = band;
		}

		public void Add(BandedGridColumn column)
		{
			column.band = band;
			list.Add(column);
			column.Changed();
		}
	}

	public class GridBand
	{
		private string caption = "";
		private FixedStyle fixedStyle;
		private readonly GridBandColumnCollection columns;
		internal BandedGridView view = null;

		public GridBand()
		{
			columns = new GridBandColumnCollection(this);
		}

		public string Caption
		{
			get { return caption; }
			set
			{
				caption = value == null ? "" : value;
				if (view != null)
					view.Changed();
			}
		}

		public FixedStyle Fixed
		{
			get { return fixedStyle; }
			set
			{
				fixedStyle = value;
				if (view != null)
					view.Changed();
			}
		}

		/// <summary>
		/// The value is only stored here, and a band's width is never limited by it. DevExpress
		/// keeps the band at least this wide.
		/// </summary>
		public int MinWidth { get; set; }

		public GridBandColumnCollection Columns
		{
			get { return columns; }
		}
	}

	public class GridBandCollection : IEnumerable
	{
		private readonly BandedGridView view;
		private readonly List<GridBand> list = new List<GridBand>();

		internal GridBandCollection(BandedGridView view)
		{
			this.view = view;
		}

		public void Add(GridBand band)
		{
			band.view = view;
			list.Add(band);
			view.Changed();
		}

		public void Clear()
		{
			foreach (GridBand band in list)
				band.view = null;
			list.Clear();
			view.Changed();
		}

		internal int Count
		{
			get { return list.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	// Shows the columns of its bands, band after band.
	public class BandedGridView : GridView
	{
		private readonly GridBandCollection bands;
		private int columnPanelRowHeight = 0;
		private int rowHeight = 0;

		public BandedGridView()
		{
			bands = new GridBandCollection(this);
		}

		public GridBandCollection Bands
		{
			get { return bands; }
		}

		public int ColumnPanelRowHeight
		{
			get { return columnPanelRowHeight; }
			set
			{
				columnPanelRowHeight = value;
				Changed();
			}
		}

		public int RowHeight
		{
			get { return rowHeight; }
			set
			{
				rowHeight = value;
				Changed();
			}
		}

		internal override List<GridColumn> ShownColumns()
		{
			if (bands.Count == 0)
				return base.ShownColumns();
			List<GridColumn> shown = new List<GridColumn>();
			foreach (GridBand band in bands)
			{
				List<GridColumn> inBand = new List<GridColumn>();
				foreach (BandedGridColumn column in band.Columns.list)
				{
					if (column.VisibleIndex >= 0)
						inBand.Add(column);
				}
				SortByVisibleIndex(inBand);
				shown.AddRange(inBand);
			}
			return shown;
		}
	}
}
