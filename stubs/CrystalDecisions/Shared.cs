// Stand-in for the report engine's runtime (CrystalDecisions.Shared): only the members that
// GardaLin.Core calls. See README.
namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        NoFormat = 0,
        CrystalReport = 1,
        RichText = 2,
        WordForWindows = 3,
        Excel = 4,
        PortableDocFormat = 5,
        HTML32 = 6,
        HTML40 = 7,
        ExcelRecord = 8,
        EditableRTF = 10,
        Xml = 12,
        CharacterSeparatedValues = 13
    }

    /// <summary>Paper sizes; the value is the printer's raw paper kind, 0 the printer's default.</summary>
    public enum PaperSize
    {
        DefaultPaperSize = 0,
        PaperLetter = 1,
        PaperLegal = 5,
        PaperA3 = 8,
        PaperA4 = 9,
        PaperA5 = 11
    }

    public enum PaperOrientation
    {
        DefaultPaperOrientation = 0,
        Portrait = 1,
        Landscape = 2
    }

    public enum ReportObjectKind
    {
        FieldObject = 1,
        TextObject = 2,
        LineObject = 3,
        BoxObject = 4,
        SubreportObject = 5,
        FieldHeadingObject = 11
    }

    /// <summary>Page margins in twips.</summary>
    public struct PageMargins
    {
        public int leftMargin;
        public int topMargin;
        public int rightMargin;
        public int bottomMargin;

        public PageMargins(int leftMargin, int topMargin, int rightMargin, int bottomMargin)
        {
            this.leftMargin = leftMargin;
            this.topMargin = topMargin;
            this.rightMargin = rightMargin;
            this.bottomMargin = bottomMargin;
        }
    }
}
