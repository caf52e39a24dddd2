using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace SeltaTro.Serial
{
    /// <summary>
    /// Once open, writes StartOfText + the resolved TxFormat + EndOfLine every Frequency ms on a
    /// background thread. A '\0' start or end character is not written.
    /// </summary>
    public class CustomTransmit : BaseTransmit
    {
        private string _TxFormat;
        private int _Frequency = 250;
        private bool _Listen;
        private char _StartOfText;
        private char _EndOfLine;
        private volatile Thread thread;

        public CustomTransmit()
        {
        }

        public CustomTransmit(IContainer container) : base(container)
        {
        }

        public string TxFormat
        {
            get { return _TxFormat; }
            set { _TxFormat = value; }
        }

        /// <summary>
        /// Milliseconds between frames.
        /// </summary>
        public int Frequency
        {
            get { return _Frequency; }
            set { _Frequency = value; }
        }

        /// <summary>
        /// Kept for the designer files; frames go every Frequency ms whatever it holds.
        /// </summary>
        public bool Listen
        {
            get { return _Listen; }
            set { _Listen = value; }
        }

        public char StartOfText
        {
            get { return _StartOfText; }
            set { _StartOfText = value; }
        }

        public char EndOfLine
        {
            get { return _EndOfLine; }
            set { _EndOfLine = value; }
        }

        public override void Open()
        {
            base.Open();
            thread = new Thread(new ThreadStart(Run));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// The thread ends after its current wait.
        /// </summary>
        public override void Close()
        {
            thread = null;
            base.Close();
        }

        private void Run()
        {
            while (thread == Thread.CurrentThread)
            {
                Send();
                Thread.Sleep(Frequency);
            }
        }

        private void Send()
        {
            try
            {
                string text = Resolve(TxFormat ?? string.Empty, null);
                if (StartOfText != '\0')
                    text = StartOfText + text;
                if (EndOfLine != '\0')
                    text += EndOfLine;
                Write(text);
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.ToString());
            }
        }
    }
}
