// Stand-in for the report engine's runtime (CrystalDecisions.Windows.Forms): a plain viewer that
// shows the pages that the stand-in ReportDocument renders. It draws no toolbar, logo or status
// bar of its own. See README.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public delegate void NavigateEventHandler(object source, NavigateEventArgs e);

    /// <summary>
    /// This class carries only Handled; the real class also gives the current and the new page
    /// number, so handlers here cannot tell which page the viewer is moving to.
    /// </summary>
    public class NavigateEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void ZoomEventHandler(object source, ZoomEventArgs e);

    public class ZoomEventArgs : EventArgs
    {
        internal ZoomEventArgs(int newZoomFactor)
        {
            NewZoomFactor = newZoomFactor;
        }

        /// <summary>1 page width, 2 whole page, else a percentage.</summary>
        public int NewZoomFactor { get; private set; }
        public bool Handled { get; set; }
    }

    public class CrystalReportViewer : UserControl
    {
        private PageView pageView;
        private object reportSource;
        private int pendingZoomLevel = 100;

        public CrystalReportViewer()
        {
            pageView = new PageView(this);
            Controls.Add(pageView);
            // These three default to true as in the real viewer but are only stored: changing them
            // shows or hides nothing, whereas the real viewer shows or hides its toolbar, logo and
            // status bar.
            DisplayToolbar = true;
            ShowLogo = true;
            DisplayStatusBar = true;
        }

        public event EventHandler PageChanged;
        public event NavigateEventHandler Navigate;
        public event ZoomEventHandler ViewZoom;

        public bool DisplayToolbar { get; set; }
        public bool ShowLogo { get; set; }
        public bool DisplayStatusBar { get; set; }
        public int ActiveViewIndex { get; set; }

        /// <summary>A ReportDocument; setting it shows its first page.</summary>
        public object ReportSource
        {
            get { return reportSource; }
            set
            {
                // Only a ReportDocument is shown; any other value, such as a report file path that
                // the real viewer would load, is kept by the getter but leaves the viewer without
                // a page.
                reportSource = value;
                pageView.Open(value as ReportDocument, pendingZoomLevel);
                if (pageView.Document != null)
                {
                    OnPageChanged();
                }
            }
        }

        public int GetCurrentPageNumber()
        {
            return pageView.Document == null ? 0 : pageView.Document.CurrentPageNumber;
        }

        public void ShowFirstPage()
        {
            MoveTo(1);
        }

        public void ShowPreviousPage()
        {
            MoveTo(GetCurrentPageNumber() - 1);
        }

        public void ShowNextPage()
        {
            MoveTo(GetCurrentPageNumber() + 1);
        }

        public void ShowLastPage()
        {
            MoveTo(pageView.GetLastPageNumber());
        }

        /// <summary>Throws when the page number is out of range.</summary>
        public void ShowNthPage(int pageNumber)
        {
            if (pageView.Document != null && (pageNumber < 1 || pageNumber > pageView.GetLastPageNumber()))
            {
                throw new ArgumentOutOfRangeException(nameof(pageNumber));
            }
            MoveTo(pageNumber);
        }

        /// <summary>
        /// Raises ViewZoom and applies the level unless a handler did; without a document the
        /// level is kept for the next one.
        /// </summary>
        public virtual void Zoom(int ZoomLevel)
        {
            DocumentControl d = pageView.Document;
            if (d == null)
            {
                pendingZoomLevel = ZoomLevel;
                return;
            }
            var e = new ZoomEventArgs(ZoomLevel);
            ViewZoom?.Invoke(this, e);
            if (!e.Handled)
            {
                d.ZoomLevel = ZoomLevel;
                pageView.ZoomingFactorChanged();
            }
        }

        /// <summary>Shows a print dialog, then prints the report to the printer chosen there.</summary>
        public void PrintReport()
        {
            var report = reportSource as ReportDocument;
            if (report == null)
            {
                return;
            }
            using (var dlg = new PrintDialog())
            {
                dlg.AllowSomePages = true;
                dlg.UseEXDialog = true;
                if (PrinterSettings.InstalledPrinters.Cast<string>().Contains(report.PrintOptions.PrinterName))
                {
                    dlg.PrinterSettings.PrinterName = report.PrintOptions.PrinterName;
                }
                dlg.PrinterSettings.MinimumPage = 1;
                dlg.PrinterSettings.MaximumPage = pageView.GetLastPageNumber();
                dlg.PrinterSettings.FromPage = 1;
                dlg.PrinterSettings.ToPage = pageView.GetLastPageNumber();
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    PrinterSettings ps = dlg.PrinterSettings;
                    bool some = ps.PrintRange == PrintRange.SomePages;
                    report.PrintOptions.PrinterName = ps.PrinterName;
                    report.PrintToPrinter(ps.Copies, ps.Collate, some ? ps.FromPage : 0, some ? ps.ToPage : 0);
                }
            }
        }

        /// <summary>The pages fill what the docked controls, such as a toolbar, leave free.</summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int top = 0;
            foreach (Control c in Controls)
            {
                if (c != pageView && c.Visible && c.Dock == DockStyle.Top)
                {
                    top = Math.Max(top, c.Bottom);
                }
            }
            pageView.SetBounds(0, top, ClientSize.Width, Math.Max(0, ClientSize.Height - top));
        }

        private void MoveTo(int pageNumber)
        {
            DocumentControl d = pageView.Document;
            if (d == null || pageNumber < 1 || pageNumber > d.PageCount || pageNumber == d.CurrentPageNumber)
            {
                return;
            }
            var e = new NavigateEventArgs();
            Navigate?.Invoke(this, e);
            if (e.Handled)
            {
                return;
            }
            d.CurrentPageNumber = pageNumber;
            OnPageChanged();
        }

        internal void OnPageChanged()
        {
            PageChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class PageView : UserControl
    {
        private TabControl tabControl;
        private readonly CrystalReportViewer viewer;

        internal PageView(CrystalReportViewer viewer)
        {
            this.viewer = viewer;
            tabControl = new TabControl();
            tabControl.Dock = DockStyle.Fill;
            Controls.Add(tabControl);
        }

        internal DocumentControl Document
        {
            get { return tabControl.SelectedTab as DocumentControl; }
        }

        internal void Open(ReportDocument report, int zoomLevel)
        {
            tabControl.TabPages.Clear();
            if (report != null)
            {
                tabControl.TabPages.Add(new DocumentControl(viewer, report, zoomLevel));
                ZoomingFactorChanged();
            }
        }

        public int GetLastPageNumber()
        {
            return Document == null ? 0 : Document.PageCount;
        }

        /// <summary>Recomputes the page's scale from the document's zoom level.</summary>
        public void ZoomingFactorChanged()
        {
            if (Document != null)
            {
                Document.ApplyZoom();
            }
        }

        /// <summary>Asks for a text and shows the next page that holds it.</summary>
        public void SearchText()
        {
            DocumentControl d = Document;
            if (d == null)
            {
                return;
            }
            string text = AskText();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            for (int i = 1; i <= d.PageCount; i++)
            {
                int page = (d.CurrentPageNumber + i - 1) % d.PageCount + 1;
                foreach (string line in d.Pages[page - 1])
                {
                    if (line.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        viewer.ShowNthPage(page);
                        return;
                    }
                }
            }
            MessageBox.Show(this, "Text not found: " + text, "Search", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private string AskText()
        {
            using (var f = new Form())
            using (var box = new TextBox())
            using (var ok = new Button())
            using (var cancel = new Button())
            {
                f.Text = "Search";
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.StartPosition = FormStartPosition.CenterParent;
                f.ClientSize = new Size(300, 70);
                box.SetBounds(10, 10, 280, 20);
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(130, 40, 75, 23);
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(215, 40, 75, 23);
                f.Controls.AddRange(new Control[] { box, ok, cancel });
                f.AcceptButton = ok;
                f.CancelButton = cancel;
                return f.ShowDialog(this) == DialogResult.OK ? box.Text : null;
            }
        }
    }

    public class DocumentControl : TabPage
    {
        private const int Gap = 10;
        private readonly PageControl pageControl;
        private readonly ReportDocument report;
        private readonly CrystalReportViewer viewer;

        internal DocumentControl(CrystalReportViewer viewer, ReportDocument report, int zoomLevel)
        {
            this.viewer = viewer;
            this.report = report;
            Text = "Main Report";
            AutoScroll = true;
            BackColor = Color.DarkGray;
            ZoomLevel = zoomLevel;
            Pages = report.GetPages();
            pageControl = new PageControl(this);
            Controls.Add(pageControl);
        }

        /// <summary>1 page width, 2 whole page, else a percentage.</summary>
        public int ZoomLevel { get; set; }

        internal List<List<string>> Pages { get; private set; }
        internal ReportDocument Report { get { return report; } }

        internal int PageCount
        {
            get { return Pages.Count; }
        }

        internal int CurrentPageNumber
        {
            get { return pageControl.PageNumber; }
            set
            {
                pageControl.PageNumber = value;
                pageControl.Invalidate();
            }
        }

        public PageControl GetPageControl()
        {
            return pageControl;
        }

        internal void ApplyZoom()
        {
            float width = report.PageWidthTwips / 15f;
            float height = report.PageHeightTwips / 15f;
            float fitWidth = (ClientSize.Width - 2 * Gap - SystemInformation.VerticalScrollBarWidth) / width;
            float scale;
            switch (ZoomLevel)
            {
                case 1:
                    scale = fitWidth;
                    break;
                case 2:
                    scale = Math.Min(fitWidth, (ClientSize.Height - 2 * Gap) / height);
                    break;
                default:
                    scale = ZoomLevel / 100f;
                    break;
            }
            pageControl.ZoomingScale = Math.Max(0.01f, scale);
            AutoScrollPosition = Point.Empty;
            pageControl.SetBounds(Gap, Gap, (int)(width * pageControl.ZoomingScale), (int)(height * pageControl.ZoomingScale));
            pageControl.Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (ZoomLevel == 1 || ZoomLevel == 2)
            {
                // A fitted page gets a new scale with the page area's size, e.g. when the window is
                // first shown; the viewer raises PageChanged so that its listeners read it again.
                ApplyZoom();
                viewer.OnPageChanged();
            }
        }
    }

    public class PageControl : Control
    {
        private readonly DocumentControl document;

        internal PageControl(DocumentControl document)
        {
            this.document = document;
            PageNumber = 1;
            ZoomingScale = 1f;
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        /// <summary>1 is 100 %: a twip is 1/15 pixel.</summary>
        public float ZoomingScale { get; internal set; }

        internal int PageNumber { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.PageUnit = GraphicsUnit.Pixel;
            e.Graphics.ScaleTransform(ZoomingScale / 15f, ZoomingScale / 15f);
            document.Report.DrawPage(e.Graphics, document.Pages[PageNumber - 1]);
        }
    }
}
