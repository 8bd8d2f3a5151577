using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CsDemo
{
    /// <summary>
    /// TextBox which is limited to two hexadecimal characters.
    /// </summary>
    public class HexTextBox : UserControl
    {
        private TextBox tb;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tb = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // tb
            // 
            this.tb.Location = new System.Drawing.Point(0, 0);
            this.tb.Margin = new System.Windows.Forms.Padding(1);
            this.tb.Name = "tb";
            this.tb.Size = new System.Drawing.Size(30, 20);
            this.tb.TabIndex = 0;
            // 
            // HexTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tb);
            this.Name = "HexTextBox";
            this.Size = new System.Drawing.Size(33, 22);
            this.Leave += new System.EventHandler(this.HexTextBox_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public HexTextBox()
        {
            InitializeComponent();
            tb.Text = "00";
            // Two digits keep every value within 0x00..0xFF, so byte.TryParse in getHexValue cannot
            // overflow.
            tb.MaxLength = 2;
            tb.KeyPress += new KeyPressEventHandler(this.tb_KeyPress);
            tb.KeyDown += new KeyEventHandler(this.tb_KeyDown);
            tb.KeyUp += new KeyEventHandler(this.tb_KeyUp);
        }

        protected void tb_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyDown comes before KeyPress, so a swallowed character must not hold back the
            // next key's KeyDown (Delete, the arrows).
            validKey = true;
        }

        private bool validKey = true;

        /// <summary>
        /// Allows only 0-9, A-F and Backspace, and upper-cases letters so the field shows "AB"
        /// rather than "ab". Every other character is swallowed.
        /// </summary>
        protected void tb_KeyPress(object sender, KeyPressEventArgs e)
        {
            char upper = Char.ToUpper(e.KeyChar);
            validKey = false;
            if (Char.IsDigit(upper) || upper.Equals('A') || upper.Equals('B') || upper.Equals('C') ||
                    upper.Equals('D') || upper.Equals('E') || upper.Equals('F'))
            {
                validKey = true;
                e.Handled = false;
                e.KeyChar = upper;
            }
            else if (upper.Equals((char)Keys.Back))
            {
                validKey = true;
                e.Handled = false;
            }
            else
                e.Handled = true;
        }

        protected void tb_KeyDown(object sender, KeyEventArgs e)
        {
            if (!validKey)
                e.Handled = true;
        }

        /// <summary>
        /// An empty field, or text that is not hex (pasted past the key filter), counts as zero and
        /// is written back as "00". Otherwise the text is read as hex, so "A" gives 0x0A and "FF"
        /// gives 255.
        /// </summary>
        public byte getHexValue()
        {
            byte value;
            if (tb.Text == null || !byte.TryParse(tb.Text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
            {
                tb.Text = "00";
                return 0x00;
            }
            else
                return value;
        }

        /// <summary>
        /// Pads the field to two digits when focus leaves, so "7" becomes "07" and an empty field
        /// becomes "00".
        /// </summary>
        private void HexTextBox_Leave(object sender, EventArgs e)
        {
            if (tb.Text == null || tb.Text.Equals(""))
                tb.Text = "00";
            if (tb.Text.Length == 1)
                tb.Text = "0" + tb.Text;
        }
    }
}
