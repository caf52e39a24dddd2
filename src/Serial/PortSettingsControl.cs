/*
 * Loads and stores six port settings under the LocalSettings section named by KeyName, which must
 * be set before LoadSettings or SaveSettings is called. LoadSettings puts each stored value into
 * its field, and a combo box shows a fixed fallback when its list lacks the stored string.
 * SaveSettings writes the fields back as the same strings, and the port as an integer.
 */
using System;
using System.Windows.Forms;
using SeltaTro.Utility;

namespace SeltaTro.Serial
{
    /// <summary>
    /// Edits the port keys that ScaleControl.StartTransmit reads under the section KeyName: Mode
    /// (COM/TCP/SERVER), Port, IPAddress, BaudRate, Parity (none/even/odd/mark/space) and
    /// DataWidth (db7/db8).
    /// </summary>
    public class PortSettingsControl : UserControl
    {
        private SeltaTro.Controls.Label3D label3D1;
        private System.Windows.Forms.ComboBox comboMode;
        private SeltaTro.Controls.Label3D label3D2;
        private SeltaTro.Controls.EditBox editPort;
        private SeltaTro.Controls.Label3D label3D3;
        private SeltaTro.Controls.EditBox editAddress;
        private SeltaTro.Controls.Label3D label3D4;
        private System.Windows.Forms.ComboBox comboBaud;
        private SeltaTro.Controls.Label3D label3D5;
        private System.Windows.Forms.ComboBox comboParity;
        private SeltaTro.Controls.Label3D label3D6;
        private System.Windows.Forms.ComboBox comboDataWidth;

        private string _KeyName;

        public PortSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The LocalSettings section that holds the keys.
        /// </summary>
        public string KeyName
        {
            get { return _KeyName; }
            set { _KeyName = value; }
        }

        /// <summary>
        /// A stored value that the list lacks shows as what StartTransmit makes of it.
        /// </summary>
        public void LoadSettings()
        {
            Select(comboMode, LocalSettings.ReadString(KeyName, "Mode", "COM"), "SERVER");
            // The port is stored as an integer, with 0 when absent.
            editPort.Text = LocalSettings.ReadInt(KeyName, "Port", 0).ToString();
            editAddress.Text = LocalSettings.ReadString(KeyName, "IPAddress", string.Empty);
            Select(comboBaud, LocalSettings.ReadString(KeyName, "BaudRate", "9600"), "9600");
            Select(comboParity, LocalSettings.ReadString(KeyName, "Parity", "none"), "none");
            Select(comboDataWidth, LocalSettings.ReadString(KeyName, "DataWidth", "db8"), "db7");
        }

        public void SaveSettings()
        {
            int port;
            // Text that is not a number saves as port 0.
            int.TryParse(editPort.Text, out port);
            // The combo items are strings, so the selected item is stored as the same text that
            // LoadSettings matches.
            LocalSettings.WriteString(KeyName, "Mode", (string)comboMode.SelectedItem);
            LocalSettings.WriteInt(KeyName, "Port", port);
            // The address is trimmed before it is saved.
            LocalSettings.WriteString(KeyName, "IPAddress", editAddress.Text.Trim());
            LocalSettings.WriteString(KeyName, "BaudRate", (string)comboBaud.SelectedItem);
            LocalSettings.WriteString(KeyName, "Parity", (string)comboParity.SelectedItem);
            LocalSettings.WriteString(KeyName, "DataWidth", (string)comboDataWidth.SelectedItem);
        }

        private static void Select(ComboBox box, string value, string otherwise)
        {
            // Items.Contains matches exactly, so a stored "com" selects the fallback "SERVER"
            // rather than "COM".
            box.SelectedItem = box.Items.Contains(value) ? value : otherwise;
        }

