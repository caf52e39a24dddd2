// Stands in for the terminal vendor's ManagedFramework digital I/O library. A plain stand-in: the
// states are kept in the text file named by IO_FILE (default io.txt in the current folder), a line
// "ID 0" or "ID 1" each. While StatusChanged has handlers the file is polled every 100 ms by a
// Windows Forms timer made at the first subscription, so the event is raised on the thread that
// subscribed (the UI thread), for each id whose state changed since the last poll; SetOutput's own
// writes are not reported.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace ManagedFramework.Device.IO
{
    public static class IOManager
    {
        public delegate void StatusChangedHandler(string ID, bool Status);

        private static readonly object _Lock = new object();
        private static StatusChangedHandler _StatusChanged;
        private static Timer _PollTimer;
        private static Dictionary<string, bool> _LastStates;

        public static event StatusChangedHandler StatusChanged
        {
            add
            {
                lock (_Lock)
                {
                    _StatusChanged += value;
                    if (_PollTimer == null)
                    {
                        _LastStates = ReadStates();
                        _PollTimer = new Timer();
                        _PollTimer.Interval = 100;
                        _PollTimer.Tick += Poll;
                        _PollTimer.Start();
                    }
                }
            }
            remove
            {
                lock (_Lock)
                {
                    _StatusChanged -= value;
                    if (_StatusChanged == null && _PollTimer != null)
                    {
                        _PollTimer.Dispose();
                        _PollTimer = null;
                    }
                }
            }
        }

        private static string FileName
        {
            get { return Environment.GetEnvironmentVariable("IO_FILE") ?? "io.txt"; }
        }

        private static Dictionary<string, bool> ReadStates()
        {
            Dictionary<string, bool> states = new Dictionary<string, bool>();
            if (File.Exists(FileName))
            {
                foreach (string line in DeviceFile.ReadAllLines(FileName))
                {
                    string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length > 1)
                        states[parts[0]] = parts[1] == "1";
                }
            }
            return states;
        }

        public static bool GetInput(string id)
        {
            lock (_Lock)
            {
                bool state;
                return ReadStates().TryGetValue(id, out state) && state;
            }
        }

        public static void SetOutput(string id, bool state)
        {
            lock (_Lock)
            {
                List<string> lines = File.Exists(FileName) ? new List<string>(DeviceFile.ReadAllLines(FileName)) : new List<string>();
                string text = id + (state ? " 1" : " 0");
                int index = lines.FindIndex(l => l.Trim().Split(' ', '\t')[0] == id);
                if (index < 0)
                    lines.Add(text);
                else
                    lines[index] = text;
                File.WriteAllLines(FileName, lines.ToArray());
                if (_PollTimer != null)
                    _LastStates[id] = state;
            }
        }

        private static void Poll(object sender, EventArgs e)
        {
            try
            {
                List<KeyValuePair<string, bool>> changes = new List<KeyValuePair<string, bool>>();
                StatusChangedHandler handler;
                lock (_Lock)
                {
                    if (_PollTimer == null)
                        return;
                    Dictionary<string, bool> states = ReadStates();
                    foreach (KeyValuePair<string, bool> pair in states)
                    {
                        bool last;
                        _LastStates.TryGetValue(pair.Key, out last);
                        if (last != pair.Value)
                            changes.Add(pair);
                    }
                    _LastStates = states;
                    handler = _StatusChanged;
                }
                foreach (KeyValuePair<string, bool> change in changes)
                    handler(change.Key, change.Value);
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.ToString());
            }
        }
    }
}
