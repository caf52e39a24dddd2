/*
 * Paints a three-lamp signal itself: the client area is first filled as a rounded housing in
 * BorderColor, then its height is split into three equal cells, each holding one centred round
 * lamp. Setting State, Style or BorderColor invalidates the control so the next paint shows the
 * change, and the resize-redraw style makes a change of size repaint the whole light.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SeltaTro.Controls
{
    /// <summary>
    /// A traffic light: red, yellow and green lamps in a housing of BorderColor; the lamp of State is
    /// lit, the others dim (Off: all dim).
    /// </summary>
    public class TrafficLight : Control
    {
        /// <summary>
        /// The order matters: Red, Yellow and Green are 1 to 3, so lamp i in OnPaint is lit when
        /// State is i + 1, and Off, being 0, matches no lamp.
        /// </summary>
        public enum LightState
        {
            Off,
            Red,
            Yellow,
            Green
        }

        /// <summary>Standard: the lamps one above the other, red at the top.</summary>
        public enum LightStyle
        {
            Standard
        }

        /// <summary>
        /// Lamp colours from top to bottom; the index lines up with LightState minus one.
        /// </summary>
        private static readonly Color[] Lamps = { Color.Red, Color.Gold, Color.Lime };

        private LightState _State = LightState.Off;
        private LightStyle _Style = LightStyle.Standard;
        private Color _BorderColor = Color.Black;
        private bool _UseTheme;

        public TrafficLight()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public LightState State
        {
            get { return _State; }
            set { _State = value; Invalidate(); }
        }

        public LightStyle Style
        {
            get { return _Style; }
            set { _Style = value; Invalidate(); }
        }

        public Color BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; Invalidate(); }
        }

        /// <summary>Kept for the designer files; this program has no theme to apply.</summary>
        public bool UseTheme
        {
            get { return _UseTheme; }
            set { _UseTheme = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The corner value is a quarter of the shorter side, so a 60 by 180 light gets 15; the
            // rectangle is one pixel short on each axis so the fill stays inside the client area.
            using (GraphicsPath path = ImageButton.RoundedPath(new Rectangle(0, 0, Width - 1, Height - 1), Math.Min(Width, Height) / 4))
            using (SolidBrush brush = new SolidBrush(_BorderColor))
            {
                g.FillPath(brush, path);
            }
            int cell = Height / 3;
            // The lamp diameter is four fifths of the smaller of cell height and width; for 60 by
            // 180, cell is 60 and d is 48, so the middle lamp sits at x 6, y 66.
            int d = Math.Min(cell, Width) * 4 / 5;
            for (int i = 0; i < 3; i++)
            {
                Color color = Lamps[i];
                // An unlit lamp keeps its hue at a quarter of each channel, so Red (255, 0, 0)
                // dims to (63, 0, 0) by integer division.
                if (_State != (LightState)(i + 1)) color = Color.FromArgb(color.R / 4, color.G / 4, color.B / 4);
                using (SolidBrush brush = new SolidBrush(color))
                {
                    g.FillEllipse(brush, (Width - d) / 2, cell * i + (cell - d) / 2, d, d);
                }
            }
        }
    }
}
