/*
 * Maps export formats between three forms: a flag value becomes either a display resource string
 * or an ExportFormatEnum, and an ExportFormatEnum becomes the Crystal Reports ExportFormatType the
 * engine exports with. Chaining GetExportFormat and GetCrystalExportFormat turns a flag into an
 * engine format. Unmatched values never throw; they give an empty string, None or NoFormat.
 */
using CrystalDecisions.Shared;
using GardaLin.Core.Properties;

namespace GardaLin.Core
{
    public class ExportFormat
    {
        /// <summary>
        /// Returns the resource string for exactly one of seven formats; any other value falls to
        /// the default and yields an empty string.
        /// </summary>
        public static string FormatName(ExportFormatFlags singleFormat)
        {
            switch (singleFormat)
            {
                case ExportFormatFlags.Pdf:
                    return Resources.PdfFilter;
                case ExportFormatFlags.Html:
                    return Resources.Html40Filter;
                case ExportFormatFlags.Excel:
                    return Resources.ExcelFilter;
                case ExportFormatFlags.ExcelData:
                    return Resources.ExcelDataFilter;
                case ExportFormatFlags.Csv:
                    return Resources.CsvFilter;
                case ExportFormatFlags.Word:
                    return Resources.WordFilter;
                case ExportFormatFlags.Xml:
                    return Resources.XmlFilter;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Any value outside the seven cases gives ExportFormatEnum.None, which
        /// GetCrystalExportFormat in turn maps to NoFormat.
        /// </summary>
        public static ExportFormatEnum GetExportFormat(ExportFormatFlags formatFlag)
        {
            switch (formatFlag)
            {
                case ExportFormatFlags.Pdf:
                    return ExportFormatEnum.Pdf;
                case ExportFormatFlags.Html:
                    return ExportFormatEnum.Html;
                case ExportFormatFlags.Excel:
                    return ExportFormatEnum.Excel;
                case ExportFormatFlags.ExcelData:
                    return ExportFormatEnum.ExcelData;
                case ExportFormatFlags.Csv:
                    return ExportFormatEnum.Csv;
                case ExportFormatFlags.Word:
                    return ExportFormatEnum.Word;
                case ExportFormatFlags.Xml:
                    return ExportFormatEnum.Xml;
            }
            return ExportFormatEnum.None;
        }

        /// <summary>
        /// Most names match one to one, but ExcelData becomes ExcelRecord, Html becomes HTML40 and
        /// Word becomes WordForWindows.
        /// </summary>
        public static ExportFormatType GetCrystalExportFormat(ExportFormatEnum exportFormatEnum)
        {
            switch (exportFormatEnum)
            {
                case ExportFormatEnum.Pdf:
                    return ExportFormatType.PortableDocFormat;
                case ExportFormatEnum.Html:
                    return ExportFormatType.HTML40;
                case ExportFormatEnum.Excel:
                    return ExportFormatType.Excel;
                case ExportFormatEnum.ExcelData:
                    return ExportFormatType.ExcelRecord;
                case ExportFormatEnum.Csv:
                    return ExportFormatType.CharacterSeparatedValues;
                case ExportFormatEnum.Word:
                    return ExportFormatType.WordForWindows;
                case ExportFormatEnum.Xml:
                    return ExportFormatType.Xml;
            }
            return ExportFormatType.NoFormat;
        }
    }
}
