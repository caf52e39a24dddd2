/*
 * Keeps INI-style settings in memory as case-insensitive sections of case-insensitive keys. The
 * file is loaded on first use through Sections and rewritten whole after each WriteString. Every
 * read and write passes through ReadString or WriteString under the Sync lock, and that lock also
 * covers the first load. The typed helpers only convert to and from strings. Load and save errors
 * are traced and then swallowed. A missing or unreadable file therefore gives the defaults, and a
 * failed save leaves memory changed but the file unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace SeltaTro.Utility
{
    /// <summary>
    /// The terminal's local settings: an INI file, LocalSettings.ini, in the program's folder.
    /// Values are read from memory and every write saves the file at once. Calls may come from
    /// any thread.
    /// </summary>
    public static class LocalSettings
    {
        /// <summary>
        /// The file is placed in the folder of the assembly's own location, not the current
        /// directory.
        /// </summary>
        private static readonly string FileName = Path.Combine(
            Path.GetDirectoryName(typeof(LocalSettings).Assembly.Location), "LocalSettings.ini");
        private static readonly object Sync = new object();
        /// <summary>
        /// This stays null until Sections first loads it. Save reads it directly, which works
        /// because Save runs only from WriteString after Sections has filled it.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> _Sections;

        public static string ReadString(string section, string key, string defaultValue)
        {
            lock (Sync)
            {
                Dictionary<string, string> values;
                string value;
                // A null section is treated as the section "". Load reads a "[]" header as that
                // same section, so it round-trips through the file.
                if (Sections.TryGetValue(section ?? string.Empty, out values) && values.TryGetValue(key, out value))
                    return value;
                return defaultValue;
            }
        }

        public static int ReadInt(string section, string key, int defaultValue)
        {
            int value;
            // A missing key gives null and the default. Stored "12" gives 12, while stored "" or
            // "abc" gives the default.
            if (int.TryParse(ReadString(section, key, null), out value))
                return value;
            return defaultValue;
        }

        public static bool ReadBool(string section, string key, bool defaultValue)
        {
            string value = ReadString(section, key, null);
            // "1" and "0" are accepted along with bool.TryParse's case-insensitive "true"/"false".
            // WriteBool writes "True" or "False", which reads back through TryParse.
            if (value == "1") return true;
            if (value == "0") return false;
            bool result;
            if (bool.TryParse(value, out result))
                return result;
            return defaultValue;
        }

        public static void WriteString(string section, string key, string value)
        {
            lock (Sync)
            {
                Dictionary<string, string> values;
                if (!Sections.TryGetValue(section ?? string.Empty, out values))
                {
                    values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    Sections[section ?? string.Empty] = values;
                }
                // A null value is stored as the empty string, so ReadInt and ReadBool return their
                // defaults for it.
                values[key] = value ?? string.Empty;
                // The whole file is rewritten while Sync is held, so concurrent writers save one
                // at a time.
                Save();
            }
        }

        public static void WriteInt(string section, string key, int value)
        {
            WriteString(section, key, value.ToString());
        }

        public static void WriteBool(string section, string key, bool value)
        {
            WriteString(section, key, value.ToString());
        }

        private static Dictionary<string, Dictionary<string, string>> Sections
        {
            get
            {
                // This runs only inside lock(Sync) from ReadString or WriteString, so the file is
                // loaded once.
                if (_Sections == null)
                    _Sections = Load();
                return _Sections;
            }
        }

        private static Dictionary<string, Dictionary<string, string>> Load()
        {
            Dictionary<string, Dictionary<string, string>> sections =
                new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            try
            {
                if (!File.Exists(FileName))
                    return sections;
                Dictionary<string, string> values = null;
                foreach (string raw in File.ReadAllLines(FileName))
                {
                    string line = raw.Trim();
                    // "[Main]" gives the section "Main". A repeated header reopens the same
                    // dictionary, so its keys merge.
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        string name = line.Substring(1, line.Length - 2);
                        if (!sections.TryGetValue(name, out values))
                        {
                            values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            sections[name] = values;
                        }
                    }
                    else if (values != null && line.IndexOf('=') > 0)
                    {
                        int equals = line.IndexOf('=');
                        // Only the key is trimmed. The value is everything after the first '=',
                        // with the line's trailing spaces already removed. For example, "Port = 3"
                        // gives key "Port" and value " 3", and int.TryParse still reads that as 3.
                        // If a key repeats, the last line wins.
                        values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1);
                    }
                }
            }
            catch (Exception error)
            {
                // The sections parsed before the error are kept and returned.
                Trace.WriteLine(error.ToString());
            }
            return sections;
        }

        private static void Save()
        {
            try
            {
                // StreamWriter(path) replaces any existing file and writes UTF-8.
                using (StreamWriter writer = new StreamWriter(FileName))
                {
                    foreach (KeyValuePair<string, Dictionary<string, string>> section in _Sections)
                    {
                        writer.WriteLine("[{0}]", section.Key);
                        foreach (KeyValuePair<string, string> value in section.Value)
                            writer.WriteLine("{0}={1}", value.Key, value.Value);
                    }
                }
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.ToString());
            }
        }
    }
}
