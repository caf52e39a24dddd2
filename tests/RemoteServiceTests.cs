/*
 * Exercises the scale service end to end on a ScaleServer that listens on a free loopback port.
 * The device files give two scales, RZ at 1250 kg and RQ at 300 kg, with input 7 high. Requests
 * arrive three ways: through the static ScaleServiceClient, through the generated proxies over the
 * binary channel at /bin, and as raw SOAP 1.2 posts to /soap. Each test gets a new server from the
 * constructor. Dispose disconnects the client before stopping that server.
 */
using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using RemObjects.SDK;
using SeltaTro.Scales;
using Xunit;

namespace SeltaTro.Tests
{
    /// <summary>
    /// A ScaleServer on a free port, serving the scales and I/O of the device files.
    /// </summary>
    [Collection("Device")]
    public class RemoteServiceTests : IDisposable
    {
        /// <summary>
        /// FreePort only promises the port was free when it returned; the constructor binds it
        /// shortly after.
        /// </summary>
        readonly int port = Device.FreePort();
        readonly ScaleServer server;

        public RemoteServiceTests()
        {
            Device.Scales("RZ 1250 kg 60000\nRQ 300 kg 30000\n");
            Device.Inputs("7 1\n");
            server = new ScaleServer();
            server.ListenPort = port;
            server.Start();
            // The client is pointed at the port only after Start, and Disconnect inside UseServer
            // drops any channel left from an earlier test.
            UseServer(port);
        }

        public void Dispose()
        {
            // The client lets go of its channel before the server goes away, so the next test
            // reconnects from scratch.
            UseServer(0);
            server.Stop();
        }

        // ScaleServiceClient keeps its channel until Disconnect.
        static void UseServer(int port)
        {
            ScaleServiceClient.Disconnect();
            ScaleServiceClient.Host = "localhost";
            ScaleServiceClient.Port = port;
        }

        string Url(string path)
        {
            return string.Format("http://localhost:{0}/{1}", port, path);
        }

        IpHttpClientChannel Channel()
        {
            IpHttpClientChannel channel = new IpHttpClientChannel();
            channel.TargetUrl = Url("bin");
            return channel;
        }

        [Fact]
        public void ClientWeighsZeroesTaresAndSetsOutputs()
        {
            // Zeroing at 1250 kg and then reading 1400 kg gives a gross of 150. A tare of 50 then
            // gives a net of 100.
            ScaleServiceClient.ZeroScale("RZ");
            Device.Scales("RZ 1400 kg 60000\n");
            ScaleServiceClient.SetTare("RZ", 50);

            Assert.Equal(150, ScaleServiceClient.GetGross("RZ"));
            Assert.Equal(50, ScaleServiceClient.GetTare("RZ"));
            // ScaleServiceClient has no GetNet: the proxy answers it.
            Assert.Equal(100, CoScaleService.Create(new BinMessage(), Channel()).GetNet("RZ"));
            Assert.Equal("kg", ScaleServiceClient.GetUnits("RZ"));
            Assert.True(ScaleServiceClient.ReadInput("7"));
            Assert.False(ScaleServiceClient.ReadInput("8"));
            ScaleServiceClient.SetOutput("8", true);
            // Outputs are written to the same I/O file that inputs come from, so IOManager reads
            // the output just set back as an input.
            Assert.True(ManagedFramework.Device.IO.IOManager.GetInput("8"));
        }

        [Fact]
        public void BothProxiesListTheScaleNames()
        {
            ScaleService_AsyncProxy async = new ScaleService_AsyncProxy(new BinMessage(), Channel());

            // Names come back in the order the scales file lists them.
            Assert.Equal(new[] { "RZ", "RQ" }, CoScaleService.Create(new BinMessage(), Channel()).GetScaleNames());
            Assert.Equal(new[] { "RZ", "RQ" }, async.EndGetScaleNames(async.BeginGetScaleNames(null, null)));
        }

