using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Harness;
using Xunit;

namespace CSDemo.Tests
{
    /// <summary>The start, the recorder list and the Device and Help menus.</summary>
    public class DeviceMenuTests
    {
        /// <summary>
        /// Fields are machine|drive|port|vendor|product|type. The last field picks the disc family
        /// that the disc info and speed tests check.
        /// </summary>
        const string Dvd = "SRV1|E|6660|SONY|DVD RW DRU-810A|26";
        const string Cdr = "SRV2|F|6660|PLEXTOR|PX-W4824A|9";

        [Fact]
        public void Start_lists_the_network_recorders_on_port_6660_and_makes_the_first_current()
        {
            // Only recorders with a machine name on port 6660 reach the list. SRV3 on port 7000
            // and the local entry with an empty machine are left out, so the list holds two items.
            using (var r = new Recorders("SRV3|G|7000|X|Other port|9", Dvd, Cdr, "|H|0|Y|Local|9"))
            {
                Assert.Empty(r.Start());
                // Each list item reads "[machine] drive: product {port}".
                Assert.Equal(new object[] { "[SRV1] E: DVD RW DRU-810A {6660}", "[SRV2] F: PX-W4824A {6660}" },
                    Ui.Get(() => { var a = new object[r.List.Items.Count]; r.List.Items.CopyTo(a, 0); return a; }));
                Assert.Equal(0, Ui.Get(() => r.List.SelectedIndex));
                // The vendor string is vendor and product joined with no separator.
                Assert.Equal(new[] { "SONYDVD RW DRU-810A" }, r.Menu("mGetVendorString_Click"));
            }
        }

        [Fact]
        public void Start_without_any_recorder_says_so()
        {
            using (var r = new Recorders())
                Assert.Equal(new[] { "There is no any recordable device !" }, r.Start());
        }

        [Fact]
        public void Picking_a_recorder_makes_it_current_and_an_unknown_one_is_refused()
        {
            using (var r = new Recorders(Dvd, Cdr))
            {
                r.Start();
                Assert.Empty(Ui.Run(() => r.List.SelectedIndex = 1));
                Assert.Equal(new[] { "PLEXTORPX-W4824A" }, r.Menu("mGetVendorString_Click"));
                // An item naming a machine that is not in the settings file is refused when it is
                // selected.
                Assert.Equal(new[] { "Set net device error!" },
                    Ui.Run(() => r.List.SelectedIndex = r.List.Items.Add("[NOSUCH] E: Gone {6660}")));
            }
        }

        static Action<Form> Connect(string machine, string driver, string port = "6660")
        {
            return f =>
            {
                Ui.Field<TextBox>(f, "txtMachineName").Text = machine;
                Ui.Field<TextBox>(f, "txtRecorderDriver").Text = driver;
                Ui.Field<TextBox>(f, "txtSocketPort").Text = port;
                Ui.Click(f, "btnConnect_Click");
            };
        }

        [Fact]
        public void Connecting_to_a_server_adds_its_recorder_and_a_wrong_machine_or_port_or_an_empty_machine_adds_nothing()
        {
            // SRV9 is in the settings file but not on the list until a connect adds it.
            using (var r = new Recorders(Dvd, "SRV9|K|6660|LG|GH22|19"))
            {
                r.Start();
                Action<Form> cancel = f => f.Close();
                // The cancel answer closes the connect form, which stays open after a failed
                // attempt.
                Assert.Equal(new[] { "Connect to the net burning server failed!" }, r.Menu("mConnect_Click", Connect("NOSUCH", "E:"), cancel));
                Assert.Equal(new[] { "Connect to the net burning server failed!" }, r.Menu("mConnect_Click", Connect("SRV9", "K:", "1234"), cancel));
                // A machine name of only spaces counts as empty.
                Assert.Equal(new[] { "Please input the server machine name!" }, r.Menu("mConnect_Click", Connect(" ", "E:"), cancel));
                Assert.Equal(2, Ui.Get(() => r.List.Items.Count));

                // The machine name matches regardless of case, and a drive given without a colon
                // still works. The new item shows an empty product.
                Assert.Empty(r.Menu("mConnect_Click", Connect("srv9", "K")));
                Assert.Equal("[srv9] K: {6660}", Ui.Get(() => (string)r.List.Items[2]));
                Assert.Equal(new[] { "LGGH22" }, r.Menu("mGetVendorString_Click"));
                Assert.Empty(Ui.Run(() => r.List.SelectedIndex = 2));
            }
        }

