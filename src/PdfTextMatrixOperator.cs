/*
 * Runs Tm by building a transformation matrix from the operands and handing it to the
 * interpreter's SetTextMatrix, which replaces the text matrix instead of concatenating onto it.
 */
using System.Collections.Generic;

namespace PdfToVector
{
    /// <summary>
    /// Implementation of GRAPHICS OBJECTS -> Text Objects -> Text positioning operator "Tm"
    ///    Set the text matrix, T_m(Tm) and the text line matrix, T_lm(Tlm).
    ///    Operands: 6 numbers
    /// </summary>
    public class PdfTextMatrixOperator:PdfOperator
    {
        public PdfTextMatrixOperator(PdfBase oprtr, List<PdfBase> operands) : base(oprtr, operands)
        {
            
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            // GetNumbers is all-or-nothing: if any operand is not a number, the array passed here
            // is empty, not partial.
            interpreter.SetTextMatrix(new PdfTransformationMatrix(GetNumbers.ToArray()));

        }
    }
}
