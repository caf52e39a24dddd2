using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SeltaTro.Controls
{
    /// <summary>
    /// One cell of a GalleryControl: a caption under an image.
    /// </summary>
    public class GalleryItem
    {
        public string Caption;
        public Image Image;
    }

    /// <summary>
    /// Shows Items as a grid of Rows x Columns buttons, one page at a time. When there are more
    /// items than cells, a strip at the bottom holds a left and a right arrow that turn the pages.
    /// A click on a cell raises ItemClicked.
    /// </summary>
    public class GalleryControl : Control
    {
        public delegate void ItemClickedHandler(object sender, GalleryItem item);

        public event ItemClickedHandler ItemClicked;

        /// <summary>
        /// The item list; adding to it repaints the gallery.
        /// </summary>
        public class GalleryItemList : List<GalleryItem>
        {
            private readonly Control _Owner;

            public GalleryItemList(Control owner)
            {
                _Owner = owner;
            }

            /// <summary>
            /// This hides List.Add rather than overriding it. Only Add called through a
            /// GalleryItemList reference repaints. Calls through a List&lt;GalleryItem&gt;
            /// reference, and Insert, Remove and Clear, do not.
            /// </summary>
            public new void Add(GalleryItem item)
            {
                base.Add(item);
                _Owner.Invalidate();
            }
        }

        /// <summary>
        /// The arrow codes are negative so they never equal an item index, and differ from -1,
        /// which means nothing is pressed.
        /// </summary>
        private const int ArrowStrip = 40;
        private const int LeftArrow = -2;
        private const int RightArrow = -3;

        private readonly GalleryItemList _Items;
        /// <summary>
        /// Holds an index into Items, LeftArrow, RightArrow or -1.
        /// </summary>
        private int _Pressed = -1;
        private Color _ArrowColor = Color.Black;
        private Color _ArrowColorDisabled = Color.DarkGray;
        private Color _ArrowColorPressed = Color.Green;
        private Color _BorderColor = Color.Black;
        private int _BorderWidth;
        private Color _ButtonBorderColor = Color.Transparent;
        private int _ButtonBorderWidth = 1;
        private Color _ButtonColor = Color.White;
        private Color _ButtonColorPressed = Color.LightGray;
        private int _Columns = 3;
        private Color _GradientStart = Color.RoyalBlue;
        private Color _GradientEnd = Color.DarkBlue;
        private Color _HighlightColor = Color.White;
        private ImageList _Images;
        private bool _MultiSelect;
        private int _Rows = 2;
        private int _SelectedPage;
        private Color _ShadowColor = Color.Empty;
        private int _ShadowDepth;
        private int _Spacing = 4;
        private Color _TextColor = Color.Black;
        private Color _TextColorPressed = Color.Black;
        private TextStyle _TextStyle = TextStyle.Normal;
        private bool _UseTheme;

        public GalleryControl()
        {
            _Items = new GalleryItemList(this);
            InitializeComponent();
        }

        public GalleryItemList Items
        {
            get { return _Items; }
        }

        public Color ArrowColor { get { return _ArrowColor; } set { _ArrowColor = value; Invalidate(); } }
        public Color ArrowColorDisabled { get { return _ArrowColorDisabled; } set { _ArrowColorDisabled = value; Invalidate(); } }
        public Color ArrowColorPressed { get { return _ArrowColorPressed; } set { _ArrowColorPressed = value; Invalidate(); } }
        public Color BorderColor { get { return _BorderColor; } set { _BorderColor = value; } }
        public int BorderWidth { get { return _BorderWidth; } set { _BorderWidth = value; } }
        public Color ButtonBorderColor { get { return _ButtonBorderColor; } set { _ButtonBorderColor = value; Invalidate(); } }
        public int ButtonBorderWidth { get { return _ButtonBorderWidth; } set { _ButtonBorderWidth = value; Invalidate(); } }
        public Color ButtonColor { get { return _ButtonColor; } set { _ButtonColor = value; Invalidate(); } }
        public Color ButtonColorPressed { get { return _ButtonColorPressed; } set { _ButtonColorPressed = value; Invalidate(); } }
        public int Columns { get { return _Columns; } set { _Columns = value; Invalidate(); } }
        public Color GradientStart { get { return _GradientStart; } set { _GradientStart = value; Invalidate(); } }
        public Color GradientEnd { get { return _GradientEnd; } set { _GradientEnd = value; Invalidate(); } }
        public Color HighlightColor { get { return _HighlightColor; } set { _HighlightColor = value; Invalidate(); } }
        public ImageList Images { get { return _Images; } set { _Images = value; Invalidate(); } }
        public bool MultiSelect { get { return _MultiSelect; } set { _MultiSelect = value; Invalidate(); } }
        public int Rows { get { return _Rows; } set { _Rows = value; Invalidate(); } }
        public int SelectedPage { get { return _SelectedPage; } set { _SelectedPage = value; Invalidate(); } }
        public Color ShadowColor { get { return _ShadowColor; } set { _ShadowColor = value; Invalidate(); } }
        public int ShadowDepth { get { return _ShadowDepth; } set { _ShadowDepth = value; Invalidate(); } }
        public int Spacing { get { return _Spacing; } set { _Spacing = value; Invalidate(); } }
        public Color TextColor { get { return _TextColor; } set { _TextColor = value; Invalidate(); } }
        public Color TextColorPressed { get { return _TextColorPressed; } set { _TextColorPressed = value; Invalidate(); } }
        public TextStyle TextStyle { get { return _TextStyle; } set { _TextStyle = value; Invalidate(); } }
        public bool UseTheme { get { return _UseTheme; } set { _UseTheme = value; } }

        private int CellsPerPage
        {
            // Never 0, so PageCount and the page index maths cannot divide by zero.
            get { return Math.Max(1, Rows * Columns); }
        }

        private int PageCount
        {
            // Rounds up, so 7 items in 6 cells make (7+5)/6 = 2 pages. No items still gives 1
            // page.
            get { return Math.Max(1, (Items.Count + CellsPerPage - 1) / CellsPerPage); }
        }

        private Rectangle StripBounds
        {
            get { return new Rectangle(0, ClientSize.Height - ArrowStrip, ClientSize.Width, ArrowStrip); }
        }

        private Rectangle ArrowBounds(int arrow)
        {
            Rectangle strip = StripBounds;
            // Each arrow takes a third of the strip, and the middle third reacts to nothing. At
            // 640 wide an arrow is 213 wide.
            int width = strip.Width / 3;
            return new Rectangle(arrow == LeftArrow ? strip.Left : strip.Right - width, strip.Top, width, strip.Height);
        }

        /// <summary>
        /// The bounds of cell number slot (row * Columns + column) of the page.
        /// </summary>
        private Rectangle CellBounds(int slot)
        {
            Rectangle area = ClientRectangle;
            // The strip is reserved only when the items overflow one page. HitTest and OnPaint
            // test the same condition and must stay in step with it.
            if (Items.Count > CellsPerPage)
                area.Height -= ArrowStrip;
            // At 640x376 with the strip, 3 columns, 2 rows and spacing 4, the area is 336 high. A
            // cell is then (640-16)/3 = 208 by (336-12)/2 = 162, and slot 4 (column 1, row 1)
            // starts at (216, 174).
            int width = (area.Width - Spacing * (Columns + 1)) / Columns;
            int height = (area.Height - Spacing * (Rows + 1)) / Rows;
            return new Rectangle(area.Left + Spacing + (slot % Columns) * (width + Spacing),
                area.Top + Spacing + (slot / Columns) * (height + Spacing), width, height);
        }

        /// <summary>
        /// The index in Items of the cell at point, LeftArrow or RightArrow, or -1.
        /// </summary>
        private int HitTest(Point point)
        {
            if (Items.Count > CellsPerPage)
            {
                if (ArrowBounds(LeftArrow).Contains(point))
                    return LeftArrow;
                if (ArrowBounds(RightArrow).Contains(point))
                    return RightArrow;
            }
            for (int slot = 0; slot < CellsPerPage; slot++)
            {
                // Slot 2 on page 1 of a 6-cell page is item 8.
                int index = SelectedPage * CellsPerPage + slot;
                if (index < Items.Count && CellBounds(slot).Contains(point))
                    return index;
            }
            return -1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // A LinearGradientBrush cannot be built on an empty rectangle, so a control sized to
            // zero skips the background.
            if (ClientRectangle.Width > 0 && ClientRectangle.Height > 0)
                using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, GradientStart, GradientEnd,
                    LinearGradientMode.Vertical))
                    g.FillRectangle(brush, ClientRectangle);
            for (int slot = 0; slot < CellsPerPage; slot++)
            {
                int index = SelectedPage * CellsPerPage + slot;
                // The last page may be only partly filled.
                if (index >= Items.Count)
                    break;
                PaintItem(g, Items[index], CellBounds(slot), index == _Pressed);
            }
            if (Items.Count > CellsPerPage)
            {
                // An arrow is drawn enabled only when a page lies in its direction.
                PaintArrow(g, LeftArrow, SelectedPage > 0);
                PaintArrow(g, RightArrow, SelectedPage < PageCount - 1);
            }
            base.OnPaint(e);
        }

        private void PaintItem(Graphics g, GalleryItem item, Rectangle bounds, bool pressed)
        {
            Color face = pressed ? ButtonColorPressed : ButtonColor;
            // Corners use a fixed radius of 8. A ButtonBorderWidth of 0 or less draws the border
            // transparent, whatever ButtonBorderColor is.
            ImageButton.DrawFace(g, bounds, 8, face, face, ButtonBorderWidth > 0 ? ButtonBorderColor : Color.Transparent, pressed);
            Image image = item.Image;
            Rectangle text = bounds;
            if (image != null)
            {
                // With an image, the caption takes the bottom two text lines and the image the
                // rest, inset by 4. Without one, the caption is centred in the whole cell.
                text = new Rectangle(bounds.Left, bounds.Bottom - Font.Height * 2, bounds.Width, Font.Height * 2);
                DrawImageCentered(g, image, new Rectangle(bounds.Left + 4, bounds.Top + 4, bounds.Width - 8, bounds.Height - text.Height - 4));
            }
            if (!string.IsNullOrEmpty(item.Caption))
                Label3D.DrawText(g, item.Caption, Font, text, TextAlignment.MiddleCenter, TextStyle,
                    pressed ? TextColorPressed : TextColor, HighlightColor, ShadowColor, ShadowDepth);
        }

        /// <summary>
        /// Draws image in the middle of area, shrunk to fit it when larger.
        /// </summary>
        internal static void DrawImageCentered(Graphics g, Image image, Rectangle area)
        {
            // The scale is capped at 1 so small images are not enlarged. One factor for both axes
            // keeps the aspect ratio. A 200x100 image in a 100x100 area scales by 0.5 to 100x50,
            // drawn 25 below the top.
            float scale = Math.Min(1f, Math.Min((float)area.Width / image.Width, (float)area.Height / image.Height));
            int width = (int)(image.Width * scale);
            int height = (int)(image.Height * scale);
            g.DrawImage(image, area.Left + (area.Width - width) / 2, area.Top + (area.Height - height) / 2, width, height);
        }

        private void PaintArrow(Graphics g, int arrow, bool enabled)
        {
            Rectangle bounds = ArrowBounds(arrow);
            // With the 40-pixel strip, half is 13, so the triangle is 26 wide and 26 high, its tip
            // pointing toward the page it turns to.
            int half = bounds.Height / 3;
            int x = bounds.Left + bounds.Width / 2;
            int y = bounds.Top + bounds.Height / 2;
            int tip = arrow == LeftArrow ? -half : half;
            // A disabled arrow keeps the disabled colour even while pressed.
            Color color = !enabled ? ArrowColorDisabled : _Pressed == arrow ? ArrowColorPressed : ArrowColor;
            using (SolidBrush brush = new SolidBrush(color))
                g.FillPolygon(brush, new Point[] { new Point(x + tip, y), new Point(x - tip, y - half), new Point(x - tip, y + half) });
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _Pressed = HitTest(e.Location);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int pressed = _Pressed;
            _Pressed = -1;
            // A release anywhere but on the pressed target cancels, including moving from an item
            // onto an arrow.
            if (pressed == -1 || HitTest(e.Location) != pressed)
            {
                Invalidate();
                return;
            }
            // Clamped, so a click on a disabled arrow changes nothing. The SelectedPage setter
            // repaints.
            if (pressed == LeftArrow)
                SelectedPage = Math.Max(0, SelectedPage - 1);
            else if (pressed == RightArrow)
                SelectedPage = Math.Min(PageCount - 1, SelectedPage + 1);
            else
            {
                // The item is read before the handler runs, since the handler may change Items.
                // Refresh draws the cell released at once, before a handler that may block.
                GalleryItem item = Items[pressed];
                Refresh();
                if (ItemClicked != null)
                    ItemClicked(this, item);
            }
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GalleryControl
            // 
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            this.Size = new System.Drawing.Size(320, 240);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