        [Fact]
        public void Eject_opens_the_tray_and_load_closes_it()
        {
            using (var r = new Recorders(Dvd))
            {
                r.Start();
                Assert.Equal(new[] { "IsDeviceReady=1" }, r.Menu("mIsDeviceReady_Click"));
                // Unload opens the tray, so the recorder reports not ready until Load closes it.
                r.Menu("mUnload_Click");
                Assert.Equal(new[] { "IsDeviceReady=0" }, r.Menu("mIsDeviceReady_Click"));
                r.Menu("mLoad_Click");
                Assert.Equal(new[] { "IsDeviceReady=1" }, r.Menu("mIsDeviceReady_Click"));
            }
        }

        [Fact]
        public void Erase_empties_a_rewritable_disc_and_refuses_a_write_once_or_not_ready_one()
        {
            using (var r = new Recorders(Dvd, Cdr))
            {
                r.Start();
                File.WriteAllText(Path.Combine(r.Disc("SRV1", "E"), "a.txt"), "data");
                Directory.CreateDirectory(Path.Combine(r.Disc("SRV1", "E"), "sub"));
                Assert.Equal(new[] { "Erase disc over!" }, r.Menu("mEraseDisc_Click"));
                Assert.Empty(Directory.GetFileSystemEntries(r.Disc("SRV1", "E")));

                // With the tray open, erasing is refused before the disc is touched.
                r.Menu("mUnload_Click");
                Assert.Equal(new[] { "Device is not ready!" }, r.Menu("mEraseDisc_Click"));

                Ui.Run(() => r.List.SelectedIndex = 1);
                File.WriteAllText(Path.Combine(r.Disc("SRV2", "F"), "b.txt"), "data");
                // A write-once disc is not erased and shows no message, so its file stays.
                Assert.Empty(r.Menu("mEraseDisc_Click"));
                Assert.True(File.Exists(Path.Combine(r.Disc("SRV2", "F"), "b.txt")));
            }
        }

        [Fact]
        public void Disc_info_is_computed_from_the_disc_folder()
        {
            using (var r = new Recorders(Dvd, Cdr))
            {
                r.Start();
                // The remaining capacity is in KB with integer division. Blank: 4700000000 / 1024
                // = 4589843. After 1 MiB: (4700000000 - 1048576) / 1024 = 4588819.
                Assert.Equal(new[] { "IsDiscBlank=True IsDiscWriteable=True DiskType=DVD+RW DiscRemainCapability=" + 4700000000 / 1024 },
                    r.Menu("mGetDiscInfo_Click"));
                File.WriteAllBytes(Path.Combine(r.Disc("SRV1", "E"), "a.bin"), new byte[1048576]);
                Assert.Equal(new[] { "IsDiscBlank=False IsDiscWriteable=True DiskType=DVD+RW DiscRemainCapability=" + (4700000000 - 1048576) / 1024 },
                    r.Menu("mGetDiscInfo_Click"));

                // A write-once disc stays writable while its last session is open.
                Ui.Run(() => r.List.SelectedIndex = 1);
                File.WriteAllBytes(Path.Combine(r.Disc("SRV2", "F"), "a.bin"), new byte[2048]);
                // 681574400 bytes is 650 MiB, so (681574400 - 2048) / 1024 = 665598.
                Assert.Equal(new[] { "IsDiscBlank=False IsDiscWriteable=True DiskType=CD-R DiscRemainCapability=" + (681574400 - 2048) / 1024 },
                    r.Menu("mGetDiscInfo_Click"));
                // A ".closed" file beside the disc folder marks the last session closed. This
                // turns off writable but leaves the capacity unchanged.
                File.WriteAllText(r.Disc("SRV2", "F") + ".closed", "");
                Assert.Equal(new[] { "IsDiscBlank=False IsDiscWriteable=False DiskType=CD-R DiscRemainCapability=" + (681574400 - 2048) / 1024 },
                    r.Menu("mGetDiscInfo_Click"));
            }
        }

