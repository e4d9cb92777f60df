/*
 * Prints reports to the PDF queue, where cups-pdf writes each job as a file, then reads the file
 * with poppler's pdfinfo and pdftotext. PrintedPdf takes a snapshot of the output folder before
 * printing and polls for the new file afterwards. The last two tests check paper-size choice and
 * PrinterHelper lookups against the PDF queue without printing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GardaLin.Core.Tests
{
    /// <summary>Prints to the cups-pdf queue PDF, the default printer (README).</summary>
    public class PrintTests
    {
        /// <summary>The folder named by Out in cups-pdf.conf, where each job becomes a PDF.</summary>
        internal static string OutFolder()
        {
            string line = File.ReadAllLines("/etc/cups/cups-pdf.conf").First(l => l.StartsWith("Out "));
            // Substring(4) skips "Out ", and ${HOME} in the configured path is replaced by the
            // user profile folder.
            return line.Substring(4).Trim().Replace("${HOME}", Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
        }

        /// <summary>Runs print, then waits (30 s at most) for the new, complete PDF it leads to.</summary>
        internal static string PrintedPdf(Action print)
        {
            string folder = OutFolder();
            // Files already in the folder are excluded, so a PDF from an earlier job isn't taken
            // for this one.
            var before = new HashSet<string>(Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0]);
            print();
            for (int i = 0; i < 60; i++)
            {
                Thread.Sleep(500);
                string pdf = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf").FirstOrDefault(f => !before.Contains(f)) : null;
                // cups-pdf writes the file over time, so only a PDF whose text ends with %%EOF
                // counts as finished. Otherwise polling goes on, up to 60 tries of 500 ms.
                if (pdf != null && File.ReadAllText(pdf).TrimEnd().EndsWith("%%EOF"))
                {
                    return pdf;
                }
            }
            throw new TimeoutException("cups-pdf wrote no PDF in " + folder);
        }

        [Fact]
        public void PrintBestSizeAutomaticOrientationOfWidePageIsLandscape()
        {
            string pdf;
            using (var r = new Report())
            {
                // A 14400 × 10800 twip page is wider than tall. With PaperSize -1 the PDF is
                // expected to come out landscape, meaning pdfinfo's width must exceed its height.
                r.Open(Files.Report("<Table Name=\"Commandes\"/>", 14400, 10800));
                r.AddData(Files.Table("Commandes", 3), "Commandes");
                r.PaperSize = -1;
                pdf = PrintedPdf(() => r.Print());
            }
            Match size = Regex.Match(Files.Poppler("pdfinfo", pdf), @"Page size:\s+([\d.]+) x ([\d.]+)");
            Assert.True(double.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture) > double.Parse(size.Groups[2].Value, CultureInfo.InvariantCulture), Files.Poppler("pdfinfo", pdf));
            Assert.Contains("Commandes 3", Files.PdfText(pdf));
        }

        [Fact]
        public void PrintWithDialogPrintsWhatTheDialogConfirms()
        {
            string pdf;
            using (var r = new Report())
            {
                // 25 rows on a 2400-twip page fill several pages of ten. The page-2 output must
                // hold row 15 but not row 5, and the trailing newline in the second check stops
                // Commandes 15 from matching it.
                r.Open(Files.Report("<Table Name=\"Commandes\"/>", 10800, 2400));
                r.AddData(Files.Table("Commandes", 25), "Commandes");
                Files.OnDialog(f => Click(f, "OK"));
                pdf = PrintedPdf(() => r.PrintWithDialog(1, false, 2, 2));
            }
            Assert.Contains("Commandes 15", Files.PdfText(pdf));
            Assert.DoesNotContain("Commandes 5\n", Files.PdfText(pdf));
        }

        /// <summary>Mono's print dialog is a managed form: its OK button has no DialogResult.</summary>
        private static bool Click(Form dialog, string text)
        {
            Button b = Files.All(dialog).OfType<Button>().FirstOrDefault(x => x.Text == text);
            b?.PerformClick();
            return b != null;
        }

        [Fact]
        public void BestPaperSizeFitsThePageOrFallsBackToDefault()
        {
            using (var r = new Report())
            {
                r.Open(Files.Report("", 10800, 14400));
                // 10800 × 14400 twips of content plus 720-twip margins on each side make 8.5 × 11
                // inches, which is Letter, raw kind 1. A 100-inch square page fits no paper and
                // gives 0.
                Assert.Equal(1, r.GetBestPaperSize());
                r.Open(Files.Report("", 1440 * 100, 1440 * 100));
                Assert.Equal(0, r.GetBestPaperSize());
            }
        }

        [Fact]
        public void PrinterHelperFallsBackToTheDefaultPrinterAndFindsPaper()
        {
            // An empty printer name falls back to the default, which is the PDF queue here. Raw
            // kind 12345 matches no paper, and an empty or unknown source name gives null.
            Assert.Equal("PDF", PrinterHelper.GetPrinterNameOrDefault(""));
            Assert.Equal(1, PrinterHelper.GetPaperSizeByRawKind("PDF", 1).RawKind);
            Assert.Null(PrinterHelper.GetPaperSizeByRawKind("PDF", 12345));
            Assert.Null(PrinterHelper.GetPaperSource("PDF", ""));
            Assert.Null(PrinterHelper.GetPaperSource("PDF", "Aucune"));
            Assert.StartsWith("GardaLin.Core,", new CoreInfo().AssemblyFullName);
        }
    }
}
