/*
 * Holds a content-stream operator as an Operator value and writes out its text code through
 * PdfParser.OperatorCode.
 */
namespace PdfToVector
{
    public class PdfOp : PdfBase
    {
        public Operator OpValue;

        public override string ToString()
        {
            // The text form comes from PdfParser's mapping, not from any stored string.
            return PdfParser.OperatorCode(OpValue);
        }

        public PdfOp(Operator OpValue)
        {
            this.OpValue = OpValue;
        }

        public override string TypeToString()
        {
            return "Operator";
        }
    }
}
