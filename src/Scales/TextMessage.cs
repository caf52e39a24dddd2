/*
 * A full-screen, borderless window whose only content is one large centred label, used to show a
 * text message. Callers share a single static instance and set its text through Message.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SeltaTro.Controls;



namespace SeltaTro.Scales
{
	/// <summary> 
	/// Summary description for TextMessage.
	/// </summary>
	public class TextMessage : System.Windows.Forms.Form
	{

		#region Private Members

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Label3D label3D1;

		/// <summary>
		/// Created when the type is first used, so every caller of Instance gets this same form
		/// rather than a new one.
		/// </summary>
		private static TextMessage _Instance = new TextMessage();

		#endregion

		#region Constructors/Destructors

		public TextMessage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		#region Cleanup Code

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

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label3D1 = new SeltaTro.Controls.Label3D();
            this.SuspendLayout();
            // 
            // label3D1
            // 
            this.label3D1.BackColor = System.Drawing.Color.Transparent;
            this.label3D1.BorderColor = System.Drawing.Color.Black;
            this.label3D1.BorderWidth = 0;
            this.label3D1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3D1.Font = new System.Drawing.Font("Arial", 36F, System.Drawing.FontStyle.Bold);
            this.label3D1.ForeColor = System.Drawing.Color.Black;
            this.label3D1.HighlightColor = System.Drawing.Color.White;
            this.label3D1.Location = new System.Drawing.Point(0, 0);
            this.label3D1.Name = "label3D1";
            this.label3D1.Offset = 1;
            this.label3D1.Rotation = 0;
            this.label3D1.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D1.Size = new System.Drawing.Size(640, 480);
            this.label3D1.TabIndex = 0;
            this.label3D1.Text = "label3D1";
            this.label3D1.TextPosition = SeltaTro.TextAlignment.MIDDLE_CENTER;
            this.label3D1.TextStyle = SeltaTro.TextStyle.BevelIn;
            this.label3D1.UseTheme = true;
            // 
            // TextMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.label3D1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TextMessage";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

		}
		#endregion


        public static TextMessage Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// Reads and writes the label's text directly. Because the label fills the form, the text
        /// is drawn centred across the whole screen.
        /// </summary>
        public string Message
        {
            get
            {
                return label3D1.Text;
            }
            set
            {
                label3D1.Text = value;
            }
        }
	}
}
