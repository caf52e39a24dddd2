namespace SeltaTro.Controls
{
    /// <summary>
    /// One button of a message dialog's button bar; MessageDialog returns the one pressed.
    /// </summary>
    public class ButtonBarItem
    {
        private string _Caption;

        public ButtonBarItem()
        {
        }

        public ButtonBarItem(string caption)
        {
            _Caption = caption;
        }

        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }
    }
}
