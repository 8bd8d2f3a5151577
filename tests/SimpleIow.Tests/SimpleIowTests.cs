/*
 * Tests SimpleIow's Form1 against a devices file named by IOW_DEVICES, where each line gives a
 * board's model and serial. Rewriting the file plugs or unplugs boards while the form runs. The
 * constructor writes one IOW40 board, shows the form and waits for the list to show the board, and
 * Dispose closes the form and deletes the file. Tests select the board, type hex into the
 * WritePanel's HexTextBox fields, click Write, and read the report log and any message boxes.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CsDemo;
using Harness;
using org.wayoda.csiow;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimpleIow.Tests
{
    /// <summary>SimpleIow started as Program starts it, on the CsIow stand-in's boards.</summary>
    public sealed class SimpleIowTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own temp file.
        /// </summary>
        readonly string devices = Path.GetTempFileName();
        readonly Form1 form;

        public SimpleIowTests()
        {
            File.WriteAllText(devices, "IOW40 1A2B\n");
            Environment.SetEnvironmentVariable("IOW_DEVICES", devices);
            form = Ui.Get(() => new Form1());
            Assert.Empty(Ui.Run(() => form.Show()));
            Until(() => Boards.Items.Count == 1);
        }

        public void Dispose()
        {
            Ui.Do(() => form.Close());
            File.Delete(devices);
        }

        ListBox Boards { get { return Ui.Field<ListBox>(form, "deviceListBox"); } }
        string Reports { get { return Ui.Get(() => Ui.Field<RichTextBox>(form, "ReportList").Text); } }
        WritePanel Panel { get { return Ui.Field<WritePanel>(form, "writePanel1"); } }
        HexTextBox Hex(string name) { return Ui.Field<HexTextBox>(Panel, name); }

        /// <summary>
        /// Polls on the UI thread up to 100 times, 50 ms apart (about 5 seconds), then asserts one
        /// last time.
        /// </summary>
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 100 && !Ui.Get(done); i++)
                Thread.Sleep(50);
            Assert.True(Ui.Get(done));
        }

        [Fact]
        public void Boards_plugged_and_unplugged_come_and_leave_the_list()
        {
            // The model IOW40 shows as IOWarrior40, with the serial as written.
            Assert.Equal("IOWarrior40 1A2B", Ui.Get(() => Boards.Items[0].ToString()));
            File.WriteAllText(devices, "IOW40 1A2B\nIOW56 00C0FFEE\n");
            // The serial 00C0FFEE shows without its leading zeros.
            Until(() => Boards.Items.Count == 2 && Boards.Items[1].ToString() == "IOWarrior56 C0FFEE");
            File.WriteAllText(devices, "IOW56 C0FFEE\n");
            Until(() => Boards.Items.Count == 1 && Boards.Items[0].ToString() == "IOWarrior56 C0FFEE");
        }

        [Fact]
        public void A_written_report_is_logged_and_the_board_answers_with_its_pins()
        {
            Assert.False(Ui.Get(() => Panel.Enabled));
            Ui.Run(() => Boards.SelectedIndex = 0);
            Assert.True(Ui.Get(() => Panel.Enabled));
            // The report is id, ht0, ht1, ht2, ht3: "1A" and "5" give 00 1A 00 05 00, with the
            // single digit read as 05.
            Ui.Type(Ui.Field<TextBox>(Hex("ht0"), "tb"), "1A");
            Ui.Type(Ui.Field<TextBox>(Hex("ht2"), "tb"), "5");
            Assert.Empty(Ui.Run(() => Ui.Click(Panel, "writeBtn_Click")));
            // The log ends with "\n", so two reports make three lines.
            Until(() => Ui.Field<RichTextBox>(form, "ReportList").Lines.Length == 3);
            Assert.Equal("W IOWarrior40 1A2B 00 1A 00 05 00 \nR IOWarrior40 1A2B 00 1A 00 05 00 \n", Reports);
            // The caret sits at the end of the log.
            Assert.Equal(Reports.Length, Ui.Get(() => Ui.Field<RichTextBox>(form, "ReportList").SelectionStart));

            Ui.Run(() => Boards.SelectedIndex = -1);
            Assert.False(Ui.Get(() => Panel.Enabled));
        }

        [Fact]
        public void A_special_mode_report_comes_back_with_its_data()
        {
            Ui.Run(() => Boards.SelectedIndex = 0);
            // The report read back has id 04, six zero bytes, and FF last.
            Ui.Type(Ui.Field<TextBox>(Hex("ht_id"), "tb"), "4");
            Ui.Type(Ui.Field<TextBox>(Hex("ht6"), "tb"), "FF");
            Ui.Run(() => Ui.Click(Panel, "writeBtn_Click"));
            Until(() => Reports.StartsWith("W") && Reports.Contains("\nR "));
            // Splitting into at most two parts keeps everything after the first newline, which is
            // the read line.
            Assert.Equal("R IOWarrior40 1A2B 04 00 00 00 00 00 00 FF \n", Reports.Split(new[] { '\n' }, 2)[1]);
        }

        [Fact]
        public void Writing_to_a_board_unplugged_meanwhile_shows_the_error()
        {
            Ui.Run(() => Boards.SelectedIndex = 0);
            // The board goes while the user clicks Write: the list has not yet been told.
            var messages = Ui.Run(() =>
            {
                // The board leaves the file while the UI thread sleeps before the click, so the
                // list, which is updated on that thread, still holds it.
                File.WriteAllText(devices, "");
                Thread.Sleep(1500);
                Ui.Click(Panel, "writeBtn_Click");
            });
            // The message pads the serial to eight digits, unlike the list.
            Assert.Equal(new[] { "Write for device IOWarrior40 00001A2B failed!\nIOWarrior40 00001A2B has been unplugged\n" }, messages);
            Until(() => Boards.Items.Count == 0);
            Assert.Equal("", Reports);
        }

        [Fact]
        public void A_hex_field_pads_one_digit_on_leaving_and_reads_empty_as_zero()
        {
            Ui.Run(() => Boards.SelectedIndex = 0);
            TextBox ht3 = Ui.Field<TextBox>(Hex("ht3"), "tb");
            // The tab leaves the field, which pads the single digit.
            Ui.Type(ht3, "7\t");
            Until(() => ht3.Text == "07");
            Ui.Do(() => ht3.Text = "");
            // r[0] is the id and r[1] to r[4] are ht0 to ht3, so r[4] is the emptied ht3, read as
            // 0.
            IowReport r = Ui.Get(() => Panel.getWriteReport());
            Assert.Equal(0, r[4]);
            // Reading the report also wrote "00" back into the empty field.
            Assert.Equal("00", Ui.Get(() => ht3.Text));
        }
    }
}