        /// <summary>
        /// Posts operation with its parameters as a SOAP 1.2 request and gives back the reply's body.
        /// </summary>
        XElement Soap(string operation, string parameters)
        {
            WebClient client = new WebClient();
            client.Headers[HttpRequestHeader.ContentType] = "application/soap+xml; charset=utf-8";
            string reply = client.UploadString(Url("soap"), string.Format(
                "<env:Envelope xmlns:env=\"http://www.w3.org/2003/05/soap-envelope\"><env:Body>"
                + "<{0} xmlns=\"urn:ScaleLibrary\" interface=\"ScaleService\">{1}</{0}>"
                + "</env:Body></env:Envelope>", operation, parameters));
            // The element returned is the reply's Body, whose one child is the operation's
            // response element.
            return XDocument.Parse(reply).Root.Elements().Single(e => e.Name.LocalName == "Body");
        }

        [Fact]
        public void SoapRequestGetsTheGross()
        {
            // The reply's Result element carries its type in the kind attribute and the weight as
            // its text.
            XElement result = Soap("GetGross", "<ScaleName kind=\"AnsiString\">RQ</ScaleName>").Descendants().Single(e => e.Name.LocalName == "Result");
            Assert.Equal("Double", (string)result.Attribute("kind"));
            Assert.Equal(300, (double)result);
        }

        [Fact]
        public void OperationsWithNoResultStillAnswer()
        {
            string scale = "<ScaleName kind=\"AnsiString\">RQ</ScaleName>";
            // Each row holds an operation name and its parameter elements. Reboot takes no
            // parameters.
            string[][] calls =
            {
                new[] { "SetTare", scale + "<Value kind=\"Double\">5</Value>" },
                new[] { "AutoTare", scale },
                new[] { "ZeroScale", scale },
                new[] { "Reboot", "" },
                new[] { "SetOutput", "<Id kind=\"AnsiString\">9</Id><State kind=\"Boolean\">true</State>" },
            };
            foreach (string[] call in calls)
                Assert.Equal(call[0] + "Response", Soap(call[0], call[1]).Elements().Single().Name.LocalName);
        }

        [Fact]
        public void FailedCommandsReachTheClient()
        {
            // AutoTare and ZeroScale already match Action<string>, while SetTare needs a lambda to
            // fix its value. A server-side failure surfaces as a plain Exception carrying the
            // server's message.
            Action<string>[] commands = { name => ScaleServiceClient.SetTare(name, 5), ScaleServiceClient.AutoTare, ScaleServiceClient.ZeroScale };
            foreach (Action<string> command in commands)
                Assert.Equal("Unknown scale: NOPE", Assert.Throws<Exception>(() => command("NOPE")).Message);

            string file = Environment.GetEnvironmentVariable("IO_FILE");
            // Pointing IO_FILE into a folder that does not exist makes the server's output write
            // fail.
            Environment.SetEnvironmentVariable("IO_FILE", Path.Combine(file + ".missing", "io.txt"));
            try
            {
                Assert.Throws<Exception>(() => ScaleServiceClient.SetOutput("8", true));
            }
            finally
            {
                // The variable is process-wide and shared with the other tests, so it is put back
                // even when the assertion fails.
                Environment.SetEnvironmentVariable("IO_FILE", file);
            }
        }

        [Fact]
        public void ServerStartsAgainAfterStop()
        {
            server.Stop();
            string error = null;
            // A failed start is shown in a message box.
            Screen.Answer<Form>(server.Start, box =>
            {
                error = box.Text;
                box.Close();
            }, box => box.Modal);
            Assert.Null(error);
            Assert.Equal(300, ScaleServiceClient.GetGross("RQ"));
        }

        [Fact]
        public void UnknownScaleGivesMinusOne()
        {
            // A read for an unknown scale returns -1, whereas the commands in
            // FailedCommandsReachTheClient throw.
            Assert.Equal(-1, ScaleServiceClient.GetGross("NOPE"));
        }

        [Fact]
        public void NoServerCannotConnect()
        {
            // The port was released by FreePort and nothing listens on it, so the connection is
            // refused.
            int closed = Device.FreePort();
            UseServer(closed);

            Exception error = Assert.Throws<Exception>(() => ScaleServiceClient.GetGross("A"));
            // The message names the binary channel's full URL, /bin included.
            Assert.Equal(string.Format("Cannot connect to server: http://localhost:{0}/bin", closed), error.Message);
        }
    }
}
