using System.Collections.Generic;

namespace PdfToVector
{
    //**************************************************************
    /// <summary>
    /// Defines the End Path Painting Operator without Filling or Stroking.
    /// </summary>
    public class PdfNoPaintOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfNoPaintOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        //******************************************************************
        /// <summary>
        /// Deletes the figures that have been added
        /// after a clipping operation (outer path area has been excluded)
        /// </summary>
        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.DeleteFigures();
            interpreter.CreateNewPaths(true);
        }
    }
}
