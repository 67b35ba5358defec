using System;
using System.Collections.Generic;

namespace PdfToVector
{
    //*****************************************************************************
    /// <summary>
    /// Defines the End Text Object operator.
    /// </summary>
    public class PdfEndTextObjectOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfEndTextObjectOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
        }
    }
}
