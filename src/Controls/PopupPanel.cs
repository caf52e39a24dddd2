using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeltaTro.Controls
{
    /// <summary>
    /// A panel that PopupDlg shows in a window titled with Caption and Icon. PopupDlg raises OnShown
    /// once the window is up and OnSave when its OK button is pressed.
    /// </summary>
    public class PopupPanel : UserControl
    {
        public delegate void AdminEventHandler();

        public event AdminEventHandler OnShown;
        public event AdminEventHandler OnSave;

        private string _Caption;
        private Image _Icon;

        public PopupPanel()
        {
            InitializeComponent();
        }

        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }

        public Image Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        internal void DoShown()
        {
            if (OnShown != null)
                OnShown();
        }

        internal void DoSave()
        {
            if (OnSave != null)
                OnSave();
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PopupPanel
            // 
            this.Name = "PopupPanel";
            this.Size = new System.Drawing.Size(400, 300);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
