using System.Collections.Generic;

namespace PdfToVector
{
    //**************************************************************
    /// <summary>
    /// Defines the End Path Painting Operator Using Filling.
    /// </summary>
    public class PdfFillOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfFillOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.TransformPaths();
            interpreter.FillPaths();
            interpreter.CreateNewPaths(true);
        }
    }
}
