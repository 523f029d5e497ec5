/*
 * Builds a fixed-size password dialog with a masked text box; OK and Cancel close it by setting
 * DialogResult, and Enter and Escape press them through AcceptButton and CancelButton.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GalmeLio
{
	/// <summary>
	/// Asks for a password. The caller reads textEdit_PassWord after ShowDialog returns OK and
	/// checks it.
	/// </summary>
	public class PassWordForm : System.Windows.Forms.Form
	{
		public DevExpress.XtraEditors.TextEdit textEdit_PassWord;
		private System.Windows.Forms.Label label_PassWord;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		private System.ComponentModel.Container components = null;

		public PassWordForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// components stays null because InitializeComponent never creates it, so the null check
		/// skips disposing it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.textEdit_PassWord = new DevExpress.XtraEditors.TextEdit();
			this.label_PassWord = new System.Windows.Forms.Label();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_PassWord.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// label_PassWord
			// 
			this.label_PassWord.Location = new System.Drawing.Point(16, 20);
			this.label_PassWord.Name = "label_PassWord";
			this.label_PassWord.Size = new System.Drawing.Size(80, 21);
			this.label_PassWord.TabIndex = 0;
			this.label_PassWord.Text = "PassWord";
			this.label_PassWord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textEdit_PassWord
			// 
			this.textEdit_PassWord.EditValue = "";
			this.textEdit_PassWord.Location = new System.Drawing.Point(104, 20);
			this.textEdit_PassWord.Name = "textEdit_PassWord";
			this.textEdit_PassWord.Properties.PasswordChar = '*';
			this.textEdit_PassWord.Size = new System.Drawing.Size(200, 21);
			this.textEdit_PassWord.TabIndex = 1;
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(64, 64);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(96, 28);
			this.simpleButton_OK.TabIndex = 2;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(176, 64);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(96, 28);
			this.simpleButton_Cancel.TabIndex = 3;
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			// 
			// PassWordForm
			// 
			this.AcceptButton = this.simpleButton_OK;
			this.CancelButton = this.simpleButton_Cancel;
			this.ClientSize = new System.Drawing.Size(328, 108);
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.textEdit_PassWord);
			this.Controls.Add(this.label_PassWord);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PassWordForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "PassWord";
			((System.ComponentModel.ISupportInitialize)(this.textEdit_PassWord.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
