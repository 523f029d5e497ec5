/*
 * Topmost strip that draws a progress bar into a picture box. The caller sets totalCount, shows
 * the form, and calls UpdateProgressingControls with each item index. progressPercent_Next holds
 * the percentage at which the next redraw happens.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Media;

namespace GalmeLio
{
	/// <summary>
	/// Summary description for ProgressingForm.
	/// </summary>
	public class ProgressingForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.PictureBox pictureBox_Progressing;
        /// <summary>
        /// Divisor for the percentage; at zero the float division gives infinity or NaN instead of
        /// throwing.
        /// </summary>
        public float totalCount = 0;
        public float progressPercent_Next = 0;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ProgressingForm()
		{
			//
			// Required for Windows Form Designer support
			//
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProgressingForm));
            this.pictureBox_Progressing = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBox_Progressing
            // 
            this.pictureBox_Progressing.Location = new System.Drawing.Point(-13, 0);
            this.pictureBox_Progressing.Name = "pictureBox_Progressing";
            this.pictureBox_Progressing.Size = new System.Drawing.Size(646, 20);
            this.pictureBox_Progressing.TabIndex = 0;
            this.pictureBox_Progressing.TabStop = false;
            this.pictureBox_Progressing.Validating += new System.ComponentModel.CancelEventHandler(this.pictureBox_Progressing_Validating);
            // 
            // ProgressingForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(626, 26);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox_Progressing);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ProgressingForm";
            this.ShowInTaskbar = false;
            this.Text = "ProgressingForm";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ProgressingForm_Load);
            this.ResumeLayout(false);

		}
		/// <summary>
		/// Returns true only when it redraws. Nothing is drawn below 10 percent, and after that it
		/// redraws once each time the percentage reaches the next threshold.
		/// </summary>
		public bool UpdateProgressingControls(float currentIndex)
		{
			float progressPercent=currentIndex/totalCount*100;
			if(progressPercent<10)
				return false;
			if(progressPercent>=progressPercent_Next)
			{
				Graphics g=pictureBox_Progressing.CreateGraphics();
				// With totalCount 200 and index 30, the percentage is 15, so the green part covers
				// 15 percent of the width and the next threshold becomes 25. Index 40 (20 percent)
				// then returns false.
				Rectangle greenRect=new Rectangle(pictureBox_Progressing.ClientRectangle.Left,pictureBox_Progressing.ClientRectangle.Top,(int)(pictureBox_Progressing.ClientRectangle.Width*progressPercent/100),pictureBox_Progressing.ClientRectangle.Height);
				g.FillRectangle(Brushes.LightBlue,pictureBox_Progressing.ClientRectangle);
				g.FillRectangle(Brushes.Green,greenRect);
				g.Dispose();
				progressPercent_Next=progressPercent+10;
				return true;
			}
			else
				return false;
		}

		private void ProgressingForm_Load(object sender, System.EventArgs e)
		{
			// Centres the form horizontally on the primary screen, with its top five form heights
			// above the screen's bottom edge.
			this.Location=new Point(Screen.PrimaryScreen.Bounds.Width/2-this.Size.Width/2,Screen.PrimaryScreen.Bounds.Height-this.Size.Height*5);//define this form position, must after initial component
			this.BringToFront();
		}

		private void pictureBox_Progressing_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
	}
 
}
