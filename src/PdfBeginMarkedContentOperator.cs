using System.Collections.Generic;

namespace PdfToVector
{
   //*****************************************************************************
    /// <summary>
    /// Defines the Begin Marked Content operator.
    /// </summary>
    public class PdfBeginMarkedContentOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfBeginMarkedContentOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            if (Operands.Count > 1)
                interpreter.SetLayerName(Operands[1].ToString());
        }
    }
}
