/*
 * Covers how Report reads a report file, binds data, writes PDFs and handles formulas, and how
 * ReportTools.CheckReport checks names. Every test works on a file written by Files.Report.
 */
using System.Data;
using System.IO;
using Xunit;

namespace GardaLin.Core.Tests
{
    public class ReportTests
    {
        [Fact]
        public void OpenReadsTitleCommentsPageSizeAndPrinter()
        {
            using (var r = new Report())
            {
                r.Open(Files.Report("<Table Name=\"Commandes\"/>", 11520, 14400, "PDF"));
                Assert.Equal("Commandes", r.ReportTitle);
                Assert.Equal("Liste", r.ReportComments);
                // Page sizes are in hundredths of an inch. Width: 11520 twips of content plus 1440
                // of margins is 12960 twips, or 9 inches, giving 900. Height: 14400 plus 1440 is
                // 11 inches, giving 1100.
                Assert.Equal(900, r.PageWidth);
                Assert.Equal(1100, r.PageHeight);
                Assert.Equal("PDF", r.PrinterName);
                r.Close();
            }
        }

        [Fact]
        public void CreatePdfBindsMainAndSubreportTablesByName()
        {
            string pdf = Path.GetTempFileName();
            using (var r = new Report())
            {
                r.Open(Files.Report("<Table Name=\"Commandes\"/><Table Name=\"Clients\"/>" +
                                    "<Subreport Name=\"Sous\"><Table Name=\"Lignes\"/></Subreport>"));
                // Tables take data by name, main report and subreport alike. Clients gets none, so
                // its ClientsId column must not reach the PDF.
                r.AddData(Files.Table("Commandes", 2), "Commandes");
                r.AddData(Files.Table("Lignes", 1), "Lignes");
                r.CreatePdf(pdf);
                // Opening a second file on the same Report keeps the data added before, so Lignes
                // still binds in the new report.
                r.Open(Files.Report("<Table Name=\"Lignes\"/>"));
                r.CreatePdf(pdf + "2");
            }
            string text = Files.PdfText(pdf);
            Assert.Contains("Commandes 2", text);
            Assert.Contains("Lignes 1", text);
            Assert.DoesNotContain("ClientsId", text);
            Assert.Contains("Lignes 1", Files.PdfText(pdf + "2"));
        }

        [Fact]
        public void OutputNeedsAnOpenReportAndData()
        {
            using (var r = new Report())
            {
                // CreatePdf first requires an open report, then added data, and each missing step
                // throws its own DataException message.
                Assert.Equal("Aucun rapport n'est ouvert.", Assert.Throws<DataException>(() => r.CreatePdf("x.pdf")).Message);
                r.Open(Files.Report("<Table Name=\"Commandes\"/>"));
                Assert.Equal("Aucune donnée n'a été fournie au rapport.", Assert.Throws<DataException>(() => r.CreatePdf("x.pdf")).Message);
            }
        }

        [Fact]
        public void FormulaTextAndValueRoundTrip()
        {
            using (var r = new Report())
            {
                r.Open(Files.Report("<Formula Name=\"Devise\">Formula = \"EUR\"</Formula><Formula Name=\"Taux\">1</Formula>"));
                // Names match regardless of case. GetFormulaText gives the text unquoted, while
                // GetFormulaValue keeps the quotes. Setting an unknown name adds nothing, so both
                // getters return null for it.
                Assert.Equal("EUR", r.GetFormulaText("devise"));
                r.SetFormulaText("Devise", "USD");
                Assert.Equal("USD", r.GetFormulaText("Devise"));
                Assert.Equal("\"USD\"", r.GetFormulaValue("Devise"));
                r.SetFormulaValue("Taux", "2.5");
                Assert.Equal("2.5", r.GetFormulaValue("Taux"));
                r.SetFormulaText("Inconnue", "x");
                Assert.Null(r.GetFormulaText("Inconnue"));
                Assert.Null(r.GetFormulaValue("Inconnue"));
            }
        }

        [Fact]
        public void CheckReportTagsInvalidNamesOfMainReportAndSubreports()
        {
            string file = Files.Report("<Formula Name=\"@Total\">1</Formula><Formula Name=\"Ok\">1</Formula>" +
                                       "<Subreport Name=\"Lignes\"><Formula Name=\"@Qte\">1</Formula></Subreport>");
            string name = Path.GetFileNameWithoutExtension(file);
            // Each @ name gives one line, and lines are joined by \n. A line reads file name then
            // .formula, with [subreport] in between for subreport formulas. A file with no bad
            // name gives null.
            Assert.Equal("Nom de formule invalide : " + name + ".@Total\nNom de formule invalide : " + name + "[Lignes].@Qte",
                         new ReportTools().CheckReport(file));
            Assert.Null(new ReportTools().CheckReport(Files.Report("<Formula Name=\"Ok\">1</Formula>")));
        }
    }
}
