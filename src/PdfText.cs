/*
 * Turns the string operands of PDF show-text operators into readable text. GetStr takes the
 * literal or hex value of a PdfStr or PdfHex and passes it to GetText. For a literal string,
 * GetText resolves backslash escapes. For a hex string it tries three things in turn: a UTF-16
 * decode when the data starts with FEFF, backslash-separated codes mapped through the current font
 * (GetFromString), and finally the fixed code tables (GetFromMap). The tables are static and
 * shared by all callers, and the static constructor gathers them into m_Maps, whose order sets
 * lookup priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ilLIB = ILVSLib.ilLIB;

namespace PdfToVector
{
    /// <summary>Pdf text description</summary>
    public static class PdfText
    {
        #region Data members
        /// <summary>
        /// Tables searched by GetFromMap, filled in the static constructor. The first table holding
        /// a key wins, so a key present in two tables, such as 0006 in both m_FrMap and
        /// m_StandardCharsMap, resolves to the m_FrMap entry.
        /// </summary>
        static Dictionary<string, string>[] m_Maps = null;
        /// <summary>codes from http://www.cjtrain.com/CNtools/Unicode_GREEK_EXT.htm</summary>
        static Dictionary<string, string> m_GrMap = new Dictionary<string, string>()
        {
                { "01f9", "Α" },
                { "01fa", "Β" },
                { "012b", "Γ" },
                { "01fb", "Δ" },
                { "01fc", "Ε" },
                { "01fd", "Ζ" },
                { "01fe", "Η" },
                { "012c", "Θ" },
                { "01ff", "Ι" },
                { "0200", "Κ" },
                { "0201", "Λ" },
                { "0202", "Μ" },
                { "0203", "Ν" },
                { "0204", "Ξ" },
                { "0205", "Ο" },
                { "0206", "Π" },
                { "0207", "Ρ" },
                { "0208", "Σ" },
                { "0209", "Τ" },
                { "020a", "Υ" },
                { "012d", "Φ" },
                { "020b", "Χ" },
                { "020c", "Ψ" },
                { "020d", "Ω" },
                { "012e", "α" },
                { "0215", "β" },
                { "0216", "γ" },
                { "012f", "δ" },
                { "0130", "ε" },
                { "0217", "ζ" },
                { "0218", "η" },
                { "0219", "θ" },
                { "021a", "ι" },
                { "021b", "κ" },
                { "021c", "λ" },
                { "021d", "μ" },
                { "021e", "ν" },
                { "021f", "ξ" },
                { "0220", "ο" },
                { "028c", "π" },
                { "0221", "ρ" },
                { "0131", "σ" },
                { "0132", "τ" },
                { "0223", "υ" },
                { "0133", "φ" },
                { "0224", "χ" },
                { "0225", "ψ" },
                { "0226", "ω" },
                { "0210", "ά" },
                { "0211", "έ" },
                { "0212", "ή" },
                { "0213", "ί" },
                { "0229", "ό" },
                { "022a", "ύ" },
                { "022b", "ώ" },
                { "0227", "ϊ" },
                { "0228", "ϋ" },
                { "0222", "ς" }
        };
        /// <summary>codes from http://www.cjtrain.com/CNtools/Unicode_Control.htm</summary>
        static Dictionary<string, string> m_StandardCharsMap = new Dictionary<string, string>()
        {
                { "0013", "0" },
                { "0014", "1" },
                { "0015", "2" },
                { "0016", "3" },
                { "0017", "4" },
                { "0018", "5" },
                { "0019", "6" },
                { "001a", "7" },
                { "001b", "8" },
                { "001c", "9" },
                { "0003", " " },
                { "0011", "." },
                { "000f", "," },
                { "0061", "~" },
                { "0004", "!" },
                { "0023", "@" },
                { "0006", "#" },
                { "0007", "$" },
                { "0008", "%" },
                { "0041", "^" },
                { "0009", "&" },
                { "000d", "*" },
                { "000b", "(" },
                { "000c", ")" },
                { "001f", "<" },
                { "0021", ">" },
                { "005e", "{" },
                { "0060", "}" },
                { "003e", "[" },
                { "0040", "]" },
                { "0022", "?" },
                { "0012", "/" },
                { "001e", ";" },
                { "0010", "-" },
                { "000e", "+" },
                { "0020", "=" },
                { "003f", "\\" },
                { "001d", ":" },
                { "000a", "'" },
                { "00f0", "²" },
                { "0093", "±" },
                { "008b", "©" },
                { "0078", "•" },
                { "0005", "\"" },
                { "00b6", "’" },
                { "00ab", "…" },
                { "00b4", "”" },
                { "00d7", "~" },
                { "00c5", "‰" },
                { "00bc", "€" },
                { "008c", "™" },
                { "00c3", "‚" },
                { "0082", "†" },
                { "00c1", "‡" },
                { "00d6", "ˆ" },
                { "00c4", "„" },
                { "00b5", "‘" },
                { "00a6", "ƒ" },
                { "00b2", "—" },
                { "0042", "_" },
                { "0091", "0" }
        };
        /// <summary>codes from chars</summary>
        static Dictionary<string, string> m_EnMap = new Dictionary<string, string>()
        {
                { "0024", "A" },
                { "0025", "B" },
                { "0026", "C" },
                { "0027", "D" },
                { "0028", "E" },
                { "0029", "F" },
                { "002a", "G" },
                { "002b", "H" },
                { "002c", "I" },
                { "002d", "J" },
                { "002e", "K" },
                { "002f", "L" },
                { "0030", "M" },
                { "0031", "N" },
                { "0032", "O" },
                { "0033", "P" },
                { "0034", "Q" },
                { "0035", "R" },
                { "0036", "S" },
                { "0037", "T" },
                { "0038", "U" },
                { "0039", "V" },
                { "003a", "W" },
                { "003b", "X" },
                { "003c", "Y" },
                { "003d", "Z" },
                { "0044", "a" },
                { "0045", "b" },
                { "0046", "c" },
                { "0047", "d" },
                { "0048", "e" },
                { "0049", "f" },
                { "004a", "g" },
                { "004b", "h" },
                { "004c", "i" },
                { "004d", "j" },
                { "004e", "k" },
                { "004f", "l" },
                { "0050", "m" },
                { "0051", "n" },
                { "0052", "o" },
                { "0053", "p" },
                { "0054", "q" },
                { "0055", "r" },
                { "0056", "s" },
                { "0057", "t" },
                { "0058", "u" },
                { "0059", "v" },
                { "005a", "w" },
                { "005b", "x" },
                { "005c", "y" },
                { "005d", "z" }
        };
        /// <summary>codes from chars</summary>
        static Dictionary<string, string> m_FrMap = new Dictionary<string, string>()
        {
                { "0070", "é" },
                { "0006", "â" },
                { "006f", "ç" }
        };
        #endregion

        #region Main
        /// <summary>Constructor</summary>
        static PdfText()
        {
            // Greek first, then English, French and the standard characters table; reordering
            // changes which value a shared key returns.
            m_Maps = new Dictionary<string, string>[] { m_GrMap, m_EnMap, m_FrMap, m_StandardCharsMap };
        }
        /// <summary>Convert a Hex string ti bytes</summary>
        /// <param name="hex">String</param>
        /// <returns>bytes</returns>
        private static byte[] HexStringToByteArray(string hex)
        {
            // Each pair of hex digits becomes one byte, so "00410042" gives {0x00, 0x41, 0x00,
            // 0x42}. An odd-length string makes the last Substring run past the end and throw, and
            // a non-hex digit makes Convert.ToByte throw.
            int NumberChars = hex.Length;
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }
        /// <summary>convert hex coded string to string</summary>
        /// <param name="str">string in hex</param>
        /// <returns>unicode string</returns>
        private static string UnicodeHexToStr(string str)
        {
            byte[] bytes = HexStringToByteArray(str);
            // Swaps each byte pair so big-endian UTF-16 data becomes the little-endian order
            // Encoding.Unicode reads. For example, {0x00,0x41,0x00,0x42} becomes
            // {0x41,0x00,0x42,0x00}, which decodes to "AB". A trailing odd byte is left in place.
            for (int i = 0; i < bytes.Length/2; i++)
            {
                byte c = bytes[2*i];
                bytes[2 * i] = bytes[ 2 * i+1];
                bytes[ 2 * i+1]= c;
            }
            return Encoding.Unicode.GetString(bytes);
        }
        /// <summary>Get string from pdf</summary>
        /// <param name="pdfOperatorsInterpreter">Intperpreter, if null no mapping possible</param>
        /// <param name="obj">Pdf object</param>
        /// <returns>String</returns>
        public static string GetStr(PdfOperatorsInterpreter pdfOperatorsInterpreter, PdfBase obj)
        {
            // A missing operand yields empty text rather than an exception.
            if (obj == null)
                return "";
            // Any object that is neither PdfStr nor PdfHex gives an empty string, which GetText
            // turns straight into "".
            string str = (obj is PdfStr) ? (obj as PdfStr).StrValue : ((obj is PdfHex) ?(obj as PdfHex).HexStrValue:"");
            return GetText(pdfOperatorsInterpreter, str, obj is PdfHex);
        }
        /// <summary>Get text string from pdf string</summary>
        /// <param name="pdfOperatorsInterpreter">Intperpreter, if null no mapping possible</param>
        /// <param name="txt">Text taken from a pdf</param>
        /// <param name="inHex">True if the string is in Hex</param>
        /// <returns>Interpreted text, empty if cannot (uses first Hex info)</returns>
        public static string GetText(PdfOperatorsInterpreter pdfOperatorsInterpreter, string txt, bool inHex)
        {
            if (string.IsNullOrEmpty(txt))
                return "";
            // Drops the first and last characters when the text starts with '<', so "<FEFF0041>"
            // becomes "FEFF0041"; a bare "<>" is too short and is kept as is.
            if ((txt.Length > 2) && (txt[0] == '<'))
                txt = txt.Substring(1, txt.Length-2);
            string res = "";
            if (inHex)
            {
                // A leading FEFF, in either case, marks UTF-16 text, which is decoded after those
                // four digits. Otherwise backslash codes are tried, and only if they give nothing
                // are the fixed tables used.
                if (txt.IndexOf("FEFF", StringComparison.InvariantCultureIgnoreCase) == 0)
                    res = UnicodeHexToStr(txt.Substring(4, txt.Length - 4));
                else  if (!GetFromString(pdfOperatorsInterpreter, txt, ref res))
                    res = GetFromMap(txt);
            }
            else
            {
                // The escapes the show-text operators leave: \ddd is an octal character code, and before
                // any other character, a backslash among them, the backslash is dropped
                res = Regex.Replace(txt, @"\\(?:([0-7]{1,3})|(.))", m => m.Groups[1].Success ?
                    ((char)Convert.ToInt32(m.Groups[1].Value, 8)).ToString() : m.Groups[2].Value, RegexOptions.Singleline);
            }
            return res;
        }
        /// <summary>Transform non ascii string to string</summary>
        /// <param name="pdfOperatorsInterpreter">Intperpreter, if null no mapping possible</param>
        /// <param name="txt">Text taken from a pdf</param>
        /// <param name="res">Translated string, empty if cannot</param>
        /// <returns>True if succeed</returns>
        private static bool GetFromString(PdfOperatorsInterpreter pdfOperatorsInterpreter, string txt, ref string res)
        {
            res = "";
            // Without a backslash there are no codes to read, so the caller falls back to the
            // tables.
            if (txt.IndexOf("\\") == -1)
                return false;
            // Each piece after a backslash is read as an octal-style code followed by literal
            // text. The piece before the first backslash goes through the same steps, so leading
            // digits there are mapped too.
            string []strs = txt.Split('\\');
            foreach (string str in strs)
            {
                if (string.IsNullOrEmpty(str))
                    continue;
                string s1 = str;
                // Strips at most three leading zeros. A piece of "000" loses all three and then
                // adds nothing to the result.
                for (int i = 0; i < 3; i++)
                    if ((s1.Length > 0) && (s1[0] == '0'))
                        s1=s1.Remove(0, 1);
                // The code is only read when at most two zeros were stripped, so the zeros plus
                // the digits collected below never exceed three characters.
                if (str.Length - s1.Length <= 2)
                {
                    string s2 = "";
                    for (int i = 0; i < s1.Length; i++)
                        if ((s1[i] >= '0') && (s1[i] <= '7'))
                        {
                            s2 += s1.Substring(i, 1);
                            // Stops once zeros and digits total three. For "0101x", one zero is
                            // stripped, "10" is collected, and "1x" is left as literal text.
                            if (s2.Length + str.Length - s1.Length == 3)
                                break;
                        }
                        else
                            break;
                    // The digit string is converted to an int and mapped through the current font;
                    // with no interpreter a "?" stands in for the character.
                    if (!string.IsNullOrEmpty(s2))
                    {
                        s1 = s1.Remove(0, s2.Length);
                        res += (pdfOperatorsInterpreter == null)? "?" : pdfOperatorsInterpreter.GraphicsState.TextState.Font.MapChar(Convert.ToInt32(s2));
                    }
                }
                if (string.IsNullOrEmpty(s1))
                    continue;
                // Whatever follows the code is copied unchanged, so for a piece "12ab" the text
                // "ab" comes after the mapped code 12.
                for (int i = 0; i < s1.Length; i++)
                    res += s1[i];
            }
            // Success means some text was produced, even if it is only "?" placeholders.
            return !string.IsNullOrEmpty(res);
        }
        /// <summary>Test all the maps</summary>
        /// <param name="txt">Text</param>
        /// <returns>Mapped text</returns>
        private static string GetFromMap(string txt)
        {
            if (txt == "")
                return "";
            // In DevMode the raw hex is returned so it can be seen; otherwise the text is dropped
            // as unreadable.
            if (txt.Length % 4 != 0)  // 4 hex chars => 2 bytes, maps are using bytes -> run to the end
                return ilLIB.DevMode ? txt : "";
            string res = "";
            int neg = 0;
            for (int i = 0; i < txt.Length; i += 4)
            {
                string val = "";
                // Lowercased because every table key uses lowercase hex digits.
                string part = txt.Substring(i, 4).ToLower();
                // TryGetValue leaves val null on a miss, so the empty check below catches groups
                // found in no table.
                for (int j = 0; j < m_Maps.Length; j++)
                    if (m_Maps[j].TryGetValue(part, out val))
                        break;
                // An unknown group is kept as "?" plus its four digits and counted as a miss.
                if (string.IsNullOrEmpty(val))
                {
                    neg++;
                    res += "?"+part;
                    continue;
                }
                res += val;
            }
            if (!ilLIB.DevMode)
            {
                // Share of groups that missed. Outside DevMode, anything above 10 percent discards
                // the whole string: 2 misses out of 12 groups (16.7%) returns "", while 2 out of
                // 20 (exactly 10%) keeps the text with its "?" markers.
                double f1 = (neg * 100.0) / (txt.Length / 4.0);
                if (f1 > 10)
                    return "";  // Any greek encoding
            }
            return res;
        }
        #endregion
    }
}
