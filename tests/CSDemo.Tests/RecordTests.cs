/*
 * Tests the Record menu of Form1 end to end, one Recorders fixture per test whose settings list
 * one or more recorders, each with its own disc folder. Recorders.Menu clicks a menu handler and
 * hands its answers to Ui.Run: handler clicks, paths typed into file or folder dialogs, wait
 * predicates and a close, in the order the modal forms ask for them. Each test then checks the
 * disc folder's files and bytes against the sources, or checks the message-box texts that Menu
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Harness;
using Xunit;

namespace CSDemo.Tests
{
    /// <summary>The Record menu's forms, track info, saving a track and disc copy.</summary>
    public class RecordTests
    {
        /// <summary>
        /// Each line follows the machine|drive|port|vendor|product|type format of Recorders. All
        /// three name machine SRV1 and drive E, so r.Disc("SRV1", "E") is the current disc in every
        /// test that uses one of them.
        /// </summary>
        const string CdRw = "SRV1|E|6660|SONY|CD-RW|10";
        const string Cdr = "SRV1|E|6660|SONY|CD-R|9";
        const string Dvd = "SRV1|E|6660|SONY|DVD+RW|26";

        /// <summary>
        /// The answer calls the named handler on the dialog the menu opened. Ui.Run gives that
        /// dialog its next answer only after the handler has returned.
        /// </summary>
        static Action<Form> Click(string handler) { return f => Ui.Click(f, handler); }

        /// <summary>
        /// Menu returns only when the menu handler returns, which for these modal forms is when
        /// they close. Without this answer, Ui.Run throws a TimeoutException after 60 seconds.
        /// </summary>
        static readonly Action<Form> close = f => f.Close();

        /// <summary>Waits until the write ended: the form unloaded the disc, or said why not.</summary>
        static readonly Predicate<List<string>> written = m => m.Count > 0 || Interface.Rec_IsDeviceReady() == 0;

        /// <summary>
        /// The paths are relative to the folder and sorted ordinally, so the order does not depend
        /// on the file system; for example, &lt;folder&gt;/photos/a/b.jpg becomes "photos/a/b.jpg".
        /// </summary>
        static string[] Files(string folder)
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(p => p.Substring(folder.Length + 1)).OrderBy(p => p, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// The name may hold subfolders ("src/kept.txt"), which are created. The data is seeded by
        /// the size, so two files of one size get the same bytes within a run.
        /// </summary>
        static string Make(string dir, string name, int size)
        {
            string path = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var data = new byte[size];
            new Random(size).NextBytes(data);
            File.WriteAllBytes(path, data);
            return path;
        }

        /// <summary>Records wav, mp3, wav as an audio CD through FrmRecordAudioCD.</summary>
        static string[] RecordAudio(Recorders r)
        {
            string one = Path.Combine(r.Dir, "one.wav"), three = Path.Combine(r.Dir, "three.wav"), two = Path.Combine(r.Dir, "two.mp3");
            DeviceMenuTests.WriteWav(one, 88200, 1, 1, 22050);
            DeviceMenuTests.WriteWav(three, 4704, 3);
            // Only the first three bytes are set; the other 15997 stay zero. The mp3 goes between
            // the two wavs, so the list order can be checked against the track names.
            byte[] frames = new byte[16000];
            frames[0] = 0xFF; frames[1] = 0xFB; frames[2] = 0x90;
            File.WriteAllBytes(two, frames);
            // Each btnAddFile_Click opens a file dialog, and the path after it is typed in. The
            // written answer waits for the write to end before close. An empty list means no
            // message box appeared.
            Assert.Empty(r.Menu("mRecordAudioCD_Click", Click("btnAddFile_Click"), one, Click("btnAddFile_Click"), two,
                Click("btnAddFile_Click"), three, Click("btnWrite_Click"), written, close));
            // The write ends with the disc unloaded, and loading it lets the caller's later menus
            // read it.
            r.Menu("mLoad_Click");
            // The order is the list order, and so the track order.
            return new[] { one, two, three };
        }

        [Fact]
        public void An_audio_CD_gets_one_track_a_file_in_list_order()
        {
            using (var r = new Recorders(CdRw))
            {
                r.Start();
                string[] sources = RecordAudio(r);
                string disc = r.Disc("SRV1", "E");
                // Tracks are named TrackNN from 01 in list order and keep their source's
                // extension.
                Assert.Equal(new[] { "Track01.wav", "Track02.mp3", "Track03.wav" }, Files(disc));
                // Files(disc) sorts ordinally, and the names are zero-padded, so index i is the
                // i-th track.
                for (int i = 0; i < 3; i++)
                    Assert.Equal(File.ReadAllBytes(sources[i]), File.ReadAllBytes(Path.Combine(disc, Files(disc)[i])));
            }
        }

        [Fact]
        public void Track_info_lists_each_track_of_the_disc_with_its_sectors()
        {
            using (var r = new Recorders(CdRw))
            {
                r.Start();
                RecordAudio(r);
                // Tracks are counted from 0 here, and each one starts at the sector where the one
                // before it ends.
                Assert.Equal(new[] { "Track 0: StartSector=0 EndSector=150", "Track 1: StartSector=150 EndSector=225", "Track 2: StartSector=225 EndSector=227" },
                    r.Menu("mGetTrackInfo_Click"));
                // The disc loaded at the end of RecordAudio makes the device ready.
                Assert.Equal(new[] { "IsDeviceReady=1" }, r.Menu("mIsDeviceReady_Click"));
            }
        }

        [Fact]
        public void Saving_an_audio_track_writes_it_as_it_lies_on_the_disc()
        {
            using (var r = new Recorders(CdRw))
            {
                r.Start();
                string[] sources = RecordAudio(r);
                string saved = Path.Combine(r.Dir, "saved.mp3");
                // The index counts from 0, so "1" picks the second track, the mp3; the path answer
                // that follows goes to the save dialog.
                Action<Form> save = f => { Ui.Field<TextBox>(f, "txtIndex").Text = "1"; Ui.Click(f, "btnSave_Click"); };
                Assert.Empty(r.Menu("mSaveAudioTrack_Click", save, saved, close));
                Assert.Equal(File.ReadAllBytes(sources[1]), File.ReadAllBytes(saved));
                // Both an empty index and a non-number give the same message, and the form stays
                // open for the next answer.
                Action<Form> notANumber = f => { Ui.Field<TextBox>(f, "txtIndex").Text = "one"; Ui.Click(f, "btnSave_Click"); };
                Assert.Equal(new[] { "Please input the track number!", "Please input the track number!" },
                    r.Menu("mSaveAudioTrack_Click", Click("btnSave_Click"), notANumber, close));
            }
        }

        [Fact]
        public void A_data_disc_holds_what_the_list_held_after_add_delete_and_clear()
        {
            using (var r = new Recorders(Dvd))
            {
                r.Start();
                // "cleared" is added and then removed by Clear, and "deleted" is added last and
                // then removed by the delete answer; only kept.txt and the folder should reach the
                // disc.
                string cleared = Make(r.Dir, "src/cleared.txt", 10), kept = Make(r.Dir, "src/kept.txt", 3000),
                    deleted = Make(r.Dir, "src/deleted.txt", 20);
                // The folder browser opens folders under the home folder.
                string home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.GetFileName(r.Dir));
                // Dispose deletes only r.Dir, so this folder under the home folder is deleted at
                // the end of the test.
                string folder = Path.Combine(home, "photos");
                Make(folder, "a/b.jpg", 5000);
                // Index 2 is the third entry, the last one added; the folder counts as one entry.
                Action<Form> delete = f => { Ui.Field<ListView>(f, "listFile").Items[2].Selected = true; Ui.Click(f, "btnDeletefile_Click"); };
                // As under a debugger, a window's handle touched from another thread throws: the
                // form closes itself after the write, from its own thread.
                Control.CheckForIllegalCrossThreadCalls = true;
                // The flag is static, so resetting it keeps the check out of later tests.
                try
                {
                    // No close answer is given, because the form ends itself.
                    Assert.Empty(r.Menu("mRecordDataCD_Click", Click("btnAddFile_Click"), cleared, Click("btnClearFile_Click"),
                        Click("btnAddFile_Click"), kept, Click("btnAddfolder_Click"), folder, Click("btnAddFile_Click"), deleted, delete,
                        Click("btnWriteDataCD_Click"), written));
                }
                finally
                {
                    Control.CheckForIllegalCrossThreadCalls = false;
                }
                // The added folder keeps its own name as a top folder on the disc.
                Assert.Equal(new[] { "kept.txt", "photos/a/b.jpg" }, Files(r.Disc("SRV1", "E")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "a/b.jpg")), File.ReadAllBytes(Path.Combine(r.Disc("SRV1", "E"), "photos/a/b.jpg")));
                // No mLoad follows this write, so the disc is still unloaded.
                Assert.Equal(new[] { "IsDeviceReady=0" }, r.Menu("mIsDeviceReady_Click"));
                Directory.Delete(home, true);
            }
        }

        [Fact]
        public void A_data_write_shows_progress_and_the_current_file_and_stops()
        {
            using (var r = new Recorders(Cdr))
            {
                r.Start();
                // 20 << 20 is 20 MiB, large enough that the write is still running when progress
                // shows and Stop is clicked.
                string big = Make(r.Dir, "big.bin", 20 << 20);
                // The answer below stores the data form here, so the predicate can read its
                // controls.
                Form form = null;
                string shown = null;
                // Ui.Run polls this about every 100 ms, reading on the UI thread. It holds once
                // the bar has moved and the label is non-empty, and it keeps the label text in
                // shown.
                Predicate<List<string>> writing = m => Ui.Get(() =>
                    Ui.Field<ProgressBar>(form, "progressBar1").Value > 0 && (shown = Ui.Field<Label>(form, "lbCurrentFile").Text) != "");
                // A lambda has no type of its own in a params object[] argument, hence the cast.
                Assert.Empty(r.Menu("mRecordDataCD_Click", Click("btnAddFile_Click"), big, (Action<Form>)(f => { form = f; Ui.Click(f, "btnWriteDataCD_Click"); }),
                    writing, Click("btnStopWrite_Click"), written));
                // The label shows the file's full source path.
                Assert.Equal(big, shown);
                // The file on the disc is shorter than its source, so Stop cut the write short.
                Assert.True(new FileInfo(Path.Combine(r.Disc("SRV1", "E"), "big.bin")).Length < 20 << 20);
            }
        }

        [Fact]
        public void Video_CD_files_land_in_MPEGAV()
        {
            using (var r = new Recorders(Cdr))
            {
                r.Start();
                string a = Make(r.Dir, "a.mpeg", 4000), b = Make(r.Dir, "b.mpeg", 6000);
                Assert.Empty(r.Menu("mRecordVideoCD_Click", Click("btnAddFile_Click"), a, Click("btnAddFile_Click"), b, Click("btnWrite_Click"), written, close));
                Assert.Equal(new[] { "MPEGAV/a.mpeg", "MPEGAV/b.mpeg" }, Files(r.Disc("SRV1", "E")));
            }
        }

        [Fact]
        public void DVD_video_files_land_in_VIDEO_TS()
        {
            using (var r = new Recorders(Dvd))
            {
                r.Start();
                string a = Make(r.Dir, "VTS_01_1.vob", 4000);
                Assert.Empty(r.Menu("mRecordDVDVideo_Click", Click("btnAddFile_Click"), a, Click("btnWrite_Click"), written, close));
                Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(Path.Combine(r.Disc("SRV1", "E"), "VIDEO_TS/VTS_01_1.vob")));
            }
        }

        [Fact]
        public void An_image_file_is_written_onto_the_disc_and_closes_a_write_once_disc()
        {
            using (var r = new Recorders(Cdr))
            {
                r.Start();
                Make(r.Dir, "tree/readme.txt", 100);
                Make(r.Dir, "tree/data/x.bin", 70000);
                string iso = Path.Combine(r.Dir, "disc.iso");
                // bsdtar builds an ISO 9660 image of the tree; -C makes the paths in the image
                // relative to it.
                Process.Start(new ProcessStartInfo("bsdtar", "--format iso9660 -cf " + iso + " -C " + Path.Combine(r.Dir, "tree") + " .") { UseShellExecute = false }).WaitForExit();
                // The first btnWrite_Click comes before any image is picked, and it shows no
                // message box. After that, btnSel_Click opens the dialog that takes the iso path.
                Assert.Empty(r.Menu("mRecordimagefiletodisc_Click", Click("btnWrite_Click"), Click("btnSel_Click"), iso, Click("btnWrite_Click"), written, close));
                // The image's contents, not the image file, land on the disc.
                Assert.Equal(new[] { "data/x.bin", "readme.txt" }, Files(r.Disc("SRV1", "E")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(r.Dir, "tree/data/x.bin")), File.ReadAllBytes(Path.Combine(r.Disc("SRV1", "E"), "data/x.bin")));
                r.Menu("mLoad_Click");
                // After the image write, the CD-R's disc is neither blank nor writeable.
                Assert.StartsWith("IsDiscBlank=False IsDiscWriteable=False", r.Menu("mGetDiscInfo_Click")[0]);
            }
        }

        [Fact]
        public void JudgeDisc_refuses_a_full_disc_or_an_open_tray_before_anything_is_written()
        {
            using (var r = new Recorders(Cdr))
            {
                r.Start();
                string file = Make(r.Dir, "a.mpeg", 100);
                // Unloading just before Write leaves the tray open. Its message satisfies written.
                Assert.Equal(new[] { "Recorder is not ready, please retry!" },
                    r.Menu("mRecordVideoCD_Click", Click("btnAddFile_Click"), file, (Action<Form>)(f => { Interface.Rec_Unload(); Ui.Click(f, "btnWrite_Click"); }), written, close));
                // Load it again for the second case.
                r.Menu("mLoad_Click");
                // SetLength makes the file 650 MiB without writing data, so the CD-R's disc counts
                // as full.
                using (var full = File.Create(Path.Combine(r.Disc("SRV1", "E"), "full.bin")))
                    full.SetLength(650L << 20);
                // Menu returns with no close answer, so the data form ends on its own after
                // refusing.
                Assert.Equal(new[] { "The disc can't be to record, please retry!" },
                    r.Menu("mRecordDataCD_Click", Click("btnAddFile_Click"), file, Click("btnWriteDataCD_Click")));
                // Only full.bin is there, so nothing was written.
                Assert.Equal(new[] { "full.bin" }, Files(r.Disc("SRV1", "E")));
            }
        }

        [Fact]
        public void A_disc_is_copied_from_the_picked_recorder_onto_the_current_one_but_not_onto_itself()
        {
            // SRV1/E is the current recorder. SRV2/F holds the source disc, and SRV3/G is used
            // last.
            using (var r = new Recorders(CdRw, "SRV2|F|6660|LG|DVD-ROM|16", "SRV3|G|6660|LG|CD-R|9"))
            {
                r.Start();
                string source = r.Disc("SRV2", "F");
                Make(source, "doc/a.txt", 1000);
                Make(source, "b.bin", 90000);
                // The answer picks a source by its index in cbSourceList, sets the temp file path
                // and clicks Copy.
                Func<int, string, Action<Form>> copyFrom = (index, temp) => f =>
                {
                    Ui.Field<ComboBox>(f, "cbSourceList").SelectedIndex = index;
                    Ui.Field<TextBox>(f, "txtTempFile").Text = temp;
                    Ui.Click(f, "btnCopy_Click");
                };
                // Index 1 picks SRV2, whose disc is filled above; the file comparison after the
                // copy bears this out.
                Action<Form> copy = copyFrom(1, Path.Combine(r.Dir, "copy.iso"));
                // The copy reports its end only by a message box, so this waits for one.
                Predicate<List<string>> said = m => m.Count > 0;

                // the source preselected is the current recorder itself: refused, its disc unchanged
                byte[] own = File.ReadAllBytes(Make(r.Disc("SRV1", "E"), "b.bin", 500));
                Assert.Equal(new[] { "Copy disc failed, error code 7" }, r.Menu("mCopydisc_Click", copyFrom(0, ""), said, close));
                Assert.Equal(own, File.ReadAllBytes(Path.Combine(r.Disc("SRV1", "E"), "b.bin")));

                Assert.Equal(new[] { "Copy disc over!" }, r.Menu("mCopydisc_Click", copy, said, close));
                Assert.Equal(Files(source), Files(r.Disc("SRV1", "E")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(source, "b.bin")), File.ReadAllBytes(Path.Combine(r.Disc("SRV1", "E"), "b.bin")));

                // onto a closed write-once disc: refused
                Ui.Run(() => r.List.SelectedIndex = 2);
                Make(r.Disc("SRV3", "G"), "old.txt", 10);
                // An empty file named after the disc folder plus ".closed" marks SRV3's disc as
                // closed.
                File.WriteAllText(r.Disc("SRV3", "G") + ".closed", "");
                Assert.Equal(new[] { "Copy disc failed, error code 2" }, r.Menu("mCopydisc_Click", copy, said, close));
                // SRV3's disc is unchanged.
                Assert.Equal(new[] { "old.txt" }, Files(r.Disc("SRV3", "G")));
            }
        }
    }
}
