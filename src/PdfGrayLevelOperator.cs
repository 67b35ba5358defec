using System.Collections.Generic;
using System.Linq;

namespace PdfToVector
{
    //**************************************************************
    /// <summary>
    /// Defines the Set Stroking and Non-Stroking Gray operators.
    /// </summary>
    public class PdfGrayLevelOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfGrayLevelOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.SetColor(
                PdfColor.SetColor(PdfColor.VerifyColors(GetNumbers.ToArray())),
                (Oprtr.ToOperator == Operator.GrayLevelForStroking));
        }
    }
}
