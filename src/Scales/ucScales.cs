/*
 * Shows up to four scale controls, A, B, C and S, stacked in a left panel beside a ticket preview
 * with a reprint button. Start asks CbScale.ScaleDevice.ValidName about each letter, shows and
 * starts the valid ones, hides the rest and then resizes; Stop stops all four whatever their
 * state. IsActive starts or stops the set only when its value changes. Each scale is handled in
 * its own try block, so one failing scale is traced and the others still run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using SeltaTro.Utility;
using SeltaTro.Serial;

namespace SeltaTro.Scales
{
	public class ucScales : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Backing value for IsActive; calling Start or Stop directly does not update it.
		/// </summary>
		private bool _IsActive = false;

		#region Public Properties

        public bool IsActive
		{
			set
			{
                // Assigning the current value does nothing, so setting true twice starts the
                // scales once.
                if(value != _IsActive)
                {
                    _IsActive = value;
                    if (value) Start();
                    else Stop();
                }
			}
			get
			{
				return _IsActive;
			}
        }

        public SeltaTro.Serial.TicketPreview Preview
		{
			get
			{
				return this.ticketPreview1;
			}
		}

        public bool ShowPreview
        {
            // panel1 holds both the ticket preview and the reprint button, so hiding it removes
            // both.
            set { panel1.Visible = value; }
            get { return panel1.Visible; }
        }
        

		#endregion

		#region Constructors
		public ucScales()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		#region Resize Event Handlers

		private void ucScales_Resize(object sender, System.EventArgs e)
		{
			ResizeControls();
		}

		private void ResizeControls()
		{
            // scaleA is always counted as 1, so the divisor is at least 1 and never zero. Visible
            // reads false while the control is not shown, so a resize while hidden divides by 1.
            int VisibleControls = 1; // the rest
            if (scaleB.Visible) VisibleControls++;
            if (scaleC.Visible) VisibleControls++;
            if (scaleS.Visible) VisibleControls++;

            // Integer division: Height 523 with B and C visible gives 523 / 3 = 174 each for A, B
            // and C. scaleS is not sized here; it is docked Fill and takes what the three
            // Top-docked scales leave, e.g. 523 - 3 × 130 = 133 when all four are visible.
            int ScaleHeight = this.Height / VisibleControls;
            scaleA.Height = ScaleHeight;
            scaleB.Height = ScaleHeight;
            scaleC.Height = ScaleHeight;
        }

		#endregion

		#region Public Methods

		// Start
		//
		// Shows and starts each configured scale and hides the others.
		public void Start()
		{
			Trace.WriteLine("Starting scales");

            // The preview's own buttons are turned off on every Start; the reprint button in
            // panel3 stays.
            ticketPreview1.ShowButtons = false;
            
            try
            {
                // Visible is set before Start. If ValidName throws, the control keeps its previous
                // visibility. Visible reads false while the form is hidden, so ValidName's answer
                // decides the start.
                bool valid = CbScale.ScaleDevice.ValidName("A");
                scaleA.Visible = valid;
                if (valid)
                {
                    Trace.WriteLine("Start scale A");
                    scaleA.ShowTrafficLight = false;
                    scaleA.ScaleName = "A";
                    scaleA.Start();
                    Trace.WriteLine(scaleA.ScaleName + " Started");
                }
                else
                {
                    Trace.WriteLine("Hide scale A");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            try
            {
                bool valid = CbScale.ScaleDevice.ValidName("B");
                scaleB.Visible = valid;
                if (valid)
                {
                    Trace.WriteLine("Start scale B");
                    scaleB.ShowTrafficLight = false;
                    // The designer gives all four controls ScaleName "A", so each is renamed to
                    // its own letter here before its Start call.
                    scaleB.ScaleName = "B";
                    scaleB.Start();
                    Trace.WriteLine(scaleB.ScaleName + " Started");
                }
                else
                {
                    Trace.WriteLine("Hide scale B");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            try
            {
                bool valid = CbScale.ScaleDevice.ValidName("C");
                scaleC.Visible = valid;
                if (valid)
                {
                    Trace.WriteLine("Start scale C");
                    scaleC.ShowTrafficLight = false;
                    scaleC.ScaleName = "C";
                    scaleC.Start();
                    Trace.WriteLine(scaleC.ScaleName + " Started");
                }
                else
                {
                    Trace.WriteLine("Hide scale C");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }            
            
            try
            {
                bool valid = CbScale.ScaleDevice.ValidName("S");
                scaleS.Visible = valid;
                if (valid)
                {

                    Trace.WriteLine("Start scale S");
                    scaleS.ShowTrafficLight = false;
                    scaleS.ScaleName = "S";
                    scaleS.Start();
                    Trace.WriteLine(scaleS.ScaleName + " Started");
                }
                else
                {
                    Trace.WriteLine("Hide scale S");
                }                
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            
            // Resizing runs after all four visibility settings so the divisor counts the final
            // set.
            ResizeControls();
		}

        /// <summary>
        /// Stops all four controls, including ones hidden or never started by Start; each call has
        /// its own try so a failure is traced and the next scale is still stopped.
        /// </summary>
        public void Stop()
        {
            try
            {
                scaleA.Stop();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            try
            {
                scaleB.Stop();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            try
            {
                scaleC.Stop();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            try
            {
                scaleS.Stop();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

		#endregion

        private void imageButton1_Click(object sender, EventArgs e)
        {
            // Reprints using the preview's own Printer, Copies, Format and Variables; there is no
            // try/catch here.
            ticketPreview1.Printer.Print(ticketPreview1.Copies, ticketPreview1.Format, ticketPreview1.Variables);
        }

        #region Default Stuff You Don't Care About

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.ticketPreview1 = new SeltaTro.Serial.TicketPreview();
            this.panel3 = new System.Windows.Forms.Panel();
            this.imageButton1 = new SeltaTro.Controls.ImageButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.scaleS = new SeltaTro.Scales.ScaleControl();
            this.scaleC = new SeltaTro.Scales.ScaleControl();
            this.scaleB = new SeltaTro.Scales.ScaleControl();
            this.scaleA = new SeltaTro.Scales.ScaleControl();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ticketPreview1);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(438, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(375, 523);
            // 
            // ticketPreview1
            // 
            this.ticketPreview1.Copies = 0;
            this.ticketPreview1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ticketPreview1.Format = null;
            this.ticketPreview1.Image = null;
            this.ticketPreview1.Location = new System.Drawing.Point(0, 0);
            this.ticketPreview1.Name = "ticketPreview1";
            this.ticketPreview1.Printer = null;
            this.ticketPreview1.ShowButtons = true;
            this.ticketPreview1.Size = new System.Drawing.Size(375, 443);
            this.ticketPreview1.TabIndex = 1;
            this.ticketPreview1.Variables = null;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.imageButton1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 443);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(375, 80);
            // 
            // imageButton1
            // 
            this.imageButton1.BackColor = System.Drawing.Color.Transparent;
            this.imageButton1.BorderColor = System.Drawing.Color.Black;
            this.imageButton1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton1.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.imageButton1.ForeColor = System.Drawing.Color.White;
            this.imageButton1.GradientEnd = System.Drawing.Color.DarkOliveGreen;
            this.imageButton1.GradientStart = System.Drawing.Color.ForestGreen;
            this.imageButton1.Image = null;
            this.imageButton1.ImageName = null;
            this.imageButton1.Location = new System.Drawing.Point(6, 3);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Radius = ((short)(16));
            this.imageButton1.ShadowColor = System.Drawing.Color.DimGray;
            this.imageButton1.ShadowDepth = 4;
            this.imageButton1.Size = new System.Drawing.Size(366, 74);
            this.imageButton1.TabIndex = 1;
            this.imageButton1.Text = "REPRINT TICKET";
            this.imageButton1.TextPosition = SeltaTro.TextAlignment.Center;
            this.imageButton1.TextStyle = SeltaTro.TextStyle.Normal;
            this.imageButton1.UseTheme = false;
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.scaleS);
            this.panel2.Controls.Add(this.scaleC);
            this.panel2.Controls.Add(this.scaleB);
            this.panel2.Controls.Add(this.scaleA);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(438, 523);
            // 
            // scaleS
            // 
            this.scaleS.AveragePieceWeight = 0;
            this.scaleS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scaleS.Interval = 100;
            this.scaleS.LightState = SeltaTro.Controls.TrafficLight.LightState.Off;
            this.scaleS.Location = new System.Drawing.Point(0, 436);
            this.scaleS.Name = "scaleS";
            this.scaleS.RequireStability = true;
            this.scaleS.ScaleName = "A";
            this.scaleS.ShowScaleSelect = false;
            this.scaleS.ShowTareButton = true;
            this.scaleS.ShowTrafficLight = false;
            this.scaleS.ShowUnitsSelect = false;
            this.scaleS.ShowZeroButton = true;
            this.scaleS.Size = new System.Drawing.Size(438, 87);
            this.scaleS.StableTime = 3;
            this.scaleS.TabIndex = 7;
            this.scaleS.Tare = 0;
            this.scaleS.TarePassword = null;
            this.scaleS.ZeroPassword = null;
            // 
            // scaleC
            // 
            this.scaleC.AveragePieceWeight = 0;
            this.scaleC.Dock = System.Windows.Forms.DockStyle.Top;
            this.scaleC.Interval = 100;
            this.scaleC.LightState = SeltaTro.Controls.TrafficLight.LightState.Off;
            this.scaleC.Location = new System.Drawing.Point(0, 340);
            this.scaleC.Name = "scaleC";
            this.scaleC.RequireStability = true;
            this.scaleC.ScaleName = "A";
            this.scaleC.ShowScaleSelect = false;
            this.scaleC.ShowTareButton = true;
            this.scaleC.ShowTrafficLight = false;
            this.scaleC.ShowUnitsSelect = false;
            this.scaleC.ShowZeroButton = true;
            this.scaleC.Size = new System.Drawing.Size(438, 96);
            this.scaleC.StableTime = 3;
            this.scaleC.TabIndex = 6;
            this.scaleC.Tare = 0;
            this.scaleC.TarePassword = null;
            this.scaleC.ZeroPassword = null;
            // 
            // scaleB
            // 
            this.scaleB.AveragePieceWeight = 0;
            this.scaleB.Dock = System.Windows.Forms.DockStyle.Top;
            this.scaleB.Interval = 100;
            this.scaleB.LightState = SeltaTro.Controls.TrafficLight.LightState.Off;
            this.scaleB.Location = new System.Drawing.Point(0, 173);
            this.scaleB.Name = "scaleB";
            this.scaleB.RequireStability = true;
            this.scaleB.ScaleName = "A";
            this.scaleB.ShowScaleSelect = false;
            this.scaleB.ShowTareButton = true;
            this.scaleB.ShowTrafficLight = false;
            this.scaleB.ShowUnitsSelect = false;
            this.scaleB.ShowZeroButton = true;
            this.scaleB.Size = new System.Drawing.Size(438, 167);
            this.scaleB.StableTime = 3;
            this.scaleB.TabIndex = 5;
            this.scaleB.Tare = 0;
            this.scaleB.TarePassword = null;
            this.scaleB.ZeroPassword = null;
            // 
            // scaleA
            // 
            this.scaleA.AveragePieceWeight = 0;
            this.scaleA.Dock = System.Windows.Forms.DockStyle.Top;
            this.scaleA.Interval = 100;
            this.scaleA.LightState = SeltaTro.Controls.TrafficLight.LightState.Off;
            this.scaleA.Location = new System.Drawing.Point(0, 0);
            this.scaleA.Name = "scaleA";
            this.scaleA.RequireStability = true;
            this.scaleA.ScaleName = "A";
            this.scaleA.ShowScaleSelect = false;
            this.scaleA.ShowTareButton = true;
            this.scaleA.ShowTrafficLight = false;
            this.scaleA.ShowUnitsSelect = false;
            this.scaleA.ShowZeroButton = true;
            this.scaleA.Size = new System.Drawing.Size(438, 173);
            this.scaleA.StableTime = 3;
            this.scaleA.TabIndex = 4;
            this.scaleA.Tare = 0;
            this.scaleA.TarePassword = null;
            this.scaleA.ZeroPassword = null;
            // 
            // ucScales
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "ucScales";
            this.Size = new System.Drawing.Size(813, 523);
            this.Resize += new System.EventHandler(this.ucScales_Resize);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

#endregion

        /// <summary>
        /// Right-hand column holding ticketPreview1 and the reprint button; its visibility is
        /// ShowPreview.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private SeltaTro.Controls.ImageButton imageButton1;
        /// <summary>
        /// Fills the space left of panel1; scaleA, B and C are docked Top in that order and scaleS
        /// fills the remainder.
        /// </summary>
        private System.Windows.Forms.Panel panel2;
        private SeltaTro.Scales.ScaleControl scaleS;
        private SeltaTro.Scales.ScaleControl scaleC;
        private SeltaTro.Scales.ScaleControl scaleB;
        private SeltaTro.Scales.ScaleControl scaleA;
        private SeltaTro.Serial.TicketPreview ticketPreview1;

	}
}
