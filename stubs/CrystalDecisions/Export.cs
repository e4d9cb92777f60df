// Stand-in for the report engine's runtime: ExportToDisk writes each format from the rendered
// pages and the bound rows. See README.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public partial class ReportDocument
    {
        /// <summary>
        /// Excel and ExcelRecord give tab-separated text, WordForWindows gives RTF and Xml gives
        /// the bound tables as a DataSet, whereas the real engine writes native spreadsheet and
        /// Word files from the laid-out report; any other value, such as NoFormat, throws
        /// ArgumentException.
        /// </summary>
        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            switch (formatType)
            {
                case ExportFormatType.PortableDocFormat:
                    File.WriteAllBytes(fileName, ToPdf());
                    break;
                case ExportFormatType.HTML40:
                    File.WriteAllText(fileName, ToHtml(), Encoding.UTF8);
                    break;
                case ExportFormatType.CharacterSeparatedValues:
                    File.WriteAllText(fileName, ToSeparated(",", true), Encoding.UTF8);
                    break;
                case ExportFormatType.Excel:
                case ExportFormatType.ExcelRecord:
                    File.WriteAllText(fileName, ToSeparated("\t", false), Encoding.UTF8);
                    break;
                case ExportFormatType.WordForWindows:
                    File.WriteAllText(fileName, ToRtf(), Encoding.ASCII);
                    break;
                case ExportFormatType.Xml:
                    ToDataSet().WriteXml(fileName);
                    break;
                default:
                    throw new ArgumentException("Export format not supported: " + formatType, nameof(formatType));
            }
        }

        /// <summary>One PDF page per rendered page, in Helvetica 10 pt, 12 pt a line.</summary>
        private byte[] ToPdf()
        {
            // The PDF holds only text in the standard Helvetica font, with characters outside
            // Latin-1 and control characters written as '?', unlike the real export, which
            // reproduces the report's layout and fonts.
            List<List<string>> pages = GetPages();
            float width = PageWidthTwips / 20f;
            float height = PageHeightTwips / 20f;
            float left = PrintOptions.PageMargins.leftMargin / 20f;
            float top = height - PrintOptions.PageMargins.topMargin / 20f;
            var objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            var kids = new StringBuilder();
            for (int i = 0; i < pages.Count; i++)
            {
                kids.AppendFormat("{0} 0 R ", 4 + 2 * i);
            }
            objects.Add(string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>", kids, pages.Count));
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                var content = new StringBuilder();
                content.AppendFormat(CultureInfo.InvariantCulture, "BT /F1 10 Tf 12 TL {0:0.##} {1:0.##} Td\n", left, top - 10);
                foreach (string line in pages[i])
                {
                    content.Append("(").Append(PdfEscape(line)).Append(") Tj T*\n");
                }
                content.Append("ET");
                objects.Add(string.Format(CultureInfo.InvariantCulture,
                    "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0:0.##} {1:0.##}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>",
                    width, height, 5 + 2 * i));
                objects.Add(string.Format("<< /Length {0} >>\nstream\n{1}\nendstream", content.Length, content));
            }

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]);
            }
            int xref = pdf.Length;
            pdf.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Count + 1);
            foreach (int o in offsets)
            {
                pdf.AppendFormat("{0:0000000000} 00000 n \n", o);
            }
            pdf.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Count + 1, xref);
            // Every character was reduced to one byte by PdfEscape, so offsets are byte offsets.
            var bytes = new byte[pdf.Length];
            for (int i = 0; i < pdf.Length; i++)
            {
                bytes[i] = (byte)pdf[i];
            }
            return bytes;
        }

        private static string PdfEscape(string text)
        {
            var b = new StringBuilder();
            foreach (char c in text ?? string.Empty)
            {
                if (c == '(' || c == ')' || c == '\\')
                {
                    b.Append('\\').Append(c);
                }
                else if (c < 32 || c > 255)
                {
                    b.Append('?');
                }
                else if (c > 126)
                {
                    b.Append('\\').Append(Convert.ToString(c, 8));
                }
                else
                {
                    b.Append(c);
                }
            }
            return b.ToString();
        }

        private string ToHtml()
        {
            var b = new StringBuilder();
            b.Append("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>")
             .Append(WebUtility.HtmlEncode(SummaryInfo.ReportTitle ?? Name)).Append("</title></head>\n<body>\n");
            foreach (List<string> page in GetPages())
            {
                b.Append("<div class=\"page\">\n");
                foreach (string line in page)
                {
                    b.Append("<p>").Append(WebUtility.HtmlEncode(line)).Append("</p>\n");
                }
                b.Append("</div>\n<hr>\n");
            }
            return b.Append("</body>\n</html>\n").ToString();
        }

        /// <summary>For each bound table, a line of column names, then one line per row.</summary>
        private string ToSeparated(string separator, bool quote)
        {
            var b = new StringBuilder();
            foreach (DataTable t in BoundTables())
            {
                var fields = new List<string>();
                foreach (DataColumn c in t.Columns)
                {
                    fields.Add(Field(c.ColumnName, separator, quote));
                }
                b.Append(string.Join(separator, fields)).Append("\r\n");
                foreach (DataRow r in t.Rows)
                {
                    fields.Clear();
                    foreach (object o in r.ItemArray)
                    {
                        fields.Add(Field(Convert.ToString(o, CultureInfo.CurrentCulture), separator, quote));
                    }
                    b.Append(string.Join(separator, fields)).Append("\r\n");
                }
            }
            return b.ToString();
        }

        private static string Field(string value, string separator, bool quote)
        {
            if (quote && (value.Contains(separator) || value.Contains("\"") || value.Contains("\n")))
            {
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return quote ? value : value.Replace(separator, " ");
        }

        private string ToRtf()
        {
            var b = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs20" + "\n");
            List<List<string>> pages = GetPages();
            for (int i = 0; i < pages.Count; i++)
            {
                if (i > 0)
                {
                    b.Append(@"\page" + "\n");
                }
                foreach (string line in pages[i])
                {
                    foreach (char c in line)
                    {
                        if (c == '\\' || c == '{' || c == '}')
                        {
                            b.Append('\\').Append(c);
                        }
                        else if (c > 127)
                        {
                            b.Append(@"\u").Append((int)c).Append('?');
                        }
                        else
                        {
                            b.Append(c);
                        }
                    }
                    b.Append(@"\par" + "\n");
                }
            }
            return b.Append("}").ToString();
        }

        private DataSet ToDataSet()
        {
            var ds = new DataSet(string.IsNullOrEmpty(Name) ? "Report" : Name);
            foreach (DataTable t in BoundTables())
            {
                DataTable copy = t.Copy();
                if (ds.Tables.Contains(copy.TableName))
                {
                    copy.TableName += ds.Tables.Count;
                }
                ds.Tables.Add(copy);
            }
            return ds;
        }
    }
}
