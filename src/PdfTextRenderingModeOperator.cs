/*
 * Passes the Tr operator's rendering-mode integer to the interpreter.
 */
using System.Collections.Generic;

namespace PdfToVector
{
    internal class PdfTextRenderingModeOperator : PdfOperator
    {
        public PdfTextRenderingModeOperator(PdfBase oprtr, List<PdfBase> operands) : base(oprtr, operands)
        {

        }
        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            // Anything other than exactly one integer operand is ignored, so the mode stays
            // unchanged.
            if (Operands.Count == 1 && Operands[0].IsInteger)
            {
                int val = 0;
                // If the integer cannot be read, mode 0 is used.
                if (!Operands[0].GetInteger(out val)) val = 0;
                interpreter.SetTextRenderingMode(val);
            }
        }
    }
}
