/*
 * Builds a modal message window at run time, with one ImageButton per caption in the bottom panel,
 * and returns the ButtonBarItem of the button that was pressed. The static ShowMessage fills the
 * labels, makes the buttons and starts the timer, then waits in ShowDialog. button_Click and
 * timer1_Tick each stop the timer, set _Result and close the form by setting DialogResult. The
 * form is disposed before ShowMessage returns, so every call uses a new instance.
 */
using System;
using System.Windows.Forms;
using SeltaTro.Controls;

namespace SeltaTro.Forms
{
    /// <summary>
    /// Modal message with one button per caption. With a countdown the remaining seconds show in
    /// the title, and when they run out the default button answers.
    /// </summary>
    public class MessageDialog : Form
    {
        private System.Windows.Forms.Panel panel1;
        private SeltaTro.Controls.Label3D label3D1;
        private SeltaTro.Controls.Label3D label3D2;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The title without a count, kept so ShowCountdown can rebuild the heading each second
        /// instead of adding to text that already holds a count.
        /// </summary>
        private string _Title;
        /// <summary>
        /// Seconds still to run, counted down by timer1_Tick.
        /// </summary>
        private int _Seconds;
        /// <summary>
        /// The item for the caption at defaultIndex; it stays null when defaultIndex matches no
        /// caption, and then a timeout or any other close returns null.
        /// </summary>
        private ButtonBarItem _Default;
        /// <summary>
        /// What ShowMessage returns; it starts as _Default and is replaced by the pressed button's
        /// item.
        /// </summary>
        private ButtonBarItem _Result;

        public MessageDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No countdown; defaultIndex 0 makes the first caption the answer when the dialog closes
        /// without a press.
        /// </summary>
        public static ButtonBarItem ShowMessage(string title, string text, params string[] buttons)
        {
            return ShowMessage(title, text, 0, 0, buttons);
        }

        /// <summary>
        /// Shows the message until a button is pressed, or, when seconds is above 0, until that
        /// many seconds have passed; then the button at defaultIndex answers. "OK" is the only
        /// button when no caption is given. Blocks until the dialog closes.
        /// </summary>
        public static ButtonBarItem ShowMessage(string title, string text, int seconds, int defaultIndex, params string[] buttons)
        {
            if (buttons == null || buttons.Length == 0)
                buttons = new string[] { "OK" };
            MessageDialog md = new MessageDialog();
            try
            {
                md._Title = title;
                md.Text = title;
                md.label3D1.Text = title;
                md.label3D2.Text = text;
                // Docked right in the order added, so the first caption ends up leftmost.
                for (int i = 0; i < buttons.Length; i++)
                {
                    ButtonBarItem item = new ButtonBarItem(buttons[i]);
                    ImageButton button = new ImageButton();
                    button.BackColor = System.Drawing.Color.Transparent;
                    button.BorderColor = System.Drawing.Color.Black;
                    button.DialogResult = System.Windows.Forms.DialogResult.None;
                    button.Dock = System.Windows.Forms.DockStyle.Right;
                    button.ForeColor = System.Drawing.Color.White;
                    button.GradientEnd = System.Drawing.Color.DodgerBlue;
                    button.GradientStart = System.Drawing.Color.RoyalBlue;
                    button.Radius = ((short)(16));
                    button.ShadowColor = System.Drawing.Color.DimGray;
                    button.ShadowDepth = 4;
                    button.Size = new System.Drawing.Size(150, 70);
                    // The Tag carries the item, so button_Click returns this exact instance rather
                    // than the caption text.
                    button.Tag = item;
                    button.Text = buttons[i];
                    button.TextPosition = SeltaTro.TextAlignment.Center;
                    button.TextStyle = SeltaTro.TextStyle.LowerRaised;
                    button.Click += new System.EventHandler(md.button_Click);
                    md.panel1.Controls.Add(button);
                    if (i == defaultIndex)
                        md._Default = item;
                }
                // Closing the dialog any other way answers the default button.
                md._Result = md._Default;
                if (seconds > 0)
                {
                    md._Seconds = seconds;
                    md.ShowCountdown();
                    // timer1 ticks every 1000 ms, as set in InitializeComponent; with seconds 0 or
                    // less it never starts and only a press closes the dialog.
                    md.timer1.Enabled = true;
                }
                md.ShowDialog();
                return md._Result;
            }
            finally
            {
                // A form shown with ShowDialog is not disposed when it closes.
                md.Dispose();
            }
        }

        private void ShowCountdown()
        {
            label3D1.Text = string.Format("{0} ({1})", _Title, _Seconds);
        }

        private void button_Click(object sender, EventArgs e)
        {
            // Stops the timer first so that a tick arriving after the press cannot replace _Result
            // with the default.
            timer1.Enabled = false;
            _Result = (ButtonBarItem)((Control)sender).Tag;
            // Setting DialogResult on a modal form closes it, so ShowDialog returns in
            // ShowMessage.
            DialogResult = DialogResult.OK;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // With seconds 3 the heading shows 3, then 2 and 1 after the first two ticks; the
            // third tick reaches 0 and answers with the default, about three seconds after the
            // dialog appears.
            _Seconds--;
            if (_Seconds > 0)
            {
                ShowCountdown();
                return;
            }
            timer1.Enabled = false;
            _Result = _Default;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clean up resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // timer1 was created inside components, so this also disposes the timer.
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
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3D1 = new SeltaTro.Controls.Label3D();
            this.label3D2 = new SeltaTro.Controls.Label3D();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Silver;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 400);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(4);
            this.panel1.Size = new System.Drawing.Size(640, 80);
            // 
            // label3D1
            // 
            this.label3D1.BackColor = System.Drawing.Color.Transparent;
            this.label3D1.BorderColor = System.Drawing.Color.Black;
            this.label3D1.BorderWidth = 0;
            this.label3D1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3D1.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.label3D1.ForeColor = System.Drawing.Color.Black;
            this.label3D1.HighlightColor = System.Drawing.Color.White;
            this.label3D1.Location = new System.Drawing.Point(0, 0);
            this.label3D1.Name = "label3D1";
            this.label3D1.Offset = 1;
            this.label3D1.Rotation = 0;
            this.label3D1.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D1.Size = new System.Drawing.Size(640, 60);
            this.label3D1.TabIndex = 0;
            this.label3D1.Text = "Title";
            this.label3D1.TextPosition = SeltaTro.TextAlignment.MiddleCenter;
            this.label3D1.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            this.label3D1.UseTheme = true;
            // 
            // label3D2
            // 
            this.label3D2.BackColor = System.Drawing.Color.Transparent;
            this.label3D2.BorderColor = System.Drawing.Color.Black;
            this.label3D2.BorderWidth = 0;
            this.label3D2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3D2.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.label3D2.ForeColor = System.Drawing.Color.Black;
            this.label3D2.HighlightColor = System.Drawing.Color.White;
            this.label3D2.Location = new System.Drawing.Point(0, 60);
            this.label3D2.Name = "label3D2";
            this.label3D2.Offset = 1;
            this.label3D2.Rotation = 0;
            this.label3D2.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D2.Size = new System.Drawing.Size(640, 340);
            this.label3D2.TabIndex = 1;
            this.label3D2.Text = "Message";
            this.label3D2.TextPosition = SeltaTro.TextAlignment.MiddleCenter;
            this.label3D2.TextStyle = SeltaTro.TextStyle.Normal;
            this.label3D2.UseTheme = true;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // MessageDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.label3D2);
            this.Controls.Add(this.label3D1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MessageDialog";
            this.Text = "MessageDialog";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
    }
}
