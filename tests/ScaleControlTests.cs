/*
 * Tests ScaleControl and the scale screens against the device files. Each test writes scale and
 * input lines and stores LocalSettings under the control's name, then shows the control on a form.
 * It checks results through CbScale.ScaleDevice, IOManager, MsgDlg and the control's events. Keys
 * and dialog buttons are pressed through Screen, so the control's own touch handling runs, and the
 * dialogs it opens are answered with Screen.Answer. Parts that act only on the terminal run inside
 * Terminal.Mode. Every test closes its form in finally, so a failed assertion does not leave a
 * running control behind for later tests.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ManagedFramework.Device.IO;
using SeltaTro.Controls;
using SeltaTro.Forms;
using SeltaTro.Scales;
using SeltaTro.Utility;
using Xunit;

namespace SeltaTro.Tests
{
    [Collection("Device")]
    public class ScaleControlTests
    {
        /// <summary>
        /// A ScaleControl on a shown form, reading scale from the device file as its settings say.
        /// </summary>
        static ScaleControl Shown(string name, string scale)
        {
            // The setting is keyed by name, and the control gets the same Name, which is how it
            // finds the scale it reads.
            LocalSettings.WriteString("Scale", name, scale);
            ScaleControl control = new ScaleControl { Name = name, Dock = DockStyle.Fill };
            Form form = new Form { ClientSize = new Size(660, 300) };
            form.Controls.Add(control);
            form.Show();
            return control;
        }

        static void Close(ScaleControl control)
        {
            // Disposing the form disposes the control it holds as well.
            control.FindForm().Dispose();
        }

        static void PressKey(ScaleControl control, string caption)
        {
            Screen.PressKey(control.Controls.OfType<CustomKeyboard>().Single(), caption);
        }

        static string Message()
        {
            // Returns null while the shared dialog is hidden, and otherwise the text of its one
            // Label3D.
            return MsgDlg.Instance.Visible ? MsgDlg.Instance.Controls.OfType<Label3D>().Single().Text : null;
        }

        [Fact]
        public void ScalesFormShowsTheScalesOfTheDevice()
        {
            // A scale line is the name, the weight, the units and a capacity, which the zero-range
            // test takes as 1000 kg.
            Device.Scales("A 1250 kg 60000\nB 300 kg 30000\n");
            using (frmScales form = new frmScales())
            {
                form.Show();
                form.Start();
                string[] shown = Screen.All(form).OfType<ScaleControl>().Where(s => s.Visible).Select(s => s.Name).OrderBy(n => n).ToArray();
                // Each scale in the file gets one visible ScaleControl, named "scale" followed by
                // the scale's name.
                Assert.Equal(new[] { "scaleA", "scaleB" }, shown);

                Screen.Press(form, "CLOSE");
                Assert.False(form.Visible);
                // CLOSE hides the form and leaves none of its scale controls started.
                Assert.DoesNotContain(Screen.All(form).OfType<ScaleControl>(), s => s.Started);
            }

            // Made active before its form is shown, the scales start all the same.
            using (Form hidden = new Form())
            {
                ucScales scales = new ucScales();
                hidden.Controls.Add(scales);
                // The form holding ucScales is never shown, yet turning IsActive on starts the
                // scale controls.
                scales.IsActive = true;
                string[] started = Screen.All(scales).OfType<ScaleControl>().Where(s => s.Started).Select(s => s.Name).OrderBy(n => n).ToArray();
                // The scales are switched off before the assertion, so they stop even when it
                // fails.
                scales.IsActive = false;
                Assert.Equal(new[] { "scaleA", "scaleB" }, started);
            }
        }

        [Fact]
        public void PhotoEyesShowTheirMessages()
        {
            LocalSettings.WriteString("eyes", "EntryIO", "E1");
            LocalSettings.WriteString("eyes", "ExitIO", "E2");
            LocalSettings.WriteString("eyes", "EntryMessage", "Drive on");
            LocalSettings.WriteString("eyes", "ExitMessage", "Drive off");
            Device.Scales("P 0 kg 60000\n");
            ScaleControl control;
            // On the terminal the control follows the inputs' changes through IOManager's event.
            using (Terminal.Mode())
                control = Shown("eyes", "P");
            try
            {
                // Both eyes are clear before Start, so the first message can only come from a
                // change seen while running.
                Device.Inputs("E1 0\nE2 0\n");
                control.Start();
                Device.Inputs("E1 1\nE2 0\n");
                // WaitFor keeps the message loop turning, which lets the change from the input
                // file show the message.
                Assert.True(Device.WaitFor(() => Message() == "Drive on"));
                Device.Inputs("E1 0\nE2 0\n");
                Assert.True(Device.WaitFor(() => Message() == null));

                // Restarting the control with the new inputs makes Start itself decide the
                // message, so it is read back at once with no waiting.
                Func<string, string> messageFor = inputs =>
                {
                    control.Stop();
                    Device.Inputs(inputs);
                    control.Start();
                    return Message();
                };
                Assert.Equal("Drive on", messageFor("E1 1\nE2 0\n"));
                Assert.True(ScaleControl.PhotoEyesTriggered);
                Assert.Equal("Drive off", messageFor("E1 0\nE2 1\n"));
                // Entry blocked alone shows the entry message and exit alone shows the exit
                // message. Both blocked shows the sensor warning, and both clear shows nothing.
                Assert.Equal("CHECK PHOTO EYE SENSOR", messageFor("E1 1\nE2 1\n"));
                Assert.Null(messageFor("E1 0\nE2 0\n"));
                // PhotoEyesTriggered is static: it is true while an eye is blocked and false once
                // both are clear.
                Assert.False(ScaleControl.PhotoEyesTriggered);
                // A normally closed contact is blocked when its input is low.
                LocalSettings.WriteInt("eyes", "EntryContact", 1);
                // With EntryContact at 1, a low E1 counts as blocked, so inputs that are all low
                // show "Drive on".
                Assert.Equal("Drive on", messageFor("E1 0\nE2 0\n"));
            }
            finally
            {
                // Settings and the shared dialog outlive this test, so they are put back whatever
                // the outcome.
                LocalSettings.WriteInt("eyes", "EntryContact", 0);
                MsgDlg.Instance.HideMessage();
                Close(control);
            }
        }

        [Fact]
        public void MessageFromAnotherThreadShowsOnTheFormsThread()
        {
            // Hiding the dialog first makes its next show raise VisibleChanged, which records the
            // thread it ran on.
            MsgDlg.Instance.HideMessage();
            int shownOn = 0;
            EventHandler shown = delegate { shownOn = Thread.CurrentThread.ManagedThreadId; };
            MsgDlg.Instance.VisibleChanged += shown;
            try
            {
                // A dialog made on this thread, first used from another before it was ever shown.
                using (MsgDlg dialog = new MsgDlg())
                {
                    // The dialog is created here but called first from the worker. The text still
                    // appears on MsgDlg.Instance, and VisibleChanged fires on this thread.
                    Thread worker = new Thread(() => dialog.ShowMessage("Drive on"));
                    worker.Start();
                    // The message loop keeps turning while the worker runs, so whatever it hands
                    // to this thread can finish and let the worker end.
                    Assert.True(Device.WaitFor(() => !worker.IsAlive));
                }
                Assert.Equal("Drive on", Message());
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, shownOn);
            }
            finally
            {
                MsgDlg.Instance.VisibleChanged -= shown;
                MsgDlg.Instance.HideMessage();
            }
        }

        [Fact]
        public void LightsAreGreenWhileStartedAndRedWhenStopped()
        {
            LocalSettings.WriteString("lights", "GreenOutput", "G1");
            LocalSettings.WriteString("lights", "RedOutput", "R1");
            Device.Scales("L 0 kg 60000\n");
            // Emptying the I/O file stops outputs left by earlier tests from being read as G1 or
            // R1.
            Device.Inputs("");
            ScaleControl control = Shown("lights", "L");
            try
            {
                foreach (bool invert in new[] { false, true })
                {
                    LocalSettings.WriteBool("lights", "InvertLights", invert);
                    control.Start();
                    // Outputs are read back as inputs from the same file. When running, green is
                    // on and red is off; when stopped, it is the reverse, and InvertLights swaps
                    // both.
                    Assert.Equal(!invert, IOManager.GetInput("G1"));
                    Assert.Equal(invert, IOManager.GetInput("R1"));
                    control.Stop();
                    Assert.Equal(invert, IOManager.GetInput("G1"));
                    Assert.Equal(!invert, IOManager.GetInput("R1"));
                }
            }
            finally
            {
                LocalSettings.WriteBool("lights", "InvertLights", false);
                Close(control);
            }
        }

        [Fact]
        public void ZeroKeyZeroesTheScaleUnlessHandled()
        {
            Device.Scales("Z 40 kg 60000\n");
            ScaleControl control = Shown("zero", "Z");
            try
            {
                control.Start();
                PressKey(control, "Zero");
                // The file reads 40 kg, and the Zero key brings the gross to 0.
                Assert.Equal(0f, CbScale.ScaleDevice.GetGross("Z").fValue);

                Device.Scales("Z 55 kg 60000\n");
                control.ButtonClick += args => args.Handled = args.Button == ScaleButtonEventArgs.ScaleButton.Zero;
                PressKey(control, "Zero");
                // The file now reads 55 kg, and the earlier zero leaves a gross of 55 - 40 = 15.
                // Marking the Zero press as handled stops the control from zeroing again.
                Assert.Equal(15f, CbScale.ScaleDevice.GetGross("Z").fValue);
            }
            finally
            {
                Close(control);
            }
        }

        [Fact]
        public void TareKeyOffersAutoManualAndClear()
        {
            Device.Scales("K 400 kg 60000\n");
            ScaleControl control = Shown("tare", "K");
            try
            {
                control.Start();
                Func<string, float> choose = caption =>
                {
                    // The Tare key opens a MessageDialog, the chosen button is pressed, and the
                    // scale's tare is read back.
                    Screen.Answer<MessageDialog>(() => PressKey(control, "Tare"), dialog => Screen.Press(dialog, caption));
                    return CbScale.ScaleDevice.GetTare("K").fValue;
                };
                // Auto Tare takes the 400 kg gross as the tare, and Clear Tare sets it back to 0.
                Assert.Equal(400f, choose("Auto Tare"));
                Assert.Equal(0f, choose("Clear Tare"));
                // Manual asks for the new tare (it reaches the device on the terminal only).
                string asked = null;
                // Manual opens a KeyboardDialog while choose is still waiting. This outer Answer
                // gathers the dialog's labels and cancels it.
                Screen.Answer<KeyboardDialog>(() => choose("Manual"), keys =>
                {
                    asked = string.Join("|", Screen.All(keys).OfType<Label3D>().Select(l => l.Text));
                    Screen.Press(keys, "CANCEL");
                });
                Assert.Contains("New Tare", asked);
            }
            finally
            {
                // Scale K is left with no tare whatever point the test reached.
                CbScale.ScaleDevice.ClearTare("K");
                Close(control);
            }
        }

        [Fact]
        public void ZeroKeyIsRefusedAboveTheZeroRange()
        {
            // 2 % of 1000 kg allows zeroing up to 20 kg; the terminal reads the gross of 40 kg.
            Device.Scales("R 0 kg 1000\n");
            ScaleControl control = Shown("refuse", "R");
            try
            {
                control.Start();
                // Zeroing at 0 kg makes 0 the reference, so the later reading of 40 kg is all
                // gross.
                CbScale.ScaleDevice.Zero("R");
                Device.Scales("R 40 kg 1000\n");
                string refusal = null;
                // The refusal is shown only on the terminal, so the key is pressed inside
                // Terminal.Mode.
                using (Terminal.Mode())
                    Screen.Answer<MessageDialog>(() => PressKey(control, "Zero"), dialog =>
                    {
                        refusal = string.Join("|", Screen.All(dialog).OfType<Label3D>().Select(l => l.Text));
                        Screen.Press(dialog, "OK");
                    });
                Assert.Contains("Weight Above Max Zero Threshold", refusal);
                // Because the zero was refused, the gross stays at 40 kg.
                Assert.Equal(40f, CbScale.ScaleDevice.GetGross("R").fValue);
            }
            finally
            {
                Close(control);
            }
        }

        [Fact]
        public void WorkerReportsMotionAndStableOnce()
        {
            Device.Scales("M 100 kg 60000\n");
            ScaleControl control = Shown("motion", "M");
            try
            {
                int motion = 0, stable = 0;
                control.OnMotion += () => motion++;
                control.OnStable += () => stable++;
                control.Start();
                // The trailing word "moving" marks the scale in motion, and the line without it
                // marks it stable again.
                Device.Scales("M 100 kg 60000 moving\n");
                Assert.True(Device.WaitFor(() => motion == 1));
                Device.Scales("M 100 kg 60000\n");
                Assert.True(Device.WaitFor(() => stable == 1));
                // Half a second with no change in the file shows that neither event repeats while
                // the state holds.
                Device.WaitFor(() => false, 500);
                Assert.Equal(1, motion);
                Assert.Equal(1, stable);
            }
            finally
            {
                Close(control);
            }
        }

        [Fact]
        public void SetpointsFollowTheirModes()
        {
            Device.Scales("T 100 kg 60000\n");
            Device.Inputs("S1 0\n");
            ScaleControl control = Shown("setpoints", "T");
            Func<Setpoint.SetpointMode, Setpoint.SetpointMode, double, double, string, Setpoint> add = (activate, deactivate, lo, hi, output) =>
            {
                // The lambda takes lo before hi but passes hi before lo to the constructor. S1 is
                // the input every setpoint watches, and a null output drives nothing.
                Setpoint setpoint = new Setpoint("T", activate, deactivate, hi, lo, 0, "S1", output);
                control.Setpoints.Add(setpoint);
                return setpoint;
            };
            Setpoint onInput = add(Setpoint.SetpointMode.OnInput, Setpoint.SetpointMode.Never, 0, 0, "O1");
            Setpoint onMotion = add(Setpoint.SetpointMode.OnMotion, Setpoint.SetpointMode.OnStable, 0, 0, "O2");
            // The net weight is 100, then 200.
            Setpoint above = add(Setpoint.SetpointMode.Above, Setpoint.SetpointMode.Never, 0, 150, "O3");
            Setpoint aboveAtHi = add(Setpoint.SetpointMode.Above, Setpoint.SetpointMode.Never, 0, 200, null);
            // With a net of 100, Below 101 activates and Below 100 does not, so a weight equal to
            // the limit is not below it.
            Setpoint below = add(Setpoint.SetpointMode.Below, Setpoint.SetpointMode.Never, 101, 0, null);
            Setpoint notBelow = add(Setpoint.SetpointMode.Below, Setpoint.SetpointMode.Never, 100, 0, null);
            // Between 100 and 101 holds at 100 and is released by its Above mode once the weight
            // reaches 200. Outside 99 to 101 turns on only at 200.
            Setpoint between = add(Setpoint.SetpointMode.Between, Setpoint.SetpointMode.Above, 100, 101, null);
            Setpoint outside = add(Setpoint.SetpointMode.Outside, Setpoint.SetpointMode.Never, 99, 101, null);
            Setpoint never = add(Setpoint.SetpointMode.Never, Setpoint.SetpointMode.Never, 0, 0, null);
            int activated = 0, deactivated = 0;
            control.SetpointActivated += s => activated++;
            control.SetpointDeactivated += s => deactivated++;
            // Terminal mode covers the whole test. It ends after the control is closed.
            Terminal terminal = Terminal.Mode();
            try
            {
                control.Start();
                Assert.True(Device.WaitFor(() => between.State == Setpoint.SetpointState.Activated));
                Assert.Equal(Setpoint.SetpointState.Activated, below.State);
                foreach (Setpoint setpoint in new[] { onInput, onMotion, above, aboveAtHi, notBelow, outside, never })
                    Assert.Equal(Setpoint.SetpointState.Deactivated, setpoint.State);
                // At 100 only between and below activate, which makes the count 2.
                Assert.Equal(2, activated);
                Assert.Equal(0, deactivated);

                Device.Scales("T 200 kg 60000\n");
                Assert.True(Device.WaitFor(() => above.State == Setpoint.SetpointState.Activated));
                Assert.True(IOManager.GetInput("O3"));
                Assert.True(Device.WaitFor(() => between.State == Setpoint.SetpointState.Deactivated));
                Assert.True(Device.WaitFor(() => outside.State == Setpoint.SetpointState.Activated));
                Assert.Equal(Setpoint.SetpointState.Deactivated, aboveAtHi.State);
                // At 200, above and outside activate, bringing the total to 4. Between
                // deactivates, while aboveAtHi stays off because 200 is not above 200.
                Assert.Equal(4, activated);
                Assert.Equal(1, deactivated);

                Device.Inputs("S1 1\n");
                // S1 going high activates the OnInput setpoint, and it drives O1.
                Assert.True(Device.WaitFor(() => onInput.State == Setpoint.SetpointState.Activated));
                Assert.True(IOManager.GetInput("O1"));

                Device.Scales("T 200 kg 60000 moving\n");
                Assert.True(Device.WaitFor(() => onMotion.State == Setpoint.SetpointState.Activated));
                Assert.True(IOManager.GetInput("O2"));
                Device.Scales("T 200 kg 60000\n");
                // The OnMotion setpoint follows motion and is released when the scale is stable,
                // switching O2 off again.
                Assert.True(Device.WaitFor(() => onMotion.State == Setpoint.SetpointState.Deactivated));
                Assert.False(IOManager.GetInput("O2"));
                // Setpoints whose deactivate mode is Never stay active, including below at 200.
                Assert.Equal(Setpoint.SetpointState.Activated, onInput.State);
                Assert.Equal(Setpoint.SetpointState.Activated, below.State);
            }
            finally
            {
                Close(control);
                terminal.Dispose();
            }
        }
    }
}
