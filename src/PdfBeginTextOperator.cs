using System.Collections.Generic;

namespace PdfToVector
{
   //*****************************************************************************
    /// <summary>
    /// Defines the Begin Text operator.
    /// </summary>
    public class PdfBeginTextOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfBeginTextOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.SetTextMatrix(new PdfTransformationMatrix());
        }
    }
}
