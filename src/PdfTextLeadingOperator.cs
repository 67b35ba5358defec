/*
 * Sets the text leading in the interpreter's current text state from the operator's single numeric
 * operand.
 */
using System.Collections.Generic;

namespace PdfToVector
{
    public class PdfTextLeadingOperator : PdfOperator
    {
        public PdfTextLeadingOperator(PdfBase oprtr, List<PdfBase> operands) : base(oprtr, operands)
        {

        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            // Operands[0] must exist, or the list indexer throws.
            interpreter.GraphicsState.TextState.Leading = Operands[0].ToNumber;
        }
    }
}
