using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GardaLin.Core.Tests
{
    /// <summary>Report files, tables and PDF text for the tests.</summary>
    internal static class Files
    {
        /// <summary>Writes a report file; body holds its children, size its page in twips.</summary>
        public static string Report(string body, int width = 10800, int height = 14400, string printer = "")
        {
            string file = Path.Combine(Path.GetTempPath(), "GardaLinTest" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".rpt");
            File.WriteAllText(file, string.Format(
                "<Report Title=\"Commandes\" Comments=\"Liste\" PrinterName=\"{0}\" PageContentWidth=\"{1}\" " +
                "PageContentHeight=\"{2}\" LeftMargin=\"720\" RightMargin=\"720\" TopMargin=\"720\" BottomMargin=\"720\">{3}</Report>",
                printer, width, height, body));
            return file;
        }

        public static DataTable Table(string name, int rows)
        {
            var t = new DataTable(name);
            t.Columns.Add(name + "Id", typeof(int));
            t.Columns.Add("Libelle", typeof(string));
            for (int i = 1; i <= rows; i++)
            {
                t.Rows.Add(i, name + " " + i);
            }
            return t;
        }

        /// <summary>
        /// From a timer on the UI thread, hands the first open form that is not a Viewer to act
        /// until act returns true; a form still open after 15 s is closed, so no test hangs.
        /// </summary>
        public static Timer OnDialog(Func<Form, bool> act)
        {
            int ticks = 0;
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => !(x is Viewer));
                if (f != null && act(f))
                {
                    timer.Stop();
                }
                else if (f != null && ++ticks > 50)
                {
                    timer.Stop();
                    f.Close();
                }
            };
            timer.Start();
            return timer;
        }

        public static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        public static string PdfText(string pdf)
        {
            return Poppler("pdftotext", pdf, " -");
        }

        /// <summary>What a poppler tool prints for a PDF.</summary>
        public static string Poppler(string tool, string pdf, string more = "")
        {
            var p = Process.Start(new ProcessStartInfo(tool, "\"" + pdf + "\"" + more)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }
    }
}
