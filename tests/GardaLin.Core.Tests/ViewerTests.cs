/*
 * Opens a three-page report in the preview that Report.Show creates, then drives its CrViewer
 * through private toolbar fields and handlers reached by reflection. The tests check page
 * navigation, zoom steps and limits, and the bounds and zoom a window saves on close. The
 * constructor deletes the saved settings so each test starts from defaults, and Dispose closes the
 * forms left open. Enter reads and closes any message box a toolbar entry raises, through
 * Files.OnDialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using Microsoft.Win32;
using Xunit;

namespace GardaLin.Core.Tests
{
    /// <summary>Drives the preview window that Report.Show opens, through CrViewer's toolbar.</summary>
    public class ViewerTests : IDisposable
    {
        private const string Key = @"Software\Example Software\Example Report Viewer\Forms\Preview";
        public ViewerTests()
        {
            // Passing false makes the delete a no-op when the key doesn't exist yet.
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                f.Close();
            }
        }

        private static T Get<T>(object o, string field)
        {
            // A wrong field name makes GetField return null, so GetValue then throws
            // NullReferenceException.
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Opens three pages (ten lines a page) in report, or a new one, shows them and returns the CrViewer.</summary>
        private CrViewer Show(Report report = null)
        {
            report = report ?? new Report();
            report.Open(Files.Report("<Table Name=\"T\"/>", 10800, 2400));
            report.AddData(Files.Table("T", 25), "T");
            report.Show();
            // DoEvents lets the new window load before the last open Viewer, the one just shown,
            // is looked up.
            Application.DoEvents();
            return Get<CrViewer>(Application.OpenForms.OfType<Viewer>().Last(), "crViewer");
        }

        /// <summary>Types text into a toolbar box and presses Enter; returns the message it showed, if any.</summary>
        private static string Enter(CrViewer v, string box, string text)
        {
            string message = null;
            // The timer is armed before the key press because the handler may show a modal message
            // box. The timer's tick runs inside that box's message loop, reads the text and closes
            // the box, which lets Invoke return.
            Timer timer = Files.OnDialog(f =>
            {
                // Mono's message box paints its text: read it from the form's string fields.
                message = string.Join(" ", f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                                           .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f)));
                f.Close();
                return true;
            });
            Get<ToolStripTextBox>(v, box).Text = text;
            // Calling the KeyPress handler with '\r' runs the same code as pressing Enter in the
            // box.
            v.GetType().GetMethod(box + "_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
             .Invoke(v, new object[] { Get<ToolStripTextBox>(v, box), new KeyPressEventArgs('\r') });
            // Stopping the timer keeps it from acting on a later form when no box was shown, in
            // which case message stays null.
            timer.Stop();
            return message;
        }

        private static void AssertPage(CrViewer v, int page)
        {
            Assert.Equal(page, v.GetCurrentPageNumber());
            Assert.Equal(page.ToString(), Get<ToolStripTextBox>(v, "numPageTextBox").Text);
            Assert.Equal(" / 3", Get<ToolStripLabel>(v, "lastPageLabel").Text);
            Assert.Equal(page > 1, Get<ToolStripButton>(v, "firstPageButton").Enabled);
            Assert.Equal(page > 1, Get<ToolStripButton>(v, "prevPageButton").Enabled);
            Assert.Equal(page < 3, Get<ToolStripButton>(v, "nextPageButton").Enabled);
            Assert.Equal(page < 3, Get<ToolStripButton>(v, "lastPageButton").Enabled);
        }

        [Fact]
        public void ToolbarNavigatesPages()
        {
            CrViewer v = Show();
            AssertPage(v, 1);
            Get<ToolStripButton>(v, "nextPageButton").PerformClick();
            AssertPage(v, 2);
            Get<ToolStripButton>(v, "lastPageButton").PerformClick();
            AssertPage(v, 3);
            Get<ToolStripButton>(v, "prevPageButton").PerformClick();
            AssertPage(v, 2);
            Get<ToolStripButton>(v, "firstPageButton").PerformClick();
            AssertPage(v, 1);
            Assert.Null(Enter(v, "numPageTextBox", "3"));
            AssertPage(v, 3);
            // Out-of-range and non-numeric page entries show a message and leave the current page
            // as it was.
            Assert.Contains("entre 1 et 3", Enter(v, "numPageTextBox", "4"));
            AssertPage(v, 3);
            Assert.Contains("n'est pas une valeur numérique", Enter(v, "numPageTextBox", "x"));
            AssertPage(v, 3);
            var onePage = new ReportDocument();
            onePage.Load(Files.Report(""));
            // Swapping ReportSource to a one-page document refreshes the page count and disables
            // the next button.
            v.ReportSource = onePage;
            Assert.Equal(" / 1", Get<ToolStripLabel>(v, "lastPageLabel").Text);
            Assert.False(Get<ToolStripButton>(v, "nextPageButton").Enabled);
        }

        [Fact]
        public void ZoomButtonsStepThroughPresetsAndZoomBoxKeepsItsBounds()
        {
            CrViewer v = Show();
            // Zoom buttons step through presets: from 100, one step in gives 125, and two steps
            // out from there give 75.
            Assert.Equal(100, v.GetZoomScale());
            Get<ToolStripButton>(v, "zoomInButton").PerformClick();
            Assert.Equal(125, v.GetZoomScale());
            Assert.Equal("125%", Get<ToolStripTextBox>(v, "zoomTextBox").Text);
            Get<ToolStripButton>(v, "zoomOutButton").PerformClick();
            Get<ToolStripButton>(v, "zoomOutButton").PerformClick();
            Assert.Equal(75, v.GetZoomScale());
            // Typed zoom is limited to 25–400 percent. Zoom in at 400 stays at 400, and 24 is
            // refused with the box put back to 400%.
            Assert.Null(Enter(v, "zoomTextBox", "400%"));
            Assert.Equal(400, v.GetZoomScale());
            Get<ToolStripButton>(v, "zoomInButton").PerformClick();
            Assert.Equal(400, v.GetZoomScale());
            Assert.Contains("entre 25 et 400", Enter(v, "zoomTextBox", "24"));
            Assert.Equal("400%", Get<ToolStripTextBox>(v, "zoomTextBox").Text);
            Get<ToolStripMenuItem>(v, "zoomPageWidthMenuItem").PerformClick();
            // The page-width preset gives zoom factor 1, while full page, used in the next test,
            // gives 2.
            Assert.Equal(1, v.GetZoomFactor());
        }

        [Fact]
        public void ClosingSavesBoundsAndZoomForTheNextWindow()
        {
            CrViewer v = Show();
            Form window = v.FindForm();
            window.Bounds = new Rectangle(40, 30, 700, 500);
            Get<ToolStripMenuItem>(v, "zoom150MenuItem").PerformClick();
            window.Close();
            v = Show();
            // The new window reads back the zoom and bounds that the closed one saved. After full
            // page (factor 2), the box shows whatever scale was worked out.
            Assert.Equal(150, v.GetZoomFactor());
            Assert.Equal(150, v.GetZoomScale());
            Assert.Equal(new Rectangle(40, 30, 700, 500), v.FindForm().Bounds);
            Get<ToolStripMenuItem>(v, "zoomFullPageMenuItem").PerformClick();
            v.FindForm().Close();
            v = Show();
            Assert.Equal(2, v.GetZoomFactor());
            Assert.Equal(v.GetZoomScale() + "%", Get<ToolStripTextBox>(v, "zoomTextBox").Text);
        }

        [Fact]
        public void ClosingThePreviewLeavesTheReportToExport()
        {
            string pdf = Path.GetTempFileName();
            using (var report = new Report())
            {
                Show(report).FindForm().Close();
                // The report stays usable after its preview closes, and CreatePdf still writes all
                // 25 rows.
                report.CreatePdf(pdf);
            }
            Assert.Contains("T 25", Files.PdfText(pdf));
        }
    }
}
