using System;
using System.Reflection;
using System.Windows.Forms;

namespace SeltaTro.Tests
{
    /// <summary>
    /// Makes Environment.OSVersion report WinCE while it is in use, so that the code takes the
    /// branches it takes on the terminal. Mono keeps the value in Environment's static field "os".
    /// </summary>
    public sealed class Terminal : IDisposable
    {
        static readonly FieldInfo Field = typeof(Environment).GetField("os", BindingFlags.Static | BindingFlags.NonPublic);
        readonly object saved;

        Terminal()
        {
            // Windows Forms picks its platform driver once, on first use: let it see this one.
            Application.DoEvents();
            saved = Environment.OSVersion;
            Field.SetValue(null, new OperatingSystem(PlatformID.WinCE, new Version(6, 0)));
        }

        public static Terminal Mode()
        {
            return new Terminal();
        }

        public void Dispose()
        {
            Field.SetValue(null, saved);
        }
    }
}
