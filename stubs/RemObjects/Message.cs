// Stand-in for the RemObjects SDK remoting library (messages), written from its callers in src/.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using RemObjects.SDK.Server;

namespace RemObjects.SDK
{
    public enum StreamingFormat
    {
        AnsiString,
        WideString
    }

    public interface IMessage
    {
        void InitializeRequestMessage(IClientChannel aChannel, string aLibraryName, string aInterfaceName, string aMessageName);
        void InitializeResponseMessage(IServerChannelInfo aChannelInfo, string aLibraryName, string aInterfaceName, string aMessageName);
        void FinalizeMessage();
        void Clear();
        bool ReadBoolean(string aName);
        void WriteBoolean(string aName, bool aValue);
        double ReadDouble(string aName);
        void WriteDouble(string aName, double aValue);
        string ReadAnsiString(string aName);
        void WriteAnsiString(string aName, string aValue);
        object Read(string aName, Type aType, StreamingFormat aFormat);
        void Write(string aName, object aValue, Type aType, StreamingFormat aFormat);
    }

    /// <summary>
    /// Named values, each kept with its kind: "Boolean", "Double", "AnsiString", "WideString", or an
    /// element format followed by "[]" for string arrays. Subclasses stream them in their own form.
    /// </summary>
    public abstract class Message : Component, IMessage
    {
        internal string LibraryName;
        internal string InterfaceName;
        internal string MessageName;
        // The streamed form made by FinalizeMessage or received from the other side.
        internal byte[] Data = new byte[0];
        internal readonly Dictionary<string, KeyValuePair<string, object>> Values = new Dictionary<string, KeyValuePair<string, object>>();

        internal abstract string ContentType { get; }

        internal abstract byte[] Encode();

        internal abstract void Decode(byte[] aData);

        public void InitializeRequestMessage(IClientChannel aChannel, string aLibraryName, string aInterfaceName, string aMessageName)
        {
            Initialize(aLibraryName, aInterfaceName, aMessageName);
        }

        public void InitializeResponseMessage(IServerChannelInfo aChannelInfo, string aLibraryName, string aInterfaceName, string aMessageName)
        {
            Initialize(aLibraryName, aInterfaceName, aMessageName);
        }

        private void Initialize(string aLibraryName, string aInterfaceName, string aMessageName)
        {
            Clear();
            LibraryName = aLibraryName;
            InterfaceName = aInterfaceName;
            MessageName = aMessageName;
        }

        public void FinalizeMessage()
        {
            Data = Encode();
        }

        public void Clear()
        {
            Values.Clear();
            Data = new byte[0];
        }

        /// <summary>
        /// Takes the streamed form from the other side; an empty one (no response) leaves no values.
        /// </summary>
        internal void Receive(byte[] aData)
        {
            Clear();
            if (aData.Length > 0)
            {
                Decode(aData);
            }
            Data = aData;
        }

        internal static byte[] ReadAll(Stream aStream)
        {
            MemoryStream buffer = new MemoryStream();
            aStream.CopyTo(buffer);
            return buffer.ToArray();
        }

        public bool ReadBoolean(string aName)
        {
            return (bool)Get(aName, "Boolean");
        }

        public void WriteBoolean(string aName, bool aValue)
        {
            Set(aName, "Boolean", aValue);
        }

        public double ReadDouble(string aName)
        {
            return (double)Get(aName, "Double");
        }

        public void WriteDouble(string aName, double aValue)
        {
            Set(aName, "Double", aValue);
        }

        public string ReadAnsiString(string aName)
        {
            return (string)Get(aName, "AnsiString");
        }

        public void WriteAnsiString(string aName, string aValue)
        {
            Set(aName, "AnsiString", aValue);
        }

        public object Read(string aName, Type aType, StreamingFormat aFormat)
        {
            return Get(aName, aType.IsArray ? aFormat + "[]" : aFormat.ToString());
        }

        public void Write(string aName, object aValue, Type aType, StreamingFormat aFormat)
        {
            Set(aName, aType.IsArray ? aFormat + "[]" : aFormat.ToString(), aValue);
        }

        internal void Set(string aName, string aKind, object aValue)
        {
            Values[aName] = new KeyValuePair<string, object>(aKind, aValue);
        }

        private object Get(string aName, string aKind)
        {
            KeyValuePair<string, object> value;
            if (!Values.TryGetValue(aName, out value))
            {
                throw new Exception(string.Format("Message {0} holds no value {1}", MessageName, aName));
            }
            if (value.Key != aKind)
            {
                throw new Exception(string.Format("Value {0} of message {1} is {2}, not {3}", aName, MessageName, value.Key, aKind));
            }
            return value.Value;
        }
    }
}
