using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using UnitStandIn;
using Xunit;

namespace AC6000.Tests
{
    /// <summary>One test a job of the window, against the unit stand-in.</summary>
    public class JobTests
    {
        /// <summary>
        /// Suffixes of the window's chk_ check box names.
        /// </summary>
        static readonly string[] Parts = { "UI", "FPC", "SystemControl", "Boost", "BMSControl", "Monitor1", "Monitor2", "Monitor3", "Monitor4", "mpfs" };

        static Unit NewUnit()
        {
            return new Unit("127.0.0.1", "admin", "admin");
        }

        static Stream Stream(string hex)
        {
            return new MemoryStream(Encoding.ASCII.GetBytes(hex));
        }

        /// <summary>
        /// Each listed part's box must be enabled and every other part's box disabled.
        /// </summary>
        static void AssertOffered(AC6000_Reflash form, params string[] offered)
        {
            foreach (string part in Parts)
                Assert.Equal(offered.Contains(part), form.Find<CheckBox>("chk_" + part).Enabled);
        }

        [Fact]
        public void MainWindowStartsWithSettingsAndControllerTable()
        {
            FormHost.Run(form =>
            {
                Assert.Equal("127.0.0.1", form.maskedTextIPAddress.Text);
                Assert.Equal(ConfigurationManager.AppSettings["username"], form.Text("maskedUsername"));
                Assert.Equal(9, form.m_local_reflash_list.Length);
                // Before Go, each of the nine entries holds a stream that starts with an
                // end-of-file record.
                foreach (AC6000_Reflash.reflash_controller_entry entry in form.m_local_reflash_list)
                    Assert.StartsWith(Firmware.End, new StreamReader(entry.file_stream).ReadToEnd());
            });
        }

        [Fact]
        public void GoListsUnitAndFileVersionsAndTicksNewerParts()
        {
            Unit unit = NewUnit();
            // The unit's UI is 1.6.1, older than the 1.6.2 file, so UI is ticked. The unit's FPC
            // equals the 1.8.2 file, so FPC stays unticked.
            unit.Versions["Network Handler"] = "1.6.1";
            unit.Versions["FPC"] = "1.8.2";
            FormHost.WithUnit(unit, () => FormHost.Run(form =>
            {
                FormHost.Go(form, Firmware.Files());
                Assert.Equal("1.6.1", form.Text("lbl_ui_system"));
                Assert.Equal("1.8.2", form.Text("lbl_fpc_system"));
                Assert.Equal("1.0.0", form.Text("lbl_bms4_system"));
                Assert.Equal("1.6.2", form.Text("lbl_ui_hexfile"));
                Assert.Equal("1.7.3", form.Text("lbl_sysctrl_hexfile"));
                Assert.Equal("2.1.5", form.Text("lbl_bms4_hexfile"));
                Assert.Equal("1.0.1", form.Text("lbl_mpfs_hexfile"));
                Assert.True(form.Find<CheckBox>("chk_UI").Checked);
                Assert.False(form.Find<CheckBox>("chk_FPC").Checked);
                Assert.True(form.Find<Button>("buttonReflash").Enabled);
            }));
        }

        [Fact]
        public void GoWithoutPasswordWarnsAndSendsNothing()
        {
            FormHost.Run(form =>
            {
                // With no password, Go shows one box captioned AC6000, fills no file labels and
                // leaves the reflash group disabled.
                List<string> captions = FormHost.AnswerDialogs(() => form.Find<Button>("btn_Go").PerformClick());
                Assert.Equal(new[] { "AC6000" }, captions);
                Assert.Equal("", form.Text("lbl_ui_hexfile"));
                Assert.False(form.Find<GroupBox>("grpBoxReflashControl").Enabled);
            });
        }

        [Fact]
        public void GermanListsTheGermanFiles()
        {
            FormHost.WithUnit(NewUnit(), () => FormHost.Run(form =>
            {
                FormHost.Go(form, Firmware.Files());
                // Switching language relabels the versions from the _german files: 1.6.3, 1.8.3
                // and 1.0.2.
                form.Find<RadioButton>("rdb_German").Checked = true;
                Assert.Equal("1.6.3", form.Text("lbl_ui_hexfile"));
                Assert.Equal("1.8.3", form.Text("lbl_fpc_hexfile"));
                Assert.Equal("1.0.2", form.Text("lbl_mpfs_hexfile"));
            }));
        }

