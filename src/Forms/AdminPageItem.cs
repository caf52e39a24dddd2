using System;
using System.Drawing;

namespace SeltaTro.Forms
{
    /// <summary>
    /// One entry of the admin window: a registered callback, or a registered AdminPanel type
    /// that is shown through PopupDlg when picked.
    /// </summary>
    public class AdminPageItem
    {
        public string Group { get; set; }

        public string Caption { get; set; }

        public AdminGroup Mode { get; set; }

        public Image Icon { get; set; }

        internal AdminDialog.AdminCallback Callback { get; set; }

        internal Type PanelType { get; set; }
    }
}
