/*
 * Holds a real number, written out in the general numeric format.
 */
namespace PdfToVector
{
    public class PdfReal : PdfBase
    {
        public double RealValue;

        public override string ToString()
        {
            // "G" gives the shorter of fixed or exponent notation, for example 0.5 as "0.5".
            return RealValue.ToString("G");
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
