/*
 * These xUnit tests drive the Windows Forms screens by answering the dialogs they open.
 * Screen.Answer starts a call that shows a form and runs a callback on that form once it is up;
 * the callback fills fields and presses a caption so the blocking call can return. Each test then
 * checks what the panels wrote to LocalSettings, or what the device scales report. Settings
 * outlive a test, so each test writes back the values it changed in a finally block. TerminalScale
 * builds one terminal-style scale control that several tests share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SeltaTro.Controls;
using SeltaTro.Forms;
using SeltaTro.Scales;
using SeltaTro.Utility;
using Xunit;

namespace SeltaTro.Tests
{
    /// <summary>
    /// xUnit runs the tests of one named collection one after another, never in parallel. These
    /// tests change the static Device readings and LocalSettings, so they must not overlap.
    /// </summary>
    [Collection("Device")]
    public class ScreenTests
    {
        public ScreenTests()
        {
            // xUnit makes a new instance for each test, so every test starts with the device
            // holding only scale A at 0 kg.
            Device.Scales("A 0 kg 60000\n");
        }

        /// <summary>
        /// Shows panel through PopupDlg; once the window is up, act runs on the panel and then the
        /// button caption is pressed.
        /// </summary>
        static void Show(PopupPanel panel, Action act, string caption = "OK")
        {
            // The first lambda blocks inside ShowPanel until the dialog closes. act runs before
            // the press, so the edits are in the panel when the button handles them.
            Screen.Answer<PopupDlg>(() => PopupDlg.ShowPanel(panel), form =>
            {
                act();
                Screen.Press(form, caption);
            });
        }

        [Fact]
        public void ButtonSettingsWithOnlyZeroGiveOneKey()
        {
            using (ScaleControl scale = new ScaleControl())
            {
                try
                {
                    using (ScaleButtonSettings settings = new ScaleButtonSettings())
                    {
                        Show(settings, () =>
                        {
                            // Every other check box is cleared, so the keyboard built later can
                            // hold only the zero key.
                            foreach (CheckBox box in Screen.All(settings).OfType<CheckBox>())
                                box.Checked = box.Name == "checkBoxZero";
                            Screen.Find<EditBox>(settings, "editBoxZeroPercent").Text = "5";
                        });
                    }
                    // The static is read after OK closed the panel, which shows that the edit was
                    // saved and not just typed.
                    Assert.Equal(5, ScaleButtonSettings.ZeroPercent);
                    // Inside the using, the control takes the WinCE branch while it builds its
                    // keyboard.
                    using (Terminal.Mode())
                        scale.ShowZeroButton = true;
                    CustomKeyboard keyboard = scale.Controls.OfType<CustomKeyboard>().Single();
                    Assert.Equal("Zero", keyboard.Keys.Single().Caption);
                }
                finally
                {
                    // The percentage goes back to 2 even when an assert fails, because later tests
                    // read the same setting.
                    LocalSettings.WriteInt("Scales", "ZeroPercent", 2);
                }
            }
        }

        [Fact]
        public void PanelsSaveWhatTheyShowAndLoadItBack()
        {
            // The panels below build one part for each scale control and key it by name. The
            // lookups at the io and tx helpers find this scale's part by the name "ScreenScale".
            using (ScaleControl scale = new ScaleControl { Name = "ScreenScale" })
            {
                using (ucRemoteCommands remote = new ucRemoteCommands())
                    Show(remote, () => Screen.Find<IOComboBox>(remote, "ZeroCombo").Value = "IN7");
                using (ucRemoteCommands remote = new ucRemoteCommands())
                    Show(remote, () => Assert.Equal("IN7", Screen.Find<IOComboBox>(remote, "ZeroCombo").Value), "CANCEL");

                // Single throws if no IOControl, or more than one, carries this key. Each lookup
                // therefore also checks that there is exactly one tab for the scale.
                Func<IOSettings, IOControl> io = panel => Screen.All(panel).OfType<IOControl>().Single(c => c.KeyName == "ScreenScale");
                // A panel shown again loads the saved settings anew, one tab a scale.
                using (IOSettings settings = new IOSettings())
                {
                    Show(settings, () =>
                    {
                        Screen.Find<EditBox>(io(settings), "editBoxEntryMessage").Text = "Drive on";
                        Screen.Find<EditBox>(io(settings), "editBoxWeightThreshold").Text = "750";
                        Screen.Find<CheckBox>(io(settings), "cbInvert").Checked = true;
                    });
                    // The same IOSettings instance is shown a second time, and the values typed
                    // before must come back.
                    Show(settings, () =>
                    {
                        Assert.Equal("Drive on", Screen.Find<EditBox>(io(settings), "editBoxEntryMessage").Text);
                        Assert.Equal("750", Screen.Find<EditBox>(io(settings), "editBoxWeightThreshold").Text);
                        Assert.True(Screen.Find<CheckBox>(io(settings), "cbInvert").Checked);
                    }, "CANCEL");
                }

                // Only direct children of the panel are searched here, while Screen.All is used
                // for the IO tabs.
                Func<TxSettings, TransmitSettings> tx = panel => panel.Controls.OfType<TransmitSettings>().Single(c => c.KeyName == "ScreenScale");
                try
                {
                    using (TxSettings settings = new TxSettings())
                    {
                        Show(settings, () =>
                        {
                            // The template holds a VAR placeholder, and the second show must give
                            // it back exactly as it was typed.
                            Screen.Find<EditBox>(tx(settings), "editBox1").Text = "W={VAR(\"GROSS\")}";
                            Screen.Find<EditBox>(tx(settings), "editBox4").Text = "R1";
                            Screen.Find<ComboBox>(tx(settings), "comboMode").SelectedItem = "SERVER";
                            Screen.Find<EditBox>(tx(settings), "editPort").Text = "4100";
                        });
                        // The port keys are the ones the scale's transmit reads.
                        Assert.Equal("SERVER", LocalSettings.ReadString("ScreenScale", "Mode", "COM"));
                        Assert.Equal(4100, LocalSettings.ReadInt("ScreenScale", "Port", 0));
                        // Shown again, one panel a scale, with the template as it was typed.
                        Show(settings, () =>
                        {
                            Assert.Equal("W={VAR(\"GROSS\")}", Screen.Find<EditBox>(tx(settings), "editBox1").Text);
                            Assert.Equal("R1", Screen.Find<EditBox>(tx(settings), "editBox4").Text);
                            Assert.Equal("SERVER", Screen.Find<ComboBox>(tx(settings), "comboMode").SelectedItem);
                        }, "CANCEL");
                    }
                }
                finally
                {
                    // Saving writes the template of every scale control there is.
                    foreach (ScaleControl each in ScaleControl.Instances)
                        File.Delete(string.Format("\\NAND_FLASH\\Extern\\Transmits\\{0}.txt", each.Name));
                }
            }
        }

        /// <summary>
        /// A scale control made as the terminal makes its scales: its constructor registers the
        /// admin entries and the external password. Made once, as the terminal does.
        /// </summary>
        static readonly Lazy<ScaleControl> TerminalScale = new Lazy<ScaleControl>(() =>
        {
            // The return inside the using disposes the Terminal right after the constructor runs.
            // Only the construction sees WinCE, and OSVersion is restored before the control is
            // used.
            using (Terminal.Mode())
                return new ScaleControl { Name = "terminalScale" };
        });

        /// <summary>
        /// Captions are returned in gallery order, because Assert.Equal compares the sequences
        /// element by element.
        /// </summary>
        static string[] Captions(GalleryControl gallery)
        {
            return gallery.Items.Select(i => i.Caption).ToArray();
        }

        [Fact]
        public void AdminShowsTheScaleEntriesOfEachLevel()
        {
            // Reading Value builds the control on first use, and its constructor registers the
            // admin entries that the lists below expect.
            ScaleControl scale = TerminalScale.Value;
            Func<AdminGroup, string[]> captions = level => AdminDialog.GetItems(level).Select(i => i.Caption).ToArray();
            // Transmits (Calibration) and the photo eyes (Group) are hidden: SuperAdmin only.
            Assert.Equal(new[] { "Configuration", "Metro", "Diagnostics", "Events", "Buttons", "Zero Timer", "Zero Scale", "Remote Inputs",
                "Transmits", "Photo Eyes\r\n And \r\nStoplight" }, captions(AdminGroup.SuperAdmin));
            Assert.Equal(new[] { "Remote Inputs" }, captions(AdminGroup.Group));
            Assert.Empty(captions(AdminGroup.Calibration));

            // An entry runs its callback: the zero timer is asked for and kept within 60 seconds.
            string[] shown = null;
            // The names are taken before any panel opens. The hidden panels show one part for each
            // scale control, in this order, so the expected arrays at the end are built from this
            // list.
            string[] names = ScaleControl.Instances.Select(s => s.Name).ToArray();
            try
            {
                // At Administrator level the gallery holds only the three scale entries that are
                // checked after the dialog closes.
                Screen.Answer<AdminDialog>(() => AdminDialog.ShowAdmin(AdminGroup.Administrator), admin =>
                {
                    GalleryControl gallery = Screen.All(admin).OfType<GalleryControl>().Single();
                    shown = Captions(gallery);
                    // Pressing the entry opens a keyboard dialog. 90 is over the limit, so the
                    // setting read back afterwards is 60.
                    Screen.Answer<KeyboardDialog>(() => Screen.PressItem(gallery, "Zero Timer"), keys =>
                    {
                        Screen.Find<EditBox>(keys, "editBox1").Text = "90";
                        Screen.Press(keys, "OK");
                    });
                    Screen.Press(admin, "CLOSE");
                });
                Assert.Equal(new[] { "Buttons", "Zero Timer", "Zero Scale" }, shown);
                Assert.Equal(60, LocalSettings.ReadInt("Zero", "Timer", 0));

                // The hidden panels open from the SuperAdmin list with the saved settings of each scale.
                foreach (string name in names)
                {
                    // Each scale gets its own values, so the checks below can tell which part
                    // shows which scale's settings.
                    LocalSettings.WriteString(name, "RED", "r" + name);
                    LocalSettings.WriteString(name, "EntryMessage", "In " + name);
                }
                string[] red = null, entry = null;
                Screen.Answer<AdminDialog>(() => AdminDialog.ShowAdmin(AdminGroup.SuperAdmin), admin =>
                {
                    GalleryControl gallery = Screen.All(admin).OfType<GalleryControl>().Single();
                    Screen.Answer<PopupDlg>(() => Screen.PressItem(gallery, "Transmits"), popup =>
                    {
                        // editBox4 of each transmit part shows that scale's RED setting.
                        red = Screen.All(popup).OfType<TransmitSettings>().Select(t => Screen.Find<EditBox>(t, "editBox4").Text).ToArray();
                        Screen.Press(popup, "CANCEL");
                    });
                    Screen.Answer<PopupDlg>(() => Screen.PressItem(gallery, "Photo Eyes\r\n And \r\nStoplight"), popup =>
                    {
                        entry = Screen.All(popup).OfType<IOControl>().Select(c => Screen.Find<EditBox>(c, "editBoxEntryMessage").Text).ToArray();
                        Screen.Press(popup, "CANCEL");
                    });
                    Screen.Press(admin, "CLOSE");
                });
                // The sequences must match in order as well as content, so the parts appear in the
                // same order as ScaleControl.Instances.
                Assert.Equal(names.Select(n => "r" + n), red);
                Assert.Equal(names.Select(n => "In " + n), entry);
            }
            finally
            {
                // Each scale's keys and the zero timer are written back, so other tests do not see
                // this test's values.
                foreach (string name in names)
                {
                    LocalSettings.WriteString(name, "RED", "r");
                    LocalSettings.WriteString(name, "EntryMessage", string.Empty);
                }
                LocalSettings.WriteInt("Zero", "Timer", 0);
                scale.Stop();
            }
        }

        [Fact]
        public void RemoteInputsTareAndZeroTheScale()
        {
            ScaleControl scale = TerminalScale.Value;
            // This points the control named terminalScale at the device scale RI, which starts at
            // 30 kg.
            LocalSettings.WriteString("Scale", "terminalScale", "RI");
            LocalSettings.WriteString("Remote", "Tare", "IN5");
            LocalSettings.WriteString("Remote", "Zero", "IN6");
            Device.Scales("RI 30 kg 60000\n");
            // Both inputs are low before Start, so the switch to 1 afterwards happens while the
            // control is running.
            Device.Inputs("IN5 0\nIN6 0\n");
            scale.Start();
            try
            {
                Device.Inputs("IN5 1\nIN6 0\n");
                // WaitFor polls until the condition holds or it gives up, and returns which one
                // happened. A tare of 30 means the whole 30 kg was tared.
                Assert.True(Device.WaitFor(() => CbScale.ScaleDevice.GetTare("RI").fValue == 30f));
                // IN5 drops back as IN6 rises, so only the zero input is active. Zeroing takes the
                // gross from 30 to 0.
                Device.Inputs("IN5 0\nIN6 1\n");
                Assert.True(Device.WaitFor(() => CbScale.ScaleDevice.GetGross("RI").fValue == 0f));
            }
            finally
            {
                // The control is stopped before the remote keys are cleared, and the keys are
                // cleared even when an assert failed.
                scale.Stop();
                LocalSettings.WriteString("Remote", "Tare", string.Empty);
                LocalSettings.WriteString("Remote", "Zero", string.Empty);
            }
        }

        [Fact]
        public void LogoButtonOpensTheAdminScreensOrTheScalesForm()
        {
            ScaleControl scale = TerminalScale.Value;
            LocalSettings.WriteString("Passwords", "Administrator", "2468");
            using (Form host = new Form())
            {
                host.Controls.Add(new LogoButton { Text = "LOGO" });
                // Each call presses the logo, waits for the password dialog, types the password
                // and confirms with OK.
                Action<string> enter = password => Screen.Answer<PasswordDialog>(() => Screen.Press(host, "LOGO"), dialog =>
                {
                    Screen.Find<EditBox>(dialog, "editBox1").Text = password;
                    Screen.Press(dialog, "OK");
                });

                string[] shown = null;
                // The administrator password opens the admin dialog with the same three entries
                // the Administrator level shows.
                Screen.Answer<AdminDialog>(() => enter("2468"), admin =>
                {
                    shown = Captions(Screen.All(admin).OfType<GalleryControl>().Single());
                    Screen.Press(admin, "CLOSE");
                });
                Assert.Equal(new[] { "Buttons", "Zero Timer", "Zero Scale" }, shown);

                // This password does not open the admin dialog. It shows the scales form instead,
                // and enter returns while that form is still up.
                enter("6837");
                frmScales scales = Application.OpenForms.OfType<frmScales>().Single();
                Assert.True(scales.Visible);
                Screen.Press(scales, "CLOSE");
                // CLOSE hides the form without disposing it. The same instance is checked again
                // below.
                Assert.False(scales.Visible);

                // A stored scales password takes the place of the built-in one.
                LocalSettings.WriteString("Passwords", "Scales", "1357");
                try
                {
                    enter("6837");
                    // Once a scales password is stored, the old one no longer shows the form.
                    Assert.False(scales.Visible);
                    enter("1357");
                    Assert.True(scales.Visible);
                    Screen.Press(scales, "CLOSE");
                }
                finally
                {
                    // 6837 is stored back so that later tests find the same password in place.
                    LocalSettings.WriteString("Passwords", "Scales", "6837");
                }
            }
        }

        [Fact]
        public void NtepMenuOpensTheVendorScreens()
        {
            using (Form host = new Form())
            using (ScaleControl scale = new ScaleControl { Name = "ntep", Dock = DockStyle.Fill })
            {
                host.Controls.Add(scale);
                host.Show();
                // Turning NTEP on gives the keyboard a key with an empty caption, and that key is
                // pressed to open the menu.
                scale.ShowNTEP = true;
                List<string> opened = new List<string>();
                Screen.Answer<PopupDlg>(() => Screen.PressKey(scale.Controls.OfType<CustomKeyboard>().Single(), ""), popup =>
                {
                    GalleryControl gallery = Screen.All(popup).OfType<GalleryControl>().Single();
                    // The filter in the third argument accepts only modal forms that are not
                    // PopupDlg, so the menu's own popup is never taken for the opened screen.
                    foreach (string caption in Captions(gallery))
                        Screen.Answer<Form>(() => Screen.PressItem(gallery, caption), screen =>
                        {
                            // Window titles are recorded in the order the items were pressed and
                            // compared in that order below.
                            opened.Add(screen.Text);
                            screen.Close();
                        }, form => form.Modal && !(form is PopupDlg));
                    Screen.Press(popup, "CANCEL");
                });
                Assert.Equal(new[] { "Events", "Diagnostic", "Metro Info", "Event Logger" }, opened);

                // Shown again, the menu keeps its four entries.
                using (NTEPMenuControl menu = new NTEPMenuControl())
                    for (int show = 0; show < 2; show++)
                        Show(menu, () => Assert.Equal(4, Screen.All(menu).OfType<GalleryControl>().Single().Items.Count), "CANCEL");
            }
        }

        [Fact]
        public void ErrorDialogSendsTheErrorByMail()
        {
            // Port 0 lets the system pick a free port. The chosen port is read back from
            // LocalEndpoint.
            TcpListener smtp = new TcpListener(IPAddress.Loopback, 0);
            smtp.Start();
            // These variables point the mail sending at the listener on this machine.
            Environment.SetEnvironmentVariable("SMTP_HOST", "localhost");
            Environment.SetEnvironmentVariable("SMTP_PORT", ((IPEndPoint)smtp.LocalEndpoint).Port.ToString());
            string mail = null;
            // The thread is a background thread, so a session that never ends cannot keep the test
            // process alive. mail is read only after Join.
            Thread server = new Thread(() => mail = Receive(smtp)) { IsBackground = true };
            server.Start();
            try
            {
                string reply = null;
                Screen.Answer<ErrorDialog>(() => ErrorDialog.ShowError("Scale not stable"), error =>
                {
                    Screen.Answer<MessageDialog>(() => Screen.Press(error, "SEND"), message =>
                    {
                        // The label texts are joined so that a single Contains can check for the
                        // result message.
                        reply = string.Join("|", Screen.All(message).OfType<Label3D>().Select(l => l.Text));
                        Screen.Press(message, "OK");
                    });
                    Screen.Press(error, "OK");
                });
                Assert.Contains("Message sent", reply);
                // The server is given at most five seconds to finish the session before the mail
                // is checked.
                Assert.True(server.Join(5000));
                Assert.Contains("Scale not stable", mail);
            }
            finally
            {
                // The listener is stopped even after a failure, which frees the port.
                smtp.Stop();
            }
        }

        /// <summary>
        /// A mail server of the plainest kind: takes one mail and gives back its text.
        /// </summary>
        static string Receive(TcpListener listener)
        {
            // The server serves one client and then stops listening.
            using (TcpClient client = listener.AcceptTcpClient())
            using (StreamReader reader = new StreamReader(client.GetStream()))
            using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
            {
                StringBuilder data = null;
                string mail = null;
                // 220 is the greeting the client waits for before it sends its first command.
                writer.WriteLine("220 localhost");
                // The loop ends on QUIT or when the client closes the stream, because ReadLine
                // then returns null.
                for (string line = reader.ReadLine(); line != null && !line.StartsWith("QUIT"); line = reader.ReadLine())
                {
                    if (data == null)
                    {
                        // Outside a body, every command gets 250. DATA gets 354 and starts
                        // collecting the body.
                        data = line.StartsWith("DATA") ? new StringBuilder() : null;
                        writer.WriteLine(data == null ? "250 OK" : "354 Go on");
                    }
                    else if (line == ".")
                    {
                        mail = data.ToString();
                        data = null;
                        writer.WriteLine("250 OK");
                    }
                    else
                        data.AppendLine(line);
                }
                writer.WriteLine("221 Bye");
                // The result is null if no body was completed. If there were several, the last one
                // is returned.
                return mail;
            }
        }

        [Fact]
        public void MessageCountdownAnswersTheDefaultButton()
        {
            DateTime start = DateTime.Now;
            // Nothing answers this dialog, so the call blocks until the countdown ends. The third
            // argument is the countdown, 1 second here and 5 in the next test, and default button
            // 1 is CANCEL.
            ButtonBarItem answer = MessageDialog.ShowMessage("Zero Scale", "Please clear the scale", 1, 1, "OK", "CANCEL");
            Assert.Equal("CANCEL", answer.Caption);
            // Checking for 900 ms instead of a full second leaves room for timer slack.
            Assert.True(DateTime.Now - start >= TimeSpan.FromMilliseconds(900));
        }

        [Fact]
        public void MessagePressedBeforeTheCountdownAnswersThatButton()
        {
            string answer = null;
            // OK is pressed as soon as the dialog is up, well inside the five-second countdown, so
            // the default is never used.
            Screen.Answer<MessageDialog>(() => answer = MessageDialog.ShowMessage("Zero Scale", "Please clear the scale", 5, 1, "OK", "CANCEL").Caption,
                dialog => Screen.Press(dialog, "OK"));
            Assert.Equal("OK", answer);
        }
    }
}
