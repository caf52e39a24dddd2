namespace SeltaTro.Controls
{
    /// <summary>
    /// A PopupPanel that AdminDialog lists for the users of its Mode (SuperAdmin sees them all);
    /// a Hidden one is listed for SuperAdmin only. GroupName names the group of settings it
    /// belongs to.
    /// </summary>
    public class AdminPanel : PopupPanel
    {
        private string _GroupName;
        private bool _Hidden;
        private AdminGroup _Mode;

        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }

        public bool Hidden
        {
            get { return _Hidden; }
            set { _Hidden = value; }
        }

        public AdminGroup Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }
    }
}
