/*
 * Edits the transmit settings stored under one key: serial port options through the embedded port
 * control, four short values kept in Utility.LocalSettings under KeyName, and a template text kept
 * as a .txt file named after KeyName inside Folder. KeyName is passed through to the port control,
 * so it must be set before LoadSettings or SaveSettings runs. LoadSettings fills the edit boxes
 * from storage. SaveSettings writes them back and replaces the template file.
 */
using System;
using System.Windows.Forms;
using SeltaTro.Serial;
using System.IO;

namespace SeltaTro.Controls
{
    public class TransmitSettings : UserControl
    {
        private SeltaTro.Serial.PortSettingsControl portSettingsControl1;
        private SeltaTro.Controls.Label3D label3D1;
        private SeltaTro.Controls.EditBox editBox1;
        private SeltaTro.Controls.EditBox editBox2;
        private SeltaTro.Controls.Label3D label3D3;
        private SeltaTro.Controls.EditBox editBox3;
        private SeltaTro.Controls.Label3D label3D2;
        private SeltaTro.Controls.EditBox editBox4;
        private SeltaTro.Controls.Label3D label3D4;
        private SeltaTro.Controls.EditBox editBox5;
        private SeltaTro.Controls.Label3D label3D5;

        /// <summary>
        /// There is no backing field, so this control and portSettingsControl1 always use the same
        /// key. The designer sets that key to null.
        /// </summary>
        public string KeyName
        {
            get { return portSettingsControl1.KeyName; }
            set { portSettingsControl1.KeyName = value; }
        }

        /// <summary>
        /// The trailing separator lets the file path be built by plain concatenation, for example
        /// KeyName "Scale1" gives Folder + "Scale1.txt".
        /// </summary>
        private const string Folder = "\\NAND_FLASH\\Extern\\Transmits\\";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TransmitSettings()
        {
            InitializeComponent();
        }

        public void LoadSettings()
        {
            portSettingsControl1.LoadSettings();
            // The STX and ETX boxes are integer-typed with a numeric keyboard. The RED and GREEN
            // boxes take alphanumeric text.
            editBox2.Text = Utility.LocalSettings.ReadString(KeyName, "STX", "2");
            editBox3.Text = Utility.LocalSettings.ReadString(KeyName, "ETX", "13");
            editBox4.Text = Utility.LocalSettings.ReadString(KeyName, "RED", "r");
            editBox5.Text = Utility.LocalSettings.ReadString(KeyName, "GREEN", "g");
            
            // If no template file exists, editBox1 is left unchanged rather than cleared.
            string fileName = string.Format("{0}{1}.txt", Folder, KeyName);
            
            // load template file
            if(File.Exists(fileName))
            {
                using (StreamReader file = new StreamReader(fileName))
                {
                    editBox1.Text = file.ReadToEnd();
                }
            }
        }

