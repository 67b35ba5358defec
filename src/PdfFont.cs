/*
 * Reads one font resource of a PDF page and answers two questions about text drawn with it: which
 * Unicode text a character code stands for, and how far each glyph advances. The constructor first
 * fills a width table, from the font's /Widths array or, for composite fonts, from the /W array of
 * its single descendant font. It then parses the bfchar and bfrange blocks of the ToUnicode stream
 * into a code-to-text map and a reverse map. The font dictionary, the ToUnicode text and the
 * fallback widths are each looked up lazily and cached. MapString and MapChar read the forward
 * map, while GetCharacterPositions reads the width table and the reverse map.
 */
using ILStandardLIB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PdfToVector
{
    public class PdfFont
    {

        /// <summary>
        /// Subtype names keep their leading slash because they are matched against the text of PDF
        /// name objects.
        /// </summary>
        private const string stType0 = "/Type0";
        private const string stType1 = "/Type1";
        private const string stMMType1 = "/MMType1";
        private const string stType3 = "/Type3";
        public const string stTrueType = "/TrueType";
        
        private const string stCIDFontType0 = "/CIDFontType0";
        private const string stCIDFontType2 = "/CIDFontType2";

        // Character codes and CIDs are limited to two bytes
        private const Int32 MaxCharCode = 0xFFFF;

        private PdfPage m_PdfPage = null;
        private PdfDictionary m_FontDict = null;

        /// <summary>
        /// Forward map from a character code to the Unicode text the ToUnicode stream gives it; the
        /// first mapping seen for a code wins.
        /// </summary>
        private Dictionary<Int32, string> m_CMap = null;
        /// <summary>
        /// Reverse map from the first UTF-16 unit of a mapped string back to the code that produced
        /// it; when several codes give the same character, the first one seen is kept.
        /// </summary>
        private Dictionary<Int32, Int32> m_CMapInt = null;
        /// <summary>
        /// Decoded ToUnicode stream text, which stays null while the font has no ToUnicode
        /// reference.
        /// </summary>
        private string m_ToUnicode = null;

        /// <summary>
        /// Glyph widths keyed by character code for simple fonts or by CID for composite fonts.
        /// </summary>
        SortedDictionary<Int32, double> m_WidthsList = new SortedDictionary<Int32, double>();
        /// <summary>
        /// The value -1 marks both fallback widths as not yet read, and the properties below fill
        /// them on first use.
        /// </summary>
        private double m_DefaultWidth = -1;
        private double m_MissingWidth = -1;

        public PdfFont(PdfPage pdfPage, string fontName)
        {
            m_PdfPage = pdfPage;
            FontName = fontName;

            // Widths load before the CMap, and both steps resolve FontDict on first use;
            // GetCharacterPositions needs both tables filled.
            LoadWidths();
            BuildCMap();
        }

        private void LoadWidths()
        {
            PdfBase[] widths = GetWidths();
            // Without a widths array, only the standard 14 fonts get a table,
            // PdfCharacters.CharacterWidths; any other font keeps an empty table, so every lookup
            // falls back to MissingWidth or DefaultWidth.
            if (widths == null)
            {
                if (IsStandard14Font)
                    m_WidthsList = PdfCharacters.CharacterWidths;
                return;
            }
            if (IsSimpleFont)
            {
                // Simple-font widths start at FirstChar: with FirstChar 32 and Widths [250 333],
                // code 32 gets 250 and code 33 gets 333.
                for (int i = 0; i < widths.Length; i++)
                    m_WidthsList.Add(i + FirstChar, widths[i].ToNumber);
            }
            else
            {
                // Walks the /W array as a small state machine in which cidIndx holds a pending
                // start CID, lastCid holds a pending end CID, and -1 means none. A start followed
                // by an array gives consecutive CIDs their own widths, while a start, an end and a
                // number give the whole range one width. For [1 [500 600] 10 12 700], CIDs 1 and 2
                // get 500 and 600, and CIDs 10 to 12 get 700.
                int cidIndx = -1;
                int lastCid = -1;
                foreach (PdfBase pdfBase in widths)
                {
                    if (cidIndx < 0)
                        cidIndx = (int)pdfBase.ToNumber;
                    else if (lastCid < 0)
                        if (pdfBase.IsNumber)
                            lastCid = Math.Min((int)pdfBase.ToNumber, MaxCharCode);
                        else
                        {
                            // An element after a start CID that is neither a number nor an array
                            // just drops that start.
                            if (pdfBase.IsArray)
                            {
                                foreach (PdfBase pdfWidth in pdfBase.ToArray)
                                    m_WidthsList[cidIndx++] = pdfWidth.ToNumber;
                            }
                            cidIndx = -1;
                        }
                    else
                    {
                        // Indexer assignment rather than Add, so a CID listed twice takes its
                        // later width instead of throwing.
                        for (int c = cidIndx; c <= lastCid; c++)
                            m_WidthsList[c] = pdfBase.ToNumber;
                        cidIndx = -1;
                        lastCid = -1;
                    }
                }
            }
        }

        public string FontName { get; set; }

        public PdfDictionary FontDict
        {
            get
            {
                if (m_FontDict == null)
                {
                    // Resolves the page's /Resources dictionary, then its /Font dictionary, then
                    // the entry named by FontName, each through PdfDictionary.GetDictionary with
                    // the page's document.
                    PdfDictionary fontDictionary = PdfDictionary.GetDictionary(m_PdfPage.PdfDoc,
                        PdfDictionary.GetDictionary(m_PdfPage.PdfDoc, m_PdfPage.Dictionary.GetValue("/Resources")).GetValue("/Font"));
                    m_FontDict = PdfDictionary.GetDictionary(m_PdfPage.PdfDoc, fontDictionary.GetValue(FontName));
                }
                return m_FontDict;
            }
        }

        public string Subtype
        {
            get { return (FontDict.GetValue("Subtype")).ToString(); }
        }

        public bool IsStandard14Font
        {
            get
            {
                string fontName = BaseFont;
                if (string.IsNullOrEmpty(fontName))
                    return false;
                // Drops the leading slash of the name before searching the comma-separated list,
                // ignoring case.
                fontName = fontName.Remove(0, 1);
                return StandardType1Fonts.IndexOf(fontName, StringComparison.InvariantCultureIgnoreCase) >= 0;
            }
        }

        /// <summary>
        /// IsSimpleFont searches this comma-joined text for the subtype, so the four listed
        /// subtypes count as simple and /Type0 does not.
        /// </summary>
        private static string SimpleFonts = string.Format("{0},{1},{2},{3}", stType1, stMMType1, stType3, stTrueType);
        private static string StandardType1Fonts = "Times-Roman, Helvetica, Courier, Symbol, Times-Bold, Helvetica-Bold, Courier-Bold, ZapfDingbats, Times-Italic, "
                                + "Helvetica-Oblique, Courier-Oblique, Times-BoldItalic, Helvetica-BoldOblique, Courier-BoldOblique";

        public string BaseFont
        {
            get { return (FontDict.GetValue("BaseFont")).ToString(); }
        }

        public int FirstChar
        {
            get
            {
                PdfBase pdfBase = FontDict.GetValue("FirstChar");
                // Defaults to 0 when /FirstChar is absent or not a number.
                return pdfBase.IsNumber ? (int)pdfBase.ToNumber : 0;
            }
        }

        private PdfBase[] GetWidths()
        {
            if (IsSimpleFont)
                return FontDict.GetValue("Widths").ToArray;

            // Composite fonts keep their widths in the /W entry of their descendant font. Only a
            // DescendantFonts array with exactly one entry is read; otherwise null goes back to
            // LoadWidths.
            PdfBase[] descendantFont = FontDict.GetValue("DescendantFonts").ToArray;
            if (descendantFont != null && descendantFont.Length == 1)
            {
                PdfDictionary fontDict = PdfDictionary.GetDictionary(m_PdfPage.PdfDoc, descendantFont[0]);
                PdfBase pdfBase = fontDict.GetValue("W");
                if (pdfBase.IsArray)
                    return pdfBase.ToArray;
            }
            return null;
        }

        public PdfDictionary FontDescriptor
        {
            get { return PdfDictionary.GetDictionary(m_PdfPage.PdfDoc, FontDict.GetValue("FontDescriptor")); }
        }

        private double MissingWidth
        {
            get
            {
                // Computed once: /MissingWidth from the font descriptor, or 0 when the descriptor
                // or the value is missing.
                if (m_MissingWidth == -1)
                {
                    m_MissingWidth = 0;
                    if (FontDescriptor != null && !FontDescriptor.IsEmpty)
                    {
                        PdfBase pdfBase = FontDescriptor.GetValue("MissingWidth");
                        if (pdfBase != null && pdfBase.IsNumber)
                            m_MissingWidth = pdfBase.ToNumber;
                    }
                }
                return m_MissingWidth;
            }
        }

        private double DefaultWidth
        {
            get
            {
                if (m_DefaultWidth == -1)
                {
                    // The default of 1000 applies when the single descendant font has no numeric
                    // /DW.
                    m_DefaultWidth = 1000;
                    PdfBase[] descendantFont = FontDict.GetValue("DescendantFonts").ToArray;
                    if (descendantFont != null && descendantFont.Length == 1)
                    {
                        PdfDictionary fontDict = PdfDictionary.GetDictionary(m_PdfPage.PdfDoc, descendantFont[0]);
                        PdfBase pdfBase = fontDict.GetValue("DW");
                        if (pdfBase.IsNumber)
                            m_DefaultWidth = pdfBase.ToNumber;
                    }
                }
                return m_DefaultWidth;
            }
        }

        public PdfBase Encoding
        {
            get { return FontDict.GetValue("Encoding"); }
        }

        public string ToUnicode
        {
            get
            {
                if (m_ToUnicode == null)
                {
                    PdfBase toUnicode = FontDict.GetValue("ToUnicode");

                    // Only an indirect reference is read, and its stream bytes are decoded as
                    // ASCII text for BuildCMap to parse. Otherwise the field stays null and the
                    // lookup repeats on the next call.
                    if (toUnicode.IsReference)
                    {
                        PdfIndirectObject pdfIndirectObj = m_PdfPage.PdfDoc.FindObject(toUnicode.ToObjectRefNo);
                        byte[] streamContents = pdfIndirectObj.ObjectValue.StreamContents;
                        m_ToUnicode = System.Text.Encoding.ASCII.GetString(streamContents, 0, streamContents.Length);
                    }
                }
                return m_ToUnicode;
            }
        }

        public bool IsSimpleFont
        {
            get { return SimpleFonts.IndexOf(Subtype) >= 0; }
        }

        /// <summary>
        /// Returns the next bracketed token from str, without its brackets. The text before the
        /// opening bracket is dropped, and str is passed by ref so that BuildCMap's repeated calls
        /// walk through the cmap text until it is empty.
        /// </summary>
        private string GetStr(ref string str, bool checkForBrackets)
        {
            string actualStart = "<";
            string actualEnd = ">";
            // An array of destinations is given whole, its strings still in their brackets
            if (checkForBrackets && str.TrimStart().StartsWith("["))
            {
                actualStart = "[";
                actualEnd = "]";
            }
            ilStandardLIB.StrUpToToken(ref str, actualStart);
            return ilStandardLIB.StrUpToToken(ref str, actualEnd);
        }

        private void BuildCMap()
        {
            // Both maps are created even when there is no ToUnicode stream, so later lookups never
            // meet a null map.
            m_CMap = new Dictionary<Int32, string>();
            m_CMapInt = new Dictionary<Int32, Int32>();
            string str = ToUnicode;
            if (string.IsNullOrEmpty(str))
                return;

            string[] start = {"beginbfchar", "beginbfrange"};
            string[] ends = { "endbfchar", "endbfrange" };
            // All bfchar blocks are read before any bfrange block, and since earlier entries win,
            // a code listed in both keeps its bfchar text.
            for (int x = 0; x < start.Length; x++)
            {
                while (true)
                {
                    // Each pass takes the first begin and end keywords still present and cuts out
                    // the body with its line breaks removed. It then removes the whole block from
                    // str, so the next IndexOf finds the following block.
                    int startIndx = str.IndexOf(start[x]);
                    int endIndx = str.IndexOf(ends[x]);
                    if (startIndx < 0 || endIndx < 0) break;
                    int index = startIndx + start[x].Length;
                    string cmap = str.Substring(index, endIndx - index).Replace("\n", "").Replace("\r", "").Trim();
                    str = str.Remove(startIndx, endIndx + ends[x].Length - startIndx);

                    // Build the cmap
                    var ucode = new System.Text.UnicodeEncoding(true, true);
                    while (cmap != "")
                    {
                        if (x == 0)
                        {
                            /* Iterate over the cmap tables bfchars only */
                            Int32 from = Convert.ToInt32(GetStr(ref cmap, false), 16);
                            // Destination hex is decoded as big-endian UTF-16: <0003> <0020> maps
                            // code 3 to a space and records 0x20 back to 3 in the reverse map.
                            string to = ucode.GetString(Utils.HexToBytes(GetStr(ref cmap, false)));
                            // An empty destination is entered in the reverse map under character
                            // 0.
                            int iTo = to == "" ? 0 : to[0];
                            if (!m_CMap.ContainsKey(from))
                            {
                                m_CMap.Add(from, to);
                                if (!m_CMapInt.ContainsKey(iTo))
                                    m_CMapInt.Add(iTo, from);
                            }
                        }
                        else
                        {
                            /* Iterate over the cmap tables bfranges only */
                            Int32 from = Convert.ToInt32(GetStr(ref cmap, false), 16);
                            // The end code is clamped to MaxCharCode, which bounds the loop over
                            // the range.
                            Int32 to = Math.Min(Convert.ToInt32(GetStr(ref cmap, false), 16), MaxCharCode);
                            // The destination is either one hex string or, through
                            // checkForBrackets, a whole [...] array; splitting on brackets and
                            // whitespace leaves one hex token per entry.
                            string[] bfStrings = GetStr(ref cmap, true).Split(new char[] { '<', '>', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            byte[] bfString = new byte[0];
                            // Example <0010> <0012> <0041>: bfStrings has one entry, so code 0x10
                            // maps to "A", and the incremented bytes then give "B" for 0x11 and
                            // "C" for 0x12. With an array, each code reloads its own entry
                            // instead.
                            for (Int32 c = from; c <= to; c++)
                            {
                                // An array gives each code its own string
                                if (c - from < bfStrings.Length)
                                    bfString = Utils.HexToBytes(bfStrings[c - from]);
                                string bstr = ucode.GetString(bfString);
                                int iTo = bstr == "" ? 0 : bstr[0];
                                if (!m_CMap.ContainsKey(c))
                                {
                                    m_CMap.Add(c, bstr);
                                    if (!m_CMapInt.ContainsKey(iTo))
                                        m_CMapInt.Add(iTo, c);
                                }

                                // Increment the Hex value by 1 for the next entry => <0001>
                                if (bfString.Length < 2)
                                {
                                    // A one-byte destination increments that byte, while a
                                    // two-byte one increments the low byte and carries into the
                                    // high byte, so <00FF> becomes <0100>.
                                    if (bfString.Length == 1)
                                        bfString[0] += 1;
                                }
                                else if (bfString[1] == 0xFF)
                                {
                                    bfString[0] += 1;
                                    bfString[1] = 0x00;
                                }
                                else
                                    bfString[1] += 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// BitConverter.ToChar reads the first two bytes of each element in the machine's byte
        /// order, so each element needs at least two bytes. With useMap, mapped text replaces a
        /// code; otherwise, and for an unmapped code, the code itself is appended as a char.
        /// </summary>
        public string MapString(List<byte[]> str, bool useMap)
        {
            string mappedString = "";
            for (int i = 0; i < str.Count; i++)
            {
                byte[] strBytes = str[i];
                int iBytes = BitConverter.ToChar(strBytes, 0);
                if (useMap && m_CMap.ContainsKey(iBytes))
                    mappedString += m_CMap[iBytes];
                else
                    mappedString += BitConverter.ToChar(str[i], 0);
            }
            return mappedString;
        }

        public static int OctalToDecimal(string octal)
        {
            // Each character is read as an octal digit by subtracting '0' (48), so "101" gives
            // 1*64 + 0*8 + 1 = 65.
            int octalLength = octal.Length;
            double dDecimalResult = 0;
            for (int i = 0; i < octalLength; i++)
                dDecimalResult += ((byte)octal[i] - 48) * Math.Pow(8, octalLength - i - 1);
            return (int)dDecimalResult;
        }

        public string MapChar(int octal)
        {
            // The int's decimal digits are read as octal, so MapChar(101) looks up code 65, and a
            // code missing from the ToUnicode map gives "?".
            int iBytes = OctalToDecimal(octal.ToString());
            if (m_CMap.ContainsKey(iBytes))
                return m_CMap[iBytes];
            else
                return "?";
        }

        public double[] GetCharacterPositions(List<byte[]> data, double[] offsets, double fontSizeFactor, double scalingFactor, double characterSpacing, double wordSpacing)
        {
            // Holds the running end position of each glyph. offsets needs at least data.Count + 1
            // entries, because glyph i uses offsets[i + 1].
            double[] positions = new double[data.Count];
            for (int i = 0; i < data.Count; i++)
            {
                char c = BitConverter.ToChar(data[i], 0);
                Int32 iEncoding = Convert.ToInt32(c);
                double width;
                // For composite fonts the value is mapped back through the reverse CMap to its
                // CID, since widths are keyed by CID; a value that is not found is used as it is.
                if (!IsSimpleFont)  // Need To Map Back To CID
                {
                    int iCid = 0;
                    if (m_CMapInt.TryGetValue(iEncoding, out iCid))
                        iEncoding = iCid;
                }
                // A missing width falls back to MissingWidth for simple fonts and to DefaultWidth
                // for composite ones.
                if (!m_WidthsList.TryGetValue(iEncoding, out width))
                    width = (this.IsSimpleFont ? this.MissingWidth : this.DefaultWidth);
                // Advance is ((width - offset) * fontSizeFactor + characterSpacing, plus
                // wordSpacing for a space) * scalingFactor. For example, width 500, offset 0,
                // fontSizeFactor 0.012, no spacing and scaling 1 give 6.
                double charSpace = ((width - offsets[i + 1]) * fontSizeFactor + characterSpacing + (c == ' ' ? wordSpacing : 0)) * scalingFactor;
                // Each position adds the glyph's advance to the previous position, so advances of
                // 6 and 3 give positions 6 and 9.
                positions[i] = i == 0 ? charSpace : positions[i - 1] + charSpace;
            }
            return positions;
        }
    }
}
