using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SeltaTro.Controls;
using SeltaTro.Forms;
using SeltaTro.Scales;
using SeltaTro.Utility;
using Xunit;

namespace SeltaTro.Tests
{
    [Collection("Device")]
    public class ScreenTests
    {
        static readonly MethodInfo OnClick = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);

        public ScreenTests()
        {
            Device.Scales("A 0 kg 60000\n");
        }

        /// <summary>
        /// Every control under parent, nearest first.
        /// </summary>
        static IEnumerable<Control> All(Control parent)
        {
            Queue<Control> queue = new Queue<Control>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                foreach (Control child in queue.Dequeue().Controls)
                {
                    yield return child;
                    queue.Enqueue(child);
                }
            }
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return All(parent).OfType<T>().First(c => c.Name == name);
        }

        static void Press(Form form, string caption)
        {
            OnClick.Invoke(All(form).OfType<ImageButton>().First(b => b.Text == caption), new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Shows panel through PopupDlg; once the window is up, act runs on the panel and then the
        /// button caption is pressed.
        /// </summary>
        static DialogResult Show(PopupPanel panel, Action act, string caption = "OK")
        {
            Exception failure = null;
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += delegate
                {
                    timer.Stop();
                    Form form = Application.OpenForms.OfType<PopupDlg>().Single();
                    try
                    {
                        act();
                        Press(form, caption);
                    }
                    catch (Exception error)
                    {
                        failure = error;
                        form.Close();
                    }
                };
                timer.Start();
                DialogResult result = PopupDlg.ShowPanel(panel);
                if (failure != null)
                    throw failure;
                return result;
            }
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
                            foreach (CheckBox box in All(settings).OfType<CheckBox>())
                                box.Checked = box.Name == "checkBoxZero";
                            Find<EditBox>(settings, "editBoxZeroPercent").Text = "5";
                        });
                    }
                    Assert.Equal(5, ScaleButtonSettings.ZeroPercent);
                    using (Terminal.Mode())
                        scale.ShowZeroButton = true;
                    CustomKeyboard keyboard = scale.Controls.OfType<CustomKeyboard>().Single();
                    Assert.Equal("Zero", keyboard.Keys.Single().Caption);
                }
                finally
                {
                    LocalSettings.WriteInt("Scales", "ZeroPercent", 2);
                }
            }
        }

        [Fact]
        public void PanelsSaveWhatTheyShowAndLoadItBack()
        {
            using (ScaleControl scale = new ScaleControl { Name = "ScreenScale" })
            {
                using (ucRemoteCommands remote = new ucRemoteCommands())
                    Show(remote, () => Find<IOComboBox>(remote, "ZeroCombo").Value = "IN7");
                using (ucRemoteCommands remote = new ucRemoteCommands())
                    Show(remote, () => Assert.Equal("IN7", Find<IOComboBox>(remote, "ZeroCombo").Value), "CANCEL");

                Func<IOSettings, IOControl> io = panel => All(panel).OfType<IOControl>().Single(c => c.KeyName == "ScreenScale");
                using (IOSettings settings = new IOSettings())
                    Show(settings, () =>
                    {
                        Find<EditBox>(io(settings), "editBoxEntryMessage").Text = "Drive on";
                        Find<EditBox>(io(settings), "editBoxWeightThreshold").Text = "750";
                        Find<CheckBox>(io(settings), "cbInvert").Checked = true;
                    });
                using (IOSettings settings = new IOSettings())
                    Show(settings, () =>
                    {
                        Assert.Equal("Drive on", Find<EditBox>(io(settings), "editBoxEntryMessage").Text);
                        Assert.Equal("750", Find<EditBox>(io(settings), "editBoxWeightThreshold").Text);
                        Assert.True(Find<CheckBox>(io(settings), "cbInvert").Checked);
                    }, "CANCEL");

                Func<TxSettings, TransmitSettings> tx = panel => panel.Controls.OfType<TransmitSettings>().Single(c => c.KeyName == "ScreenScale");
                string template = "\\NAND_FLASH\\Extern\\Transmits\\ScreenScale.txt";
                try
                {
                    using (TxSettings settings = new TxSettings())
                        Show(settings, () =>
                        {
                            Find<EditBox>(tx(settings), "editBox1").Text = "W={VAR(\"GROSS\")}";
                            Find<EditBox>(tx(settings), "editBox4").Text = "R1";
                        });
                    using (TxSettings settings = new TxSettings())
                        Show(settings, () =>
                        {
                            Assert.Equal("W={VAR(\"GROSS\")}", Find<EditBox>(tx(settings), "editBox1").Text.TrimEnd());
                            Assert.Equal("R1", Find<EditBox>(tx(settings), "editBox4").Text);
                        }, "CANCEL");
                }
                finally
                {
                    File.Delete(template);
                }
            }
        }

        [Fact]
        public void AdminListsWhatTheLevelMaySee()
        {
            AdminDialog.RegisterCallback("ScreenTests", "Calibrate", AdminGroup.Calibration, null, item => { });
            AdminDialog.RegisterCallback("ScreenTests", "Calibrate", AdminGroup.Administrator, null, item => { });
            AdminDialog.RegisterPanel(typeof(ucRemoteCommands));
            AdminDialog.RegisterPanel(typeof(TxSettings));
            Func<AdminGroup, string[]> captions = level => AdminDialog.GetItems(level).Select(i => i.Caption).ToArray();

            Assert.Contains("Remote Inputs", captions(AdminGroup.Group));
            Assert.DoesNotContain("Calibrate", captions(AdminGroup.Group));
            Assert.Contains("Calibrate", captions(AdminGroup.Calibration));
            Assert.DoesNotContain("Remote Inputs", captions(AdminGroup.Calibration));
            // SuperAdmin sees every entry once; the hidden Transmits panel is left out for all.
            Assert.Equal(1, captions(AdminGroup.SuperAdmin).Count(c => c == "Calibrate"));
            Assert.Contains("Remote Inputs", captions(AdminGroup.SuperAdmin));
            Assert.DoesNotContain("Transmits", captions(AdminGroup.SuperAdmin));
        }

        [Fact]
        public void MessageCountdownAnswersTheDefaultButton()
        {
            DateTime start = DateTime.Now;
            ButtonBarItem answer = MessageDialog.ShowMessage("Zero Scale", "Please clear the scale", 1, 1, "OK", "CANCEL");
            Assert.Equal("CANCEL", answer.Caption);
            Assert.True(DateTime.Now - start >= TimeSpan.FromMilliseconds(900));
        }

        [Fact]
        public void MessagePressedBeforeTheCountdownAnswersThatButton()
        {
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += delegate
                {
                    timer.Stop();
                    Press(Application.OpenForms.OfType<MessageDialog>().Single(), "OK");
                };
                timer.Start();
                Assert.Equal("OK", MessageDialog.ShowMessage("Zero Scale", "Please clear the scale", 5, 1, "OK", "CANCEL").Caption);
            }
        }
    }
}
