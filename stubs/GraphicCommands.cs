// Stands in for the screens of the terminal vendor's libraries CbScale, CbScaleConfiguration,
// CbConfiguration and MPP (their GraphicCommand classes). A plain stand-in: each Show… opens a
// plain modal window titled with its screen; only the diagnostic and the scale selection show
// anything of the scales.
using System.Drawing;
using System.Windows.Forms;

namespace CbScale
{
    public static class GraphicCommand
    {
        /// <summary>
        /// Lists the scales with current preselected; the one picked with OK, or "" when cancelled.
        /// </summary>
        public static string ShowScaleSelection(string current)
        {
            ListBox list = new ListBox();
            list.Items.AddRange(ScaleDevice.ScaleList());
            list.SelectedItem = current;
            if (VendorScreen.Show("Scale Selection", list, true) != DialogResult.OK || list.SelectedItem == null)
                return string.Empty;
            return (string)list.SelectedItem;
        }

        public static void ShowDiagnostic(string name)
        {
            ScaleDefinition.WeightValue gross = ScaleDevice.GetGross(name);
            ScaleDefinition.WeightValue net = ScaleDevice.GetNet(name);
            ScaleDefinition.WeightValue tare = ScaleDevice.GetTare(name);
            ScaleDefinition.IScaleStatus status = ScaleDevice.GetStatus(name);
            Label label = new Label();
            label.Text = "Scale " + name
                + "\r\nGross: " + gross.fValue + " " + gross.sUdM
                + "\r\nNet: " + net.fValue + " " + net.sUdM
                + "\r\nTare: " + tare.fValue + " " + tare.sUdM
                + "\r\nStable: " + status.StableWeight
                + "\r\nTare set: " + status.TareSet
                + "\r\nInvalid: " + status.InvalidWeight;
            VendorScreen.Show("Diagnostic", label, false);
        }

        public static void ShowEvents()
        {
            VendorScreen.Show("Events", null, false);
        }
    }

    /// <summary>
    /// The plain modal window that every stand-in screen uses: a title, the screen's content (or
    /// its name) and a Close button, with an OK button when asked.
    /// </summary>
    internal class VendorScreen : Form
    {
        private Panel buttonPanel;
        private Button closeButton;
        private Button okButton;

        private VendorScreen()
        {
            InitializeComponent();
        }

        public static DialogResult Show(string title, Control content, bool withOk)
        {
            using (VendorScreen screen = new VendorScreen())
            {
                screen.Text = title;
                if (content == null)
                {
                    content = new Label();
                    content.Text = title;
                }
                content.Dock = DockStyle.Fill;
                content.Font = new Font("Tahoma", 14F);
                screen.Controls.Add(content);
                content.BringToFront();
                screen.okButton.Visible = withOk;
                return screen.ShowDialog();
            }
        }

        private void InitializeComponent()
        {
            this.buttonPanel = new Panel();
            this.closeButton = new Button();
            this.okButton = new Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Controls.Add(this.closeButton);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new Size(400, 50);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Dock = DockStyle.Right;
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(120, 50);
            this.closeButton.Text = "Close";
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Dock = DockStyle.Left;
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(120, 50);
            this.okButton.Text = "OK";
            // 
            // VendorScreen
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(400, 300);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "VendorScreen";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

namespace CbScaleConfiguration
{
    public static class GraphicCommand
    {
        public static void ShowMetroMenu()
        {
            CbScale.VendorScreen.Show("Metro Menu", null, false);
        }

        public static string ShowScaleSelection(string current)
        {
            return CbScale.GraphicCommand.ShowScaleSelection(current);
        }
    }
}

namespace CbConfiguration
{
    public static class GraphicCommand
    {
        public static void ShowTool()
        {
            CbScale.VendorScreen.Show("Configuration Tool", null, false);
        }
    }
}

namespace MPP
{
    public static class GraphicCommand
    {
        public static void ShowMetroInfo()
        {
            CbScale.VendorScreen.Show("Metro Info", null, false);
        }

        public static void ShowEventLogger()
        {
            CbScale.VendorScreen.Show("Event Logger", null, false);
        }
    }
}
