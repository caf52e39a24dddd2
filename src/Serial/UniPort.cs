/*
 * Opens one byte channel, which may be a serial port, a TCP connection to a host, or a TCP
 * listener that sends to every client connected to it. The constructor fills exactly one of
 * serialPort, client or listener, and Write and Close pick their branch by checking which field is
 * non-null. In server mode, a background Accept thread adds clients to the shared clients list.
 * Write sends to a snapshot of that list, and Close stops the listener and then closes and clears
 * the list; all three lock the list itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SeltaTro.Serial
{
    /// <summary>
    /// One port in one of three modes: the serial port COM&lt;Port&gt;, a TCP client to Host:Port, or a
    /// TCP server on ServerPort that accepts clients in the background and writes to every connected
    /// client. Text goes one byte a character.
    /// </summary>
    public class UniPort
    {
        public enum PortMode
        {
            Com,
            Tcp,
            Server
        }

        public enum BaudRate
        {
            baud300 = 300,
            baud600 = 600,
            baud1200 = 1200,
            baud2400 = 2400,
            baud4800 = 4800,
            baud9600 = 9600,
            baud19200 = 19200,
            baud38400 = 38400,
            baud57600 = 57600,
            baud115200 = 115200
        }

        public enum DataWidth
        {
            DB7 = 7,
            DB8 = 8
        }

        /// <summary>
        /// Code page 28591 is ISO-8859-1, which maps each character U+0000 to U+00FF to one byte of
        /// the same value. For example, "é" (U+00E9) is sent as the single byte 0xE9.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private SerialPort serialPort;
        private TcpClient client;
        private TcpListener listener;
        /// <summary>
        /// The Accept thread and the callers of Write and Close both use this list, so every access
        /// locks on the list object.
        /// </summary>
        private readonly List<TcpClient> clients = new List<TcpClient>();

        /// <summary>
        /// Opens the port at once; throws when it cannot.
        /// </summary>
        public UniPort(PortMode mode, int port, int serverPort, string host, BaudRate baud, Parity parity, DataWidth dataBits)
        {
            // In Com mode, port 3 becomes "COM3"; serverPort and host are not used.
            if (mode == PortMode.Com)
            {
                serialPort = new SerialPort("COM" + port, (int)baud, (System.IO.Ports.Parity)parity, (int)dataBits);
                serialPort.Encoding = Latin1;
                serialPort.Open();
            }
            else if (mode == PortMode.Tcp)
            {
                // The constructor connects at once, so a refused connection or an unknown host
                // throws here and no UniPort is created.
                client = new TcpClient(host, port);
            }
            else
            {
                // Listens on all local interfaces; Start throws if serverPort is already in use.
                listener = new TcpListener(IPAddress.Any, serverPort);
                listener.Start();
                Thread thread = new Thread(Accept);
                // A background thread lets the process exit while AcceptTcpClient is still
                // waiting.
                thread.IsBackground = true;
                thread.Start();
            }
        }

        public void Close()
        {
            if (serialPort != null)
                serialPort.Close();
            if (client != null)
                client.Close();
            if (listener != null)
            {
                // Stopping the listener makes the blocked AcceptTcpClient throw, which ends the
                // Accept loop before the connected clients are closed below.
                listener.Stop();
                lock (clients)
                {
                    foreach (TcpClient connected in clients)
                        connected.Close();
                    clients.Clear();
                }
            }
        }

        /// <summary>
        /// In server mode a client that fails the write is closed and dropped.
        /// </summary>
        public void Write(string text)
        {
            byte[] data = Latin1.GetBytes(text);
            if (serialPort != null)
                serialPort.Write(data, 0, data.Length);
            else if (client != null)
                client.GetStream().Write(data, 0, data.Length);
            else
            {
                // The lock is held for the whole broadcast, so a client accepted meanwhile is
                // added only after every write ends. With no clients, nothing is sent.
                lock (clients)
                {
                    // The loop iterates over a copy because the catch removes entries from
                    // clients, and changing a List while enumerating it throws.
                    foreach (TcpClient connected in clients.ToArray())
                    {
                        try
                        {
                            connected.GetStream().Write(data, 0, data.Length);
                        }
                        catch (Exception error)
                        {
                            Trace.WriteLine(error.Message);
                            connected.Close();
                            clients.Remove(connected);
                        }
                    }
                }
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    // Blocks until a client connects. Any exception leaves the loop, and no
                    // further clients are accepted.
                    TcpClient connected = listener.AcceptTcpClient();
                    lock (clients)
                        clients.Add(connected);
                }
            }
            catch (Exception error)
            {
                // Stop() ends the wait with an exception.
                Trace.WriteLine(error.Message);
            }
        }
    }
}
