/*
 * Wraps a SaveFileDialog for choosing where and in which format a report is exported. A filter
 * list is built from AllowedFormats on first need, together with a parallel list of the export
 * format behind each filter entry. ShowDialog maps the chosen filter index back through that list
 * to SelectedFormat. Set AllowedFormats before reading FilterString or calling ShowDialog, because
 * both lists are built once and then reused.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using GardaLin.Core.Properties;


namespace GardaLin.Core
{
    public class ExportReportDialog : IDisposable
    {
        /// <summary>
        /// Holds one format per filter entry, in the same order, so a filter index can be turned
        /// back into a format.
        /// </summary>
        private List<ExportFormatEnum> _filterFormats;
        private string _filterString;

        public ExportReportDialog()
        {
            AllowedFormats = ExportFormatFlags.All;
        }

        public string FileName { get; set; }
        public ExportFormatFlags AllowedFormats { get; set; }
        public ExportFormatEnum SelectedFormat { get; private set; }

        public string FilterString
        {
            get
            {
                // Null means the filter has not been built yet. If no flag is allowed, an empty
                // string is built and cached.
                if(_filterString == null)
                {
                    BuildFilterString();
                }
                return _filterString;
            }
        }

        public DialogResult ShowDialog()
        {
            using(SaveFileDialog f = new SaveFileDialog())
            {
                f.Title = Resources.ExportTheReport;
                f.AutoUpgradeEnabled = true;
                f.FileName = FileName;
                f.AddExtension = true;
                f.CheckPathExists = true;
                f.OverwritePrompt = true;
                f.Filter = FilterString;
                DialogResult d = f.ShowDialog();
                if(d == DialogResult.OK)
                {
                    FileName = f.FileName;
                    // FilterIndex is 1-based, so picking the second entry gives index 1. On
                    // cancel, FileName and SelectedFormat keep their earlier values.
                    SelectedFormat = _filterFormats[f.FilterIndex -1];
                }
                return d;
            }
        }

        private void BuildFilterString()
        {
            _filterFormats = new List<ExportFormatEnum>();
            StringBuilder b = new StringBuilder();
            foreach (ExportFormatFlags ff in Enum.GetValues(typeof(ExportFormatFlags)))
            {
                // All is skipped because it is the combination of the others. Enum.GetValues
                // yields values in ascending numeric order, which fixes the order of the entries.
                if( (ff != ExportFormatFlags.All) && ( (AllowedFormats & ff) != 0))
                {
                    if(b.Length > 0)
                    {
                        b.Append("|");
                    }
                    b.Append(ExportFormat.FormatName(ff));
                    _filterFormats.Add(ExportFormat.GetExportFormat(ff));
                }
            }
            _filterString = b.ToString();
        }


        #region IDisposable Members
        ~ExportReportDialog()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Only the format list is dropped. The finalizer passes false, so it does nothing.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(_filterFormats!=null)
                {
                    _filterFormats = null;
                }
            }
        }
        #endregion
    }
}
