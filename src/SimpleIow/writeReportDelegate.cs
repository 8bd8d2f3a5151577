/*
 * Report callback type that Form1 subscribes to on its WritePanel, bound to writeToIow.
 */
using System.Windows.Forms;
using org.wayoda.csiow;

namespace CsDemo
{
    public delegate void writeReportDelegate(IowReport rep);
}
