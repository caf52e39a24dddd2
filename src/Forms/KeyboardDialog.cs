/*
 * Asks for one number on a full-screen modal form: GetIntegerValue and GetNumericValue turn the
 * value into text, GetValue sets the integer flag and the edit box's data type, and ShowEntry
 * fills caption and text, shows the form and copies the text back only on OK. The OK button checks
 * the text with Valid, which a subclass may override, and ShowEntry disposes the form however it
 * ends.
 */
using System;
using System.Windows.Forms;

namespace SeltaTro.Forms
{
    /// <summary>
    /// Modal entry of one number, prefilled with the current value.
    /// </summary>
    public class KeyboardDialog : Form
    {
        private System.Windows.Forms.Panel panel1;
        private SeltaTro.Controls.ImageButton imageButton1;
        private SeltaTro.Controls.ImageButton imageButton2;
        private SeltaTro.Controls.Label3D label3D1;
        /// <summary>
        /// Protected so a subclass can set the box up before handing the form to ShowEntry.
        /// </summary>
        protected SeltaTro.Controls.EditBox editBox1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The text passed in, kept so that a rejected OK can put it back.
        /// </summary>
        private string _Value;
        /// <summary>
        /// Chooses the parse in Valid; set only by GetValue, so a form shown straight through
        /// ShowEntry checks as any number unless Valid is overridden.
        /// </summary>
        private bool _Integer;

        public KeyboardDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On OK value takes the whole number entered; on Cancel it is left as it was.
        /// </summary>
        public static DialogResult GetIntegerValue(string caption, ref int value)
        {
            string text = value.ToString();
            DialogResult result = GetValue(caption, ref text, true);
            if (result == DialogResult.OK)
                value = int.Parse(text);
            return result;
        }

        /// <summary>
        /// On OK value takes the number entered; on Cancel it is left as it was.
        /// </summary>
        public static DialogResult GetNumericValue(string caption, ref double value)
        {
            string text = value.ToString();
            DialogResult result = GetValue(caption, ref text, false);
            if (result == DialogResult.OK)
                value = double.Parse(text);
            return result;
        }

        private static DialogResult GetValue(string caption, ref string text, bool integer)
        {
            KeyboardDialog kd = new KeyboardDialog();
            kd._Integer = integer;
            kd.editBox1.DataType = integer ? SeltaTro.EditValueType.Integer : SeltaTro.EditValueType.Any;
            return ShowEntry(kd, caption, ref text);
        }

        /// <summary>
        /// Shows kd with caption and text until OK or CANCEL; on OK text takes what was entered.
        /// </summary>
        protected static DialogResult ShowEntry(KeyboardDialog kd, string caption, ref string text)
        {
            try
            {
                // Stored before the form is shown, because imageButton1_Click reads it when the
                // entry is rejected.
                kd._Value = text;
                kd.Text = caption;
                kd.label3D1.Text = caption;
                kd.editBox1.Text = text;
                // Blocks until imageButton1_Click or imageButton2_Click sets DialogResult.
                DialogResult result = kd.ShowDialog();
                if (result == DialogResult.OK)
                    text = kd.editBox1.Text;
                return result;
            }
            finally
            {
                // A form shown with ShowDialog is not disposed when it closes.
                kd.Dispose();
            }
        }

        /// <summary>
        /// Whether OK may take the text: a whole number, or any number.
        /// </summary>
        protected virtual bool Valid(string text)
        {
            int i;
            double d;
            // For example "12" passes either way, "12.5" passes only when not integer, and "" or
            // "abc" fails both.
            return _Integer ? int.TryParse(text, out i) : double.TryParse(text, out d);
        }

        private void KeyboardDialog_Shown(object sender, EventArgs e)
        {
            // Done on Shown rather than in the constructor, since a control can take focus only
            // once the form is visible; the prefilled value starts selected.
            editBox1.Focus();
            editBox1.SelectAll();
        }

        /// <summary>
        /// Text that is not a number puts the old value back and keeps the dialog open.
        /// </summary>
        private void imageButton1_Click(object sender, EventArgs e)
        {
            if (Valid(editBox1.Text))
            {
                // Setting DialogResult closes the modal form and returns it from ShowDialog in
                // ShowEntry.
                DialogResult = DialogResult.OK;
                return;
            }
            editBox1.Text = _Value;
            editBox1.SelectAll();
        }

