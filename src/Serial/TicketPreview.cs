/*
 * Shows a ticket image, zoomed to fit, above a print button docked at the bottom. On a click the
 * button asks Printer to print again with the Copies, Format and Variables current at that moment.
 * Printer must be assigned and opened before the button is used. ShowButtons hides or shows the
 * button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SeltaTro.Serial
{
    /// <summary>
    /// Shows a ticket's image and, with ShowButtons, a print button that prints the ticket again:
    /// Printer.Print(Copies, Format, Variables).
    /// </summary>
    public class TicketPreview : UserControl
    {
        private System.Windows.Forms.PictureBox pictureBox1;
        private SeltaTro.Controls.ImageButton imageButton1;

        private int _Copies;
        private string _Format;
        private BaseTransmit _Printer;
        private Dictionary<string, object> _Variables;
        /// <summary>
        /// Starts true, to match the button, which is visible when created.
        /// </summary>
        private bool _ShowButtons = true;

        public TicketPreview()
        {
            InitializeComponent();
        }

        public Image Image
        {
            get { return pictureBox1.Image; }
            set { pictureBox1.Image = value; }
        }

        public int Copies
        {
            get { return _Copies; }
            set { _Copies = value; }
        }

        public string Format
        {
            get { return _Format; }
            set { _Format = value; }
        }

        public BaseTransmit Printer
        {
            get { return _Printer; }
            set { _Printer = value; }
        }

        public Dictionary<string, object> Variables
        {
            get { return _Variables; }
            set { _Variables = value; }
        }

        public bool ShowButtons
        {
            get { return _ShowButtons; }
            set
            {
                _ShowButtons = value;
                // The button's visibility changes at once, keeping it in step with the field.
                imageButton1.Visible = value;
            }
        }

        private void imageButton1_Click(object sender, EventArgs e)
        {
            // The format is resolved again on each click. Names missing from Variables go to
            // Printer's OnVarNeeded.
            Printer.Print(Copies, Format, Variables);
        }

        /// <summary>
        /// The picture fills the area above the 60-pixel button.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.imageButton1 = new SeltaTro.Controls.ImageButton();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(375, 383);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // imageButton1
            // 
            this.imageButton1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.imageButton1.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.imageButton1.Location = new System.Drawing.Point(0, 383);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Size = new System.Drawing.Size(375, 60);
            this.imageButton1.TabIndex = 1;
            this.imageButton1.Text = "PRINT";
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);
            // 
            // TicketPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.imageButton1);
            this.Name = "TicketPreview";
            this.Size = new System.Drawing.Size(375, 443);
            this.ResumeLayout(false);
        }
    }
}
