using System.Drawing;
using System.Windows.Forms;

namespace SeltaTro.Controls
{
    /// <summary>
    /// Shows an image at its size, top left, inside a one-pixel border of BorderColor.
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

        /// <summary>Kept for the designer files, which use Normal: at its size, top left.</summary>
        public ImageMode StretchMode
        {
            get { return _StretchMode; }
            set { _StretchMode = value; }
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
                e.Graphics.DrawImage(_Image, 0, 0, _Image.Width, _Image.Height);
            using (Pen pen = new Pen(_BorderColor))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