        [Fact]
        public void UnitWithoutWebPagesOffersOnlyMpfs()
        {
            Unit unit = NewUnit();
            unit.NoWebPages = true;
            FormHost.WithUnit(unit, () => FormHost.Run(form =>
            {
                Assert.Single(FormHost.AnswerDialogs(() => FormHost.Go(form, Firmware.Files())));
                AssertOffered(form, "mpfs");
                Assert.True(form.Find<CheckBox>("chk_mpfs").Checked);
            }));
        }

        [Fact]
        public void BootloaderOnlyUnitIsDiscoveredAndOffersOnlyTheUiController()
        {
            Unit unit = NewUnit();
            // With no HTTP listener, only the UDP bootloader answers. Go reports the unit
            // discovered, shows one box and offers only the UI controller.
            unit.BootloaderOnly = true;
            FormHost.WithUnit(unit, () => FormHost.Run(form =>
            {
                Assert.Single(FormHost.AnswerDialogs(() => FormHost.Go(form, Firmware.Files())));
                Assert.Contains("Unit discovered", form.Text("txtConsole"));
                AssertOffered(form, "UI");
            }));
        }

        [Fact]
        public void UiControllerReflashesOverTheBootloader()
        {
            Unit unit = NewUnit();
            FormHost.WithUnit(unit, () => FormHost.Run(form =>
            {
                Reflash_class reflash = FormHost.Get<Reflash_class>(form, "m_local_reflash_class");
                // Controller id 0 goes to Ethernet_Client, which returns 1 on success.
                reflash.Configure_reflash("127.0.0.1", 6234, 0, Stream(Firmware.Ui));
                Assert.Equal(1, FormHost.OnWorker(reflash.Ethernet_Client));
                // The image's linear base 0x1D00 shifted 16 bits, plus offset 0xA000, puts its 48
                // bytes 0 to 47 at 0x1D00A000 onwards.
                for (uint k = 0; k < 48; k++)
                    Assert.Equal((byte)k, unit.Flash[0x1D00A000 + k]);
            }));
        }

