/*
 * An object of the file that others refer to by its number, holding its value.
 */
namespace PdfToVector
{
    public class PdfIndirectObject
    {
        public PdfBase ObjectValue;

        public PdfIndirectObject(PdfBase ObjectValue)
        {
            this.ObjectValue = ObjectValue;
        }
    }
}