        [Fact]
        public void JudgeDisc_refuses_a_recorder_that_is_not_ready_and_a_closed_disc()
        {
            using (var r = new Recorders(Dvd, Cdr))
            {
                r.Start();
                bool ok = false;
                // On a ready, writable disc JudgeDisc returns true and shows nothing.
                Assert.Empty(Ui.Run(() => ok = Interface.JudgeDisc()));
                Assert.True(ok);
                r.Menu("mUnload_Click");
                Assert.Equal(new[] { "Recorder is not ready, please retry!" }, Ui.Run(() => ok = Interface.JudgeDisc()));
                Assert.False(ok);

                Ui.Run(() => r.List.SelectedIndex = 1);
                File.WriteAllText(Path.Combine(r.Disc("SRV2", "F"), "a.txt"), "x");
                File.WriteAllText(r.Disc("SRV2", "F") + ".closed", "");
                Assert.Equal(new[] { "The disc can't be to record, please retry!" }, Ui.Run(() => ok = Interface.JudgeDisc()));
                Assert.False(ok);
            }
        }

        [Fact]
        public void Speeds_and_write_modes_are_those_of_the_disc_family()
        {
            // Cdr comes first, so the CD-R is current at start. Index 1 switches to the DVD.
            using (var r = new Recorders(Cdr, Dvd))
            {
                r.Start();
                Assert.Equal(new[] { "CurrentReadSpeed=8448 CurrentWriteSpeed=4224 MaximumReadSpeed=8448 MaximumWriteSpeed=8448 MinimunWriteSpeed=704 BestWriteSpeed=4224" },
                    r.Menu("mGetCDSpeed_Click"));
                Ui.Run(() => r.List.SelectedIndex = 1);
                // In both families the current and best write speeds are half the maximum.
                Assert.Equal(new[] { "CurrentReadSpeed=22160 CurrentWriteSpeed=11080 MaximumReadSpeed=22160 MaximumWriteSpeed=22160 MinimunWriteSpeed=2770 BestWriteSpeed=11080" },
                    r.Menu("mGetCDSpeed_Click"));
                Assert.Equal(new[] { "IsTaoSupported=True IsDaoSupported=True IsSaoSupported=True" }, r.Menu("mGetSupportWriteMode_Click"));
            }
        }

        /// <summary>A 16-bit PCM WAV file, by default of CD audio (44.1 kHz, stereo).</summary>
        internal static void WriteWav(string path, int audioBytes, byte fill, short channels = 2, int rate = 44100)
        {
            using (var w = new BinaryWriter(File.Create(path)))
            {
                // The RIFF size is everything after its own 8 bytes: 36 bytes of header plus the
                // audio.
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + audioBytes); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                // Byte rate is rate × channels × 2 bytes, e.g. 44100 × 2 × 2 = 176400. Block align
                // is channels × 2.
                w.Write(16); w.Write((short)1); w.Write(channels); w.Write(rate); w.Write(rate * channels * 2); w.Write((short)(channels * 2)); w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data")); w.Write(audioBytes);
                byte[] audio = new byte[audioBytes];
                // The fill wraps as a byte, so files with different fills differ from their first
                // byte.
                for (int i = 0; i < audioBytes; i++) audio[i] = (byte)(fill + i);
                w.Write(audio);
            }
        }

