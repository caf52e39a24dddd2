using System;
using System.Windows.Forms;

namespace SeltaTro.Forms
{
    /// <summary>
    /// Modal entry of a password: the entry of KeyboardDialog, taking any text and showing the
    /// characters typed as '*'.
    /// </summary>
    public class PasswordDialog : KeyboardDialog
    {
        public PasswordDialog()
        {
            this.editBox1.PasswordChar = '*';
        }

        /// <summary>
        /// Blocks until the dialog closes; gives the text entered, or "" when cancelled.
        /// </summary>
        public static string GetPassword()
        {
            string text = string.Empty;
            if (ShowEntry(new PasswordDialog(), "Enter Password", ref text) == DialogResult.OK)
                return text;
            return string.Empty;
        }

        protected override bool Valid(string text)
        {
            return true;
        }
    }
}
