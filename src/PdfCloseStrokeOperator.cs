using System.Collections.Generic;

namespace PdfToVector
{
    //**************************************************************
    /// <summary>
    /// Defines the Close Stroke operator.
    /// </summary>
    public class PdfCloseStrokeOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfCloseStrokeOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.ClosePath();
            interpreter.TransformPaths();
            interpreter.StrokePaths();
            interpreter.CreateNewPaths(true);
        }
    }
}
