// Stands in for DevExpress.XtraEditors, .Controls and .Repository (not available here): the editors are
// Windows Forms controls keeping an EditValue; repository items hold the editor settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	/// <summary>
	/// In this stub the editor is a Windows Forms ComboBox and has that control's members and
	/// events. The DevExpress ComboBoxEdit is a button edit with its own drop-down and is not
	/// derived from ComboBox.
	/// </summary>
	public class ComboBoxEdit : ComboBox
	{
		private object editValue = null;
		private bool syncing = false;
		private readonly RepositoryItemComboBox properties = new RepositoryItemComboBox();

		public ComboBoxEdit()
		{
			DropDownStyle = ComboBoxStyle.DropDown;
			properties.owner = this;
			properties.Attach(this);
		}

		public RepositoryItemComboBox Properties
		{
			get { return properties; }
		}

		// Setting a value that is one of the items selects it and raises SelectedIndexChanged and SelectedValueChanged.
		public object EditValue
		{
			get { return editValue; }
			set
			{
				editValue = value;
				int oldIndex = SelectedIndex;
				int index = properties.Items.IndexOf(value);
				ShowEditValue();
				if (index >= 0 && index != oldIndex)
					RaiseSelectionChanged();
			}
		}

		// Raises Validating and, when not cancelled, Validated; returns whether the value passed.
		public bool DoValidate()
		{
			CancelEventArgs e = new CancelEventArgs();
			OnValidating(e);
			if (e.Cancel)
				return false;
			OnValidated(EventArgs.Empty);
			return true;
		}

		internal void ShowEditValue()
		{
			syncing = true;
			try
			{
				int index = properties.Items.IndexOf(editValue);
				if (SelectedIndex != index)
					SelectedIndex = index;
				string text = editValue == null ? "" : editValue.ToString();
				if (Text != text)
					Text = text;
			}
			finally
			{
				syncing = false;
			}
		}

		internal void RunSynced(MethodInvoker action)
		{
			bool was = syncing;
			syncing = true;
			try
			{
				action();
			}
			finally
			{
				syncing = was;
			}
		}

		private void RaiseSelectionChanged()
		{
			base.OnSelectedIndexChanged(EventArgs.Empty);
			base.OnSelectedValueChanged(EventArgs.Empty);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (syncing)
				return;
			if (SelectedIndex >= 0)
				editValue = SelectedItem;
			RaiseSelectionChanged();
		}

		protected override void OnSelectedValueChanged(EventArgs e)
		{
			// raised together with SelectedIndexChanged only
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (syncing)
				return;
			object value = Text;
			foreach (object item in properties.Items)
			{
				if (item != null && item.ToString() == Text)
				{
					value = item;
					break;
				}
			}
			editValue = value;
		}
	}

	/// <summary>
	/// This stub derives from the Windows Forms TextBox, so it has all of that control's members.
	/// The DevExpress TextEdit is a BaseEdit that hosts its own inner text box.
	/// </summary>
	public class TextEdit : TextBox
	{
		private object editValue = null;
		private bool syncing = false;
		private readonly RepositoryItemTextEdit properties = new RepositoryItemTextEdit();

		public event EventHandler EditValueChanged;

		public TextEdit()
		{
			properties.owner = this;
		}

		public RepositoryItemTextEdit Properties
		{
			get { return properties; }
		}

		public object EditValue
		{
			get { return editValue; }
			set
			{
				bool changed = !object.Equals(editValue, value);
				editValue = value;
				syncing = true;
				try
				{
					Text = value == null ? "" : value.ToString();
				}
				finally
				{
					syncing = false;
				}
				if (changed)
					OnEditValueChanged();
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (syncing)
				return;
			editValue = Text;
			OnEditValueChanged();
		}

		private void OnEditValueChanged()
		{
			if (EditValueChanged != null)
				EditValueChanged(this, EventArgs.Empty);
		}
	}

	// Click is raised before the check mark changes.
	public class CheckEdit : CheckBox
	{
		private readonly RepositoryItemCheckEdit properties = new RepositoryItemCheckEdit();

		public CheckEdit()
		{
			AutoCheck = false;
			properties.owner = this;
		}

		public RepositoryItemCheckEdit Properties
		{
			get { return properties; }
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			Checked = !Checked;
		}
	}

	public class SimpleButton : Button
	{
	}

	// Value already holds the new position when Scroll is raised.
	public class HScrollBar : System.Windows.Forms.HScrollBar
	{
		protected override void OnScroll(ScrollEventArgs se)
		{
			if (se.NewValue >= Minimum && se.NewValue <= Maximum && se.NewValue != Value)
				Value = se.NewValue;
			base.OnScroll(se);
		}
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Combo }

	// 0 stands for "not set" (the default border)
	public enum BorderStyles { NoBorder = 1 }

	public class EditorButton
	{
		/// <summary>
		/// The kind passed in is dropped here, so the button keeps nothing. In DevExpress the
		/// button stores it as its Kind and draws itself to match.
		/// </summary>
		public EditorButton(ButtonPredefines kind)
		{
		}
	}

	public class EditorButtonCollection
	{
		private readonly List<EditorButton> list = new List<EditorButton>();

		public void AddRange(EditorButton[] buttons)
		{
			list.AddRange(buttons);
		}
	}

	public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

	public class BaseContainerValidateEditorEventArgs : EventArgs
	{
		private string errorText = "";

		internal BaseContainerValidateEditorEventArgs(object value)
		{
			Value = value;
			Valid = true;
		}

		public object Value { get; set; }

		public bool Valid { get; set; }

		public string ErrorText
		{
			get { return errorText; }
			set { errorText = value == null ? "" : value; }
		}
	}
}

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItem : ISupportInitialize
	{
		internal Control owner = null;

		public bool AutoHeight { get; set; }

		public string Name { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class RepositoryItemCollection
	{
		private readonly List<RepositoryItem> list = new List<RepositoryItem>();

		public void AddRange(RepositoryItem[] items)
		{
			list.AddRange(items);
		}
	}

	public class ComboBoxItemCollection : IEnumerable
	{
		private readonly ArrayList list = new ArrayList();
		// the item added, or null when the list was cleared
		internal event Action<object, bool> Changed;

		public int Add(object item)
		{
			int index = list.Add(item);
			if (Changed != null)
				Changed(item, true);
			return index;
		}

		public void Clear()
		{
			list.Clear();
			if (Changed != null)
				Changed(null, false);
		}

		public bool Contains(object item)
		{
			return list.Contains(item);
		}

		internal int IndexOf(object item)
		{
			return item == null ? -1 : list.IndexOf(item);
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	public class RepositoryItemComboBox : RepositoryItem
	{
		private readonly EditorButtonCollection buttons = new EditorButtonCollection();
		private readonly ComboBoxItemCollection items = new ComboBoxItemCollection();
		private readonly List<ComboBox> editors = new List<ComboBox>();
		private ViewStyle style = null;

		public RepositoryItemComboBox()
		{
			items.Changed += Items_Changed;
		}

		/// <summary>
		/// Buttons added here are only kept in a list, and the stub never draws them. DevExpress
		/// shows each button in the editor.
		/// </summary>
		public EditorButtonCollection Buttons
		{
			get { return buttons; }
		}

		public ComboBoxItemCollection Items
		{
			get { return items; }
		}

		public ViewStyle Style
		{
			get { return style; }
			set
			{
				style = value;
				if (owner != null && value != null)
					value.ApplyTo(owner);
			}
		}

		// Keeps the item list of a combo box equal to Items.
		internal void Attach(ComboBox box)
		{
			editors.Add(box);
			box.Disposed += delegate { editors.Remove(box); };
			foreach (object item in items)
				box.Items.Add(item);
		}

		private void Items_Changed(object item, bool added)
		{
			foreach (ComboBox box in editors.ToArray())
			{
				MethodInvoker update = delegate
				{
					ComboBoxEdit edit = box as ComboBoxEdit;
					if (edit != null)
						edit.RunSynced(delegate { Refill(box, item, added); });
					else
						Refill(box, item, added);
				};
				if (box.IsHandleCreated && box.InvokeRequired)
					box.BeginInvoke(update);
				else
					update();
			}
		}

		private void Refill(ComboBox box, object item, bool added)
		{
			if (added)
			{
				box.Items.Add(item);
				return;
			}
			string text = box.Text;
			box.Items.Clear();
			foreach (object o in items)
				box.Items.Add(o);
			box.Text = text;
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		public char PasswordChar
		{
			get { return owner is TextBox ? ((TextBox)owner).PasswordChar : '\0'; }
			set
			{
				if (owner is TextBox)
					((TextBox)owner).PasswordChar = value;
			}
		}

		public bool Enabled
		{
			get { return owner == null || owner.Enabled; }
			set
			{
				if (owner != null)
					owner.Enabled = value;
			}
		}
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		public string Caption
		{
			get { return owner == null ? "" : owner.Text; }
			set
			{
				if (owner != null)
					owner.Text = value;
			}
		}
	}

	public class RepositoryItemProgressBar : RepositoryItem
	{
	}

	public class RepositoryItemPictureEdit : RepositoryItem
	{
	}

	public class RepositoryItemImageEdit : RepositoryItem
	{
	}

	public class RepositoryItemHyperLinkEdit : RepositoryItem
	{
	}

	public class RepositoryItemButtonEdit : RepositoryItem
	{
	}
}
