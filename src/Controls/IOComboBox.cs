using System.Windows.Forms;

namespace SeltaTro.Controls
{
    /// <summary>
    /// A combo box for the id of a digital input or output. Any id can be typed; the "Disabled"
    /// item stands for no id, which Value gives as "".
    /// </summary>
    public class IOComboBox : ComboBox
    {
        public enum IOType
        {
            Input,
            Output
        }

        private const string Disabled = "Disabled";
        private IOType _Mode;

        public IOComboBox()
        {
            InitializeComponent();
        }

        public IOType Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }

        public string Value
        {
            get { return Text == Disabled ? string.Empty : Text; }
            set { Text = string.IsNullOrEmpty(value) ? Disabled : value; }
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // IOComboBox
            // 
            this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
