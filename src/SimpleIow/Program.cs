/*
 * Enables visual styles, then runs Form1 as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace CsDemo
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Run blocks until Form1 closes, so Form1_FormClosing closes IowManager first.
            Application.Run(new Form1());
        }
    }
}
