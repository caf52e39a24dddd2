using System.Drawing;
using System.Windows.Forms;

namespace SeltaTro.Controls
{
    /// <summary>
    /// A text box for the admin panels. With DataType Integer it takes digits only, and a '-' at
    /// the start. A BorderWidth above 0 gives it a single-line border.
    /// </summary>
    public class EditBox : TextBox
    {
        private Color _BorderColor = Color.Black;
        private int _BorderWidth;
        private string _Caption;
        private CursorStyle _CursorStyle;
        private EditValueType _DataType;
        private KeypoardType _Keyboard;
        private bool _UseTheme;

        public EditBox()
        {
            InitializeComponent();
        }

        public Color BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; }
        }

        public int BorderWidth
        {
            get { return _BorderWidth; }
            set
            {
                _BorderWidth = value;
                // Only the sign of value matters to the look. Above 0 gives a single-line border,
                // and 0 or less gives none.
                BorderStyle = value > 0 ? BorderStyle.FixedSingle : BorderStyle.None;
            }
        }

        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }

        public CursorStyle CursorStyle
        {
            get { return _CursorStyle; }
            set { _CursorStyle = value; }
        }

        public EditValueType DataType
        {
            get { return _DataType; }
            set { _DataType = value; }
        }

        public KeypoardType Keyboard
        {
            get { return _Keyboard; }
            set { _Keyboard = value; }
        }

        public bool UseTheme
        {
            get { return _UseTheme; }
            set { _UseTheme = value; }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Control characters such as Backspace always pass. A '-' passes only with the caret
            // at the start. Setting Handled drops the character before the base class sees it.
            if (DataType == EditValueType.Integer && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar)
                && !(e.KeyChar == '-' && SelectionStart == 0))
                e.Handled = true;
            base.OnKeyPress(e);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EditBox
            // 
            this.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
