using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SeltaTro.Controls;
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
            Write("scales.txt", lines);
        }

        public static void Inputs(string lines)
        {
            Write("io.txt", lines);
        }

        /// <summary>
        /// The program may be writing the file too (outputs); a write that meets it is tried again.
        /// </summary>
        static void Write(string name, string lines)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    File.WriteAllText(Path.Combine(Folder, name), lines);
                    return;
                }
                catch (IOException)
                {
                    if (attempt == 20)
                        throw;
                    Thread.Sleep(10);
                }
            }
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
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

    /// <summary>
    /// Finds and presses what a person would on the screens.
    /// </summary>
    public static class Screen
    {
        static readonly MethodInfo OnClick = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly MethodInfo MouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly MethodInfo MouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly MethodInfo KeyBounds = typeof(CustomKeyboard).GetMethod("KeyBounds", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly MethodInfo CellBounds = typeof(GalleryControl).GetMethod("CellBounds", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Every control under parent, nearest first.
        /// </summary>
        public static IEnumerable<Control> All(Control parent)
        {
            Queue<Control> queue = new Queue<Control>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                foreach (Control child in queue.Dequeue().Controls)
                {
                    yield return child;
                    queue.Enqueue(child);
                }
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return All(parent).OfType<T>().First(c => c.Name == name);
        }

        public static void Press(Control parent, string caption)
        {
            OnClick.Invoke(All(parent).OfType<ImageButton>().First(b => b.Text == caption), new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Presses and releases the mouse at the middle of bounds, as a finger on the screen does.
        /// </summary>
        static void Touch(Control control, Rectangle bounds)
        {
            MouseEventArgs touch = new MouseEventArgs(MouseButtons.Left, 1, bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2, 0);
            MouseDown.Invoke(control, new object[] { touch });
            MouseUp.Invoke(control, new object[] { touch });
        }

        public static void PressKey(CustomKeyboard keyboard, string caption)
        {
            KeyboardKey key = keyboard.Keys.Single(k => k.Caption == caption);
            Touch(keyboard, (Rectangle)KeyBounds.Invoke(keyboard, new object[] { key }));
        }

        public static void PressItem(GalleryControl gallery, string caption)
        {
            int index = gallery.Items.FindIndex(i => i.Caption == caption);
            gallery.SelectedPage = index / (gallery.Rows * gallery.Columns);
            Touch(gallery, (Rectangle)CellBounds.Invoke(gallery, new object[] { index % (gallery.Rows * gallery.Columns) }));
        }

        /// <summary>
        /// Runs show, which opens a modal form of type T; once that form is up, act runs on it
        /// (and should close it). A failure in act closes the form and is thrown here.
        /// </summary>
        public static void Answer<T>(Action show, Action<T> act) where T : Form
        {
            Answer(show, act, form => true);
        }

        /// <summary>
        /// As Answer, for the open form of type T that which picks.
        /// </summary>
        public static void Answer<T>(Action show, Action<T> act, Func<T, bool> which) where T : Form
        {
            Exception failure = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                timer.Tick += delegate
                {
                    T form = Application.OpenForms.OfType<T>().FirstOrDefault(which);
                    if (form == null)
                        return;
                    timer.Stop();
                    try
                    {
                        act(form);
                    }
                    catch (Exception error)
                    {
                        failure = error;
                        form.Close();
                    }
                };
                timer.Start();
                show();
            }
            if (failure != null)
                throw failure;
        }
    }
}
