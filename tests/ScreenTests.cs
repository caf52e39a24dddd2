using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        public ScreenTests()
        {
            Device.Scales("A 0 kg 60000\n");
        }

        /// <summary>
        /// Shows panel through PopupDlg; once the window is up, act runs on the panel and then the
        /// button caption is pressed.
        /// </summary>
        static void Show(PopupPanel panel, Action act, string caption = "OK")
        {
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
                            foreach (CheckBox box in Screen.All(settings).OfType<CheckBox>())
                                box.Checked = box.Name == "checkBoxZero";
                            Screen.Find<EditBox>(settings, "editBoxZeroPercent").Text = "5";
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
                    Show(remote, () => Screen.Find<IOComboBox>(remote, "ZeroCombo").Value = "IN7");
                using (ucRemoteCommands remote = new ucRemoteCommands())
                    Show(remote, () => Assert.Equal("IN7", Screen.Find<IOComboBox>(remote, "ZeroCombo").Value), "CANCEL");

                Func<IOSettings, IOControl> io = panel => Screen.All(panel).OfType<IOControl>().Single(c => c.KeyName == "ScreenScale");
                using (IOSettings settings = new IOSettings())
                    Show(settings, () =>
                    {
                        Screen.Find<EditBox>(io(settings), "editBoxEntryMessage").Text = "Drive on";
                        Screen.Find<EditBox>(io(settings), "editBoxWeightThreshold").Text = "750";
                        Screen.Find<CheckBox>(io(settings), "cbInvert").Checked = true;
                    });
                using (IOSettings settings = new IOSettings())
                    Show(settings, () =>
                    {
                        Assert.Equal("Drive on", Screen.Find<EditBox>(io(settings), "editBoxEntryMessage").Text);
                        Assert.Equal("750", Screen.Find<EditBox>(io(settings), "editBoxWeightThreshold").Text);
                        Assert.True(Screen.Find<CheckBox>(io(settings), "cbInvert").Checked);
                    }, "CANCEL");

                Func<TxSettings, TransmitSettings> tx = panel => panel.Controls.OfType<TransmitSettings>().Single(c => c.KeyName == "ScreenScale");
                string template = "\\NAND_FLASH\\Extern\\Transmits\\ScreenScale.txt";
                try
                {
                    using (TxSettings settings = new TxSettings())
                        Show(settings, () =>
                        {
                            Screen.Find<EditBox>(tx(settings), "editBox1").Text = "W={VAR(\"GROSS\")}";
                            Screen.Find<EditBox>(tx(settings), "editBox4").Text = "R1";
                        });
                    using (TxSettings settings = new TxSettings())
                        Show(settings, () =>
                        {
                            Assert.Equal("W={VAR(\"GROSS\")}", Screen.Find<EditBox>(tx(settings), "editBox1").Text.TrimEnd());
                            Assert.Equal("R1", Screen.Find<EditBox>(tx(settings), "editBox4").Text);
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
            string answer = null;
            Screen.Answer<MessageDialog>(() => answer = MessageDialog.ShowMessage("Zero Scale", "Please clear the scale", 5, 1, "OK", "CANCEL").Caption,
                dialog => Screen.Press(dialog, "OK"));
            Assert.Equal("OK", answer);
        }
    }
}