        private void imageButton2_Click(object sender, EventArgs e)
        {
            // Cancel leaves the caller's text untouched, because ShowEntry copies back only on OK.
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
            this.imageButton1 = new SeltaTro.Controls.ImageButton();
            this.imageButton2 = new SeltaTro.Controls.ImageButton();
            this.label3D1 = new SeltaTro.Controls.Label3D();
            this.editBox1 = new SeltaTro.Controls.EditBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Silver;
            this.panel1.Controls.Add(this.imageButton1);
            this.panel1.Controls.Add(this.imageButton2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 400);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(4);
            this.panel1.Size = new System.Drawing.Size(640, 80);
            // 
            // imageButton1
            // 
            this.imageButton1.BackColor = System.Drawing.Color.Transparent;
            this.imageButton1.BorderColor = System.Drawing.Color.Black;
            this.imageButton1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton1.Dock = System.Windows.Forms.DockStyle.Right;
            this.imageButton1.ForeColor = System.Drawing.Color.Black;
            this.imageButton1.GradientEnd = System.Drawing.Color.MediumSpringGreen;
            this.imageButton1.GradientStart = System.Drawing.Color.MediumSpringGreen;
            this.imageButton1.Image = null;
            this.imageButton1.ImageName = null;
            this.imageButton1.Location = new System.Drawing.Point(336, 4);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Radius = ((short)(16));
            this.imageButton1.ShadowColor = System.Drawing.Color.DimGray;
            this.imageButton1.ShadowDepth = 4;
            this.imageButton1.Size = new System.Drawing.Size(150, 72);
            this.imageButton1.TabIndex = 0;
            this.imageButton1.Text = "OK";
            this.imageButton1.TextPosition = SeltaTro.TextAlignment.Center;
            this.imageButton1.TextStyle = SeltaTro.TextStyle.Raised;
            this.imageButton1.UseTheme = false;
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);
            // 
            // imageButton2
            // 
            this.imageButton2.BackColor = System.Drawing.Color.Transparent;
            this.imageButton2.BorderColor = System.Drawing.Color.Black;
            this.imageButton2.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton2.Dock = System.Windows.Forms.DockStyle.Right;
            this.imageButton2.ForeColor = System.Drawing.Color.Black;
            this.imageButton2.GradientEnd = System.Drawing.Color.LightCoral;
            this.imageButton2.GradientStart = System.Drawing.Color.LightCoral;
            this.imageButton2.Image = null;
            this.imageButton2.ImageName = null;
            this.imageButton2.Location = new System.Drawing.Point(486, 4);
            this.imageButton2.Name = "imageButton2";
            this.imageButton2.Radius = ((short)(16));
            this.imageButton2.ShadowColor = System.Drawing.Color.DimGray;
            this.imageButton2.ShadowDepth = 4;
            this.imageButton2.Size = new System.Drawing.Size(150, 72);
            this.imageButton2.TabIndex = 1;
            this.imageButton2.Text = "CANCEL";
            this.imageButton2.TextPosition = SeltaTro.TextAlignment.Center;
            this.imageButton2.TextStyle = SeltaTro.TextStyle.Raised;
            this.imageButton2.UseTheme = false;
            this.imageButton2.Click += new System.EventHandler(this.imageButton2_Click);
            // 
            // label3D1
            // 
            this.label3D1.BackColor = System.Drawing.Color.Transparent;
            this.label3D1.BorderColor = System.Drawing.Color.Black;
            this.label3D1.BorderWidth = 0;
            this.label3D1.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.label3D1.ForeColor = System.Drawing.Color.Black;
            this.label3D1.HighlightColor = System.Drawing.Color.White;
            this.label3D1.Location = new System.Drawing.Point(20, 60);
            this.label3D1.Name = "label3D1";
            this.label3D1.Offset = 1;
            this.label3D1.Rotation = 0;
            this.label3D1.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D1.Size = new System.Drawing.Size(600, 50);
            this.label3D1.TabIndex = 2;
            this.label3D1.Text = "Value";
            this.label3D1.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D1.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            this.label3D1.UseTheme = true;
            // 
            // editBox1
            // 
            this.editBox1.BorderColor = System.Drawing.Color.Black;
            this.editBox1.BorderWidth = 2;
            this.editBox1.Caption = null;
            this.editBox1.CursorStyle = SeltaTro.CursorStyle.Block;
            this.editBox1.DataType = SeltaTro.EditValueType.Any;
            this.editBox1.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.editBox1.Keyboard = SeltaTro.KeypoardType.Numeric;
            this.editBox1.Location = new System.Drawing.Point(20, 120);
            this.editBox1.Name = "editBox1";
            this.editBox1.PasswordChar = '\0';
            this.editBox1.SelectionLength = 0;
            this.editBox1.SelectionStart = 0;
            this.editBox1.Size = new System.Drawing.Size(300, 46);
            this.editBox1.TabIndex = 3;
            this.editBox1.UseTheme = true;
            // 
            // KeyboardDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.editBox1);
            this.Controls.Add(this.label3D1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "KeyboardDialog";
            this.Text = "KeyboardDialog";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Shown += new System.EventHandler(this.KeyboardDialog_Shown);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
