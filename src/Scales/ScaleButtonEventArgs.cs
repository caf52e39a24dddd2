using System;

namespace SeltaTro.Scales
{
    /// <summary>
    /// Passed to ScaleControl.ButtonClick when a scale key is pressed. A handler that sets Handled
    /// keeps the control from doing the key's own action.
    /// </summary>
    public class ScaleButtonEventArgs : EventArgs
    {
        public enum ScaleButton
        {
            Zero
        }

        private ScaleButton _Button;
        private bool _Handled = false;

        public ScaleButtonEventArgs(ScaleButton button)
        {
            _Button = button;
        }

        public ScaleButton Button
        {
            get { return _Button; }
        }

        public bool Handled
        {
            get { return _Handled; }
            set { _Handled = value; }
        }
    }
}
