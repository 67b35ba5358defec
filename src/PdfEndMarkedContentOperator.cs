using System.Collections.Generic;

namespace PdfToVector
{
   //*****************************************************************************
    /// <summary>
    /// Defines the End Marked Content operator.
    /// </summary>
    public class PdfEndMarkedContentOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfEndMarkedContentOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.SetLayerName("");
        }
    }
}
