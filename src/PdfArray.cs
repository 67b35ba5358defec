/*
 * Holds an array of PDF objects and writes them out in bracket form. It breaks lines at about 80
 * characters and adds a space only where neither side is a delimiter.
 */
using System.Text;

namespace PdfToVector
{
    public class PdfArray : PdfBase
    {
        public PdfBase[] ArrayValue;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("[");
            int LastNewLine = 0;

            foreach (PdfBase obj in ArrayValue)
            {
                // Each element must write out as a non-empty string, because its first character
                // is checked below.
                string Value = obj.ToString();

                // Measured from the last line break, so each line holds about 80 characters. A
                // break replaces the separating space rather than adding to it.
                if (sb.Length + Value.Length > LastNewLine + 80)
                {
                    sb.Append('\n');
                    LastNewLine = sb.Length;
                }

                else if (!PdfParser.IsDelimiter(Value[0]) && !PdfParser.IsDelimiter(sb[sb.Length - 1]))
                    sb.Append(' ');

                sb.Append(Value);
            }

            sb.Append("]");

            return sb.ToString();
        }

        public PdfArray(PdfBase[] ArrayValue)
        {
            this.ArrayValue = ArrayValue;
        }

        public override string TypeToString()
        {
            return "Array";
        }
    }
}
