using System;
using System.Text;
using System.Windows.Forms;
using org.wayoda.csiow;

namespace CsDemo
{
    /// <summary>
    /// Our main window class
    /// </summary>
    public partial class Form1 : Form, IowDeviceChangeListener, IowReportListener
    {
        ListBox deviceListBox;
        Label label1;
        RichTextBox ReportList;
        Label label2;
        WritePanel writePanel1;

        /// <summary>
        /// Signatures match ListBox.Items.Add, Items.RemoveAt and RichTextBox.AppendText, so those
        /// methods can be wrapped and passed to Invoke.
        /// </summary>
        private delegate int AddIowToControl(IOWarrior iow);
        private delegate void RemoveIowFromControl(int i);
        private delegate void AddReportToControl(string s);
        private delegate void MoveCursorDelegate();

        public Form1()
        {
            InitializeComponent();
            // WritePanel raises this with the report the user wants to send; writeToIow sends it
            // to the selected board.
            writePanel1.wdelegate += new writeReportDelegate(writeToIow);
        }

        /// <summary>
        /// init CsIow and add our form as listener
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            IowDeviceFilter f = new IowDeviceFilter();
            // Passing this form makes it the receiver of the deviceAdd and deviceRemoved
            // callbacks.
            IowError status = IowManager.open(this, f);
            if (status != IowError.OK)
            {
                StringBuilder eBuilder = new StringBuilder();
                eBuilder.AppendLine("Opening the CsIow-Lib failed");
                eBuilder.AppendLine("(" + status.ToString() + ")");
                MessageBox.Show(eBuilder.ToString(), "SimpleIow Failed!");
                Application.Exit(); // exit here, so no more iow events comes in
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            IowManager.close();
            // now its save to exit - no more events comes in
        }


        /// <summary>
        /// addDevice callback, we got a new device passed in
        /// </summary>
        /// <param name="iow"></param>
        public void deviceAdd(IOWarrior iow)
        {
            // well add our device to the list
            AddIowToControl aic = new AddIowToControl(deviceListBox.Items.Add);
            // Invoke runs Add on the thread that owns the list box, because this callback may come
            // from another thread. The IOWarrior object itself is stored, so deviceRemoved can
            // find it again by Equals.
            deviceListBox.Invoke(aic, iow);

            // add us as a report listener for this device
            iow.addReportListener(this, null);
        }

        /// <summary>
        /// Device removed callback
        /// </summary>
        /// <param name="iow"></param>
        public void deviceRemoved(IOWarrior iow)
        {
            if (iow != null) // we know the device
            {
                RemoveIowFromControl ric = new RemoveIowFromControl(deviceListBox.Items.RemoveAt);
                // well, we remove it from our device listbox
                for (int i = 0; i < deviceListBox.Items.Count; i++)
                {
                    // Entries are matched by Equals against the stored IOWarrior, not by name or
                    // serial text.
                    if (iow.Equals(deviceListBox.Items[i]))
                    {
                        deviceListBox.Invoke(ric, i);
                    }
                }
            }
        }

        /// <summary>
        /// crappy initial definition for "goto end of report list"
        /// </summary>
        private void scrollReportAreaToEnd()
        {
            ReportList.SelectionStart = ReportList.TextLength;
            ReportList.ScrollToCaret();
        }


        /// <summary>
        /// here we take the report and add it to the iow`s report list
        /// </summary>
        /// <param name="rep"></param>
        /// <param name="iow"></param>
        public void reportUpdate(IowReport rep, IOWarrior iow)
        {
            int size;
            StringBuilder builder = new StringBuilder();

            // we simply add it to our report list
            builder.Append("R ");
            builder.Append(iow.getProductName());
            builder.Append(" ");
            // The serial is written in hex without padding. Each report byte below is padded to
            // two digits, so 10 becomes "0A".
            builder.AppendFormat("{0:X} ", iow.getSerialNumber());

            // The number of bytes shown depends on the report's mode: the IO report size or the
            // special-mode size.
            if (rep.getSpecialMode() == IowSpecialMode.IO) size = iow.getReportSizeIO();
            else size = iow.getReportSizeSM();

            for (int i = 0; i < size; i++)
            {
                builder.AppendFormat("{0:X2} ", rep[i]);
            }
            builder.Append("\n");
            AddReportToControl ardel = new AddReportToControl(ReportList.AppendText);
            // Invoke waits until the UI thread has appended the line, so lines keep the order in
            // which reports arrive.
            ReportList.Invoke(ardel, builder.ToString());

            // without moving down cursor on each report the list is useless
            MoveCursorDelegate md = new MoveCursorDelegate(scrollReportAreaToEnd);
            this.Invoke(md);
        }

        // just for good looking
        private void writeUpdate(IowReport rep, IOWarrior iow)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("W ");
            builder.Append(iow.getProductName());
            builder.Append(" ");
            builder.AppendFormat("{0:X} ", iow.getSerialNumber());
            int size;
            if (rep.getSpecialMode() == IowSpecialMode.IO) size = iow.getReportSizeIO();
            else size = iow.getReportSizeSM();

            for (int i = 0; i < size; i++)
            {
                builder.AppendFormat("{0:X2} ", rep[i]);
            }

            builder.Append("\n");
            AddReportToControl ardel = new AddReportToControl(ReportList.AppendText);
            ReportList.Invoke(ardel, builder.ToString());

            // without moving down cursor on each report the list is useless
            MoveCursorDelegate md = new MoveCursorDelegate(scrollReportAreaToEnd);
            this.Invoke(md);
        }

        /// <summary>
        /// Sending is only possible while a board is selected; the designer starts the panel
        /// disabled.
        /// </summary>
        private void deviceListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (deviceListBox.SelectedItem == null)
            {
                writePanel1.setEnabled(false);
            }
            else
            {
                writePanel1.setEnabled(true);
            }
        }

        public void writeToIow(IowReport rep)
        {
            // When nothing is selected, "as" yields null and the report is dropped silently.
            IOWarrior iow = deviceListBox.SelectedItem as IOWarrior;
            if (iow != null)
            {
                IowError status = iow.write(rep);
                if (status != IowError.OK)
                {
                    StringBuilder eBuilder = new StringBuilder();
                    eBuilder.Append("Write for device ");
                    eBuilder.Append(iow.getProductName());
                    eBuilder.Append(" ");
                    eBuilder.Append(iow.getSerialNumberString());
                    eBuilder.Append(" failed!");
                    eBuilder.AppendLine();
                    eBuilder.AppendLine(status.getMessage());

                    MessageBox.Show(eBuilder.ToString(), "Write Error");
                }
                else
                {
                    // Only reports that were written successfully are logged, marked "W".
                    writeUpdate(rep, iow);
                }
            }
        }
    }
}
