using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SeltaTro.Controls
{
    /// <summary>
    /// A panel painted with a vertical gradient. BorderColor, BorderWidth, ShadowColor and
    /// ShadowDepth are kept for the designer files, which leave them at no border and no shadow.
    /// </summary>
    public class GradientPanel : Panel
    {
        private Color _GradientStart = Color.White;
        private Color _GradientEnd = Color.Gray;
        private Color _BorderColor = Color.Black;
        private int _BorderWidth;
        private Color _ShadowColor = Color.DimGray;
        private int _ShadowDepth;

        public GradientPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public Color GradientStart
        {
            get { return _GradientStart; }
            set { _GradientStart = value; Invalidate(); }
        }

        public Color GradientEnd
        {
            get { return _GradientEnd; }
            set { _GradientEnd = value; Invalidate(); }
        }

        public Color BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; }
        }

        public int BorderWidth
        {
            get { return _BorderWidth; }
            set { _BorderWidth = value; }
        }

        public Color ShadowColor
        {
            get { return _ShadowColor; }
            set { _ShadowColor = value; }
        }

        public int ShadowDepth
        {
            get { return _ShadowDepth; }
            set { _ShadowDepth = value; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Rectangle face = ClientRectangle;
            if (face.Width <= 0 || face.Height <= 0) return;
            // The brush overhangs the face by a pixel so that its far edge does not wrap to the start colour.
            Rectangle span = new Rectangle(face.X, face.Y - 1, face.Width, face.Height + 2);
            using (LinearGradientBrush brush = new LinearGradientBrush(span, _GradientStart, _GradientEnd, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, face);
            }
        }
    }
}
