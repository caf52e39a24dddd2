// Stands in for the terminal vendor's CbWeightViewer weight display control. A plain stand-in:
// it has every property the designer sets, but paints only the net weight, its unit and the tare
// (while one is set), at the net-weight, unit and tare label places with their fonts and colours.
// The other label properties are kept and not used.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CbWeightViewer.GraphicControls
{
    public class WeightViewer : Control
    {
        private Timer _Timer = new Timer();
        private string _Net = string.Empty;
        private string _Unit = string.Empty;
        private string _Tare = string.Empty;

        public WeightViewer()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            this._Timer.Tick += new EventHandler(this.Timer_Tick);
        }

        public string ScaleInstanceName { get; set; } = "A";
        public int RefreshTime { get; set; } = 500;
        public bool DisplayTara { get; set; }

        public Color NetWeightBackColor { get; set; }
        public Color NetWeightForeColor { get; set; } = Color.Black;
        public Font NetWeightLabelFont { get; set; } = Control.DefaultFont;
        public Point NetWeightLabelLocation { get; set; }
        public Size NetWeightLabelSize { get; set; } = new Size(100, 40);
        public Font NetWeightUnitLabelFont { get; set; } = Control.DefaultFont;
        public Point NetWeightUnitLabelLocation { get; set; }
        public Size NetWeightUnitLabelSize { get; set; } = new Size(40, 40);
        public Color TareWeightBackColor { get; set; }
        public Color TareWeightForeColor { get; set; } = Color.Black;
        public Font TareWeightLabelFont { get; set; } = Control.DefaultFont;
        public Point TareWeightLabelLocation { get; set; }
        public Size TareWeightLabelSize { get; set; } = new Size(100, 20);

        public Color CenterZeroLabelBackColor { get; set; }
        public Point CenterZeroLabelLocation { get; set; }
        public Size CenterZeroLabelSize { get; set; }
        public PictureBoxSizeMode CenterZeroSizeMode { get; set; }
        public Color MinWeightLabelBackColor { get; set; }
        public Font MinWeightLabelFont { get; set; }
        public Point MinWeightLabelLocation { get; set; }
        public Size MinWeightLabelSize { get; set; }
        public Color ScaleLabelBackColor { get; set; }
        public Font ScaleLabelFont { get; set; }
        public Color ScaleLabelForeColor { get; set; }
        public Point ScaleLabelLocation { get; set; }
        public Size ScaleLabelSize { get; set; }
        public Color StandstillLabelBackColor { get; set; }
        public Point StandstillLabelLocation { get; set; }
        public Size StandstillLabelSize { get; set; }
        public PictureBoxSizeMode StandstillSizeMode { get; set; }
        public Color Tare1WeightBackColor { get; set; }
        public Color Tare1WeightForeColor { get; set; }
        public Font Tare1WeightLabelFont { get; set; }
        public Point Tare1WeightLabelLocation { get; set; }
        public Size Tare1WeightLabelSize { get; set; }
        public Color Tare2WeightBackColor { get; set; }
        public Color Tare2WeightForeColor { get; set; }
        public Font Tare2WeightLabelFont { get; set; }
        public Point Tare2WeightLabelLocation { get; set; }
        public Size Tare2WeightLabelSize { get; set; }
        public Color TareTypeLabelBackColor { get; set; }
        public Point TareTypeLabelLocation { get; set; }
        public Size TareTypeLabelSize { get; set; }
        public PictureBoxSizeMode TareTypeSizeMode { get; set; }
        public Color WeightTypeLabelBackColor { get; set; }
        public Font WeightTypeLabelFont { get; set; }
        public Point WeightTypeLabelLocation { get; set; }
        public Size WeightTypeLabelSize { get; set; }
        public Color WRangeLabelBackColor { get; set; }
        public Font WRangeLabelFont { get; set; }
        public Point WRangeLabelLocation { get; set; }
        public Size WRangeLabelSize { get; set; }

        /// <summary>
        /// Reads the scale now and then every RefreshTime ms.
        /// </summary>
        public void Start()
        {
            this.ReadScale();
            this._Timer.Interval = this.RefreshTime;
            this._Timer.Start();
        }

        public void Stop()
        {
            this._Timer.Stop();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            this.ReadScale();
        }

        /// <summary>
        /// Keeps the scale's net weight, unit and tare as text; after a read error nothing is shown.
        /// </summary>
        private void ReadScale()
        {
            try
            {
                ScaleDefinition.WeightValue net = CbScale.ScaleDevice.GetNet(this.ScaleInstanceName);
                ScaleDefinition.WeightValue tare = CbScale.ScaleDevice.GetTare(this.ScaleInstanceName);
                this._Net = net.fValue.ToString(CultureInfo.InvariantCulture);
                this._Unit = net.sUdM;
                this._Tare = tare.fValue == 0 ? string.Empty
                    : "T " + tare.fValue.ToString(CultureInfo.InvariantCulture) + " " + tare.sUdM;
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.ToString());
                this._Net = this._Unit = this._Tare = string.Empty;
            }
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);
            DrawText(e.Graphics, this._Net, this.NetWeightLabelFont, this.NetWeightForeColor,
                this.NetWeightLabelLocation, this.NetWeightLabelSize, StringAlignment.Far);
            DrawText(e.Graphics, this._Unit, this.NetWeightUnitLabelFont, this.NetWeightForeColor,
                this.NetWeightUnitLabelLocation, this.NetWeightUnitLabelSize, StringAlignment.Near);
            DrawText(e.Graphics, this._Tare, this.TareWeightLabelFont, this.TareWeightForeColor,
                this.TareWeightLabelLocation, this.TareWeightLabelSize, StringAlignment.Near);
        }

        private static void DrawText(Graphics graphics, string text, Font font, Color color, Point location, Size size,
            StringAlignment alignment)
        {
            using (SolidBrush brush = new SolidBrush(color))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = alignment;
                format.LineAlignment = StringAlignment.Center;
                graphics.DrawString(text, font, brush, new RectangleF(location, size), format);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this._Timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
