/*
 * A PDF rectangle, [left bottom right top], as given in the file.
 */
namespace PdfToVector
{
    public class PdfRectangle
    {
        public double Left, Bottom, Right, Top;

        public PdfRectangle(double Left, double Bottom, double Right, double Top)
        {
            this.Left = Left;
            this.Bottom = Bottom;
            this.Right = Right;
            this.Top = Top;
        }
    }
}
