// Stand-in for the report engine's runtime (CrystalDecisions.CrystalReports.Engine): only the
// members that GardaLin.Core calls. It reads the plain XML report file described in README and
// renders a report as lines of text cut into pages. See README.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml.Linq;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public partial class ReportDocument : IDisposable
    {
        /// <summary>One rendered line is 240 twips high (1/6 inch).</summary>
        internal const int LineHeight = 240;

        public ReportDocument()
        {
            Init();
        }

        public string Name { get; private set; }
        public SummaryInfo SummaryInfo { get; private set; }
        public PrintOptions PrintOptions { get; private set; }
        public Database Database { get; private set; }
        public DataDefinition DataDefinition { get; private set; }
        public ReportDefinition ReportDefinition { get; private set; }
        public Subreports Subreports { get; private set; }

        /// <summary>
        /// The real Load opens a compiled .rpt report file; this stub instead parses an XML file
        /// whose root element must be Report, throws LoadSaveReportException otherwise, and first
        /// clears all earlier state.
        /// </summary>
        public void Load(string filename)
        {
            Init();
            XElement root = XDocument.Load(filename).Root;
            if (root == null || root.Name.LocalName != "Report")
            {
                throw new LoadSaveReportException("Invalid report file: " + filename);
            }
            Name = System.IO.Path.GetFileNameWithoutExtension(filename);
            Read(root);
        }

        public void Close()
        {
            Init();
        }

        public void Dispose()
        {
            Close();
        }

        private void Init()
        {
            SummaryInfo = new SummaryInfo();
            PrintOptions = new PrintOptions();
            Database = new Database();
            DataDefinition = new DataDefinition();
            ReportDefinition = new ReportDefinition();
            Subreports = new Subreports();
        }

        private void Read(XElement e)
        {
            SummaryInfo.ReportTitle = (string)e.Attribute("Title");
            SummaryInfo.ReportComments = (string)e.Attribute("Comments");
            PrintOptions.PrinterName = (string)e.Attribute("PrinterName") ?? string.Empty;
            PrintOptions.PageContentWidth = (int?)e.Attribute("PageContentWidth") ?? 10800;
            PrintOptions.PageContentHeight = (int?)e.Attribute("PageContentHeight") ?? 14400;
            PrintOptions.PageMargins = new PageMargins((int?)e.Attribute("LeftMargin") ?? 720,
                (int?)e.Attribute("TopMargin") ?? 720, (int?)e.Attribute("RightMargin") ?? 720,
                (int?)e.Attribute("BottomMargin") ?? 720);
            foreach (XElement c in e.Elements())
            {
                string name = (string)c.Attribute("Name");
                switch (c.Name.LocalName)
                {
                    case "Table":
                        Database.Tables.Add(new Table(name));
                        break;
                    case "TextObject":
                        ReportDefinition.ReportObjects.Add(new TextObject(c.Value));
                        break;
                    case "FieldHeadingObject":
                        ReportDefinition.ReportObjects.Add(new FieldHeadingObject(c.Value));
                        break;
                    case "Formula":
                        DataDefinition.FormulaFields.Add(new FormulaFieldDefinition(name, c.Value));
                        break;
                    case "Subreport":
                        var sub = new ReportDocument();
                        sub.Name = name;
                        sub.Read(c);
                        Subreports.Add(sub);
                        break;
                }
            }
        }

        /// <summary>
        /// The title, each text object, each formula as "Name: text", each bound table as a line of
        /// column names and one line per row, then each subreport the same way.
        /// </summary>
        internal List<string> RenderLines()
        {
            var lines = new List<string>();
            if (!string.IsNullOrEmpty(SummaryInfo.ReportTitle))
            {
                lines.Add(SummaryInfo.ReportTitle);
            }
            foreach (ReportObject o in ReportDefinition.ReportObjects)
            {
                if (o is TextObject t)
                {
                    lines.Add(t.Text);
                }
            }
            foreach (FormulaFieldDefinition f in DataDefinition.FormulaFields)
            {
                // Formula text is written out as stored, not evaluated as the real engine does,
                // and bound rows are listed one per line rather than placed in report sections.
                lines.Add(f.Name + ": " + f.Text);
            }
            foreach (Table t in Database.Tables)
            {
                if (t.Data == null)
                {
                    continue;
                }
                var names = new List<string>();
                foreach (DataColumn c in t.Data.Columns)
                {
                    names.Add(c.ColumnName);
                }
                lines.Add(string.Join(" | ", names));
                foreach (DataRow r in t.Data.Rows)
                {
                    lines.Add(string.Join(" | ", r.ItemArray));
                }
            }
            foreach (ReportDocument sub in Subreports)
            {
                lines.AddRange(sub.RenderLines());
            }
            return lines;
        }

        /// <summary>The rendered lines cut into pages by the content height; never empty.</summary>
        internal List<List<string>> GetPages()
        {
            int perPage = Math.Max(1, PrintOptions.PageContentHeight / LineHeight);
            var pages = new List<List<string>>();
            List<string> lines = RenderLines();
            for (int i = 0; i < lines.Count; i += perPage)
            {
                pages.Add(lines.GetRange(i, Math.Min(perPage, lines.Count - i)));
            }
            if (pages.Count == 0)
            {
                pages.Add(new List<string>());
            }
            return pages;
        }

        /// <summary>Every bound table of the report and its subreports.</summary>
        internal List<DataTable> BoundTables()
        {
            var tables = new List<DataTable>();
            foreach (Table t in Database.Tables)
            {
                if (t.Data != null)
                {
                    tables.Add(t.Data);
                }
            }
            foreach (ReportDocument sub in Subreports)
            {
                tables.AddRange(sub.BoundTables());
            }
            return tables;
        }

        internal int PageWidthTwips
        {
            get { return PrintOptions.PageContentWidth + PrintOptions.PageMargins.leftMargin + PrintOptions.PageMargins.rightMargin; }
        }

        internal int PageHeightTwips
        {
            get { return PrintOptions.PageContentHeight + PrintOptions.PageMargins.topMargin + PrintOptions.PageMargins.bottomMargin; }
        }

        /// <summary>Draws one page's lines; the graphics' world unit must be the twip.</summary>
        internal void DrawPage(Graphics g, List<string> lines)
        {
            using (var font = new Font(FontFamily.GenericSansSerif, 200f, GraphicsUnit.World))
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    g.DrawString(lines[i], font, Brushes.Black, PrintOptions.PageMargins.leftMargin,
                        PrintOptions.PageMargins.topMargin + i * LineHeight);
                }
            }
        }

        /// <summary>
        /// Prints the pages with System.Drawing.Printing; 0, 0 prints every page.
        /// </summary>
        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            // Each page prints as plain lines of text in a generic sans-serif font, not in the
            // report's designed layout as the real engine prints it.
            List<List<string>> pages = GetPages();
            int first = startPageN > 0 ? startPageN : 1;
            int last = endPageN > 0 ? Math.Min(endPageN, pages.Count) : pages.Count;
            using (var doc = new PrintDocument())
            {
                doc.PrintController = new StandardPrintController();
                doc.DocumentName = SummaryInfo.ReportTitle ?? Name ?? "Report";
                if (!string.IsNullOrEmpty(PrintOptions.PrinterName))
                {
                    doc.PrinterSettings.PrinterName = PrintOptions.PrinterName;
                }
                doc.PrinterSettings.Copies = (short)Math.Max(1, nCopies);
                doc.PrinterSettings.Collate = collated;
                if (startPageN > 0 || endPageN > 0)
                {
                    doc.PrinterSettings.PrintRange = PrintRange.SomePages;
                    doc.PrinterSettings.FromPage = first;
                    doc.PrinterSettings.ToPage = last;
                }
                if (PrintOptions.PaperSize != Shared.PaperSize.DefaultPaperSize)
                {
                    foreach (System.Drawing.Printing.PaperSize s in doc.PrinterSettings.PaperSizes)
                    {
                        if (s.RawKind == (int)PrintOptions.PaperSize)
                        {
                            doc.DefaultPageSettings.PaperSize = s;
                            break;
                        }
                    }
                }
                if (PrintOptions.PaperOrientation != PaperOrientation.DefaultPaperOrientation)
                {
                    doc.DefaultPageSettings.Landscape = PrintOptions.PaperOrientation == PaperOrientation.Landscape;
                }
                if (PrintOptions.CustomPaperSource != null)
                {
                    doc.DefaultPageSettings.PaperSource = PrintOptions.CustomPaperSource;
                }
                int page = first;
                doc.PrintPage += (sender, e) =>
                {
                    e.Graphics.PageUnit = GraphicsUnit.Display;
                    e.Graphics.ScaleTransform(100f / 1440f, 100f / 1440f);
                    DrawPage(e.Graphics, pages[page - 1]);
                    page++;
                    e.HasMorePages = page <= last;
                };
                if (first <= last)
                {
                    doc.Print();
                }
            }
        }
    }

    public class LoadSaveReportException : Exception
    {
        public LoadSaveReportException(string message) : base(message)
        {
        }
    }

    public class SummaryInfo
    {
        public string ReportTitle { get; set; }
        public string ReportComments { get; set; }
    }

    public class PrintOptions
    {
        public string PrinterName { get; set; }
        public int PageContentWidth { get; internal set; }
        public int PageContentHeight { get; internal set; }
        public PageMargins PageMargins { get; set; }
        /// <summary>
        /// The stub stores NoPrinter and DissociatePageSizeAndPrinterPaperSize but never reads
        /// them, so they change neither paging nor printing, whereas the real engine uses both for
        /// page layout.
        /// </summary>
        public bool NoPrinter { get; set; }
        public bool DissociatePageSizeAndPrinterPaperSize { get; set; }
        public Shared.PaperSize PaperSize { get; set; }
        public PaperOrientation PaperOrientation { get; set; }
        public System.Drawing.Printing.PaperSource CustomPaperSource { get; set; }
    }

    public class Database
    {
        public Tables Tables { get; } = new Tables();
    }

    public class Tables : List<Table>
    {
    }

    public class Table
    {
        internal Table(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        internal DataTable Data { get; private set; }

        /// <summary>
        /// Takes only a DataTable and throws ArgumentException for anything else, while the real
        /// method also takes a DataSet and other data sources.
        /// </summary>
        public void SetDataSource(object val)
        {
            Data = val as DataTable ?? throw new ArgumentException("SetDataSource takes a DataTable.", nameof(val));
        }
    }

    public class DataDefinition
    {
        public FormulaFieldDefinitions FormulaFields { get; } = new FormulaFieldDefinitions();
    }

    public class FormulaFieldDefinitions : List<FormulaFieldDefinition>
    {
    }

    public class FormulaFieldDefinition
    {
        internal FormulaFieldDefinition(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; private set; }
        public string Text { get; set; }
    }

    public class ReportDefinition
    {
        public ReportObjects ReportObjects { get; } = new ReportObjects();
    }

    public class ReportObjects : List<ReportObject>
    {
    }

    public abstract class ReportObject
    {
        protected ReportObject(ReportObjectKind kind)
        {
            Kind = kind;
        }

        public ReportObjectKind Kind { get; private set; }
    }

    public class TextObject : ReportObject
    {
        internal TextObject(string text) : this(text, ReportObjectKind.TextObject)
        {
        }

        protected TextObject(string text, ReportObjectKind kind) : base(kind)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    public class FieldHeadingObject : TextObject
    {
        internal FieldHeadingObject(string text) : base(text, ReportObjectKind.FieldHeadingObject)
        {
        }
    }

    public class Subreports : List<ReportDocument>
    {
    }
}
