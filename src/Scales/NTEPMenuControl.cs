/*
 * Shows a popup panel that rebuilds a gallery of four diagnostic entries each time it is shown and
 * opens the matching screen when one is tapped. OnShown hides the top panel holding the scale-name
 * picker and refills the gallery. ItemClicked compares the tapped item with Items[0] to Items[3]
 * by reference, so the order in which items are added decides which command runs. The Diagnostics
 * entry passes the picker's current text as the scale name.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SeltaTro.Controls;

namespace SeltaTro.Scales
{
	/// <summary>
	/// Popup menu offering the scale diagnostic screens.
	/// </summary>
	public class NTEPMenuControl : SeltaTro.Controls.PopupPanel
	{
		private SeltaTro.Controls.GradientPanel gradientPanel1;
		private SeltaTro.Controls.GalleryControl galleryControl1;
		private SeltaTro.Controls.Label3D label3D1;
		private SeltaTro.Controls.ScaleNameComboBox scaleNameComboBox1;

		private System.ComponentModel.Container components = null;

		public NTEPMenuControl()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NTEPMenuControl));
			this.gradientPanel1 = new SeltaTro.Controls.GradientPanel();
			this.label3D1 = new SeltaTro.Controls.Label3D();
			this.scaleNameComboBox1 = new SeltaTro.Controls.ScaleNameComboBox();
			this.galleryControl1 = new SeltaTro.Controls.GalleryControl();
			this.gradientPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// gradientPanel1
			// 
			this.gradientPanel1.BorderColor = System.Drawing.Color.Empty;
			this.gradientPanel1.BorderWidth = 0;
			this.gradientPanel1.Controls.Add(this.label3D1);
			this.gradientPanel1.Controls.Add(this.scaleNameComboBox1);
			this.gradientPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.gradientPanel1.GradientEnd = System.Drawing.Color.DarkGray;
			this.gradientPanel1.GradientStart = System.Drawing.Color.WhiteSmoke;
			this.gradientPanel1.Location = new System.Drawing.Point(0, 0);
			this.gradientPanel1.Name = "gradientPanel1";
			this.gradientPanel1.ShadowColor = System.Drawing.Color.Empty;
			this.gradientPanel1.ShadowDepth = 0;
			this.gradientPanel1.Size = new System.Drawing.Size(640, 71);
			// 
			// label3D1
			// 
			this.label3D1.BackColor = System.Drawing.Color.Transparent;
			this.label3D1.BorderColor = System.Drawing.Color.Black;
			this.label3D1.BorderWidth = 0;
			this.label3D1.ForeColor = System.Drawing.Color.White;
			this.label3D1.HighlightColor = System.Drawing.Color.White;
			this.label3D1.Location = new System.Drawing.Point(12, 3);
			this.label3D1.Name = "label3D1";
			this.label3D1.Offset = 2;
			this.label3D1.Rotation = 0;
			this.label3D1.ShadowColor = System.Drawing.Color.DarkGray;
			this.label3D1.Size = new System.Drawing.Size(121, 30);
			this.label3D1.TabIndex = 1;
			this.label3D1.Text = "Scale Name";
			this.label3D1.TextPosition = SeltaTro.TextAlignment.MiddleCenter;
			this.label3D1.TextStyle = SeltaTro.TextStyle.Normal;
			this.label3D1.UseTheme = false;
			// 
			// scaleNameComboBox1
			// 
			this.scaleNameComboBox1.Items.AddRange(new object[] {
																    "A",
																    "A"});
			this.scaleNameComboBox1.Location = new System.Drawing.Point(12, 38);
			this.scaleNameComboBox1.Name = "scaleNameComboBox1";
			this.scaleNameComboBox1.Size = new System.Drawing.Size(121, 27);
			this.scaleNameComboBox1.TabIndex = 0;
			// 
			// galleryControl1
			// 
			this.galleryControl1.ArrowColor = System.Drawing.Color.Black;
			this.galleryControl1.ArrowColorDisabled = System.Drawing.Color.DarkGray;
			this.galleryControl1.ArrowColorPressed = System.Drawing.Color.Green;
			this.galleryControl1.BorderColor = System.Drawing.Color.Black;
			this.galleryControl1.BorderWidth = 0;
			this.galleryControl1.ButtonBorderColor = System.Drawing.Color.Transparent;
			this.galleryControl1.ButtonBorderWidth = 1;
			this.galleryControl1.ButtonColor = System.Drawing.Color.White;
			this.galleryControl1.ButtonColorPressed = System.Drawing.Color.LightGray;
			this.galleryControl1.Columns = 3;
			this.galleryControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.galleryControl1.ForeColor = System.Drawing.Color.Black;
			this.galleryControl1.GradientEnd = System.Drawing.Color.DarkBlue;
			this.galleryControl1.GradientStart = System.Drawing.Color.RoyalBlue;
			this.galleryControl1.HighlightColor = System.Drawing.Color.White;
			this.galleryControl1.Images = null;
			this.galleryControl1.Location = new System.Drawing.Point(0, 71);
			this.galleryControl1.MultiSelect = false;
			this.galleryControl1.Name = "galleryControl1";
			this.galleryControl1.Rows = 2;
			this.galleryControl1.SelectedPage = 0;
			this.galleryControl1.ShadowColor = System.Drawing.Color.Empty;
			this.galleryControl1.ShadowDepth = 0;
			this.galleryControl1.Size = new System.Drawing.Size(640, 291);
			this.galleryControl1.Spacing = 4;
			this.galleryControl1.TabIndex = 1;
			this.galleryControl1.Text = "galleryControl1";
			this.galleryControl1.TextColor = System.Drawing.Color.Black;
			this.galleryControl1.TextColorPressed = System.Drawing.Color.Black;
			this.galleryControl1.TextStyle = SeltaTro.TextStyle.Normal;
			this.galleryControl1.UseTheme = false;
			this.galleryControl1.ItemClicked += new SeltaTro.Controls.GalleryControl.ItemClickedHandler(this.galleryControl1_ItemClicked);
			// 
			// NTEPMenuControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Caption = "Diagnostics";
			this.Controls.Add(this.galleryControl1);
			this.Controls.Add(this.gradientPanel1);
			this.Icon = ((System.Drawing.Image)(resources.GetObject("$this.Icon")));
			this.Name = "NTEPMenuControl";
			this.Size = new System.Drawing.Size(640, 362);
			this.OnShown += new SeltaTro.Controls.PopupPanel.AdminEventHandler(this.NTEPMenuControl_OnShown);
			this.gradientPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Reads and writes the picker's text directly, so the value can be any string, not only
		/// one of the listed names.
		/// </summary>
		public string ScaleName
		{
			get { return scaleNameComboBox1.Text; }
			set{scaleNameComboBox1.Text=value;}
		}

		private void galleryControl1_ItemClicked(object sender, SeltaTro.Controls.GalleryItem item)
		{
			if (item == galleryControl1.Items[0])
			{
				CbScale.GraphicCommand.ShowEvents();
			}
			if (item == galleryControl1.Items[1])
			{
				CbScale.GraphicCommand.ShowDiagnostic( ScaleName );
			}
			if (item == galleryControl1.Items[2])
			{
				MPP.GraphicCommand.ShowMetroInfo();
			}
			if (item == galleryControl1.Items[3])
			{
				MPP.GraphicCommand.ShowEventLogger();
			}
		}

		private void NTEPMenuControl_OnShown()
		{
			gradientPanel1.Visible=false;
			SeltaTro.Controls.GalleryItem item;
			galleryControl1.Items.Clear();

		    item = new SeltaTro.Controls.GalleryItem();
			item.Caption="Scale Diagnostic Log";
			galleryControl1.Items.Add(item);

			item = new SeltaTro.Controls.GalleryItem();
			item.Caption="Diagnostics";
			galleryControl1.Items.Add(item);

			item = new SeltaTro.Controls.GalleryItem();
			item.Caption="Metrological Info";
			galleryControl1.Items.Add(item);

			item = new SeltaTro.Controls.GalleryItem();
			item.Caption="Event Logger";
			galleryControl1.Items.Add(item);
		}
	}
}
