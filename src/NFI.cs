/*
 * Holds one NumberFormatInfo whose decimal separator is always a period, whatever the current
 * culture.
 */
using PdfToVector;

namespace PdfToVector
{
    public static class NFI
    {
        internal static System.Globalization.NumberFormatInfo DecSep;
        static NFI()
        {
            DecSep = new System.Globalization.NumberFormatInfo();
            DecSep.NumberDecimalSeparator = ".";
        }
    }
 }
