/*
 * Holds a hexadecimal string exactly as given. The show-text operators pass it to PdfText.GetText
 * before drawing.
 */
namespace PdfToVector
{
    public class PdfHex : PdfBase
    {
        public string HexStrValue;                  // The contents are hexadecimal, not compressed 

        public override string ToString()
        {
            // Returned unchanged, without converting the hex digits.
            return HexStrValue;
        }

        public PdfHex(string HexStrValue)
        {
            this.HexStrValue = HexStrValue;
        }

        public override string TypeToString()
        {
            return "Hex String";
        }
    }
}