        [Fact]
        public void Audio_file_info_is_computed_from_a_wav_header_or_an_mp3_frame()
        {
            using (var r = new Recorders(Dvd))
            {
                r.Start();
                // 2 s at 22.05 kHz mono count as 2 s of CD audio.
                string wav = Path.Combine(r.Dir, "two seconds.wav");
                // 88200 bytes at 22050 Hz mono 16-bit is 2 s. As CD audio that is 2 × 176400 =
                // 352800 bytes, and 352800 / 2352 = 150 sectors.
                WriteWav(wav, 88200, 1, 1, 22050);
                Assert.Equal(new[] { "TrackLength=352800 SectorLength=150 TimeLength=00:02" }, r.Menu("mGetAudioFileInfo_Click", wav));

                // 128 kbit/s MPEG-1 layer III: 160000 bytes of frames last 10 seconds.
                string mp3 = Path.Combine(r.Dir, "ten.mp3");
                // 160000 × 8 / 128000 = 10 s. That gives 10 × 176400 = 1764000 bytes and 1764000 /
                // 2352 = 750 sectors.
                byte[] frames = new byte[160000];
                frames[0] = 0xFF; frames[1] = 0xFB; frames[2] = 0x90;
                File.WriteAllBytes(mp3, frames);
                Assert.Equal(new[] { "TrackLength=1764000 SectorLength=750 TimeLength=00:10" }, r.Menu("mGetAudioFileInfo_Click", mp3));

                string notAudio = Path.Combine(r.Dir, "text.wav");
                File.WriteAllText(notAudio, "not audio");
                // A file with a .wav name but no RIFF header shows no message at all.
                Assert.Empty(r.Menu("mGetAudioFileInfo_Click", notAudio));
            }
        }

        [Fact]
        public void Help_web_mail_and_buy_are_handed_to_the_shell()
        {
            string bin = Path.Combine(Path.GetTempPath(), "xdg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(bin);
            string log = Path.Combine(bin, "opened.txt");
            // The fake xdg-open appends each argument it gets to a log, one line per open.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> '" + log + "'\n");
            Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Put first on PATH, the fake shadows any real xdg-open. The ':' separator is the Unix
            // one.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                using (var r = new Recorders(Dvd))
                {
                    r.Start();
                    foreach (string item in new[] { "mHelp_Click", "mWWW_Click", "mMailTo_Click", "mBuy_Click" })
                        r.Menu(item);
                    string[] opened = null;
                    // The opens run in separate processes, so the log is polled for up to 50 × 100
                    // ms until all four lines are there.
                    for (int i = 0; i < 50 && (opened == null || opened.Length < 4); i++)
                    {
                        Thread.Sleep(100);
                        if (File.Exists(log)) opened = File.ReadAllLines(log);
                    }
                    // The lines follow the order in which the four handlers were clicked.
                    Assert.Equal(new[] { Application.StartupPath + "/刻录光盘SDK开发包使用说明.pdf", "http://www.discburner.example",
                        "mailto:support@discburner.example", "http://www.discburner.example/zhweb/buynow.htm" }, opened);
                }
            }
            finally
            {
                // Restored in finally, so a failed assert still leaves the real PATH for later
                // tests.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(bin, true);
            }
        }

        [Fact]
        public void About_shows_the_company_and_exit_closes_the_window()
        {
            using (var r = new Recorders(Dvd))
            {
                r.Start();
                Assert.StartsWith("示例光盘软件公司\nwww.discburner.example", r.Menu("mAbout_Click")[0]);
                r.Menu("mExit_Click");
                // Exit may either dispose the window or only hide it. Both count.
                Assert.True(Ui.Get(() => r.Form.IsDisposed || !r.Form.Visible));
            }
        }
    }
}
