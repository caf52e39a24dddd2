/*
 * Full-screen, borderless form that hosts a ucScales above a docked CLOSE button. Start forwards
 * to ucScales.Start and shows any escaping exception in an error dialog; the button stops the
 * scales and hides the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

using SeltaTro.Forms;

namespace SeltaTro.Scales
{
	/// <summary>
	/// Summary description for frmScales.
	/// </summary>
	public class frmScales : System.Windows.Forms.Form
	{
		private SeltaTro.Controls.ImageButton imageButton1;
        private ucScales ucScales1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}	

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.imageButton1 = new SeltaTro.Controls.ImageButton();
            this.ucScales1 = new SeltaTro.Scales.ucScales();
            this.SuspendLayout();
            // 
            // imageButton1
            // 
            this.imageButton1.BackColor = System.Drawing.Color.Transparent;
            this.imageButton1.BorderColor = System.Drawing.Color.Black;
            this.imageButton1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.imageButton1.ForeColor = System.Drawing.Color.White;
            this.imageButton1.GradientEnd = System.Drawing.Color.DodgerBlue;
            this.imageButton1.GradientStart = System.Drawing.Color.RoyalBlue;
            this.imageButton1.Image = null;
            this.imageButton1.ImageName = null;
            this.imageButton1.Location = new System.Drawing.Point(0, 426);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Radius = ((short)(16));
            this.imageButton1.ShadowColor = System.Drawing.Color.DimGray;
            this.imageButton1.ShadowDepth = 4;
            this.imageButton1.Size = new System.Drawing.Size(640, 54);
            this.imageButton1.TabIndex = 0;
            this.imageButton1.Text = "CLOSE";
            this.imageButton1.TextPosition = SeltaTro.TextAlignment.Center;
            this.imageButton1.TextStyle = SeltaTro.TextStyle.LowerRaised;
            this.imageButton1.UseTheme = true;
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);
            // 
            // ucScales1
            // 
            this.ucScales1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucScales1.IsActive = false;
            this.ucScales1.Location = new System.Drawing.Point(0, 0);
            this.ucScales1.Name = "ucScales1";
            this.ucScales1.ShowPreview = false;
            this.ucScales1.Size = new System.Drawing.Size(640, 426);
            this.ucScales1.TabIndex = 1;
            // 
            // frmScales
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ucScales1);
            this.Controls.Add(this.imageButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmScales";
            this.Text = "frmScales";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
		#endregion

		public frmScales()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		private void imageButton1_Click(object sender, System.EventArgs e)
		{
            Trace.WriteLine("Stop It!");
            // Scales are stopped before hiding; Hide keeps the form object, so Start can be called
            // on it again.
            ucScales1.Stop();

            Trace.WriteLine("Close");
			Hide();
		}

        public void Start()
        {
            try
            {
                // Calls Start directly, not through IsActive, so ucScales1.IsActive stays false.
                // Per-scale failures are caught inside ucScales.Start, so only errors outside
                // those blocks reach this catch.
                ucScales1.Start();
            }
            catch (Exception ex)
            {
                SeltaTro.Forms.ErrorDialog.ShowException(ex);
            }
        }
	}
}
