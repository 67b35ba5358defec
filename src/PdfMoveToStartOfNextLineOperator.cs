using System.Collections.Generic;

namespace PdfToVector
{
    //*****************************************************************************
    /// <summary>
    /// Defines the Move To Next line operator.
    /// </summary>
    public class PdfMoveToStartOfNextLineOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfMoveToStartOfNextLineOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.UpdateTextMatrix(0, -interpreter.GraphicsState.TextState.Leading);
        }
    }
}
