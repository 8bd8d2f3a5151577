using System;
using System.IO;
using System.Windows.Forms;
using Harness;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CSDemo.Tests
{
    /// <summary>
    /// A settings file of the recorder stand-in in a fresh folder, one disc folder a recorder,
    /// and Form1 started on it as the program starts it.
    /// </summary>
    public sealed class Recorders : IDisposable
    {
        public readonly string Dir;
        public Form1 Form;

        /// <param name="lines">machine|drive|port|vendor|product|type, the disc folder is added</param>
        public Recorders(params string[] lines)
        {
            Dir = Path.Combine(Path.GetTempPath(), "reclib-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            using (var w = new StreamWriter(Path.Combine(Dir, "recorders.txt")))
                foreach (string line in lines)
                    w.WriteLine(line + "|" + DiscName(line.Split('|')[0], line.Split('|')[1]));
            Environment.SetEnvironmentVariable("RECLIBNET_RECORDERS", Path.Combine(Dir, "recorders.txt"));
        }

        static string DiscName(string machine, string drive)
        {
            return "disc-" + (machine == "" ? "local" : machine) + "-" + drive;
        }

        /// <summary>The disc folder of the recorder of that machine and drive.</summary>
        public string Disc(string machine, string drive)
        {
            string path = Path.Combine(Dir, DiscName(machine, drive));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Starts Form1 as Main does; returns the messages its start shows.</summary>
        public System.Collections.Generic.List<string> Start()
        {
            Form = Ui.Get(() => new Form1());
            return Ui.Run(() => Form.Show());
        }

        public ComboBox List { get { return Ui.Field<ComboBox>(Form, "cbDriverList"); } }

        /// <summary>Clicks a menu handler of Form1; returns the messages it shows.</summary>
        public System.Collections.Generic.List<string> Menu(string handler, params object[] answers)
        {
            return Ui.Run(() => Ui.Click(Form, handler), answers);
        }

        public void Dispose()
        {
            if (Form != null)
                Ui.Do(() => Form.Dispose());
            Directory.Delete(Dir, true);
        }
    }
}