        public void SaveSettings()
        {
            // Port settings are saved first, so an exception in a later step leaves them stored
            // while the template file stays unwritten.
            portSettingsControl1.SaveSettings();
            
            // Folder is created here because StreamWriter cannot open a file in a missing
            // directory.
            if(!Directory.Exists(Folder))
                Directory.CreateDirectory(Folder);
            
            Utility.LocalSettings.WriteString(KeyName, "STX", editBox2.Text);
            Utility.LocalSettings.WriteString(KeyName, "ETX", editBox3.Text);
            Utility.LocalSettings.WriteString(KeyName, "RED", editBox4.Text);
            Utility.LocalSettings.WriteString(KeyName, "GREEN", editBox5.Text);

            // StreamWriter on a path truncates any existing file, so the template is replaced in
            // full on every save.
            string fileName = string.Format("{0}{1}.txt", Folder, KeyName);
            
            // save template file
            using (StreamWriter file = new StreamWriter(fileName))
            {
                file.Write(editBox1.Text);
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
            this.portSettingsControl1 = new SeltaTro.Serial.PortSettingsControl();
            this.label3D1 = new SeltaTro.Controls.Label3D();
            this.editBox1 = new SeltaTro.Controls.EditBox();
            this.editBox2 = new SeltaTro.Controls.EditBox();
            this.label3D3 = new SeltaTro.Controls.Label3D();
            this.editBox3 = new SeltaTro.Controls.EditBox();
            this.label3D2 = new SeltaTro.Controls.Label3D();
            this.editBox4 = new SeltaTro.Controls.EditBox();
            this.label3D4 = new SeltaTro.Controls.Label3D();
            this.editBox5 = new SeltaTro.Controls.EditBox();
            this.label3D5 = new SeltaTro.Controls.Label3D();
            this.SuspendLayout();
            // 
            // portSettingsControl1
            // 
            this.portSettingsControl1.KeyName = null;
            this.portSettingsControl1.Location = new System.Drawing.Point(3, 3);
            this.portSettingsControl1.Name = "portSettingsControl1";
            this.portSettingsControl1.Size = new System.Drawing.Size(274, 281);
            this.portSettingsControl1.TabIndex = 0;
            // 
            // label3D1
            // 
            this.label3D1.BackColor = System.Drawing.Color.Transparent;
            this.label3D1.BorderColor = System.Drawing.Color.Black;
            this.label3D1.BorderWidth = 0;
            this.label3D1.ForeColor = System.Drawing.Color.Black;
            this.label3D1.HighlightColor = System.Drawing.Color.White;
            this.label3D1.Location = new System.Drawing.Point(3, 290);
            this.label3D1.Name = "label3D1";
            this.label3D1.Offset = 1;
            this.label3D1.Rotation = 0;
            this.label3D1.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D1.Size = new System.Drawing.Size(150, 30);
            this.label3D1.TabIndex = 1;
            this.label3D1.Text = "Format String";
            this.label3D1.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D1.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            this.label3D1.UseTheme = true;
            // 
            // editBox1
            // 
            this.editBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.editBox1.BorderColor = System.Drawing.Color.Black;
            this.editBox1.BorderWidth = 2;
            this.editBox1.Caption = null;
            this.editBox1.CursorStyle = SeltaTro.CursorStyle.Block;
            this.editBox1.DataType = SeltaTro.EditValueType.String;
            this.editBox1.Keyboard = SeltaTro.KeypoardType.Alphanumeric;
            this.editBox1.Location = new System.Drawing.Point(3, 326);
            this.editBox1.Name = "editBox1";
            this.editBox1.PasswordChar = '\0';
            this.editBox1.SelectionLength = 0;
            this.editBox1.SelectionStart = 0;
            this.editBox1.Size = new System.Drawing.Size(517, 34);
            this.editBox1.TabIndex = 4;
            this.editBox1.UseTheme = true;
            // 
            // editBox2
            // 
            this.editBox2.BorderColor = System.Drawing.Color.Black;
            this.editBox2.BorderWidth = 2;
            this.editBox2.Caption = null;
            this.editBox2.CursorStyle = SeltaTro.CursorStyle.Block;
            this.editBox2.DataType = SeltaTro.EditValueType.Integer;
            this.editBox2.Keyboard = SeltaTro.KeypoardType.Numeric;
            this.editBox2.Location = new System.Drawing.Point(283, 39);
            this.editBox2.Name = "editBox2";
            this.editBox2.PasswordChar = '\0';
            this.editBox2.SelectionLength = 0;
            this.editBox2.SelectionStart = 0;
            this.editBox2.Size = new System.Drawing.Size(111, 34);
            this.editBox2.TabIndex = 7;
            this.editBox2.UseTheme = true;
            // 
            // label3D3
            // 
            this.label3D3.BackColor = System.Drawing.Color.Transparent;
            this.label3D3.BorderColor = System.Drawing.Color.Black;
            this.label3D3.BorderWidth = 0;
            this.label3D3.ForeColor = System.Drawing.Color.Black;
            this.label3D3.HighlightColor = System.Drawing.Color.White;
            this.label3D3.Location = new System.Drawing.Point(283, 4);
            this.label3D3.Name = "label3D3";
            this.label3D3.Offset = 1;
            this.label3D3.Rotation = 0;
            this.label3D3.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D3.Size = new System.Drawing.Size(110, 30);
            this.label3D3.TabIndex = 6;
            this.label3D3.Text = "STX (ASCII)";
            this.label3D3.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D3.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            this.label3D3.UseTheme = true;
            // 
            // editBox3
            // 
            this.editBox3.BorderColor = System.Drawing.Color.Black;
            this.editBox3.BorderWidth = 2;
            this.editBox3.Caption = null;
            this.editBox3.CursorStyle = SeltaTro.CursorStyle.Block;
            this.editBox3.DataType = SeltaTro.EditValueType.Integer;
            this.editBox3.Keyboard = SeltaTro.KeypoardType.Numeric;
            this.editBox3.Location = new System.Drawing.Point(399, 39);
            this.editBox3.Name = "editBox3";
            this.editBox3.PasswordChar = '\0';
            this.editBox3.SelectionLength = 0;
            this.editBox3.SelectionStart = 0;
            this.editBox3.Size = new System.Drawing.Size(111, 34);
            this.editBox3.TabIndex = 9;
            this.editBox3.UseTheme = true;
            // 
            // label3D2
            // 
            this.label3D2.BackColor = System.Drawing.Color.Transparent;
            this.label3D2.BorderColor = System.Drawing.Color.Black;
            this.label3D2.BorderWidth = 0;
            this.label3D2.ForeColor = System.Drawing.Color.Black;
            this.label3D2.HighlightColor = System.Drawing.Color.White;
            this.label3D2.Location = new System.Drawing.Point(399, 4);
            this.label3D2.Name = "label3D2";
            this.label3D2.Offset = 1;
            this.label3D2.Rotation = 0;
            this.label3D2.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D2.Size = new System.Drawing.Size(110, 30);
            this.label3D2.TabIndex = 8;
            this.label3D2.Text = "ETX (ASCII)";
            this.label3D2.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D2.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            this.label3D2.UseTheme = true;
            // 
            // editBox4
            // 
            this.editBox4.BorderColor = System.Drawing.Color.Black;
            this.editBox4.BorderWidth = 2;
            this.editBox4.Caption = null;
            this.editBox4.CursorStyle = SeltaTro.CursorStyle.Block;
            this.editBox4.DataType = SeltaTro.EditValueType.String;
            this.editBox4.Keyboard = SeltaTro.KeypoardType.Alphanumeric;
            this.editBox4.Location = new System.Drawing.Point(283, 114);
            this.editBox4.Name = "editBox4";
            this.editBox4.PasswordChar = '\0';
            this.editBox4.SelectionLength = 0;
            this.editBox4.SelectionStart = 0;
            this.editBox4.Size = new System.Drawing.Size(111, 34);
            this.editBox4.TabIndex = 11;
            this.editBox4.UseTheme = true;
            // 
            // label3D4
            // 
            this.label3D4.BackColor = System.Drawing.Color.Transparent;
            this.label3D4.BorderColor = System.Drawing.Color.Black;
            this.label3D4.BorderWidth = 0;
            this.label3D4.ForeColor = System.Drawing.Color.Black;
            this.label3D4.HighlightColor = System.Drawing.Color.White;
            this.label3D4.Location = new System.Drawing.Point(283, 79);
            this.label3D4.Name = "label3D4";
            this.label3D4.Offset = 1;
            this.label3D4.Rotation = 0;
            this.label3D4.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D4.Size = new System.Drawing.Size(110, 30);
            this.label3D4.TabIndex = 10;
            this.label3D4.Text = "RED LIGHT";
            this.label3D4.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D4.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            this.label3D4.UseTheme = true;
            // 
            // editBox5
            // 
            this.editBox5.BorderColor = System.Drawing.Color.Black;
            this.editBox5.BorderWidth = 2;
            this.editBox5.Caption = null;
            this.editBox5.CursorStyle = SeltaTro.CursorStyle.Block;
            this.editBox5.DataType = SeltaTro.EditValueType.String;
            this.editBox5.Keyboard = SeltaTro.KeypoardType.Alphanumeric;
            this.editBox5.Location = new System.Drawing.Point(399, 114);
            this.editBox5.Name = "editBox5";
            this.editBox5.PasswordChar = '\0';
            this.editBox5.SelectionLength = 0;
            this.editBox5.SelectionStart = 0;
            this.editBox5.Size = new System.Drawing.Size(111, 34);
            this.editBox5.TabIndex = 13;
            this.editBox5.UseTheme = true;
            // 
            // label3D5
            // 
            this.label3D5.BackColor = System.Drawing.Color.Transparent;
            this.label3D5.BorderColor = System.Drawing.Color.Black;
            this.label3D5.BorderWidth = 0;
            this.label3D5.ForeColor = System.Drawing.Color.Black;
            this.label3D5.HighlightColor = System.Drawing.Color.White;
            this.label3D5.Location = new System.Drawing.Point(399, 79);
            this.label3D5.Name = "label3D5";
            this.label3D5.Offset = 1;
            this.label3D5.Rotation = 0;
            this.label3D5.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D5.Size = new System.Drawing.Size(110, 30);
            this.label3D5.TabIndex = 12;
            this.label3D5.Text = "GREEN LT";
            this.label3D5.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D5.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            this.label3D5.UseTheme = true;
            // 
            // TransmitSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.editBox5);
            this.Controls.Add(this.label3D5);
            this.Controls.Add(this.editBox4);
            this.Controls.Add(this.label3D4);
            this.Controls.Add(this.editBox3);
            this.Controls.Add(this.label3D2);
            this.Controls.Add(this.editBox2);
            this.Controls.Add(this.label3D3);
            this.Controls.Add(this.editBox1);
            this.Controls.Add(this.label3D1);
            this.Controls.Add(this.portSettingsControl1);
            this.Name = "TransmitSettings";
            this.Size = new System.Drawing.Size(525, 409);
            this.ResumeLayout(false);
        }
    }
}
