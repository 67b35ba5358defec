/*
 * Runs the TJ operator by flattening its array operand into parallel lists of character codes and
 * positioning numbers, then drawing them in one DrawString call. Strings are unescaped the same
 * way as for Tj. Each number is attached to the character that follows it. The return value tells
 * DrawString whether any element was a hex string.
 */
using System;
using System.Collections.Generic;

namespace PdfToVector
{
    /// <summary>
    /// Implementation of GRAPHICS OBJECTS -> Path construction -> Text operator "TJ"
    ///  Show one or more text strings, allowing individual glyph positioning.
    ///  Operands: array
    /// </summary>
    public class PdfShowTextWithGlyphPosOperator : PdfOperator
    {
        /// <summary>
        /// Parallel to m_Text: entry k holds the number that came just before character k, or 0.
        /// After PrepareData it may hold one extra trailing entry.
        /// </summary>
        private List<double> m_Offsets = new List<double>();
        private List<byte[]> m_Text = new List<byte[]>();

        public PdfShowTextWithGlyphPosOperator(PdfBase oprtr, List<PdfBase> operands) : base(oprtr, operands)
        {

        }

        private bool PrepareData(PdfOperatorsInterpreter interpreter)
        {

            // Both lists are fields, so they are cleared before every run to keep repeated Execute
            // calls from piling up entries.
            m_Offsets.Clear();
            m_Text.Clear();
            PdfArray array = Operands[0] as PdfArray;
            // A non-array operand leaves both lists empty and reports false, so Execute still
            // calls DrawString, but with nothing to draw.
            if (array == null) return false;

            double offset = 0;
            bool preMode = false;
            foreach (PdfBase obj in array.ArrayValue)
            {
                if (obj is PdfStr || obj is PdfHex)
                {
                    string strText = obj.ToString();
                    if (obj is PdfHex)
                    {
                        strText = "(" + PdfText.GetText(interpreter, strText, true) + ")";
                        // One hex element anywhere in the array makes the whole string be drawn in
                        // hex mode.
                        preMode = true;
                    }
                    for (int i = 1; i < strText.Length - 1; i++)
                    {
                        char ch = strText[i];
                        if (ch == '\\' && i < strText.Length - 2 && "nr()\\".IndexOf(strText[i + 1]) >= 0)
                        {
                            if (strText[i + 1] == 'n')
                                ch = '\n';
                            else if (strText[i + 1] == 'r')
                                ch = '\r';
                            else if (strText[i + 1] == '\\')
                            {
                                m_Text.Add(BitConverter.GetBytes(ch));
                                m_Offsets.Add(offset);
                                offset = 0;
                            }
                            else
                                ch = strText[i + 1];
                            i++;
                        }

                        m_Text.Add(BitConverter.GetBytes(ch));
                        // The pending number goes with this character only and is then reset. For
                        // example, [(AB) -120 (C)] gives offsets 0, 0, -120.
                        m_Offsets.Add(offset);
                        offset = 0;
                    }

                }

                else if (! (obj.ToNumber == double.NaN))
                {
                    // The number is held until the next character is added. A number after the
                    // last string is never stored.
                    offset = obj.ToNumber;
                }
                else
                    m_Offsets.Add(0);
            }
            if (m_Offsets.Count > 0)
            {
                // When every character has an offset, the last one is repeated, so [(AB) -120 (C)]
                // ends as 0, 0, -120, -120.
                if (m_Offsets.Count == m_Text.Count)
                    m_Offsets.Add(m_Offsets[m_Offsets.Count - 1]);
            }
            return preMode;
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            bool pre = PrepareData(interpreter);
            interpreter.DrawString(m_Text, m_Offsets.ToArray(), pre);
        }
    }
}
