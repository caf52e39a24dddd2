using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SeltaTro.Controls
{
    /// <summary>
    /// One key of a CustomKeyboard, shown in cell Row/Column with ImageUp (ImageDown while
    /// pressed) and its Caption.
    /// </summary>
    public class KeyboardKey
    {
        public string Caption;
        public int Row;
        public int Column;
        public Image ImageUp;
        public Image ImageDown;
    }

    /// <summary>
    /// The key pressed on a CustomKeyboard. A handler sets Ignore when it takes the key itself.
    /// </summary>
    public class KeyPreviewArgs : EventArgs
    {
        public KeyboardKey key;
        public bool Ignore;

        public KeyPreviewArgs(KeyboardKey key)
        {
            this.key = key;
        }
    }

    /// <summary>
    /// A grid of Rows x Columns on-screen keys. A click on a key raises OnKeyPreview. The keyboard
    /// never takes the focus itself.
    /// </summary>
    public class CustomKeyboard : Control
    {
        public delegate void KeyPreviewHandler(KeyPreviewArgs args);

        public event KeyPreviewHandler OnKeyPreview;

        private readonly List<KeyboardKey> _Keys = new List<KeyboardKey>();
        private KeyboardKey _Pressed;
        private int _Rows = 4;
        private int _Columns = 3;
        private int _Spacing = 2;
        private int _Radius = 8;
        private Color _GradientStart = Color.RoyalBlue;
        private Color _GradientEnd = Color.DodgerBlue;
        private bool _UseGradient;
        private bool _UseTheme;
        private string _TechPassword;
        private string _UserPassword;
        private int _Timer;

        public CustomKeyboard()
        {
            InitializeComponent();
        }

        public List<KeyboardKey> Keys
        {
            get { return _Keys; }
        }

        public int Rows { get { return _Rows; } set { _Rows = value; Invalidate(); } }
        public int Columns { get { return _Columns; } set { _Columns = value; Invalidate(); } }
        public int Spacing { get { return _Spacing; } set { _Spacing = value; Invalidate(); } }
        public int Radius { get { return _Radius; } set { _Radius = value; Invalidate(); } }
        public Color GradientStart { get { return _GradientStart; } set { _GradientStart = value; Invalidate(); } }
        public Color GradientEnd { get { return _GradientEnd; } set { _GradientEnd = value; Invalidate(); } }
        public bool UseGradient { get { return _UseGradient; } set { _UseGradient = value; Invalidate(); } }
        public bool UseTheme { get { return _UseTheme; } set { _UseTheme = value; } }
        public string TechPassword { get { return _TechPassword; } set { _TechPassword = value; } }
        public string UserPassword { get { return _UserPassword; } set { _UserPassword = value; } }
        public int Timer { get { return _Timer; } set { _Timer = value; } }

        public void AddKey(KeyboardKey key)
        {
            _Keys.Add(key);
            Invalidate();
        }

        private Rectangle KeyBounds(KeyboardKey key)
        {
            // Math.Max keeps a Rows or Columns of 0 or less from dividing by zero. Keys fill the
            // client area evenly with Spacing around and between them. At 100x144 with 3 columns,
            // 4 rows and spacing 2, a key is (100-8)/3 = 30 wide and (144-10)/4 = 33 high, so
            // column 1, row 2 starts at (34, 72).
            int columns = Math.Max(1, Columns);
            int rows = Math.Max(1, Rows);
            int width = (ClientSize.Width - Spacing * (columns + 1)) / columns;
            int height = (ClientSize.Height - Spacing * (rows + 1)) / rows;
            return new Rectangle(Spacing + key.Column * (width + Spacing), Spacing + key.Row * (height + Spacing), width, height);
        }

        /// <summary>
        /// Returns the first key in _Keys whose cell holds point, or null. Two keys given the same
        /// Row and Column share a cell, and the one added first wins.
        /// </summary>
        private KeyboardKey HitTest(Point point)
        {
            foreach (KeyboardKey key in _Keys)
                if (KeyBounds(key).Contains(point))
                    return key;
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (KeyboardKey key in _Keys)
            {
                Rectangle bounds = KeyBounds(key);
                bool pressed = key == _Pressed;
                ImageButton.DrawFace(e.Graphics, bounds, Radius, GradientStart, UseGradient ? GradientEnd : GradientStart,
                    Color.Black, pressed);
                // A key without ImageDown shows ImageUp while pressed.
                Image image = pressed && key.ImageDown != null ? key.ImageDown : key.ImageUp;
                if (image != null)
                    GalleryControl.DrawImageCentered(e.Graphics, image, bounds);
                if (!string.IsNullOrEmpty(key.Caption))
                    Label3D.DrawText(e.Graphics, key.Caption, Font, bounds, TextAlignment.MiddleCenter, TextStyle.Normal,
                        ForeColor, Color.Empty, Color.Empty, 0);
            }
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A press off every key stores null, so the release then raises nothing.
            _Pressed = HitTest(e.Location);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The key is drawn released with Refresh, which paints at once, before handlers run. A
            // handler that blocks would otherwise leave it drawn pressed.
            KeyboardKey key = _Pressed;
            _Pressed = null;
            Refresh();
            // Only a release over the same key that was pressed counts. Dragging off a key cancels
            // it.
            if (key == null || HitTest(e.Location) != key)
                return;
            KeyPreviewArgs args = new KeyPreviewArgs(key);
            if (OnKeyPreview != null)
                OnKeyPreview(args);
        }

        #region Component Designer generated code
        /// <summary>
        /// Not selectable, so clicking a key leaves the focus where it was. ResizeRedraw is needed
        /// because key sizes follow ClientSize.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CustomKeyboard
            // 
            this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            this.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.Size = new System.Drawing.Size(100, 144);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
