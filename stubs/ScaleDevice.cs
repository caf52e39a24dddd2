// Stands in for the terminal vendor's CbScale weighing device library. A plain stand-in: the
// scales come from the text file named by SCALES_FILE (default scales.txt in the current folder),
// one a line "NAME RAW UNIT MAXLOAD", with the word "moving" after them while the load is not
// stable. The file is read again on every call. Zero and tare are kept here in the file's unit;
// ChangeUnit switches the shown unit between kg and lb.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ScaleDefinition;

namespace CbScale
{
    public static class ScaleDevice
    {
        private const double PoundsPerKilogram = 2.20462d;

        /// <summary>
        /// One line of the scales file.
        /// </summary>
        private class Reading
        {
            public string Name;
            public double Raw;
            public string Unit;
            public double MaxLoad;
            public bool Moving;
            public int Decimals;
        }

        /// <summary>
        /// What the device keeps per scale, in the file's unit.
        /// </summary>
        private class State
        {
            public double Zero;
            public double Tare;
            public bool Preset;
            public bool Switched;
        }

        private static readonly object _Lock = new object();
        private static readonly Dictionary<string, State> _States = new Dictionary<string, State>();

        private static List<Reading> ReadFile()
        {
            List<Reading> readings = new List<Reading>();
            string fileName = Environment.GetEnvironmentVariable("SCALES_FILE") ?? "scales.txt";
            if (!File.Exists(fileName))
                return readings;
            foreach (string line in DeviceFile.ReadAllLines(fileName))
            {
                string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 4)
                    continue;
                int point = parts[1].IndexOf('.');
                readings.Add(new Reading
                {
                    Name = parts[0],
                    Raw = double.Parse(parts[1], CultureInfo.InvariantCulture),
                    Unit = parts[2],
                    MaxLoad = double.Parse(parts[3], CultureInfo.InvariantCulture),
                    Moving = parts.Length > 4 && parts[4] == "moving",
                    Decimals = point < 0 ? 0 : parts[1].Length - point - 1
                });
            }
            return readings;
        }

        /// <summary>
        /// Runs action on the named scale's reading and state under the lock; an unknown name throws.
        /// </summary>
        private static T Use<T>(string name, Func<Reading, State, T> action)
        {
            lock (_Lock)
            {
                Reading reading = ReadFile().Find(r => r.Name == name);
                if (reading == null)
                    throw new ArgumentException("Unknown scale: " + name);
                State state;
                if (!_States.TryGetValue(name, out state))
                {
                    state = new State();
                    _States[name] = state;
                }
                return action(reading, state);
            }
        }

        private static void Use(string name, Action<Reading, State> action)
        {
            Use(name, (r, s) =>
            {
                action(r, s);
                return true;
            });
        }

        private static string ShownUnit(Reading reading, State state)
        {
            if (!state.Switched)
                return reading.Unit;
            return reading.Unit == "lb" ? "kg" : "lb";
        }

        private static double Factor(Reading reading, State state)
        {
            if (!state.Switched)
                return 1d;
            return reading.Unit == "lb" ? 1d / PoundsPerKilogram : PoundsPerKilogram;
        }

        private static WeightValue Shown(Reading reading, State state, double value)
        {
            return new WeightValue
            {
                fValue = (float)Math.Round(value * Factor(reading, state), reading.Decimals),
                sUdM = ShownUnit(reading, state)
            };
        }

        public static string[] ScaleList()
        {
            lock (_Lock)
            {
                return ReadFile().ConvertAll(r => r.Name).ToArray();
            }
        }

        public static bool ValidName(string name)
        {
            lock (_Lock)
            {
                return ReadFile().Exists(r => r.Name == name);
            }
        }

        public static WeightValue GetGross(string name)
        {
            return Use(name, (r, s) => Shown(r, s, r.Raw - s.Zero));
        }

        public static WeightValue GetNet(string name)
        {
            return Use(name, (r, s) => Shown(r, s, r.Raw - s.Zero - s.Tare));
        }

        public static WeightValue GetTare(string name)
        {
            return Use(name, (r, s) => Shown(r, s, s.Tare));
        }

        public static IScaleStatus GetStatus(string name)
        {
            return Use(name, (r, s) => new IScaleStatus
            {
                StableWeight = !r.Moving,
                TareSet = s.Tare != 0,
                InvalidWeight = r.Raw - s.Zero > r.MaxLoad
            });
        }

        public static bool Zero(string name)
        {
            return Use(name, (r, s) =>
            {
                if (r.Moving)
                    return false;
                s.Zero = r.Raw;
                return true;
            });
        }

        public static void Autotare(string name)
        {
            Use(name, (r, s) =>
            {
                if (!r.Moving)
                {
                    s.Tare = r.Raw - s.Zero;
                    s.Preset = false;
                }
            });
        }

        public static void SetTare(string name, string value)
        {
            Use(name, (r, s) =>
            {
                s.Tare = double.Parse(value, CultureInfo.CurrentCulture) / Factor(r, s);
                s.Preset = true;
            });
        }

        public static void SetTare(string name, TareType type, string value)
        {
            SetTare(name, value);
        }

        public static void ClearTare(string name)
        {
            Use(name, (r, s) =>
            {
                s.Tare = 0;
                s.Preset = false;
            });
        }

        public static bool CheckPresetTare(string name)
        {
            return Use(name, (r, s) => s.Preset);
        }

        public static string GetMaxLoad(string name)
        {
            return Use(name, (r, s) => Math.Round(r.MaxLoad * Factor(r, s), r.Decimals).ToString(CultureInfo.InvariantCulture)
                + " " + ShownUnit(r, s));
        }

        /// <summary>
        /// The net weight with one decimal more than the shown value, and the unit.
        /// </summary>
        public static string GetHighResNet(string name)
        {
            return Use(name, (r, s) => ((r.Raw - s.Zero - s.Tare) * Factor(r, s)).ToString("F" + (r.Decimals + 1),
                CultureInfo.InvariantCulture) + " " + ShownUnit(r, s));
        }

        public static void ChangeUnit(string name)
        {
            Use(name, (r, s) => { s.Switched = !s.Switched; });
        }
    }
}
