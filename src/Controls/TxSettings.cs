using System;
using System.Windows.Forms;
using System.Diagnostics;
using SeltaTro.Serial;
using SeltaTro.Scales;

namespace SeltaTro.Controls
{
	/// <summary>
    /// SettingsPanel
	/// </summary>
    public class TxSettings : AdminPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Constructor
		/// </summary>
        public TxSettings() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        private void TxSettings_OnSave()
        {
            try
            {
                // Saves every child panel in turn. An exception stops the remaining panels and is
                // reported below.
                foreach (TransmitSettings settings in this.Controls)
                {
                    settings.SaveSettings();
                }
            }
            catch (Exception ex)
            {
                // The full exception goes to the trace, while the user only sees its message.
                Trace.WriteLine(ex.ToString());
                MessageBox.Show(ex.Message);
            }
        }

        private void TxSettings_OnShown()
        {
            try
            {
                // Replaces the panels with one TransmitSettings panel per scale in
                // ScaleControl.Instances, keyed by the scale's name.
                this.Controls.Clear();
                foreach (ScaleControl scale in SeltaTro.Scales.ScaleControl.Instances)
                {
                    AddScale(scale);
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
            TransmitSettings settings = new TransmitSettings();
            this.Controls.Add(settings);
            settings.Parent = this;
            settings.Dock = DockStyle.Fill;
            // KeyName must be set before LoadSettings, because it picks the settings section and
            // the template file.
            settings.KeyName = scale.Name;
            settings.LoadSettings();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TxSettings));
            this.SuspendLayout();
            // 
            // TxSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Caption = "Transmits";
            this.GroupName = "Scales";
            this.Hidden = true;
            this.Icon = ((System.Drawing.Image)(resources.GetObject("$this.Icon")));
            this.Mode = SeltaTro.AdminGroup.Calibration;
            this.Name = "TxSettings";
            this.OnShown += new SeltaTro.Controls.PopupPanel.AdminEventHandler(this.TxSettings_OnShown);
            this.OnSave += new SeltaTro.Controls.PopupPanel.AdminEventHandler(this.TxSettings_OnSave);
            this.ResumeLayout(false);
        }
    }
}
