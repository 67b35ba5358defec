/*
 * Reads PDF objects from a source of bytes, one char per byte: numbers as PdfReal, names with
 * their slash as PdfName, literal strings exactly as written (parentheses and escapes included)
 * as PdfStr, hex strings with their angle brackets as PdfHex, arrays, dictionaries with their
 * pairs sorted by key, "n g R" as PdfRef and a dictionary followed by "stream" as a PdfStream that
 * holds the position of its data. In stream mode (page contents) an operator word becomes a
 * PdfOp; in file mode a KeyWord word ends ReadObject, which then gives null and sets KeyWord.
 * Other words (true, false, null, obj) are given as PdfName without a slash.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace PdfToVector
{
    public abstract class PdfParser
    {
        bool m_StreamMode;

        /// <summary>
        /// Every operator word with its code, in the order of the enum; F is a second word for
        /// FillNonZeroRule.
        /// </summary>
        static OpCtrl[] m_Operators = {
            new OpCtrl("BX", Operator.BeginCompatibility), new OpCtrl("BDC", Operator.BeginMarkedContentPropList),
            new OpCtrl("BMC", Operator.BeginMarkedContent), new OpCtrl("BT", Operator.BeginText),
            new OpCtrl("c", Operator.Bezier), new OpCtrl("y", Operator.BezierNoP1), new OpCtrl("v", Operator.BezierNoP2),
            new OpCtrl("W", Operator.ClippingPathNonZeroRule), new OpCtrl("W*", Operator.ClippingPathEvenOddRule),
            new OpCtrl("b", Operator.CloseFillStrokeNonZeroRule), new OpCtrl("b*", Operator.CloseFillStrokeEvenOddRule),
            new OpCtrl("h", Operator.ClosePath), new OpCtrl("s", Operator.CloseStroke), new OpCtrl("m", Operator.MoveTo),
            new OpCtrl("k", Operator.CmykColorForNonStroking), new OpCtrl("K", Operator.CmykColorForStroking),
            new OpCtrl("sc", Operator.ColorForNonStroking), new OpCtrl("scn", Operator.ColorForNonStrokingSpecial),
            new OpCtrl("SC", Operator.ColorForStroking), new OpCtrl("SCN", Operator.ColorForStrokingSpecial),
            new OpCtrl("ri", Operator.ColorRenderingIntent), new OpCtrl("cs", Operator.ColorSpaceForNonStroking),
            new OpCtrl("CS", Operator.ColorSpaceForStroking), new OpCtrl("MP", Operator.DefineMarkedContent),
            new OpCtrl("DP", Operator.DefineMarkedContentPropList), new OpCtrl("EX", Operator.EndCompatibility),
            new OpCtrl("EMC", Operator.EndMarkedContent), new OpCtrl("ET", Operator.EndTextObject),
            new OpCtrl("f", Operator.FillNonZeroRule), new OpCtrl("F", Operator.FillNonZeroRule),
            new OpCtrl("f*", Operator.FillEvenOddRule), new OpCtrl("B", Operator.FillStrokeNonZeroRule),
            new OpCtrl("B*", Operator.FillStrokeEvenOddRule), new OpCtrl("i", Operator.FlatnessTolerance),
            new OpCtrl("d1", Operator.GlyphWidthBBoxType3), new OpCtrl("d0", Operator.GlyphWidthType3),
            new OpCtrl("G", Operator.GrayLevelForStroking), new OpCtrl("g", Operator.GrayLevelForNonStroking),
            new OpCtrl("J", Operator.LineCapStyle), new OpCtrl("d", Operator.LineDashPattern),
            new OpCtrl("j", Operator.LineJoinStyle), new OpCtrl("l", Operator.LineTo), new OpCtrl("w", Operator.LineWidth),
            new OpCtrl("M", Operator.MiterLimit), new OpCtrl("Td", Operator.MoveTextPos),
            new OpCtrl("TD", Operator.MoveTextPosSetLeading), new OpCtrl("'", Operator.MoveToNextLineAndShow),
            new OpCtrl("T*", Operator.MoveToStartOfNextLine), new OpCtrl("n", Operator.NoPaint),
            new OpCtrl("sh", Operator.PaintAreaShadingPattern), new OpCtrl("gs", Operator.ParamFromGraphicsStateDict),
            new OpCtrl("re", Operator.Rectangle), new OpCtrl("Q", Operator.RestoreGraphicsState),
            new OpCtrl("RG", Operator.RgbColorForStroking), new OpCtrl("rg", Operator.RgbColorForNonStroking),
            new OpCtrl("q", Operator.SaveGraphicsState), new OpCtrl("Tf", Operator.SelectFontAndSize),
            new OpCtrl("Tc", Operator.SetCharSpacing), new OpCtrl("Tj", Operator.ShowText),
            new OpCtrl("TJ", Operator.ShowTextWithGlyphPos), new OpCtrl("S", Operator.Stroke),
            new OpCtrl("Tz", Operator.TextHorizontalScaling), new OpCtrl("TL", Operator.TextLeading),
            new OpCtrl("Tm", Operator.TextMatrix), new OpCtrl("Tr", Operator.TextRenderingMode),
            new OpCtrl("Ts", Operator.TextRize), new OpCtrl("Tw", Operator.TextWorkSpacing),
            new OpCtrl("cm", Operator.TransformationMatrix), new OpCtrl("\"", Operator.WordCharSpacingShowText),
            new OpCtrl("Do", Operator.XObject)
        };

        /// <summary>The same table sorted by word, for the binary search of ReadObject.</summary>
        static OpCtrl[] m_SortedOperators;

        static PdfParser()
        {
            m_SortedOperators = (OpCtrl[])m_Operators.Clone();
            Array.Sort(m_SortedOperators);
        }

        public PdfParser(bool StreamMode)
        {
            m_StreamMode = StreamMode;
        }

        public abstract char ReadChar();
        public abstract void StepBack();
        public abstract int GetPos();
        public abstract void SetPos(int Pos);

        /// <summary>The keyword at which the last ReadObject stopped, else Undefined.</summary>
        public KeyWord KeyWord { get; private set; }

        public static bool IsDelimiter(char c)
        {
            return "()<>[]{}/%".IndexOf(c) >= 0;
        }

        static bool IsWhiteSpace(char c)
        {
            return c == ' ' || c == '\n' || c == '\r' || c == '\t' || c == '\f' || c == '\0';
        }

        /// <summary>The word of an operator; the first one where it has two.</summary>
        public static string OperatorCode(Operator Op)
        {
            foreach (OpCtrl ctrl in m_Operators)
                if (ctrl.OpCode == Op) return ctrl.OpStr;
            return "";
        }

        /// <summary>Reads up to the first char that is neither white space nor in a comment, and gives it.</summary>
        char SkipSpaces()
        {
            char c = ReadChar();
            while (true)
            {
                if (c == '%')
                    while (c != '\n' && c != '\r' && c != char.MaxValue) c = ReadChar();
                else if (IsWhiteSpace(c))
                    c = ReadChar();
                else
                    return c;
            }
        }

        /// <summary>Reads the regular chars that follow, up to white space, a delimiter or the end.</summary>
        string ReadWord()
        {
            StringBuilder sb = new StringBuilder();
            char c;
            while ((c = ReadChar()) != char.MaxValue && !IsWhiteSpace(c) && !IsDelimiter(c)) sb.Append(c);
            // The end marker does not move the position, so there is nothing to step back over.
            if (c != char.MaxValue) StepBack();
            return sb.ToString();
        }

        /// <summary>
        /// Reads the next object. Gives null at the end of the data, and in file mode at a
        /// KeyWord word, which it sets in KeyWord.
        /// </summary>
        public PdfBase ReadObject()
        {
            KeyWord = KeyWord.Undefined;
            char c = SkipSpaces();
            switch (c)
            {
                case char.MaxValue:
                    return null;
                case '/':
                    return new PdfName("/" + ReadWord());
                case '(':
                    return ReadLiteralString();
                case '[':
                    return ReadArray();
                case '<':
                    if (ReadChar() == '<') return ReadDictionary();
                    StepBack();
                    return ReadHexString();
                case ')':
                case ']':
                case '>':
                case '{':
                case '}':
                    // Out of place here: passed over.
                    return ReadObject();
            }

            StepBack();
            string word = ReadWord();
            double number;
            if (double.TryParse(word, NumberStyles.Float, NFI.DecSep, out number))
                return m_StreamMode ? new PdfReal(number) : ReadReference(word, number);

            if (m_StreamMode)
            {
                int i = Array.BinarySearch(m_SortedOperators, new OpCtrl(word));
                if (i >= 0) return new PdfOp(m_SortedOperators[i].OpCode);
            }
            else
            {
                switch (word)
                {
                    case "stream": KeyWord = KeyWord.Stream; return null;
                    case "endstream": KeyWord = KeyWord.EndStream; return null;
                    case "endobj": KeyWord = KeyWord.EndObj; return null;
                    case "xref": KeyWord = KeyWord.Xref; return null;
                    case "trailer": KeyWord = KeyWord.Trailer; return null;
                    case "n": KeyWord = KeyWord.N; return null;
                    case "f": KeyWord = KeyWord.F; return null;
                }
            }
            return new PdfName(word);
        }

        /// <summary>A number, or with the "g R" that may follow a whole number, a reference.</summary>
        PdfBase ReadReference(string word, double number)
        {
            int pos = GetPos();
            int objNo, gen;
            if (int.TryParse(word, out objNo))
            {
                SkipSpaces();
                StepBack();
                if (int.TryParse(ReadWord(), out gen))
                {
                    SkipSpaces();
                    StepBack();
                    if (ReadWord() == "R") return new PdfRef(objNo);
                }
            }
            SetPos(pos);
            return new PdfReal(number);
        }

        PdfStr ReadLiteralString()
        {
            StringBuilder sb = new StringBuilder("(");
            int depth = 1;
            char c;
            while (depth > 0 && (c = ReadChar()) != char.MaxValue)
            {
                sb.Append(c);
                // An escaped char is kept with its backslash and never counts as a parenthesis.
                if (c == '\\')
                {
                    if ((c = ReadChar()) == char.MaxValue) break;
                    sb.Append(c);
                }
                else if (c == '(') depth++;
                else if (c == ')') depth--;
            }
            return new PdfStr(sb.ToString());
        }

        PdfHex ReadHexString()
        {
            StringBuilder sb = new StringBuilder("<");
            char c;
            while ((c = ReadChar()) != char.MaxValue)
            {
                sb.Append(c);
                if (c == '>') break;
            }
            return new PdfHex(sb.ToString());
        }

        PdfArray ReadArray()
        {
            List<PdfBase> items = new List<PdfBase>();
            char c;
            while ((c = SkipSpaces()) != ']' && c != char.MaxValue)
            {
                StepBack();
                PdfBase obj = ReadObject();
                if (obj == null) break;
                items.Add(obj);
            }
            return new PdfArray(items.ToArray());
        }

        PdfBase ReadDictionary()
        {
            List<PdfPair> pairs = new List<PdfPair>();
            char c;
            while ((c = SkipSpaces()) != '>' && c != char.MaxValue)
            {
                StepBack();
                PdfBase key = ReadObject();
                PdfBase value = ReadObject();
                if (key == null || value == null) break;
                pairs.Add(new PdfPair(key.ToString(), value));
            }
            if (c == '>') ReadChar();

            PdfPair[] sorted = pairs.ToArray();
            Array.Sort(sorted);
            PdfDictionary dict = new PdfDictionary(sorted);

            if (m_StreamMode) return dict;

            // A dictionary followed by "stream" is a stream's; its data starts after the end of
            // that line.
            int pos = GetPos();
            SkipSpaces();
            StepBack();
            if (ReadWord() != "stream")
            {
                SetPos(pos);
                return dict;
            }
            if (ReadChar() == '\r' && ReadChar() != '\n') StepBack();
            return new PdfStream(dict, GetPos());
        }
    }
}
