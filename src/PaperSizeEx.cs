using System.Drawing.Printing;

namespace GardaLin.Core
{
    /// <summary>
    /// Some extensions to <see cref="PaperSize"/>.
    /// </summary>
    public static class PaperSizeEx
    {
        /// <summary>
        /// Returns the low value between width and height.
        /// </summary>
        /// <param name="paperSize">the <see cref="PaperSize"/>.</param>
        /// <returns>The low value between width and height.</returns>
        public static int Lower(this PaperSize paperSize)
        {
            // On a tie, as with a square sheet, Height is returned, which has the same value.
            return paperSize.Width < paperSize.Height ? paperSize.Width : paperSize.Height;
        }

        /// <summary>
        /// Returns the higher value between width and height.
        /// </summary>
        /// <returns>The higher value between width and height.</returns>
        public static int Higher(this PaperSize paperSize)
        {
            // Lower and Higher together let a size be compared whatever its orientation.
            return paperSize.Width > paperSize.Height ? paperSize.Width : paperSize.Height;
        }
    }
}
