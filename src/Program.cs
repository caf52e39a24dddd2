using System;
using System.Windows.Forms;
using SeltaTro.Scales;

namespace SeltaTro
{
    /// <summary>
    /// Starts the scale server and the scales form. The program ends when the form hides, which
    /// its CLOSE button does after stopping the scales.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            ScaleServer server = new ScaleServer();
            server.Start();
            try
            {
                frmScales scaleForm = new frmScales();
                scaleForm.VisibleChanged += delegate(object sender, EventArgs e)
                {
                    if (!scaleForm.Visible)
                        Application.ExitThread();
                };
                scaleForm.Show();
                scaleForm.Start();
                Application.Run(scaleForm);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
