/*
 * Holds an indirect reference by object number only.
 */
namespace PdfToVector
{
    public class PdfRef : PdfBase
    {
        public int ObjNoValue;

        public override string ToString()
        {
            // The generation is always written as 0, so 12 becomes "12 0 R".
            return ObjNoValue.ToString() + " 0 R";
        }

        public PdfRef(int ObjNoValue)
        {
            this.ObjNoValue = ObjNoValue;
        }

        public override string TypeToString()
        {
            return "Reference";
        }
    }
}
