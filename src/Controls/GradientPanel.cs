using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SeltaTro.Controls
{
    /// <summary>
    /// A panel painted with a vertical gradient, a border of BorderWidth and a drop shadow of
    /// ShadowDepth down-right.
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
            set { _BorderColor = value; Invalidate(); }
        }

        public int BorderWidth
        {
            get { return _BorderWidth; }
            set { _BorderWidth = value; Invalidate(); }
        }

        public Color ShadowColor
        {
            get { return _ShadowColor; }
            set { _ShadowColor = value; Invalidate(); }
        }

        public int ShadowDepth
        {
            get { return _ShadowDepth; }
            set { _ShadowDepth = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Graphics g = e.Graphics;
            int depth = Math.Max(0, _ShadowDepth);
            Rectangle face = new Rectangle(0, 0, Width - depth, Height - depth);
            if (face.Width <= 0 || face.Height <= 0) return;
            if (depth > 0)
            {
                using (SolidBrush brush = new SolidBrush(_ShadowColor))
                {
                    g.FillRectangle(brush, depth, depth, face.Width, face.Height);
                }
            }
            // The brush overhangs the face by a pixel so that its far edge does not wrap to the start colour.
            Rectangle span = new Rectangle(face.X, face.Y - 1, face.Width, face.Height + 2);
            using (LinearGradientBrush brush = new LinearGradientBrush(span, _GradientStart, _GradientEnd, LinearGradientMode.Vertical))
            {
                g.FillRectangle(brush, face);
            }
            if (_BorderWidth > 0)
            {
                using (Pen pen = new Pen(_BorderColor, _BorderWidth))
                {
                    g.DrawRectangle(pen, _BorderWidth / 2f, _BorderWidth / 2f, face.Width - _BorderWidth, face.Height - _BorderWidth);
                }
            }
        }
    }
}
