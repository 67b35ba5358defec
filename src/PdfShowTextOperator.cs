/*
 * Runs the Tj operator by turning its one string operand into a list of two-byte character codes
 * and passing them to the interpreter's DrawString with no glyph offsets. A hex operand is first
 * converted by PdfText.GetText and wrapped in parentheses, so both string kinds go through the
 * same unescaping loop.
 */
using System;
using System.Collections.Generic;

namespace PdfToVector
{
    /// <summary>
    /// Implementation of GRAPHICS OBJECTS -> Path construction -> Text operator "Tj"
    ///    Show a text string.
    ///    Operands: string
    /// https://stackoverflow.com/questions/26207383/extract-text-from-a-pdf-with-embedded-fonts-ttf-type-0
    /// </summary>
    public class PdfShowTextOperator : PdfOperator
    {
        public PdfShowTextOperator(PdfBase oprtr, List<PdfBase> operands) : base(oprtr, operands)
        {
            
        }

        /// <summary>
        /// Builds one entry per character of the operand. Operands[0] must exist, or the list
        /// indexer throws.
        /// </summary>
        private List<byte[]> PrepareString(PdfOperatorsInterpreter interpreter)
        {
            var text = new List<byte[]>();

            string strText = Operands[0].ToString();

            // The parentheses added here are the ones the loop below skips, so literal and hex
            // strings are stripped the same way.
            if (Operands[0] is PdfHex)
                strText = "(" + PdfText.GetText(interpreter, strText, true) + ")";

            // Starting at 1 and stopping before the last index drops the enclosing delimiters. For
            // example, "(ab)" yields only 'a' and 'b'.
            for (int i = 1; i < strText.Length - 1; i++)
            {
                char ch = strText[i];
                // Only \n, \r, \( and \) are folded into one character, with i skipping the
                // escaped one; \\ is kept as its two backslashes for PdfText.GetText, with i skipping
                // the second. The closing delimiter is never escaped. Any other backslash is kept as its own
                // character.
                if (ch == '\\' && i < strText.Length - 2 && "nr()\\".IndexOf(strText[i + 1]) >= 0)
                {
                    if (strText[i + 1] == 'n')
                        ch = '\n';
                    else if (strText[i + 1] == 'r')
                        ch = '\r';
                    else if (strText[i + 1] == '\\')
                        text.Add(BitConverter.GetBytes(ch));
                    else
                        ch = strText[i + 1];
                    i++;
                }

                // Each char becomes the two bytes BitConverter gives for it, in machine byte
                // order.
                text.Add(BitConverter.GetBytes(ch));
            }

            return text;

        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            // The hex flag is passed along so DrawString can treat codes that came from
            // PdfText.GetText apart from literal text.
            interpreter.DrawString(PrepareString(interpreter), null, Operands[0] is PdfHex);
        }
    }
}
