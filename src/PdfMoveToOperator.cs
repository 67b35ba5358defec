using System.Collections.Generic;

using VectorDraw.Geometry;

namespace PdfToVector
{
    //**************************************************************
    /// <summary>
    /// Defines the MoveTo operator.
    /// </summary>
    public class PdfMoveToOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfMoveToOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.Paths.Add(
                new PdfPath(new gPoint(Operands[0].ToNumber, Operands[1].ToNumber)));
        }
    }
}
