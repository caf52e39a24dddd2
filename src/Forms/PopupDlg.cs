/*
 * Hosts a PopupPanel in a maximized, borderless modal window and drives its two events. ShowPanel
 * docks the panel into panel3, copies its Caption and Icon to the header and waits in ShowDialog.
 * The Shown handler asks the panel to load its values, and the OK handler asks it to save before
 * closing. CANCEL closes without saving.
 */
using System;
using System.Windows.Forms;
using SeltaTro.Controls;

namespace SeltaTro.Forms
{
    /// <summary>
    /// Modal window that shows one PopupPanel under its caption and icon, with OK and CANCEL.
    /// </summary>
    public class PopupDlg : Form
    {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private SeltaTro.Controls.Label3D label3D1;
        private System.Windows.Forms.Panel panel2;
        private SeltaTro.Controls.ImageButton imageButton1;
        private SeltaTro.Controls.ImageButton imageButton2;
        private System.Windows.Forms.Panel panel3;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The panel being shown, set by ShowPanel before ShowDialog so that the event handlers can
        /// reach it.
        /// </summary>
        private PopupPanel _Panel;

        public PopupDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows panel docked in the window and raises its OnShown once the window is shown. OK
        /// raises its OnSave and closes; CANCEL closes. The panel is taken out of the window
        /// before the window is disposed, so it stays the caller's to dispose. Blocks until the
        /// window closes.
        /// </summary>
        public static DialogResult ShowPanel(PopupPanel panel)
        {
            PopupDlg dlg = new PopupDlg();
            try
            {
                dlg._Panel = panel;
                dlg.Text = panel.Caption;
                dlg.label3D1.Text = panel.Caption;
                dlg.pictureBox1.Image = panel.Icon;
                panel.Dock = DockStyle.Fill;
                // Fill docking makes the panel take all of panel3, the area between the header and
                // the button column.
                dlg.panel3.Controls.Add(panel);
                return dlg.ShowDialog();
            }
            finally
            {
                // Disposing the form disposes its child controls, so the panel is removed first;
                // this also runs when ShowDialog throws.
                dlg.panel3.Controls.Remove(panel);
                dlg.Dispose();
            }
        }

        private void PopupDlg_Shown(object sender, EventArgs e)
        {
            // Shown is raised once, after the window first appears, so the panel loads its values
            // when it is already on screen.
            _Panel.DoShown();
        }

        private void imageButton1_Click(object sender, EventArgs e)
        {
            // Saves before closing; if DoSave throws, DialogResult is not set and the window stays
            // open.
            _Panel.DoSave();
            DialogResult = DialogResult.OK;
        }

        private void imageButton2_Click(object sender, EventArgs e)
        {
            // Closes without calling DoSave, so whatever was changed in the panel is not stored.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Clean up resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3D1 = new SeltaTro.Controls.Label3D();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.imageButton1 = new SeltaTro.Controls.ImageButton();
            this.imageButton2 = new SeltaTro.Controls.ImageButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Silver;
            this.panel1.Controls.Add(this.label3D1);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(640, 64);
            // 
            // label3D1
            // 
            this.label3D1.BackColor = System.Drawing.Color.Transparent;
            this.label3D1.BorderColor = System.Drawing.Color.Black;
            this.label3D1.BorderWidth = 0;
            this.label3D1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3D1.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.label3D1.ForeColor = System.Drawing.Color.Black;
            this.label3D1.HighlightColor = System.Drawing.Color.White;
            this.label3D1.Location = new System.Drawing.Point(64, 0);
            this.label3D1.Name = "label3D1";
            this.label3D1.Offset = 1;
            this.label3D1.Rotation = 0;
            this.label3D1.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D1.Size = new System.Drawing.Size(576, 64);
            this.label3D1.TabIndex = 1;
            this.label3D1.Text = "Caption";
            this.label3D1.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D1.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            this.label3D1.UseTheme = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Silver;
            this.panel2.Controls.Add(this.imageButton2);
            this.panel2.Controls.Add(this.imageButton1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(540, 64);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(100, 416);
            // 
            // imageButton1
            // 
            this.imageButton1.BackColor = System.Drawing.Color.Transparent;
            this.imageButton1.BorderColor = System.Drawing.Color.Black;
            this.imageButton1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton1.ForeColor = System.Drawing.Color.Black;
            this.imageButton1.GradientEnd = System.Drawing.Color.MediumSpringGreen;
            this.imageButton1.GradientStart = System.Drawing.Color.MediumSpringGreen;
            this.imageButton1.Image = null;
            this.imageButton1.ImageName = null;
            this.imageButton1.Location = new System.Drawing.Point(6, 3);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Radius = ((short)(16));
            this.imageButton1.ShadowColor = System.Drawing.Color.DimGray;
            this.imageButton1.ShadowDepth = 4;
            this.imageButton1.Size = new System.Drawing.Size(91, 84);
            this.imageButton1.TabIndex = 0;
            this.imageButton1.Text = "OK";
            this.imageButton1.TextPosition = SeltaTro.TextAlignment.Center;
            this.imageButton1.TextStyle = SeltaTro.TextStyle.Raised;
            this.imageButton1.UseTheme = false;
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);
            // 
            // imageButton2
            // 
            this.imageButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.imageButton2.BackColor = System.Drawing.Color.Transparent;
            this.imageButton2.BorderColor = System.Drawing.Color.Black;
            this.imageButton2.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton2.ForeColor = System.Drawing.Color.Black;
            this.imageButton2.GradientEnd = System.Drawing.Color.LightCoral;
            this.imageButton2.GradientStart = System.Drawing.Color.LightCoral;
            this.imageButton2.Image = null;
            this.imageButton2.ImageName = null;
            this.imageButton2.Location = new System.Drawing.Point(6, 329);
            this.imageButton2.Name = "imageButton2";
            this.imageButton2.Radius = ((short)(16));
            this.imageButton2.ShadowColor = System.Drawing.Color.DimGray;
            this.imageButton2.ShadowDepth = 4;
            this.imageButton2.Size = new System.Drawing.Size(91, 84);
            this.imageButton2.TabIndex = 1;
            this.imageButton2.Text = "CANCEL";
            this.imageButton2.TextPosition = SeltaTro.TextAlignment.Center;
            this.imageButton2.TextStyle = SeltaTro.TextStyle.Raised;
            this.imageButton2.UseTheme = false;
            this.imageButton2.Click += new System.EventHandler(this.imageButton2_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Gainsboro;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 64);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(540, 416);
            // 
            // PopupDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PopupDlg";
            this.Text = "PopupDlg";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Shown += new System.EventHandler(this.PopupDlg_Shown);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
