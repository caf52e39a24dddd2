// Stand-in for the RemObjects SDK remoting library (binary message), written from its callers in src/.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RemObjects.SDK
{
    /// <summary>
    /// Streams the message as: library, interface and operation names, the value count, then per
    /// value its name, its kind and its data. ANSI strings go as one byte a character (Latin-1),
    /// wide strings as two (UTF-16); strings and arrays have a length first, -1 for null.
    /// </summary>
    public class BinMessage : Message
    {
        private static readonly Encoding Ansi = Encoding.GetEncoding("iso-8859-1");

        internal override string ContentType
        {
            get { return "application/octet-stream"; }
        }

        internal override byte[] Encode()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);
            writer.Write(LibraryName);
            writer.Write(InterfaceName);
            writer.Write(MessageName);
            writer.Write(Values.Count);
            foreach (KeyValuePair<string, KeyValuePair<string, object>> value in Values)
            {
                writer.Write(value.Key);
                writer.Write(value.Value.Key);
                WriteValue(writer, value.Value.Key, value.Value.Value);
            }
            writer.Flush();
            return stream.ToArray();
        }

        internal override void Decode(byte[] aData)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(aData), Encoding.UTF8);
            LibraryName = reader.ReadString();
            InterfaceName = reader.ReadString();
            MessageName = reader.ReadString();
            for (int count = reader.ReadInt32(); count > 0; count--)
            {
                string name = reader.ReadString();
                string kind = reader.ReadString();
                Set(name, kind, ReadValue(reader, kind));
            }
        }

        private static void WriteValue(BinaryWriter aWriter, string aKind, object aValue)
        {
            if (aKind == "Boolean")
            {
                aWriter.Write((bool)aValue);
            }
            else if (aKind == "Double")
            {
                aWriter.Write((double)aValue);
            }
            else if (aValue == null)
            {
                aWriter.Write(-1);
            }
            else if (aKind.EndsWith("[]"))
            {
                string[] items = (string[])aValue;
                aWriter.Write(items.Length);
                foreach (string item in items)
                {
                    WriteValue(aWriter, aKind.Substring(0, aKind.Length - 2), item);
                }
            }
            else
            {
                byte[] bytes = (aKind == "AnsiString" ? Ansi : Encoding.Unicode).GetBytes((string)aValue);
                aWriter.Write(bytes.Length);
                aWriter.Write(bytes);
            }
        }

        private static object ReadValue(BinaryReader aReader, string aKind)
        {
            if (aKind == "Boolean")
            {
                return aReader.ReadBoolean();
            }
            if (aKind == "Double")
            {
                return aReader.ReadDouble();
            }
            int length = aReader.ReadInt32();
            if (length < 0)
            {
                return null;
            }
            if (aKind.EndsWith("[]"))
            {
                string[] items = new string[length];
                for (int i = 0; i < length; i++)
                {
                    items[i] = (string)ReadValue(aReader, aKind.Substring(0, aKind.Length - 2));
                }
                return items;
            }
            return (aKind == "AnsiString" ? Ansi : Encoding.Unicode).GetString(aReader.ReadBytes(length));
        }
    }
}
