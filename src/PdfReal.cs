/*
 * Holds a real number, written out as a PDF number: fixed notation with a period.
 */
namespace PdfToVector
{
    public class PdfReal : PdfBase
    {
        public double RealValue;

        public override string ToString()
        {
            // Fixed notation with a period whatever the culture, for example 0.5 as "0.5" and 1E-05 as
            // "0.00001".
            return RealValue.ToString("0.###############", NFI.DecSep);
        }

        public PdfReal(double RealValue)
        {
            this.RealValue = RealValue;
        }

        public override string TypeToString()
        {
            return "Real";
        }
    }
}
