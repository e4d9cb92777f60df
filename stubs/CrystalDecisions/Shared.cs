// Stand-in for the report engine's runtime (CrystalDecisions.Shared): only the members that
// GardaLin.Core calls. See README.
namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        NoFormat = 0,
        WordForWindows = 3,
        Excel = 4,
        PortableDocFormat = 5,
        HTML40 = 7,
        ExcelRecord = 8,
        Xml = 12,
        CharacterSeparatedValues = 13
    }

    /// <summary>Paper sizes; the value is the printer's raw paper kind, 0 the printer's default.</summary>
    public enum PaperSize
    {
        DefaultPaperSize = 0
    }

    public enum PaperOrientation
    {
        DefaultPaperOrientation = 0,
        Portrait = 1,
        Landscape = 2
    }

    public enum ReportObjectKind
    {
        TextObject = 2,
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
