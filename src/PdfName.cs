/*
 * Holds a name value as a plain string and returns it unchanged from ToString.
 */
namespace PdfToVector
{
    public class PdfName : PdfBase
    {
        public string NameValue;

        public override string ToString()
        {
            return NameValue;
        }

        public PdfName(string NameValue)
        {
            this.NameValue = NameValue;
        }

        public override string TypeToString()
        {
            return "Name";
        }
    }
}
