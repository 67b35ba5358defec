using System.Collections.Generic;

namespace PdfToVector
{
    //**************************************************************
    /// <summary>
    /// Defines the Close Path operator.
    /// </summary>
    public class PdfClosePathOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfClosePathOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.ClosePath();
        }
    }
}
