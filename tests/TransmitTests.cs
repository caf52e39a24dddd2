/*
 * These tests check how scale readings are turned into transmit text: format templates with
 * {COMMAND(args)} and VAR placeholders, the print commands, a scale control serving its frames on
 * a TCP port, and repeated copies sent to a TCP printer. The constructor sets scales A and P to
 * 1250 kg, IN1 to 1 and IN2 to 0. The print commands exist only after a terminal-style
 * ScaleControl has been constructed.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CbScale;
using ScaleDefinition;
using SeltaTro.Scales;
using SeltaTro.Serial;
using SeltaTro.Utility;
using Xunit;

namespace SeltaTro.Tests
{
    [Collection("Device")]
    public class TransmitTests
    {
        /// <summary>
        /// Latin-1 maps each byte to one character, so the text length equals the number of bytes
        /// read, and Read relies on that.
        /// </summary>
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        /// <summary>
        /// Gives the protected format resolution of a transmit.
        /// </summary>
        class Resolver : BaseTransmit
        {
            /// <summary>
            /// The subclass only exposes the protected Resolve so the tests can call it directly.
            /// </summary>
            public string Of(string format, Dictionary<string, object> variables)
            {
                return Resolve(format, variables);
            }
        }

        public TransmitTests()
        {
            Device.Scales("A 1250 kg 60000\nP 1250 kg 60000\n");
            Device.Inputs("IN1 1\nIN2 0\n");
        }

        /// <summary>
        /// A scale control made as the terminal makes it: its constructor registers the print
        /// commands (GROSS, NET, TARE, INPUT) with the transmits.
        /// </summary>
        static ScaleControl TerminalControl(string name)
        {
            using (Terminal.Mode())
                return new ScaleControl { Name = name, AutoChangeLight = false };
        }

        /// <summary>
        /// Reads from the client, keeping the message loop going, until the text read holds length characters.
        /// </summary>
        static string Read(TcpClient client, StringBuilder text, int length)
        {
            byte[] buffer = new byte[256];
            Device.WaitFor(() =>
            {
                // Each poll drains every byte that has arrived before it checks the length.
                while (client.Available > 0)
                    text.Append(Latin1.GetString(buffer, 0, client.GetStream().Read(buffer, 0, buffer.Length)));
                return text.Length >= length;
            });
            // The text is returned even if WaitFor gave up, so a failing assert shows what did
            // arrive.
            return text.ToString();
        }

        [Fact]
        public void ScaleControlSendsLightAndGrossOnServerPort()
        {
            int port = Device.FreePort();
            // These are the same Mode and Port keys the transmit panel writes, stored under this
            // control's name.
            LocalSettings.WriteString("scaleTx", "Mode", "SERVER");
            LocalSettings.WriteInt("scaleTx", "Port", port);
            using (ScaleControl control = TerminalControl("scaleTx"))
            {
                control.CreateControl();
                control.Start();
                try
                {
                    WeightValue gross = ScaleDevice.GetGross("A");
                    // The expected frame is STX, the light letter g, the gross with two decimals
                    // and unit right-aligned in 8 characters, then CR. For 1250 kg the text
                    // "1250.00 kg" is 10 characters, so no padding is added.
                    string expected = "\x02g" + string.Format("{0,8}", string.Format("{0:f2} {1}", gross.fValue, gross.sUdM)) + "\r";
                    using (TcpClient client = new TcpClient("localhost", port))
                    {
                        // Only the first frame is compared, because more frames may follow on the
                        // socket.
                        Assert.Equal(expected, Read(client, new StringBuilder(), expected.Length).Substring(0, expected.Length));
                    }
                }
                finally
                {
                    control.Stop();
                }
            }
        }

        [Fact]
        public void PrintCommandsFollowTheirRules()
        {
            // Only the constructor's side effect is needed: it registers the print commands, and
            // the checks below rely on them.
            TerminalControl("print").Dispose();
            ScalePrintFunctions print = new ScalePrintFunctions();
            ScaleDevice.ClearTare("P");
            Resolver resolver = new Resolver();
            // LIGHT resolves to "g". Any other name gets null.
            resolver.OnVarNeeded += args => args.Value = args.Name == "LIGHT" ? "g" : null;

            // Format, units, width; the default frame's forms of VAR.
            Assert.Equal("g1250.00 kg", resolver.Of("{VAR{\"LIGHT\"}{GROSS(\"P\",\"f2\",8)}", null));
            Assert.Equal("1250 kg", print.ProcessCommand("GROSS", null, new[] { "P" }));
            Assert.Equal("1250.0 kg", print.ProcessCommand("GROSS", null, new[] { "P", "f1" }));
            // Width 10 right-aligns the value, and "false" drops the unit, so "1250.0" gets four
            // leading spaces.
            Assert.Equal("    1250.0", print.ProcessCommand("GROSS", null, new[] { "P", "f1", "10", "false" }));
            // A negative width left-aligns: "1250 kg" is 7 characters and gets one trailing space
            // before the bar.
            Assert.Equal("1250 kg |", resolver.Of("{GROSS(\"P\", \"f0\", -8, \"1\")}|", null));

            // NET and TARE are blank without a tare.
            Assert.Equal("", print.ProcessCommand("NET", null, new[] { "P", "f0" }));
            Assert.Equal("[]", resolver.Of("[{TARE(\"P\")}]", null));
            // With a tare of 250 the net becomes 1250 − 250 = 1000.
            ScaleDevice.SetTare("P", "250");
            Assert.Equal("1000 kg", print.ProcessCommand("NET", null, new[] { "P", "f0" }));
            // Width 3 is shorter than "250.0", and the value is not cut.
            Assert.Equal("250.0", resolver.Of("{TARE(\"P\",\"f1\",3,0)}", null));
            ScaleDevice.ClearTare("P");

            // INPUT texts; quoted parameters may hold commas.
            Assert.Equal("1/0", resolver.Of("{INPUT(\"IN1\")}/{INPUT(\"IN2\")}", null));
            // IN1 is 1 and takes the first text, IN2 is 0 and takes the second. An unknown input
            // also gets the second text.
            Assert.Equal("on, yes|off|off", resolver.Of("{INPUT(\"IN1\",\"on, yes\",\"off\")}|{INPUT(IN2,on,off)}|{INPUT(\"NONE\",on,off)}", null));

            // Errors: unknown scale, unknown command, unknown variable; stray braces are text.
            Assert.Equal("SCALE ERROR", print.ProcessCommand("GROSS", null, new[] { "Z" }));
            // An unknown command or variable resolves to nothing and leaves only the surrounding
            // text.
            Assert.Equal("<>", resolver.Of("<{NOPE(1)}{VAR(\"X\")}>", null));
            Assert.Equal("{a} {7", resolver.Of("{a} {{VAR(\"N\")}", new Dictionary<string, object> { { "N", 7 } }));
            // The dictionary value 5 is used for LIGHT instead of the "g" the handler would give.
            Assert.Equal("5", resolver.Of("{VAR{\"LIGHT\"}", new Dictionary<string, object> { { "LIGHT", 5 } }));
        }

        [Fact]
        public void PrintWritesEachCopy()
        {
            TcpListener printer = new TcpListener(IPAddress.Loopback, 0);
            printer.Start();
            try
            {
                using (BaseTransmit transmit = new BaseTransmit { Mode = UniPort.PortMode.Tcp, Host = "localhost", Port = ((IPEndPoint)printer.LocalEndpoint).Port })
                {
                    // AcceptTcpClient blocks until someone connects, so the transmit must open its
                    // connection first.
                    transmit.Open();
                    using (TcpClient client = printer.AcceptTcpClient())
                    {
                        // Three copies of "7;" give the six characters read back.
                        transmit.Print(3, "{VAR(\"N\")};", new Dictionary<string, object> { { "N", 7 } });
                        Assert.Equal("7;7;7;", Read(client, new StringBuilder(), 6));
                    }
                }
            }
            finally
            {
                printer.Stop();
            }
        }
    }
}
