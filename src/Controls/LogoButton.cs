using System;
using SeltaTro.Forms;
using SeltaTro.Utility;

namespace SeltaTro.Controls
{
    /// <summary>
    /// A button that asks for a password. A password stored in LocalSettings section "Passwords"
    /// under an AdminGroup's name opens the admin screens at that level (the widest level first
    /// when two share it); any other password is handed to OnExternalPassword.
    /// </summary>
    public class LogoButton : ImageButton
    {
        public delegate void PasswordEventHandler(string password);

        public static event PasswordEventHandler OnExternalPassword;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            try
            {
                string password = PasswordDialog.GetPassword();
                if (string.IsNullOrEmpty(password))
                    return;
                foreach (AdminGroup level in Enum.GetValues(typeof(AdminGroup)))
                {
                    string stored = LocalSettings.ReadString("Passwords", level.ToString(), string.Empty);
                    if (stored.Length > 0 && stored == password)
                    {
                        AdminDialog.ShowAdmin(level);
                        return;
                    }
                }
                if (OnExternalPassword != null)
                    OnExternalPassword(password);
            }
            catch (Exception error)
            {
                ErrorDialog.ShowException(error);
            }
        }
    }
}
