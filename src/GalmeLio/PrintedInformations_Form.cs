/*
 * Dialog that shows and edits the title, content, operater and remark text of the DetectorDataList
 * held in curDetectorDataList. The caller must set that field before the form loads. Load copies
 * the four values into the editors, and each editor's change handler writes its text straight
 * back. OK then returns DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Media;

namespace GalmeLio
{
	/// <summary>
	/// Summary description for PrintedInformations_Form.
	/// </summary>
	public class PrintedInformations_Form : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private DevExpress.XtraEditors.TextEdit textEdit_Title;
        private System.Windows.Forms.Label label_Title;
		private DevExpress.XtraEditors.TextEdit textEdit_Operater;
		private System.Windows.Forms.Label label_Operater;
		private DevExpress.XtraEditors.TextEdit textEdit_Content;
		private System.Windows.Forms.Label label_Content;
		private DevExpress.XtraEditors.TextEdit textEdit_Remark;
		private System.Windows.Forms.Label label_Remark;
		/// <summary>
		/// Must be assigned before the form is shown, because Load and every change handler
		/// dereference it. Edits land in this object as they are typed, not when OK is pressed.
		/// </summary>
		public DetectorDataList curDetectorDataList = null;
		private System.ComponentModel.Container components = null;
        public PrintedInformations_Form()
		{
			InitializeComponent();
		}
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
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit_Title = new DevExpress.XtraEditors.TextEdit();
            this.label_Title = new System.Windows.Forms.Label();
            this.textEdit_Operater = new DevExpress.XtraEditors.TextEdit();
            this.label_Operater = new System.Windows.Forms.Label();
            this.textEdit_Content = new DevExpress.XtraEditors.TextEdit();
            this.label_Content = new System.Windows.Forms.Label();
            this.textEdit_Remark = new DevExpress.XtraEditors.TextEdit();
            this.label_Remark = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Title.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Operater.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Content.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Remark.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(200, 216);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(112, 24);
            this.simpleButton_OK.TabIndex = 3;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // textEdit_Title
            // 
            this.textEdit_Title.EditValue = "Title";
            this.textEdit_Title.Location = new System.Drawing.Point(128, 16);
            this.textEdit_Title.Name = "textEdit_Title";
            this.textEdit_Title.Size = new System.Drawing.Size(352, 21);
            this.textEdit_Title.TabIndex = 43;
            this.textEdit_Title.EditValueChanged += new System.EventHandler(this.textEdit_Title_EditValueChanged);
            // 
            // label_Title
            // 
            this.label_Title.Location = new System.Drawing.Point(16, 16);
            this.label_Title.Name = "label_Title";
            this.label_Title.TabIndex = 42;
            this.label_Title.Text = "Title";
            // 
            // textEdit_Operater
            // 
            this.textEdit_Operater.EditValue = "Operater";
            this.textEdit_Operater.Location = new System.Drawing.Point(128, 112);
            this.textEdit_Operater.Name = "textEdit_Operater";
            this.textEdit_Operater.Size = new System.Drawing.Size(352, 21);
            this.textEdit_Operater.TabIndex = 45;
            this.textEdit_Operater.EditValueChanged += new System.EventHandler(this.textEdit_Operater_EditValueChanged);
            // 
            // label_Operater
            // 
            this.label_Operater.Location = new System.Drawing.Point(16, 112);
            this.label_Operater.Name = "label_Operater";
            this.label_Operater.TabIndex = 44;
            this.label_Operater.Text = "Operater";
            // 
            // textEdit_Content
            // 
            this.textEdit_Content.EditValue = "Content";
            this.textEdit_Content.Location = new System.Drawing.Point(128, 64);
            this.textEdit_Content.Name = "textEdit_Content";
            this.textEdit_Content.Size = new System.Drawing.Size(352, 21);
            this.textEdit_Content.TabIndex = 47;
            this.textEdit_Content.EditValueChanged += new System.EventHandler(this.textEdit_Content_EditValueChanged);
            // 
            // label_Content
            // 
            this.label_Content.Location = new System.Drawing.Point(16, 64);
            this.label_Content.Name = "label_Content";
            this.label_Content.TabIndex = 46;
            this.label_Content.Text = "Content";
            // 
            // textEdit_Remark
            // 
            this.textEdit_Remark.EditValue = "Remark";
            this.textEdit_Remark.Location = new System.Drawing.Point(128, 160);
            this.textEdit_Remark.Name = "textEdit_Remark";
            this.textEdit_Remark.Size = new System.Drawing.Size(352, 21);
            this.textEdit_Remark.TabIndex = 49;
            this.textEdit_Remark.EditValueChanged += new System.EventHandler(this.textEdit_Remark_EditValueChanged);
            // 
            // label_Remark
            // 
            this.label_Remark.Location = new System.Drawing.Point(16, 160);
            this.label_Remark.Name = "label_Remark";
            this.label_Remark.TabIndex = 48;
            this.label_Remark.Text = "Remark";
            // 
            // PrintedInformations_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(504, 266);
            this.ControlBox = false;
            this.Controls.Add(this.textEdit_Remark);
            this.Controls.Add(this.label_Remark);
            this.Controls.Add(this.textEdit_Content);
            this.Controls.Add(this.label_Content);
            this.Controls.Add(this.textEdit_Operater);
            this.Controls.Add(this.label_Operater);
            this.Controls.Add(this.textEdit_Title);
            this.Controls.Add(this.label_Title);
            this.Controls.Add(this.simpleButton_OK);
            this.Name = "PrintedInformations_Form";
            this.Text = "Printed Informations";
            this.Load += new System.EventHandler(this.PrintedInformations_Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Title.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Operater.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Content.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Remark.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		/// <summary>
		/// Setting each EditValue here fires its change handler, which writes the value back
		/// through Convert.ToString, so a null field comes back as an empty string.
		/// </summary>
		private void PrintedInformations_Form_Load(object sender, System.EventArgs e)
		{
			textEdit_Title.EditValue=curDetectorDataList.title;
			textEdit_Content.EditValue=curDetectorDataList.content;
			textEdit_Operater.EditValue=curDetectorDataList.operater;
			textEdit_Remark.EditValue=curDetectorDataList.remark;
		}
		private void textEdit_Title_EditValueChanged(object sender, System.EventArgs e)
		{
			curDetectorDataList.title=Convert.ToString(textEdit_Title.EditValue);
		}
		private void textEdit_Content_EditValueChanged(object sender, System.EventArgs e)
		{
			curDetectorDataList.content=Convert.ToString(textEdit_Content.EditValue);
		}
		private void textEdit_Operater_EditValueChanged(object sender, System.EventArgs e)
		{
			curDetectorDataList.operater=Convert.ToString(textEdit_Operater.EditValue);	
		}
		private void textEdit_Remark_EditValueChanged(object sender, System.EventArgs e)
		{
			curDetectorDataList.remark=Convert.ToString(textEdit_Remark.EditValue);	
		}
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes a form shown with ShowDialog; the data object already
			// holds the edits.
			this.DialogResult=DialogResult.OK;
		}
	}
}
