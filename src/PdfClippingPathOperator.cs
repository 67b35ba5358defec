using System.Collections.Generic;

namespace PdfToVector
{
    //**************************************************************
    /// <summary>
    /// Defines the Clipping Path operator.
    /// </summary>
    public class PdfClippingPathOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfClippingPathOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }
        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.SetClippingPath();
        }
    }
}
