using System.Drawing.Printing;

namespace GardaLin.Core
{
    public static class PrinterHelper
    {
        public static PrinterSettings.StringCollection GetInstalledPrinters()
        {
            return PrinterSettings.InstalledPrinters;
        }

        public static string GetDefaultPrinterName()
        {
            var df = new PrinterSettings();
            return df.PrinterName;
        }

        /// <summary>
        /// An empty name is turned into null before the check, so it is treated the same as null
        /// and the default printer name is returned.
        /// </summary>
        public static string GetPrinterNameOrDefault(string printerName)
        {
            printerName = EmptyAsNull(printerName);
            var df = new PrinterSettings();
            var defaultPrinterName = df.PrinterName;
            // Reads the default name first, because assigning PrinterName changes what df reports
            // afterwards.
            df.PrinterName = printerName;
            return !string.IsNullOrEmpty(printerName) && df.IsValid ? printerName : defaultPrinterName;
        }

        /// <summary>
        /// Null or empty selects the system default printer, since PrinterName is never assigned a
        /// non-empty value then.
        /// </summary>
        public static PrinterSettings GetPrinterSettings(string printerName)
        {
            var printerSettings = new PrinterSettings();
            printerSettings.PrinterName = EmptyAsNull(printerName);
            return printerSettings;
        }

        public static bool IsValidPrinter(string printerName)
        {
            var printerSettings = GetPrinterSettings(printerName);
            return printerSettings.IsValid;
        }

        public static bool IsDefaultPrinter(string printerName)
        {
            var printerSettings = GetPrinterSettings(printerName);
            return printerSettings.IsDefaultPrinter;
        }

        /// <summary>
        /// Returns the paper sources of the given printer.
        /// </summary>
        /// <param name="printerName">The name of the printer.</param>
        /// <returns>The paper sources.</returns>
        public static PrinterSettings.PaperSourceCollection GetPaperSources(string printerName)
        {
            return GetPrinterSettings(printerName).PaperSources;
        }

        /// <summary>
        /// Returns the paper sizes of the given printer.
        /// </summary>
        /// <param name="printerName">The name of the printer.</param>
        /// <returns>The paper sizes.</returns>
        public static PrinterSettings.PaperSizeCollection GetPaperSizes(string printerName)
        {
            return GetPrinterSettings(printerName).PaperSizes;
        }

        /// <summary>
        /// Returns null for an empty source name or when no source matches. The name comparison is
        /// exact and case-sensitive.
        /// </summary>
        public static PaperSource GetPaperSource(string printerName, string paperSourceName)
        {
            if (string.IsNullOrEmpty(paperSourceName))
            {
                return null;
            }

            var paperSources = GetPrinterSettings(printerName).PaperSources;
            foreach (PaperSource paperSource in paperSources)
            {
                if (paperSource.SourceName == paperSourceName)
                {
                    return paperSource;
                }
            }

            return null;
        }

        public static PageSettings CreatePageSettings(PrinterSettings printerSettings)
        {
            return new PageSettings(printerSettings);
        }

        /// <summary>
        /// Return the <see cref="PaperSize"/> for the given printer and with the given raw kind.
        /// </summary>
        /// <param name="printerName">The printer name.</param>
        /// <param name="rawKind">The kind of paper size.</param>
        /// <returns>A <see cref="PaperSize"/> if exists, or <c>null</c> otherwise.</returns>
        public static PaperSize GetPaperSizeByRawKind(string printerName, int rawKind)
        {
            // The first size with the matching raw kind wins. Null means the printer has no such
            // size.
            var paperSizes = GetPrinterSettings(printerName).PaperSizes;
            foreach (PaperSize paperSize in paperSizes)
            {
                if (paperSize.RawKind == rawKind)
                {
                    return paperSize;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the best <see cref="PaperSize"/> for the printer name.
        /// </summary>
        /// <param name="printerName">The name if the printer.</param>
        /// <param name="width">The width of the paper</param>
        /// <param name="height">The height of the paper</param>
        /// <returns>A <see cref="PaperSize"/> that fits the data provided.</returns>
        public static PaperSize GetBestPaperSize(string printerName, int width, int height)
        {
            var printerSettings = GetPrinterSettings(printerName);

            return GetBestPaperSize(printerSettings, width, height);
        }

        /// <summary>
        /// Returns the best <see cref="PaperSize"/> for the printer name.
        /// </summary>
        /// <param name="printerSettings">The printer settings</param>
        /// <param name="width">The width of the paper</param>
        /// <param name="height">The height of the paper</param>
        /// <returns>A <see cref="PaperSize"/> that fits the data provided.</returns>
        public static PaperSize GetBestPaperSize(PrinterSettings printerSettings, int width, int height)
        {
            // Both the request and each paper are reduced to short and long sides, so portrait and
            // landscape match alike. For example, 1100x850 becomes 850 by 1100.
            var lmin = width < height ? width : height;
            var lmax = width > height ? width : height;

            PaperSize ret = null;

            foreach (PaperSize paperSize in printerSettings.PaperSizes)
            {
                var plmin = paperSize.Lower();
                var plmax = paperSize.Higher();

                // A paper is skipped if either side is smaller than the request; it must contain
                // the whole area.
                if (plmin < lmin || plmax < lmax)
                {
                    continue;
                }

                // Keeps the paper with the smallest area, whatever the order the sizes are listed.
                // For example, 900x1200 is kept over 1000x1100, before or after it.
                if (ret == null || plmin * plmax < ret.Lower() * ret.Higher())
                {
                    ret = paperSize;
                }
            }

            // Null when no paper is large enough or the printer lists no sizes.
            return ret;
        }

        private static string EmptyAsNull(string printerName)
        {
            return string.IsNullOrEmpty(printerName) ? null : printerName;
        }
    }
}
