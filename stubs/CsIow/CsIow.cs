// Stand-in for the CsIow library (org.wayoda.csiow) and the IOWarrior USB boards it talks to,
// with the members that SimpleIow calls. The boards come from the device-list file named by
// IOW_DEVICES, one a line: its kind (IOW24, IOW40, IOW56) and its serial in hex, e.g. "IOW40 1A2B".
// The manager watches the file from its own thread: a new line is a board plugged in, a line gone
// a board unplugged. A board sets its output pins from an IO report and sends back an input
// report with the pins as it reads them; a special-mode report is answered with its data.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace org.wayoda.csiow
{
    public interface IowDeviceChangeListener
    {
        void deviceAdd(IOWarrior iow);
        void deviceRemoved(IOWarrior iow);
    }

    public interface IowReportListener
    {
        void reportUpdate(IowReport rep, IOWarrior iow);
    }

    /// <summary>Which boards the manager reports; a new filter takes every board.</summary>
    public class IowDeviceFilter
    {
    }

    public enum IowSpecialMode
    {
        IO,
        SpecialMode
    }

    public class IowError
    {
        public static readonly IowError OK = new IowError("OK", "no error");
        readonly string name, message;

        public IowError(string name, string message)
        {
            this.name = name;
            this.message = message;
        }

        public string getMessage() { return message; }

        public override string ToString() { return name; }
    }

    /// <summary>A report of 64 bytes: byte 0 is the report ID, 0 for the IO pins.</summary>
    public class IowReport
    {
        readonly byte[] data = new byte[64];

        public byte this[int i]
        {
            get { return data[i]; }
            set { data[i] = value; }
        }

        public IowSpecialMode getSpecialMode()
        {
            return data[0] == 0 ? IowSpecialMode.IO : IowSpecialMode.SpecialMode;
        }
    }

    public class IOWarrior
    {
        readonly string kind;
        readonly int serial;
        readonly int sizeIO, sizeSM;
        readonly byte[] pins;
        readonly List<KeyValuePair<IowReportListener, Predicate<IowReport>>> listeners = new List<KeyValuePair<IowReportListener, Predicate<IowReport>>>();
        internal volatile bool unplugged;

        internal IOWarrior(string kind, int serial)
        {
            this.kind = kind;
            this.serial = serial;
            switch (kind)
            {
                case "IOW24": sizeIO = 3; sizeSM = 8; break;
                case "IOW40": sizeIO = 5; sizeSM = 8; break;
                default: sizeIO = 8; sizeSM = 64; break;
            }
            pins = new byte[sizeIO - 1];
            for (int i = 0; i < pins.Length; i++)
                pins[i] = 0xFF; // pins float high until driven low
        }

        /// <summary>Reports go to the listener, those the filter takes when one is given.</summary>
        public void addReportListener(IowReportListener listener, Predicate<IowReport> filter)
        {
            lock (listeners)
                listeners.Add(new KeyValuePair<IowReportListener, Predicate<IowReport>>(listener, filter));
        }

        public string getProductName() { return "IOWarrior" + kind.Substring(3); }

        public int getSerialNumber() { return serial; }

        public string getSerialNumberString() { return serial.ToString("X8"); }

        public int getReportSizeIO() { return sizeIO; }

        public int getReportSizeSM() { return sizeSM; }

        public IowError write(IowReport report)
        {
            if (unplugged)
                return new IowError("DEVICE_UNPLUGGED", getProductName() + " " + getSerialNumberString() + " has been unplugged");
            var answer = new IowReport();
            answer[0] = report[0];
            if (report.getSpecialMode() == IowSpecialMode.IO)
            {
                lock (pins)
                    for (int i = 0; i < pins.Length; i++)
                        answer[i + 1] = pins[i] = report[i + 1];
            }
            else
            {
                for (int i = 1; i < sizeSM; i++)
                    answer[i] = report[i];
            }
            IowManager.Post(() => Deliver(answer));
            return IowError.OK;
        }

        void Deliver(IowReport report)
        {
            KeyValuePair<IowReportListener, Predicate<IowReport>>[] all;
            lock (listeners)
                all = listeners.ToArray();
            foreach (var l in all)
                if (!unplugged && (l.Value == null || l.Value(report)))
                    l.Key.reportUpdate(report, this);
        }

        public override string ToString() { return getProductName() + " " + serial.ToString("X"); }
    }

    public static class IowManager
    {
        /// <summary>One open() to close(): its own thread, events and running flag.</summary>
        sealed class Session
        {
            public readonly BlockingCollection<Action> events = new BlockingCollection<Action>();
            public volatile bool running = true;
        }

        static readonly object gate = new object();
        static Session session;

        public static IowError open(IowDeviceChangeListener listener, IowDeviceFilter filter)
        {
            string list = Environment.GetEnvironmentVariable("IOW_DEVICES");
            if (string.IsNullOrEmpty(list))
                return new IowError("NO_DEVICE_LIST", "IOW_DEVICES names no device-list file");
            lock (gate)
            {
                if (session != null)
                    return IowError.OK;
                var s = session = new Session();
                new Thread(() => Watch(list, listener, s)) { IsBackground = true, Name = "CsIow" }.Start();
            }
            return IowError.OK;
        }

        /// <summary>Stops the watching; no event comes after it.</summary>
        public static void close()
        {
            lock (gate)
            {
                if (session != null)
                    session.running = false;
                session = null;
            }
        }

        internal static void Post(Action a)
        {
            var s = session;
            if (s != null)
                s.events.Add(a);
        }

        static void Watch(string list, IowDeviceChangeListener listener, Session s)
        {
            var boards = new Dictionary<string, IOWarrior>();
            DateTime nextLook = DateTime.MinValue;
            while (s.running)
            {
                Action a;
                if (s.events.TryTake(out a, 100))
                {
                    if (s.running)
                        a();
                    continue;
                }
                if (DateTime.Now < nextLook)
                    continue;
                nextLook = DateTime.Now.AddMilliseconds(500);
                var now = ReadList(list);
                foreach (var gone in new List<string>(boards.Keys))
                    if (!now.Contains(gone) && s.running)
                    {
                        IOWarrior iow = boards[gone];
                        iow.unplugged = true;
                        boards.Remove(gone);
                        listener.deviceRemoved(iow);
                    }
                foreach (string key in now)
                    if (!boards.ContainsKey(key) && s.running)
                    {
                        string[] f = key.Split(' ');
                        var iow = new IOWarrior(f[0], int.Parse(f[1], NumberStyles.HexNumber));
                        boards[key] = iow;
                        listener.deviceAdd(iow);
                    }
            }
        }

        /// <summary>The boards of the device-list file, as "IOW40 1A2B"; none while it is missing.</summary>
        static List<string> ReadList(string path)
        {
            var keys = new List<string>();
            try
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    int serial;
                    if (f.Length >= 2 && (f[0] == "IOW24" || f[0] == "IOW40" || f[0] == "IOW56") &&
                        int.TryParse(f[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out serial))
                        keys.Add(f[0] + " " + serial.ToString("X"));
                }
            }
            catch (IOException)
            {
            }
            return keys;
        }
    }
}
