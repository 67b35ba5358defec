/*
 * Holds a string value as given. The show-text operators skip its first and last characters as
 * delimiters.
 */
namespace PdfToVector
{
    public class PdfStr : PdfBase
    {
        public string StrValue;

        public override string ToString()
        {
            return StrValue;
        }

        public PdfStr(string StrValue)
        {
            this.StrValue = StrValue;
        }

        public override string TypeToString()
        {
            return "String";
        }
    }
}
