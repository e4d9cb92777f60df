/*
 * Defines paper orientation choices and export formats, the formats both as single sequential
 * values and as bit flags that can be combined.
 */
using System;

namespace GardaLin.Core {
    public enum CrPaperOrientation {
        Automatic = -1,
        PrinterDefault = 0,
        Portrait = 1,
        Landscape = 2
    }

    public enum ExportFormatEnum {
        None = 0,
        Pdf = 1,
        Html = 2,
        Excel = 3,
        ExcelData = 4,
        Csv = 5,
        Word = 6,
        Xml = 7
    }

    [Flags]
    public enum ExportFormatFlags {
        None = 0,
        Pdf = 1,
        Html = 2,
        Excel = 4,
        ExcelData = 8,
        Csv = 16,
        Word = 32,
        Xml = 64,
        /// <summary>
        /// 0x7F is 127, the sum of all seven format bits from 1 through 64.
        /// </summary>
        All = 0x7F
    }
}
