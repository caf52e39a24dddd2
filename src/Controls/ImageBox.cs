using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeltaTro.Controls
{
    /// <summary>
    /// Shows an image, placed as StretchMode says, inside a one-pixel border of BorderColor.
    /// </summary>
    public class ImageBox : Control
    {
        public enum ImageMode
        {
            Normal,
            Stretch,
            Zoom,
            Center
        }

        private Image _Image;
        private string _ImageName;
        private ImageMode _StretchMode = ImageMode.Normal;
        private Color _BorderColor = Color.Black;
        private bool _UseTheme;

        public ImageBox()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public Image Image
        {
            get { return _Image; }
            set { _Image = value; Invalidate(); }
        }

        /// <summary>Kept as text for the designer files; the image itself is Image.</summary>
        public string ImageName
        {
            get { return _ImageName; }
            set { _ImageName = value; }
        }

        /// <summary>Normal: at its size, top left; Stretch: fills the box; Zoom: fills it keeping its shape; Center: at its size, centred.</summary>
        public ImageMode StretchMode
        {
            get { return _StretchMode; }
            set { _StretchMode = value; Invalidate(); }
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
            if (_Image != null)
            {
                Rectangle rect = new Rectangle(0, 0, _Image.Width, _Image.Height);
                switch (_StretchMode)
                {
                    case ImageMode.Stretch:
                        rect = ClientRectangle;
                        break;
                    case ImageMode.Zoom:
                        float scale = Math.Min((float)Width / _Image.Width, (float)Height / _Image.Height);
                        rect.Size = new Size((int)(_Image.Width * scale), (int)(_Image.Height * scale));
                        rect.Location = new Point((Width - rect.Width) / 2, (Height - rect.Height) / 2);
                        break;
                    case ImageMode.Center:
                        rect.Location = new Point((Width - rect.Width) / 2, (Height - rect.Height) / 2);
                        break;
                }
                e.Graphics.DrawImage(_Image, rect);
            }
            using (Pen pen = new Pen(_BorderColor))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
