/*
 * Shows an error in a maximized, borderless dialog. A fixed heading sits above a multiline box
 * that holds the detail text. OK closes the dialog, and SEND emails the detail text. The static
 * ShowError writes the text to the trace, builds a dialog, shows it modally and disposes it. The
 * two ShowException overloads only format text and pass it to ShowError.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

namespace SeltaTro.Forms 
{
	/// <summary>
    /// ErrorDialog
	/// </summary>
    public class ErrorDialog : Form
    {
        private System.Windows.Forms.Panel panel1;
        private SeltaTro.Controls.ImageButton imageButton1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private SeltaTro.Controls.ImageButton imageButton2;
        private System.Windows.Forms.TextBox textBox1;
        private SeltaTro.Controls.Label3D label3D1;
        private SeltaTro.Controls.ImageBox imageBox1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ErrorDialog()
        {
            InitializeComponent();
            // This replaces the designer's placeholder heading. The specific detail goes into
            // textBox1 instead.
            this.label3D1.Text = "Whoa there!\r\n\r\nWe've encountered a problem and were unable to complete the requested action.";
        }

        /// <summary>
        /// The message is traced before any UI work, so it is still recorded if creating or showing
        /// the dialog throws.
        /// </summary>
        public static void ShowError(string Msg)
        {
            // send the message to the trace
            System.Diagnostics.Trace.WriteLine(Msg);

            ErrorDialog ed = new ErrorDialog();
            try
            {
                ed.textBox1.Text = Msg;
                // This call blocks until a button sets DialogResult. The finally block disposes
                // the form even when ShowDialog throws.
                ed.ShowDialog();
            }
            finally
            {
                ed.Dispose();
            }
        }

        public static void ShowException(string message, Exception ex)
        {
            // For example, "Load failed" becomes "Load failed", a CRLF, and then the full
            // exception text with its stack trace.
            ShowError(string.Format("{0}\r\n{1}", message, ex.ToString()));
        }

        public static void ShowException(Exception ex)
        {
            ShowError(ex.ToString());
        }

        private void imageButton1_Click(object sender, EventArgs e)
        {
            // On a modal form, setting DialogResult closes it, and ShowDialog in ShowError then
            // returns.
            DialogResult = DialogResult.OK;
        }

        private bool Send(string msgTo, string msgSubject, string msgText, List<string> Attachements)
        {
            // Recipients are separated by ';', so "a;b" becomes two addresses. Two empty string
            // arrays are passed alongside them.
            string[] To = msgTo.Split(new char[]{';'});
            // A null list selects the overload without attachments.
            if(Attachements == null)
                return EMail.Client.Manager.SendEmail(To, new string[] { }, new string[] { }, msgSubject, msgText);
            string[] attachs = Attachements.ToArray();
            return EMail.Client.Manager.SendEmail(To, new string[] { }, new string[] { }, msgSubject, msgText, attachs);
        }

        private void imageButton2_Click(object sender, EventArgs e)
        {
            try
            {
                // Sends the current contents of textBox1. The dialog stays open whatever the
                // outcome.
                if(Send("error-reports@support.example", "Automated Diade Error Message", textBox1.Text, null))
                    MessageDialog.ShowMessage("Send Message", "Message sent");
                else
                    MessageDialog.ShowMessage("Send Message", "Sorry the message could not be sent.");
            }
            catch
            {
                // Any exception from sending shows the same message as a false return value.
                MessageDialog.ShowMessage("Send Message", "Sorry the message could not be sent."); 
            }
        }

        /// <summary>
        /// Clean up resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorDialog));
            this.panel1 = new System.Windows.Forms.Panel();
            this.imageButton2 = new SeltaTro.Controls.ImageButton();
            this.imageButton1 = new SeltaTro.Controls.ImageButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label3D1 = new SeltaTro.Controls.Label3D();
            this.imageBox1 = new SeltaTro.Controls.ImageBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Silver;
            this.panel1.Controls.Add(this.imageButton2);
            this.panel1.Controls.Add(this.imageButton1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(538, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(100, 455);
            // 
            // imageButton2
            // 
            this.imageButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.imageButton2.BackColor = System.Drawing.Color.Transparent;
            this.imageButton2.BorderColor = System.Drawing.Color.Black;
            this.imageButton2.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton2.ForeColor = System.Drawing.Color.Black;
            this.imageButton2.GradientEnd = System.Drawing.Color.PowderBlue;
            this.imageButton2.GradientStart = System.Drawing.Color.PowderBlue;
            this.imageButton2.Image = ((System.Drawing.Image)(resources.GetObject("imageButton2.Image")));
            this.imageButton2.ImageName = null;
            this.imageButton2.Location = new System.Drawing.Point(6, 368);
            this.imageButton2.Name = "imageButton2";
            this.imageButton2.Radius = ((short)(16));
            this.imageButton2.ShadowColor = System.Drawing.Color.DimGray;
            this.imageButton2.ShadowDepth = 4;
            this.imageButton2.Size = new System.Drawing.Size(91, 84);
            this.imageButton2.TabIndex = 1;
            this.imageButton2.Text = "SEND";
            this.imageButton2.TextPosition = SeltaTro.TextAlignment.BottomCenter;
            this.imageButton2.TextStyle = SeltaTro.TextStyle.Raised;
            this.imageButton2.UseTheme = false;
            this.imageButton2.Click += new System.EventHandler(this.imageButton2_Click);
            // 
            // imageButton1
            // 
            this.imageButton1.BackColor = System.Drawing.Color.Transparent;
            this.imageButton1.BorderColor = System.Drawing.Color.Black;
            this.imageButton1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton1.ForeColor = System.Drawing.Color.Black;
            this.imageButton1.GradientEnd = System.Drawing.Color.MediumSpringGreen;
            this.imageButton1.GradientStart = System.Drawing.Color.MediumSpringGreen;
            this.imageButton1.Image = ((System.Drawing.Image)(resources.GetObject("imageButton1.Image")));
            this.imageButton1.ImageName = null;
            this.imageButton1.Location = new System.Drawing.Point(6, 3);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Radius = ((short)(16));
            this.imageButton1.ShadowColor = System.Drawing.Color.DimGray;
            this.imageButton1.ShadowDepth = 4;
            this.imageButton1.Size = new System.Drawing.Size(91, 84);
            this.imageButton1.TabIndex = 0;
            this.imageButton1.Text = "OK";
            this.imageButton1.TextPosition = SeltaTro.TextAlignment.BottomCenter;
            this.imageButton1.TextStyle = SeltaTro.TextStyle.Raised;
            this.imageButton1.UseTheme = false;
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Silver;
            this.panel2.Controls.Add(this.textBox1);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(538, 455);
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 128);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(538, 327);
            this.textBox1.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Silver;
            this.panel3.Controls.Add(this.label3D1);
            this.panel3.Controls.Add(this.imageBox1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(538, 128);
            // 
            // label3D1
            // 
            this.label3D1.BackColor = System.Drawing.Color.Transparent;
            this.label3D1.BorderColor = System.Drawing.Color.Black;
            this.label3D1.BorderWidth = 0;
            this.label3D1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3D1.ForeColor = System.Drawing.Color.Black;
            this.label3D1.HighlightColor = System.Drawing.Color.White;
            this.label3D1.Location = new System.Drawing.Point(128, 0);
            this.label3D1.Name = "label3D1";
            this.label3D1.Offset = 1;
            this.label3D1.Rotation = 0;
            this.label3D1.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D1.Size = new System.Drawing.Size(410, 128);
            this.label3D1.TabIndex = 1;
            this.label3D1.Text = "Stop!";
            this.label3D1.TextPosition = SeltaTro.TextAlignment.TopLeft;
            this.label3D1.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            this.label3D1.UseTheme = true;
            // 
            // imageBox1
            // 
            this.imageBox1.BackColor = System.Drawing.Color.Transparent;
            this.imageBox1.BorderColor = System.Drawing.Color.Black;
            this.imageBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.imageBox1.Image = ((System.Drawing.Image)(resources.GetObject("imageBox1.Image")));
            this.imageBox1.ImageName = null;
            this.imageBox1.Location = new System.Drawing.Point(0, 0);
            this.imageBox1.Name = "imageBox1";
            this.imageBox1.Size = new System.Drawing.Size(128, 128);
            this.imageBox1.StretchMode = SeltaTro.Controls.ImageBox.ImageMode.Normal;
            this.imageBox1.TabIndex = 0;
            this.imageBox1.Text = "imageBox1";
            this.imageBox1.UseTheme = true;
            // 
            // ErrorDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ErrorDialog";
            this.Text = "ErrorDialog";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
