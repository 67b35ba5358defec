using System.Collections.Generic;

namespace PdfToVector
{
     //**************************************************************
    /// <summary>
    /// Defines the Fill and Stroke operators.
    /// </summary>
    public class PdfFillStrokeOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfFillStrokeOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.TransformPaths();
            interpreter.FillPaths();
            interpreter.StrokePaths();
            interpreter.CreateNewPaths(true);
        }
    }

}