        /// <summary>
        /// The item lists set here are the only values the combo boxes can select and save.
        /// </summary>
        private void InitializeComponent()
        {
            this.label3D1 = new SeltaTro.Controls.Label3D();
            this.comboMode = new System.Windows.Forms.ComboBox();
            this.label3D2 = new SeltaTro.Controls.Label3D();
            this.editPort = new SeltaTro.Controls.EditBox();
            this.label3D3 = new SeltaTro.Controls.Label3D();
            this.editAddress = new SeltaTro.Controls.EditBox();
            this.label3D4 = new SeltaTro.Controls.Label3D();
            this.comboBaud = new System.Windows.Forms.ComboBox();
            this.label3D5 = new SeltaTro.Controls.Label3D();
            this.comboParity = new System.Windows.Forms.ComboBox();
            this.label3D6 = new SeltaTro.Controls.Label3D();
            this.comboDataWidth = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label3D1
            // 
            this.label3D1.Location = new System.Drawing.Point(3, 3);
            this.label3D1.Name = "label3D1";
            this.label3D1.Size = new System.Drawing.Size(110, 34);
            this.label3D1.TabIndex = 0;
            this.label3D1.Text = "Mode";
            this.label3D1.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D1.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            // 
            // comboMode
            // 
            this.comboMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMode.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.comboMode.Items.AddRange(new object[] { "COM", "TCP", "SERVER" });
            this.comboMode.Location = new System.Drawing.Point(119, 3);
            this.comboMode.Name = "comboMode";
            this.comboMode.Size = new System.Drawing.Size(150, 34);
            this.comboMode.TabIndex = 1;
            // 
            // label3D2
            // 
            this.label3D2.Location = new System.Drawing.Point(3, 49);
            this.label3D2.Name = "label3D2";
            this.label3D2.Size = new System.Drawing.Size(110, 34);
            this.label3D2.TabIndex = 2;
            this.label3D2.Text = "Port";
            this.label3D2.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D2.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            // 
            // editPort
            // 
            this.editPort.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.editPort.Location = new System.Drawing.Point(119, 49);
            this.editPort.Name = "editPort";
            this.editPort.Size = new System.Drawing.Size(150, 34);
            this.editPort.TabIndex = 3;
            // 
            // label3D3
            // 
            this.label3D3.Location = new System.Drawing.Point(3, 95);
            this.label3D3.Name = "label3D3";
            this.label3D3.Size = new System.Drawing.Size(110, 34);
            this.label3D3.TabIndex = 4;
            this.label3D3.Text = "IP Address";
            this.label3D3.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D3.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            // 
            // editAddress
            // 
            this.editAddress.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.editAddress.Location = new System.Drawing.Point(119, 95);
            this.editAddress.Name = "editAddress";
            this.editAddress.Size = new System.Drawing.Size(150, 34);
            this.editAddress.TabIndex = 5;
            // 
            // label3D4
            // 
            this.label3D4.Location = new System.Drawing.Point(3, 141);
            this.label3D4.Name = "label3D4";
            this.label3D4.Size = new System.Drawing.Size(110, 34);
            this.label3D4.TabIndex = 6;
            this.label3D4.Text = "Baud Rate";
            this.label3D4.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D4.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            // 
            // comboBaud
            // 
            this.comboBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBaud.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.comboBaud.Items.AddRange(new object[] { "300", "600", "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
            this.comboBaud.Location = new System.Drawing.Point(119, 141);
            this.comboBaud.Name = "comboBaud";
            this.comboBaud.Size = new System.Drawing.Size(150, 34);
            this.comboBaud.TabIndex = 7;
            // 
            // label3D5
            // 
            this.label3D5.Location = new System.Drawing.Point(3, 187);
            this.label3D5.Name = "label3D5";
            this.label3D5.Size = new System.Drawing.Size(110, 34);
            this.label3D5.TabIndex = 8;
            this.label3D5.Text = "Parity";
            this.label3D5.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D5.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            // 
            // comboParity
            // 
            this.comboParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboParity.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.comboParity.Items.AddRange(new object[] { "none", "even", "odd", "mark", "space" });
            this.comboParity.Location = new System.Drawing.Point(119, 187);
            this.comboParity.Name = "comboParity";
            this.comboParity.Size = new System.Drawing.Size(150, 34);
            this.comboParity.TabIndex = 9;
            // 
            // label3D6
            // 
            this.label3D6.Location = new System.Drawing.Point(3, 233);
            this.label3D6.Name = "label3D6";
            this.label3D6.Size = new System.Drawing.Size(110, 34);
            this.label3D6.TabIndex = 10;
            this.label3D6.Text = "Data Width";
            this.label3D6.TextPosition = SeltaTro.TextAlignment.MiddleLeft;
            this.label3D6.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            // 
            // comboDataWidth
            // 
            this.comboDataWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDataWidth.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.comboDataWidth.Items.AddRange(new object[] { "db7", "db8" });
            this.comboDataWidth.Location = new System.Drawing.Point(119, 233);
            this.comboDataWidth.Name = "comboDataWidth";
            this.comboDataWidth.Size = new System.Drawing.Size(150, 34);
            this.comboDataWidth.TabIndex = 11;
            // 
            // PortSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.label3D1);
            this.Controls.Add(this.comboMode);
            this.Controls.Add(this.label3D2);
            this.Controls.Add(this.editPort);
            this.Controls.Add(this.label3D3);
            this.Controls.Add(this.editAddress);
            this.Controls.Add(this.label3D4);
            this.Controls.Add(this.comboBaud);
            this.Controls.Add(this.label3D5);
            this.Controls.Add(this.comboParity);
            this.Controls.Add(this.label3D6);
            this.Controls.Add(this.comboDataWidth);
            this.Name = "PortSettingsControl";
            this.Size = new System.Drawing.Size(274, 281);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
