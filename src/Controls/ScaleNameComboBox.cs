using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeltaTro.Controls
{
    public class ScaleNameComboBox : System.Windows.Forms.ComboBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ScaleNameComboBox()
        {
            InitializeComponent();
            try
            {
                // On Windows CE the names come from the scale device list. On other platforms only
                // "A" is offered. Any exception is swallowed, so the list keeps whatever was added
                // before the failure.
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    String[] list = CbScale.ScaleDevice.ScaleList();
                    foreach (string s in list) Items.Add(s);
                }
                else Items.Add("A");
            }
            catch { }


        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint (pe);
        }
  

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
