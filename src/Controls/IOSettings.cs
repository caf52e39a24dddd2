/*
 * Builds one tab per entry in ScaleControl.Instances whenever the panel is shown, each holding a
 * docked IOControl keyed by that scale's Name, and on save asks every IOControl on every tab to
 * save its settings. Both handlers hang off the panel's OnShown and OnSave events, wired in
 * InitializeComponent. Errors are traced in full and shown to the user by message only.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

using SeltaTro.Utility;
using SeltaTro.Scales;

namespace SeltaTro.Controls
{
	/// <summary>
	/// Summary description for IOSettings.
	/// </summary>
	public class IOSettings : SeltaTro.Controls.AdminPanel
	{
        private System.Windows.Forms.TabControl tabControl1;
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public IOSettings()
		{
			InitializeComponent();

		}

        private void IOSettings_OnSave()
        {
            // One try wraps both loops, so an exception from any SaveSettings call ends the loop
            // and the tabs after it are not saved.
            try
            {
                foreach (TabPage page in tabControl1.TabPages)
                {
                    // Every child of a page is cast to IOControl; AddScale puts one IOControl on
                    // each page it creates.
                    foreach (IOControl ctl in page.Controls)
                    {
                        ctl.SaveSettings();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Replaces the tabs with one per scale listed in ScaleControl.Instances.
        /// </summary>
        private void IOSettings_OnShown()
        {
            try
            {
                // Clearing first keeps repeated showings from piling up duplicate tabs.
                tabControl1.TabPages.Clear();
                foreach (ScaleControl ctl in SeltaTro.Scales.ScaleControl.Instances)
                {
                    AddScale(ctl);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                MessageBox.Show(ex.Message);
            }
        }

        private void AddScale(ScaleControl scale)
        {
            // The underscore swap is for the tab label only, e.g. "Scale_A" shows as "Scale A";
            // KeyName below keeps the unaltered name.
            String name = scale.Name.Replace('_', ' ');

            TabPage page = new TabPage() { Text = name };
            tabControl1.TabPages.Add(page);

            IOControl ctl = new IOControl();
            page.Controls.Add(ctl);

            ctl.Dock = DockStyle.Fill;
            ctl.KeyName = scale.Name;
            ctl.LoadSettings();


        }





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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(472, 337);
            this.tabControl1.TabIndex = 1;
            // 
            // IOSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Caption = "Photo Eyes\r\n And \r\nStoplight";
            this.Controls.Add(this.tabControl1);
            this.GroupName = "Scales";
            this.Hidden = true;
            this.Mode = SeltaTro.AdminGroup.Group;
            this.Name = "IOSettings";
            this.Size = new System.Drawing.Size(472, 337);
            this.OnShown += new SeltaTro.Controls.PopupPanel.AdminEventHandler(this.IOSettings_OnShown);
            this.OnSave += new SeltaTro.Controls.PopupPanel.AdminEventHandler(this.IOSettings_OnSave);
            this.ResumeLayout(false);

        }
		#endregion

    }
}