        [Fact]
        public void ReflashButtonMarksTheUiControllerAndReportsAFailedRestore()
        {
            Unit unit = NewUnit();
            try
            {
                FormHost.WithOnePartTicked(unit, "AC6000_Harmony.X.production v1.6.2.hex", Firmware.Ui, "UI", form =>
                {
                    Button reflash = form.Find<Button>("buttonReflash");
                    // The worker may touch the window only through its thread, and the unit is
                    // gone when the factory restore is asked for.
                    Control.CheckForIllegalCrossThreadCalls = true;
                    List<string> captions = FormHost.AnswerDialogs(() =>
                    {
                        reflash.PerformClick();
                        FormHost.RunUntil(() =>
                        {
                            if (Control.CheckForIllegalCrossThreadCalls && form.Text("txtConsole").Contains("Waiting for 40 Seconds"))
                            {
                                Control.CheckForIllegalCrossThreadCalls = false;
                                unit.Stop();
                            }
                            return reflash.Enabled;
                        }, 90);
                    });
                    // Exactly one box is answered, the UI label turns LimeGreen, and the console
                    // never shows "Reflash Failed".
                    Assert.Equal(new[] { "AC6000" }, captions);
                    Assert.DoesNotContain("Reflash Failed", form.Text("txtConsole"));
                    Assert.Equal(Color.LimeGreen, form.Find<Label>("lblUI").ForeColor);
                });
            }
            finally
            {
                // The flag is static and process-wide, so it is reset even when the test fails.
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }

        [Fact]
        public void ReflashWithTheUnitGoneFailsAndCanBeStartedAgain()
        {
            Unit unit = NewUnit();
            FormHost.WithOnePartTicked(unit, "BMS_control v2.7.5.hex", Firmware.Can, "BMSControl", form =>
            {
                // The unit is stopped before any click. Running twice shows that a failed run
                // re-enables the button and that the next run behaves the same.
                unit.Stop();
                Button reflash = form.Find<Button>("buttonReflash");
                // Each run asks before the system is turned off, then fails to reach the unit.
                for (int run = 0; run < 2; run++)
                    Assert.Equal(new[] { "AC6000" }, FormHost.AnswerDialogs(() =>
                    {
                        reflash.PerformClick();
                        FormHost.RunUntil(() => reflash.Enabled, 30);
                    }));
            });
        }

        [Fact]
        public void CanControllerReflashesThroughTheGatewayAndFailsOnAWrongChecksum()
        {
            FormHost.WithUnit(NewUnit(), () => FormHost.Run(form =>
            {
                Reflash_class reflash = FormHost.Get<Reflash_class>(form, "m_local_reflash_class");
                reflash.Configure_reflash("127.0.0.1", 6234, 1554, Stream(Firmware.Can));
                Assert.Equal(1, FormHost.OnWorker(reflash.CAN_Client));

                string line = Firmware.Data(0x0110, Firmware.Bytes(2));
                string wrong = line.Remove(line.Length - 1) + (line.EndsWith("0") ? "1" : "0");
                reflash.Configure_reflash("127.0.0.1", 6234, 1554, Stream(Firmware.Can.Replace(line, wrong)));
                Assert.Equal(0, FormHost.OnWorker(reflash.CAN_Client));
                Assert.Contains("INVALID CHECKSUM", form.Text("txtConsole"));
            }));
        }

        [Fact]
        public void WebPagesUploadWithProgressThenTheUnitRestores()
        {
            Unit unit = NewUnit();
            Dictionary<string, byte[]> files = Firmware.Files();
            FormHost.WithUnit(unit, () => FormHost.Run(form =>
            {
                FormHost.Go(form, files);
                // A new instance starts uncancelled. The label's version 1.0.1 selects the
                // 5000-byte image, so progress is reported several times and ends at 100.
                mpfs_upload mpfs = new mpfs_upload(form.m_control_write_console);
                List<float> progress = new List<float>();
                mpfs.OnProgressUpdate = (percent, bps) => progress.Add(percent);
                string version = form.Text("lbl_mpfs_hexfile");
                Assert.True(FormHost.OnWorker(() => mpfs.mpfs_reflash("admin", "admin", "127.0.0.1", version)));
                Assert.Equal(files["mpfs_img2 v1.0.1.bin"], unit.UploadedImage);
                Assert.True(progress.Count > 1 && progress.Last() == 100);
                Assert.True(FormHost.OnWorker(() => mpfs.restore_factory_except_networksettings("admin", "admin", "127.0.0.1")));
                Assert.True(FormHost.OnWorker(() => mpfs.flashing_complete("admin", "admin", "127.0.0.1")));
            }));
            // The unit is stopped by now, so both requests fail and give false.
            mpfs_upload unanswered = new mpfs_upload(new ControlWriter(new RichTextBox()));
            Assert.False(unanswered.restore_factory_except_networksettings("admin", "admin", "127.0.0.1"));
            Assert.False(unanswered.flashing_complete("admin", "admin", "127.0.0.1"));
        }

        [Fact]
        public void ClearAndTickBoxesSetReflashAndAnInvalidIpStartsNone()
        {
            FormHost.WithUnit(NewUnit(), () => FormHost.Run(form =>
            {
                FormHost.Go(form, Firmware.Files());
                Button reflash = form.Find<Button>("buttonReflash");
                form.Find<Button>("btnClear").PerformClick();
                // Clear unticks every part and disables Reflash, and ticking one part enables it
                // again.
                Assert.All(Parts, part => Assert.False(form.Find<CheckBox>("chk_" + part).Checked));
                Assert.False(reflash.Enabled);
                form.Find<CheckBox>("chk_Boost").Checked = true;
                Assert.True(reflash.Enabled);

                // An address over 255 shows one "Invalid IP Address" box, and the worker is never
                // started.
                form.maskedTextIPAddress.Text = "999.1.1.1";
                Assert.Equal(new[] { "Invalid IP Address" }, FormHost.AnswerDialogs(() => reflash.PerformClick()));
                Assert.False(FormHost.Get<BackgroundWorker>(form, "m_worker").IsBusy);
            }));
        }
    }
}
