/*
 * Checks Report's export path in two ways. One test drives the save dialog that ExportWithDialog
 * opens, using Files.OnDialog's timer, and checks the file it writes. The other checks the filter
 * that ExportReportDialog builds from its AllowedFormats flags, and how ExportFormat treats a flag
 * set that names more than one format.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GardaLin.Core.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Without office export the save dialog offers PDF, HTML and XML; the test picks HTML in
        /// Mono's dialog, names the file and saves.
        /// </summary>
        [Fact]
        public void ExportWithDialogWritesTheFormatChosenInTheDialog()
        {
            // The target has no extension, and the test expects the chosen format's extension to
            // be appended, giving target plus .html.
            string target = Path.Combine(Path.GetTempPath(), "GardaLinExport" + System.Guid.NewGuid().ToString("N"));
            int offered = 0;
            Files.OnDialog(dialog =>
            {
                List<Control> controls = Files.All(dialog).ToList();
                // The type combo is found by its shown text, which starts with Adobe because PDF
                // is selected first. With office export off, index 1 is HTML.
                ComboBox types = controls.OfType<ComboBox>().FirstOrDefault(c => c.Text.StartsWith("Adobe"));
                if (types != null)
                {
                    offered = types.Items.Count;
                    types.SelectedIndex = 1;
                    controls.OfType<ComboBox>().First(c => c.Text == "Commandes").Text = target;
                    controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                }
                // Returning false keeps the timer polling until the save dialog with the type
                // combo is open.
                return types != null;
            });
            string file;
            using (var r = new Report())
            {
                r.Open(Files.Report("<Table Name=\"Commandes\"/>"));
                r.AddData(Files.Table("Commandes", 2), "Commandes");
                r.OfficeExportAllowed = false;
                file = r.ExportWithDialog();
            }
            Assert.Equal(3, offered);
            Assert.Equal(target + ".html", file);
            Assert.Contains("<p>2 | Commandes 2</p>", File.ReadAllText(file));
        }

        [Fact]
        public void ExportFilterOffersTheAllowedFormatsInOrder()
        {
            using (var all = new ExportReportDialog())
            using (var some = new ExportReportDialog { AllowedFormats = ExportFormatFlags.Pdf | ExportFormatFlags.Html | ExportFormatFlags.Xml })
            {
                // Each filter entry is a label plus a pattern, so halving the split count gives 7
                // formats when no flags restrict them.
                Assert.Equal(7, all.FilterString.Split('|').Length / 2);
                Assert.StartsWith("Adobe Acrobat (*.pdf)|*.pdf|", all.FilterString);
                Assert.Equal("Adobe Acrobat (*.pdf)|*.pdf|HTML 4.0 (*.html)|*.html|XML (*.xml)|*.xml", some.FilterString);
            }
            // A combination of flags names no single format. FormatName gives an empty string,
            // GetExportFormat gives None, and None maps to Crystal's NoFormat.
            Assert.Equal(string.Empty, ExportFormat.FormatName(ExportFormatFlags.All));
            Assert.Equal(ExportFormatEnum.None, ExportFormat.GetExportFormat(ExportFormatFlags.Pdf | ExportFormatFlags.Html));
            Assert.Equal(CrystalDecisions.Shared.ExportFormatType.NoFormat, ExportFormat.GetCrystalExportFormat(ExportFormatEnum.None));
        }
    }
}
