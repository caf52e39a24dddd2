/*
 * Lets the user turn scale keys on or off and set the zero range, stored through LocalSettings in
 * the "Scales" section. PopupDlg raises OnShown, which loads the stored values into the controls,
 * and OnSave on OK, which writes them back. ZeroPercent is static, so other code can read the
 * range without making the panel.
 */
using System;
using System.Windows.Forms;
using SeltaTro.Utility;

namespace SeltaTro.Scales
{
    /// <summary>
    /// Admin panel that picks the keys ScaleControl.CreateKeys shows and the zero range. The keys
    /// are kept in the "Scales" section under the names and with the defaults CreateKeys reads.
    /// </summary>
    public class ScaleButtonSettings : SeltaTro.Controls.PopupPanel
    {
        private System.Windows.Forms.CheckBox checkBoxNTEP;
        private System.Windows.Forms.CheckBox checkBoxZero;
        private System.Windows.Forms.CheckBox checkBoxTare;
        private System.Windows.Forms.CheckBox checkBoxSelect;
        private System.Windows.Forms.CheckBox checkBoxUnits;
        private SeltaTro.Controls.Label3D label3D1;
        private SeltaTro.Controls.EditBox editBoxZeroPercent;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ScaleButtonSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Zero is allowed while the gross is at or below this percentage of the scale's maximum
        /// load; 2 when nothing is stored.
        /// </summary>
        public static int ZeroPercent
        {
            // Reads the stored value each time it is called, so a save takes effect on the next
            // read; for example, after "5" is saved this gives 5.
            get { return LocalSettings.ReadInt("Scales", "ZeroPercent", 2); }
        }

        /// <summary>
        /// Loads the controls when the dialog appears: NTEP defaults to on, and the other keys to
        /// off when nothing is stored.
        /// </summary>
        private void ScaleButtonSettings_OnShown()
        {
            // Each check box maps to its own key: checkBoxSelect to "SelectButton", checkBoxTare
            // to "TareButton", checkBoxZero to "ZeroButton" and checkBoxUnits to "UnitsButton".
            checkBoxNTEP.Checked = LocalSettings.ReadBool("Scales", "NTEP", true);
            checkBoxSelect.Checked = LocalSettings.ReadBool("Scales", "SelectButton", false);
            checkBoxTare.Checked = LocalSettings.ReadBool("Scales", "TareButton", false);
            checkBoxZero.Checked = LocalSettings.ReadBool("Scales", "ZeroButton", false);
            checkBoxUnits.Checked = LocalSettings.ReadBool("Scales", "UnitsButton", false);
            editBoxZeroPercent.Text = ZeroPercent.ToString();
        }

