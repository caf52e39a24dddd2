using System;
using System.ComponentModel;
using RemObjects.SDK;
using RemObjects.SDK.Server;
using SeltaTro;
using System.Windows.Forms;

namespace SeltaTro.Scales
{
    /// <summary>
    /// Component that hosts the scale service on an HTTP channel. Start builds the channel on its
    /// first call, using ListenPort (default 8091) and registering a binary dispatcher under "bin"
    /// and a SOAP 1.2 dispatcher under "soap", then activates it. Stop deactivates and disposes the
    /// channel and both messages; clearing the channel makes the next Start build everything again.
    /// ListenPort must be set before the channel is built, since it is read only then. Errors from
    /// Start and Stop appear in a message box and are never thrown, so callers cannot tell whether
    /// the server is running.
    /// </summary>
    public class ScaleServer : Component
    {
        #region Private Fields

        /// <summary>
        /// Read only when Start builds the channel; later changes apply only after Stop and a new
        /// Start.
        /// </summary>
        private int _ListenPort = 8091;

        private BinMessage fServerMessage;
        private SoapMessage fSoapMessage;

        private RemObjects.SDK.Server.IpHttpServerChannel fServerChannel = null;

        private System.ComponentModel.IContainer components = null;

        #endregion Private Fields
        #region Constructors
        public ScaleServer()
        {
            InitializeComponent();
        }

        /// <param name="container">The container.</param>
        public ScaleServer(System.ComponentModel.IContainer container)
        {
            // Adding the component to the container lets the container dispose it along with
            // itself.
            container.Add(this);

            InitializeComponent();
        }

        #endregion Constructors
        public int ListenPort
        {
            get { return _ListenPort; }
            set { _ListenPort = value; }
        }
        #region Public Methods

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            try
            {
                // The channel is built once; a repeated Start only calls Activate again, while
                // after Stop it is rebuilt and the service assembly is added once more.
                if (fServerChannel == null)
                {
                    // TypeManager can be set only once, so it have to be set before any dispatcher installation
                    // Tell the framework what assemblies contain our service
                    RemObjects.SDK.TypeManager.TypeAssemblies.Add(typeof(ScaleService).Assembly);

                    // Create binary dispatcher
                    fServerMessage = new BinMessage();

                    // Create SOAP dispatcher
                    fSoapMessage = new SoapMessage();
                    fSoapMessage.SoapMode = SoapMode.Soap12;

                    fServerChannel = new RemObjects.SDK.Server.IpHttpServerChannel();
                    fServerChannel.Port = this.ListenPort;
                    fServerChannel.Dispatchers.Add(@"bin", fServerMessage);
                    fServerChannel.Dispatchers.Add(@"soap", fSoapMessage);
                }
                // Activate runs on every Start, whether the channel is new or already built.
                fServerChannel.Activate();
            }
            catch (Exception ex)
            {
                // Failures are shown to the user and not rethrown, so Start returns normally even
                // if the channel never opened.
                MessageBox.Show(string.Format(@"Server: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (fServerChannel != null)
                {
                    fServerChannel.Deactivate();
                    fServerChannel.Dispose();
                    // Clearing the field is what makes the next Start build a fresh channel.
                    fServerChannel = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(@"Server: {0}", ex.Message));
            }

            try
            {
                if (fServerMessage != null)
                {
                    // The message fields are disposed but not cleared; the next Start replaces
                    // them because the channel is also null.
                    fServerMessage.Dispose();
                }
                if (fSoapMessage != null)
                {
                    fSoapMessage.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(@"Message: {0}", ex.Message));
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Initialize the component
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
