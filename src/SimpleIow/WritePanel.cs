/*
 * Builds a report from the grid of hex boxes and passes it to a caller-supplied delegate when
 * Write is clicked. The box named ht_id fills index 0, and ht0 through ht62 fill indexes 1 through
 * 63 in order. Each value comes from getHexValue, so an empty or non-hex box counts as zero and is
 * reset to "00" on screen. The designer creates the panel disabled, and setEnabled turns it and
 * its children on or off together.
 */
using System;
using System.Windows.Forms;
using org.wayoda.csiow;

namespace CsDemo
{
    /// <summary>
    /// Panel used to create a write report.
    /// </summary>
    public partial class WritePanel : UserControl
    {
        /// <summary>
        /// Receives every report built by a Write click. It must be assigned before the button is
        /// used, because the click handler calls it directly.
        /// </summary>
        public writeReportDelegate wdelegate;

        public WritePanel()
        {
            InitializeComponent();
        }

        public void setEnabled(bool enabled)
        {
            Enabled = enabled;
            // Each direct child takes the panel's state: the hex boxes, both labels and the
            // button.
            foreach (Control c in Controls)
                c.Enabled = enabled;
            writeBtn.Enabled = enabled;
        }

        private void writeBtn_Click(object sender, EventArgs e)
        {
            // The report is rebuilt from the boxes' current text on every click.
            wdelegate(getWriteReport());
        }

        /// <summary>
        /// Each box holds one byte, shifted one index up from its name. For example, ht_id "1" and
        /// ht0 "FF" give r[0] = 0x01 and r[1] = 255. Reading a box can rewrite its text.
        /// </summary>
        public IowReport getWriteReport()
        {
            IowReport r = new IowReport();
            r[0] = ht_id.getHexValue();
            r[1] = ht0.getHexValue();
            r[2] = ht1.getHexValue();
            r[3] = ht2.getHexValue();
            r[4] = ht3.getHexValue();
            r[5] = ht4.getHexValue();
            r[6] = ht5.getHexValue();
            r[7] = ht6.getHexValue();
            r[8] = ht7.getHexValue();
            r[9] = ht8.getHexValue();
            r[10] = ht9.getHexValue();
            r[11] = ht10.getHexValue();
            r[12] = ht11.getHexValue();
            r[13] = ht12.getHexValue();
            r[14] = ht13.getHexValue();
            r[15] = ht14.getHexValue();
            r[16] = ht15.getHexValue();
            r[17] = ht16.getHexValue();
            r[18] = ht17.getHexValue();
            r[19] = ht18.getHexValue();
            r[20] = ht19.getHexValue();
            r[21] = ht20.getHexValue();
            r[22] = ht21.getHexValue();
            r[23] = ht22.getHexValue();
            r[24] = ht23.getHexValue();
            r[25] = ht24.getHexValue();
            r[26] = ht25.getHexValue();
            r[27] = ht26.getHexValue();
            r[28] = ht27.getHexValue();
            r[29] = ht28.getHexValue();
            r[30] = ht29.getHexValue();
            r[31] = ht30.getHexValue();
            r[32] = ht31.getHexValue();
            r[33] = ht32.getHexValue();
            r[34] = ht33.getHexValue();
            r[35] = ht34.getHexValue();
            r[36] = ht35.getHexValue();
            r[37] = ht36.getHexValue();
            r[38] = ht37.getHexValue();
            r[39] = ht38.getHexValue();
            r[40] = ht39.getHexValue();
            r[41] = ht40.getHexValue();
            r[42] = ht41.getHexValue();
            r[43] = ht42.getHexValue();
            r[44] = ht43.getHexValue();
            r[45] = ht44.getHexValue();
            r[46] = ht45.getHexValue();
            r[47] = ht46.getHexValue();
            r[48] = ht47.getHexValue();
            r[49] = ht48.getHexValue();
            r[50] = ht49.getHexValue();
            r[51] = ht50.getHexValue();
            r[52] = ht51.getHexValue();
            r[53] = ht52.getHexValue();
            r[54] = ht53.getHexValue();
            r[55] = ht54.getHexValue();
            r[56] = ht55.getHexValue();
            r[57] = ht56.getHexValue();
            r[58] = ht57.getHexValue();
            r[59] = ht58.getHexValue();
            r[60] = ht59.getHexValue();
            r[61] = ht60.getHexValue();
            r[62] = ht61.getHexValue();
            r[63] = ht62.getHexValue();
            return r;
        }
    }
}
