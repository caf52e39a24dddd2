using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SeltaTro.Tests
{
    /// <summary>
    /// The device files of the stand-ins (SCALES_FILE, IO_FILE), each test run in a folder of its
    /// own, and a wait that keeps the message loop going.
    /// </summary>
    public static class Device
    {
        static readonly string Folder = Path.Combine(Path.GetTempPath(), "seltatro-tests-" + Guid.NewGuid().ToString("N"));

        static Device()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("SCALES_FILE", Path.Combine(Folder, "scales.txt"));
            Environment.SetEnvironmentVariable("IO_FILE", Path.Combine(Folder, "io.txt"));
            Scales("");
            Inputs("");
        }

        public static void Scales(string lines)
        {
            File.WriteAllText(Path.Combine(Folder, "scales.txt"), lines);
        }

        public static void Inputs(string lines)
        {
            File.WriteAllText(Path.Combine(Folder, "io.txt"), lines);
        }

        /// <summary>
        /// Runs the message loop until the condition holds or the time runs out.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }
    }
}
