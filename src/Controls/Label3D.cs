using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeltaTro.Controls
{
    /// <summary>
    /// A label that paints its text with a highlight and a shadow (TextStyle), at one of nine places.
    /// The back colour may be transparent. BorderColor, BorderWidth and Rotation are kept for the
    /// designer files, which leave them at no border and no turn.
    /// </summary>
    public class Label3D : Control
    {
        private Color _HighlightColor = Color.White;
        private Color _ShadowColor = Color.DimGray;
        private Color _BorderColor = Color.Black;
        private int _BorderWidth;
        private int _Offset = 1;
        private int _Rotation;
        private TextAlignment _TextPosition = TextAlignment.MiddleCenter;
        private TextStyle _TextStyle = TextStyle.Normal;
        private bool _UseTheme;

        public Label3D()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public Color HighlightColor
        {
            get { return _HighlightColor; }
            set { _HighlightColor = value; Invalidate(); }
        }

        public Color ShadowColor
        {
            get { return _ShadowColor; }
            set { _ShadowColor = value; Invalidate(); }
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

        /// <summary>How far, in pixels, the highlight and the shadow lie from the text.</summary>
        public int Offset
        {
            get { return _Offset; }
            set { _Offset = value; Invalidate(); }
        }

        public int Rotation
        {
            get { return _Rotation; }
            set { _Rotation = value; }
        }

        public TextAlignment TextPosition
        {
            get { return _TextPosition; }
            set { _TextPosition = value; Invalidate(); }
        }

        public TextStyle TextStyle
        {
            get { return _TextStyle; }
            set { _TextStyle = value; Invalidate(); }
        }

        /// <summary>Kept for the designer files; this program has no theme to apply.</summary>
        public bool UseTheme
        {
            get { return _UseTheme; }
            set { _UseTheme = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawText(e.Graphics, Text, Font, ClientRectangle, _TextPosition, _TextStyle, ForeColor, _HighlightColor, _ShadowColor, _Offset);
        }

        /// <summary>
        /// Draws text at a place in bounds: Normal plain; Raised a highlight up-left and a shadow
        /// down-right; LowerRaised the same at half the offset (at least 1 px); BevelIn and
        /// RecessedShadow the reverse of Raised (sunk in); Shadowed only a shadow down-right.
        /// </summary>
        internal static void DrawText(Graphics g, string text, Font font, Rectangle bounds, TextAlignment position,
            TextStyle style, Color foreColor, Color highlightColor, Color shadowColor, int offset)
        {
            if (String.IsNullOrEmpty(text)) return;
            using (StringFormat format = new StringFormat())
            {
                // The nine places run TopLeft..BottomRight, so row and column map onto Near/Center/Far.
                format.Alignment = (StringAlignment)((int)position % 3);
                format.LineAlignment = (StringAlignment)((int)position / 3);
                switch (style)
                {
                    case TextStyle.Raised:
                    case TextStyle.LowerRaised:
                        if (style == TextStyle.LowerRaised) offset = Math.Max(1, offset / 2);
                        DrawAt(g, text, font, bounds, format, highlightColor, -offset);
                        DrawAt(g, text, font, bounds, format, shadowColor, offset);
                        break;
                    case TextStyle.BevelIn:
                    case TextStyle.RecessedShadow:
                        DrawAt(g, text, font, bounds, format, shadowColor, -offset);
                        DrawAt(g, text, font, bounds, format, highlightColor, offset);
                        break;
                    case TextStyle.Shadowed:
                        DrawAt(g, text, font, bounds, format, shadowColor, offset);
                        break;
                }
                DrawAt(g, text, font, bounds, format, foreColor, 0);
            }
        }

        private static void DrawAt(Graphics g, string text, Font font, Rectangle bounds, StringFormat format, Color color, int offset)
        {
            bounds.Offset(offset, offset);
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.DrawString(text, font, brush, bounds, format);
            }
        }
    }
}
