/*
 * Wraps a Crystal Reports document through its whole life. Open loads a file and reads its page
 * size and printer. AddData registers data objects under table names. Every output path (printing,
 * the viewer, PDF and the export dialog) first binds those objects to the tables of the main
 * report and its subreports that have the same names. The optional translation pass swaps marked
 * text objects and formulas for dictionary labels. Open must come before any other call and
 * AddData before any output, or a DataException is thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Windows.Forms;
using System.Text;
using GardaLin.Core.Properties;
using CrystalDecisions.Windows.Forms;

namespace GardaLin.Core
{
    /// <summary>
    /// Owns one ReportDocument. Data tables are registered by name and bound on the first print,
    /// preview or export after each AddData or Open.
    /// </summary>
    public class Report : IDisposable
    {
        /// <summary>
        /// Maps a table name to its data object. Keys are matched exactly and case-sensitively
        /// against Crystal table names, and the map survives Open, so data added earlier is bound
        /// to a newly opened report.
        /// </summary>
        private Dictionary<string, object> _data;
        /// <summary>
        /// True once the tables are bound. Open and AddData reset it so the next output binds
        /// again.
        /// </summary>
        private bool _reportDataSourceAffected;
        private ReportDocument _report;
        private readonly int _defaultPaperSize;

        public Report()
        {
            // With office export allowed, both the viewer and the export dialog offer every
            // format.
            OfficeExportAllowed = true;
        }

        public string ReportFile { get; private set; }
        public int PageWidth { get; private set; }
        public int PageHeight { get; private set; }
        public bool OfficeExportAllowed { get; set; }
        public string PrinterName { get; set; }
        public string DefaultPrinterName
        {
            get { return PrinterHelper.GetDefaultPrinterName(); }
        }

        public string PrinterNameOrDefault
        {
            get { return PrinterHelper.GetPrinterNameOrDefault(PrinterName); }
        }

        public string PaperSource { get; set; }
        /// <summary>
        /// A value of -1 asks Print to choose the best-fitting size at print time. Any other value
        /// is a raw paper kind that is cast to the Crystal enum.
        /// </summary>
        public int PaperSize { get; set; }
        /// <summary>
        /// Automatic is resolved at print time from PageWidth and PageHeight.
        /// </summary>
        public CrPaperOrientation PaperOrientation { get; set; }
        public bool AutoScale { get; set; }


        public string ReportComments
        {
            get
            {
                // Comments and title live in the document's summary info, so reading or writing
                // them before Open throws.
                AssertReportOpened();
                return _report.SummaryInfo.ReportComments;
            }
            set
            {
                AssertReportOpened();
                _report.SummaryInfo.ReportComments = value;
            }
        }

        public string ReportTitle
        {
            get
            {
                AssertReportOpened();
                return _report.SummaryInfo.ReportTitle;
            }
            set
            {
                AssertReportOpened();
                _report.SummaryInfo.ReportTitle = value;
            }
        }

        /// <summary>
        /// Strips a leading "formula" keyword, then "=", then one surrounding pair of double
        /// quotes, and turns doubled quotes back into one. For example, Formula = "Total" gives
        /// Total, which is the text SetFormulaText stores. Returns null when no formula has that
        /// name.
        /// </summary>
        public string GetFormulaText(string formulaName)
        {
            FormulaFieldDefinition f = GetFormula(formulaName);
            if (f!= null)
            {
                string t = f.Text.Trim();
                if (t.StartsWith("formula", StringComparison.InvariantCultureIgnoreCase))
                {
                    // 7 is the length of "formula". The check ignores case, so text starting with
                    // "FORMULA =" is handled too.
                    t = t.Substring(7).Trim();
                }
                if (t.StartsWith("="))
                {
                    t = t.Substring(1).Trim();
                }
                // Each quote is stripped on its own, so text with only a leading quote loses just
                // that one.
                if (t.StartsWith("\""))
                {
                    t = t.Substring(1);
                }
                if (t.EndsWith("\""))
                {
                    t = t.Substring(0, t.Length - 1);
                }
                return t.Replace("\"\"", "\"");
            }
            return null;
        }

        /// <summary>
        /// Stores the text as a quoted string literal, each double quote in it doubled. Unknown
        /// formula names are ignored without error.
        /// </summary>
        public void SetFormulaText(string formulaName, string text)
        {
            FormulaFieldDefinition f = GetFormula(formulaName);
            if(f != null)
            {
                f.Text = string.Format("Formula = \"{0}\"", (text ?? string.Empty).Replace("\"", "\"\""));
            }
        }

        /// <summary>
        /// Strips the same prefix as GetFormulaText but keeps quotes and doubled quotes. For
        /// example, Formula = 12 * 3 gives 12 * 3, and Formula = "A" gives "A" with its quotes.
        /// </summary>
        public string GetFormulaValue(string formulaName)
        {
            FormulaFieldDefinition f = GetFormula(formulaName);
            if(f != null)
            {
                string t = f.Text.Trim();
                if (t.StartsWith("formula", StringComparison.InvariantCultureIgnoreCase))
                {
                    t = t.Substring(7).Trim();
                }
                if (t.StartsWith("="))
                {
                    t = t.Substring(1).Trim();
                }
                return t;
            }
            return null;
        }

        public void SetFormulaValue(string formulaName, string value)
        {
            FormulaFieldDefinition f = GetFormula(formulaName);
            if (f != null)
            {
                // The value is written unquoted, so it must already be valid formula syntax; for a
                // string, include the quotes.
                f.Text = string.Format("Formula = {0}",value);
            }
        }

        public int GetBestPaperSize()
        {
            AssertReportOpened();
            // Looks for a size on the resolved printer that fits the page dimensions, both given
            // in hundredths of an inch. RawKind is the Windows paper kind number.
            System.Drawing.Printing.PaperSize s = PrinterHelper.GetBestPaperSize(PrinterNameOrDefault, PageWidth, PageHeight);
            if(s !=null)
            {
                return s.RawKind;
            }
            return _defaultPaperSize;
        }

        public void Open(string reportFile)
        {
            ReportFile = reportFile;
            // ReportFile is set and the old document disposed before Load, so a failing Load
            // leaves a new, unloaded document in place.
            if(_report!=null)
            {
                _report.Dispose();
            }
            _report = new ReportDocument();
            _report.Load(ReportFile);
            // Forces the registered data to be bound to the new document before its first output.
            _reportDataSourceAffected = false;

            PrinterName = _report.PrintOptions.PrinterName;
            // Crystal print options are in twips (1440 per inch). Multiplying by 100 before
            // dividing keeps hundredths of an inch rather than truncating to whole inches. For
            // example, 10800 + 720 + 720 = 12240 twips gives 1224000 / 1440 = 850, which is 8.5
            // inches.
            PageWidth = (_report.PrintOptions.PageContentWidth + 
                        _report.PrintOptions.PageMargins.leftMargin + 
                        _report.PrintOptions.PageMargins.rightMargin) * 100 / 1440;
            PageHeight = (_report.PrintOptions.PageContentHeight + 
                        _report.PrintOptions.PageMargins.topMargin + 
                        _report.PrintOptions.PageMargins.bottomMargin) * 100 / 1440;
            // Paper size, orientation and scaling reset on each Open, while PaperSource keeps its
            // value from before.
            PaperSize = _defaultPaperSize;
            PaperOrientation = CrPaperOrientation.Automatic;
            AutoScale = false;
        }

        public void Open(string reportFile, string codeLangue, string dicoConnectString)
        {
            Open(reportFile);
            // Translation runs right after loading, before any data is bound.
            Translate(codeLangue, dicoConnectString);
        }

        public void Close()
        {
            AssertReportOpened();
            _report.Close();
        }

        public void AddData(object dt, string name)
        {
            if (_data == null)
            {
                _data = new Dictionary<string, object>();
            }
            // Dictionary.Add throws ArgumentException on a duplicate or null name.
            _data.Add(name, dt);
            _reportDataSourceAffected = false;
        }

        public void Print()
        {
            Print(1, false, 0, 0);
        }

        /// <summary>
        /// Print() passes 0 for both startPage and endPage. PrintWithDialog does the same when no
        /// page range was chosen.
        /// </summary>
        public void Print(int copyCount, bool collated, int startPage, int endPage)
        {
            EnsureDataSource();

            int paperSize = PaperSize;
            if(PaperSize == -1)
            {
                paperSize = GetBestPaperSize();
            }

            CrPaperOrientation paperOrientation = PaperOrientation;
            if(paperOrientation==CrPaperOrientation.Automatic)
            {
                // For example, 850 by 1100 gives Portrait. A square page also gives Portrait.
                paperOrientation = (PageHeight >= PageWidth ? CrPaperOrientation.Portrait : CrPaperOrientation.Landscape);
            }

            _report.PrintOptions.NoPrinter = false;
            _report.PrintOptions.PrinterName = PrinterNameOrDefault;
            _report.PrintOptions.DissociatePageSizeAndPrinterPaperSize = AutoScale;
            // The casts carry the numeric values across to the Crystal enums.
            _report.PrintOptions.PaperSize = (PaperSize)paperSize;
            _report.PrintOptions.PaperOrientation = (PaperOrientation)paperOrientation;
            // The paper source name is resolved against the same printer that the job is sent to.
            _report.PrintOptions.CustomPaperSource = PrinterHelper.GetPaperSource(PrinterNameOrDefault, PaperSource);
            _report.PrintToPrinter(copyCount, collated, startPage, endPage);
        }

        /// <summary>
        /// Shows a print dialog set to the report's printer, or the default one, and to the given
        /// copies, collation and pages; on OK prints to the printer and with the values chosen.
        /// </summary>
        public void PrintWithDialog(int copyCount, bool collated, int startPage, int endPage)
        {
            using (PrintDialog d = new PrintDialog())
            {
                d.UseEXDialog = true;
                d.AllowSomePages = true;
                d.PrinterSettings = PrinterHelper.GetPrinterSettings(PrinterNameOrDefault);
                d.PrinterSettings.Copies = (short)copyCount;
                d.PrinterSettings.Collate = collated;
                // Either bound being positive selects a page range. Otherwise the dialog starts on
                // all pages.
                if (startPage > 0 || endPage > 0)
                {
                    d.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.SomePages;
                    d.PrinterSettings.FromPage = startPage;
                    d.PrinterSettings.ToPage = endPage;
                }
                if (d.ShowDialog() == DialogResult.OK)
                {
                    // The chosen printer is kept, so later Print calls reuse it. Only the printer,
                    // copies, collation and page range are taken from the dialog.
                    PrinterName = d.PrinterSettings.PrinterName;
                    bool somePages = d.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.SomePages;
                    Print(d.PrinterSettings.Copies, d.PrinterSettings.Collate,
                          somePages ? d.PrinterSettings.FromPage : 0, somePages ? d.PrinterSettings.ToPage : 0);
                }
            }
        }

        public void Show()
        {
            // Modeless. The viewer is not disposed here.
            CreateDialog().Show();
        }

        public void ShowDialog()
        {
            CreateDialog().ShowDialog();
        }

        /// <summary>
        /// Data is bound before the viewer gets the document. The viewer shows this same
        /// ReportDocument and leaves it open when it closes; Dispose releases it.
        /// </summary>
        private Viewer CreateDialog()
        {
            EnsureDataSource();
            Viewer d = new Viewer();
            d.ReportTitle = ReportTitle;
            d.AllowedFormats = GetAllowedFormatsInternal();
            d.SetReportSource(_report);
            return d;
        }

        /// <summary>
        /// Exports to PDF whatever OfficeExportAllowed says, overwriting without a prompt from this
        /// code.
        /// </summary>
        public void CreatePdf(string file)
        {
            EnsureDataSource();
            _report.ExportToDisk(ExportFormatType.PortableDocFormat, file);
        }

        public string ExportWithDialog()
        {
            // Binding happens before the dialog appears, so missing data throws even if the user
            // would have cancelled. The return value is the chosen path, or null on cancel.
            EnsureDataSource();
            using (ExportReportDialog d = new ExportReportDialog())
            {
                string file = null;
                // The report title becomes the suggested file name.
                d.FileName = ReportTitle;
                d.AllowedFormats = GetAllowedFormatsInternal();
                if(d.ShowDialog() == DialogResult.OK)
                {
                    file = d.FileName;
                    _report.ExportToDisk(ExportFormat.GetCrystalExportFormat(d.SelectedFormat), file);

                }
                return file;
            }
        }
        private ExportFormatFlags GetAllowedFormatsInternal()
        {
            if(OfficeExportAllowed)
            {
                return ExportFormatFlags.All;
            }
            else
            {
                // Without office export, only PDF, HTML and XML are offered.
                return ExportFormatFlags.Pdf | ExportFormatFlags.Html | ExportFormatFlags.Xml;
            }
            
        }


        /// <summary>
        /// Repeated output reuses the bound tables until AddData or Open is called again.
        /// </summary>
        private void EnsureDataSource()
        {
            if(!_reportDataSourceAffected)
            {
                SetDataSourcePrivate();
            }
        }

        private void SetDataSourcePrivate()
        {
            AssertReportOpenedAndDataPresent();
            
            // The main report is bound first and then each subreport. The flag is set only after
            // all of them succeed, so a failure is retried on the next output.
            SetSubReportDataSource(_report);
            foreach (ReportDocument rpt in _report.Subreports)
            {
                SetSubReportDataSource(rpt);
            }
            _reportDataSourceAffected = true;
        }

        private void SetSubReportDataSource(ReportDocument rpt)
        {
            foreach (CrystalDecisions.CrystalReports.Engine.Table t in rpt.Database.Tables)
            {
                object o;
                // Tables with no registered data keep their current source. Registered names with
                // no matching table are ignored.
                if (_data.TryGetValue(t.Name, out o))
                {
                    t.SetDataSource(o);
                }
            }
        }
        private void Translate(string codeLangue, string dicoConnectString)
        {
            AssertReportOpened();
            // One dictionary connection serves the main report and every subreport, and it is
            // disposed when translation ends.
            using (Dico d = new Dico(dicoConnectString))
            {
                TranslateSubReport(_report, codeLangue, d);
                foreach (ReportDocument srpt in _report.Subreports)
                {
                    TranslateSubReport(srpt, codeLangue, d);
                }
            }
        }

        private void TranslateSubReport(ReportDocument rpt, string codeLangue, Dico dico)
        {
            foreach (ReportObject ro in rpt.ReportDefinition.ReportObjects)
            {
                switch (ro.Kind)
                {
                    case ReportObjectKind.TextObject:
                    case ReportObjectKind.FieldHeadingObject:

                        TextObject t = (TextObject)ro;
                        // The whole text, including the '@', is used as the lookup key. Text
                        // objects without the '@' marker are left as they are.
                        if (t.Text.Length > 0 && t.Text[0] == '@')
                        {
                            t.Text = dico.GetLibelle(t.Text, codeLangue);
                        }
                        break;
                }
            }
            foreach (FormulaFieldDefinition f in rpt.DataDefinition.FormulaFields)
            {
                // Formulas whose names start with '_' become a quoted literal of the label looked
                // up by the formula's name. The "Formula = " prefix is kept only if the old text
                // had it. For example, a label He said "hi" becomes "He said ""hi""".
                if ( (!string.IsNullOrEmpty(f.Name)) && (f.Name[0] == '_'))
                {
                    StringBuilder t = new StringBuilder();
                    if(f.Text == null)
                    {
                        // A null formula text stops translation with an exception that names the
                        // formula.
                        throw new Exception(string.Format(Resources.ErrFormulaNullValue,f.Name));
                    }
                    if (f.Text.StartsWith("formula", StringComparison.InvariantCultureIgnoreCase))
                    {
                        t.Append("Formula = ");
                    }
                    t.Append("\"" + dico.GetLibelle(f.Name, codeLangue).Replace("\"", "\"\"") + "\"");
                    f.Text = t.ToString();
                }
            }
        }

        /// <summary>
        /// Searches only the main report's formulas and returns the first name that matches while
        /// ignoring case under the current culture.
        /// </summary>
        private FormulaFieldDefinition GetFormula(string formulaName)
        {
            AssertReportOpened();
            foreach (FormulaFieldDefinition f in _report.DataDefinition.FormulaFields)
            {
                if(string.Equals(f.Name, formulaName,StringComparison.CurrentCultureIgnoreCase))
                {
                    return f;
                }
            }
            return null;
        }

        private void AssertReportOpenedAndDataPresent()
        {
            AssertReportOpened();
            // Only checks that AddData has run at least once. The names are not checked against
            // the report's tables.
            if (_data == null)
            {
                throw new DataException(Resources.ErrNoDataProvided);
            }
        }

        private void AssertReportOpened()
        {
            if (_report == null)
            {
                throw new DataException(Resources.ErrReportNotOpen);
            }
        }

        #region IDisposable Members

        ~Report()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            // Only the explicit Dispose call releases the document. The finalizer passes false and
            // does nothing. The data objects are released but not disposed.
            if (disposing)
            {
                if (_report != null)
                {
                    _report.Dispose();
                    _report = null;
                }
                
                _data = null;
            }
        }
        #endregion
    }
}
