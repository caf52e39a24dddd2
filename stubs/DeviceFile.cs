// Part of the device stand-ins (ScaleDevice, IOManager): reads a device file while someone may be
// writing it, as a person editing the file while the program runs does.
using System;
using System.IO;

internal static class DeviceFile
{
    internal static string[] ReadAllLines(string fileName)
    {
        using (StreamReader reader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
        {
            return reader.ReadToEnd().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
