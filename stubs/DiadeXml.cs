// Stands in for the terminal's system interface (SeltaTro.Components.DiadeXml), here only its VNC
// service. A plain stand-in: whether the service runs is kept for the whole program (each caller
// makes a new object). StartVNC is true when the service was not running and is now started,
// StopVNC true when it was running and is now stopped; the password is not checked. Open has
// nothing to open here.
using System;

namespace SeltaTro.Components
{
    public class DiadeXml : IDisposable
    {
        private static readonly object _Lock = new object();
        private static bool _VncRunning;

        public void Open()
        {
        }

        public bool StartVNC(string password)
        {
            lock (_Lock)
            {
                if (_VncRunning)
                    return false;
                _VncRunning = true;
                return true;
            }
        }

        public bool StopVNC()
        {
            lock (_Lock)
            {
                if (!_VncRunning)
                    return false;
                _VncRunning = false;
                return true;
            }
        }

        public void Dispose()
        {
        }
    }
}
