using System.Collections.Generic;

namespace PdfToVector
{
    //**************************************************************
    /// <summary>
    /// Defines a class signifying an non-implemented operator.
    /// </summary>
    public class PdfNotImplementedOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfNotImplementedOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        //**************************************************************
        /// <summary>
        /// Executes the operator.
        /// </summary>
        /// <param name="interpreter">the interpreter</param>
        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.AddNIOperator(Oprtr.ToOperator.ToString());
        }
    }
}
