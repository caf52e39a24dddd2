using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace SeltaTro.Utility
{
    /// <summary>
    /// Runs DoWork on a background thread. CancelAsync only asks the work to end: the work reads
    /// CancellationPending and returns by itself. A run that a newer RunWorkerAsync replaced sees
    /// CancellationPending as true too, so two loops never run at once.
    /// </summary>
    public class BackgroundWorker : Component
    {
        public delegate void ThreadEventHandler();

        public event ThreadEventHandler DoWork;

        private volatile bool _CancellationPending;
        private Thread _Thread;

        public BackgroundWorker()
        {
        }

        public BackgroundWorker(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// The control through which the work reaches the user interface; kept for the caller.
        /// </summary>
        public Control InvokeThrough { get; set; }

        public bool CancellationPending
        {
            get { return _CancellationPending || Thread.CurrentThread != _Thread; }
        }

        public void RunWorkerAsync()
        {
            _CancellationPending = false;
            _Thread = new Thread(Run);
            _Thread.IsBackground = true;
            _Thread.Start();
        }

        public void CancelAsync()
        {
            _CancellationPending = true;
        }

        private void Run()
        {
            ThreadEventHandler work = DoWork;
            if (work != null)
                work();
        }
    }
}