        /// <summary>
        /// Runs only when OK is pressed; CANCEL leaves every stored value unchanged.
        /// </summary>
        private void ScaleButtonSettings_OnSave()
        {
            LocalSettings.WriteBool("Scales", "NTEP", checkBoxNTEP.Checked);
            LocalSettings.WriteBool("Scales", "SelectButton", checkBoxSelect.Checked);
            LocalSettings.WriteBool("Scales", "TareButton", checkBoxTare.Checked);
            LocalSettings.WriteBool("Scales", "ZeroButton", checkBoxZero.Checked);
            LocalSettings.WriteBool("Scales", "UnitsButton", checkBoxUnits.Checked);
            // A range that is not a whole number leaves the stored one as it is.
            int percent;
            // For example, "5" stores 5, while "" or "2.5" fails to parse and writes nothing.
            if (int.TryParse(editBoxZeroPercent.Text, out percent))
                LocalSettings.WriteInt("Scales", "ZeroPercent", percent);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.checkBoxNTEP = new System.Windows.Forms.CheckBox();
            this.checkBoxZero = new System.Windows.Forms.CheckBox();
            this.checkBoxTare = new System.Windows.Forms.CheckBox();
            this.checkBoxSelect = new System.Windows.Forms.CheckBox();
            this.checkBoxUnits = new System.Windows.Forms.CheckBox();
            this.label3D1 = new SeltaTro.Controls.Label3D();
            this.editBoxZeroPercent = new SeltaTro.Controls.EditBox();
            this.SuspendLayout();
            // 
            // checkBoxNTEP
            // 
            this.checkBoxNTEP.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.checkBoxNTEP.Location = new System.Drawing.Point(12, 12);
            this.checkBoxNTEP.Name = "checkBoxNTEP";
            this.checkBoxNTEP.Size = new System.Drawing.Size(280, 40);
            this.checkBoxNTEP.TabIndex = 0;
            this.checkBoxNTEP.Text = "NTEP Menu";
            // 
            // checkBoxZero
            // 
            this.checkBoxZero.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.checkBoxZero.Location = new System.Drawing.Point(12, 70);
            this.checkBoxZero.Name = "checkBoxZero";
            this.checkBoxZero.Size = new System.Drawing.Size(280, 40);
            this.checkBoxZero.TabIndex = 1;
            this.checkBoxZero.Text = "Zero";
            // 
            // checkBoxTare
            // 
            this.checkBoxTare.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.checkBoxTare.Location = new System.Drawing.Point(12, 128);
            this.checkBoxTare.Name = "checkBoxTare";
            this.checkBoxTare.Size = new System.Drawing.Size(280, 40);
            this.checkBoxTare.TabIndex = 2;
            this.checkBoxTare.Text = "Tare";
            // 
            // checkBoxSelect
            // 
            this.checkBoxSelect.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.checkBoxSelect.Location = new System.Drawing.Point(12, 186);
            this.checkBoxSelect.Name = "checkBoxSelect";
            this.checkBoxSelect.Size = new System.Drawing.Size(280, 40);
            this.checkBoxSelect.TabIndex = 3;
            this.checkBoxSelect.Text = "Scale Select";
            // 
            // checkBoxUnits
            // 
            this.checkBoxUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.checkBoxUnits.Location = new System.Drawing.Point(12, 244);
            this.checkBoxUnits.Name = "checkBoxUnits";
            this.checkBoxUnits.Size = new System.Drawing.Size(280, 40);
            this.checkBoxUnits.TabIndex = 4;
            this.checkBoxUnits.Text = "Units";
            // 
            // label3D1
            // 
            this.label3D1.BackColor = System.Drawing.Color.Transparent;
            this.label3D1.BorderColor = System.Drawing.Color.Black;
            this.label3D1.BorderWidth = 0;
            this.label3D1.ForeColor = System.Drawing.Color.Black;
            this.label3D1.HighlightColor = System.Drawing.Color.White;
            this.label3D1.Location = new System.Drawing.Point(310, 12);
            this.label3D1.Name = "label3D1";
            this.label3D1.Offset = 1;
            this.label3D1.Rotation = 0;
            this.label3D1.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D1.Size = new System.Drawing.Size(318, 40);
            this.label3D1.TabIndex = 5;
            this.label3D1.Text = "Zero Range (% of Max Load)";
            this.label3D1.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D1.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            this.label3D1.UseTheme = true;
            // 
            // editBoxZeroPercent
            // 
            this.editBoxZeroPercent.BorderColor = System.Drawing.Color.Black;
            this.editBoxZeroPercent.BorderWidth = 2;
            this.editBoxZeroPercent.Caption = null;
            this.editBoxZeroPercent.CursorStyle = SeltaTro.CursorStyle.Block;
            this.editBoxZeroPercent.DataType = SeltaTro.EditValueType.Integer;
            this.editBoxZeroPercent.Keyboard = SeltaTro.KeypoardType.Numeric;
            this.editBoxZeroPercent.Location = new System.Drawing.Point(310, 58);
            this.editBoxZeroPercent.Name = "editBoxZeroPercent";
            this.editBoxZeroPercent.PasswordChar = '\0';
            this.editBoxZeroPercent.SelectionLength = 0;
            this.editBoxZeroPercent.SelectionStart = 0;
            this.editBoxZeroPercent.Size = new System.Drawing.Size(111, 34);
            this.editBoxZeroPercent.TabIndex = 6;
            this.editBoxZeroPercent.UseTheme = true;
            // 
            // ScaleButtonSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Caption = "Buttons";
            this.Controls.Add(this.editBoxZeroPercent);
            this.Controls.Add(this.label3D1);
            this.Controls.Add(this.checkBoxUnits);
            this.Controls.Add(this.checkBoxSelect);
            this.Controls.Add(this.checkBoxTare);
            this.Controls.Add(this.checkBoxZero);
            this.Controls.Add(this.checkBoxNTEP);
            this.Icon = global::SeltaTro.Properties.Resources.balance_fav_128;
            this.Name = "ScaleButtonSettings";
            this.Size = new System.Drawing.Size(640, 300);
            this.OnShown += new SeltaTro.Controls.PopupPanel.AdminEventHandler(this.ScaleButtonSettings_OnShown);
            this.OnSave += new SeltaTro.Controls.PopupPanel.AdminEventHandler(this.ScaleButtonSettings_OnSave);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
