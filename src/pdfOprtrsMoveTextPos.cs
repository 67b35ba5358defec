using System.Collections.Generic;

namespace PdfToVector
{
    //**************************************************************
    /// <summary>
    /// Defines the Move Text Position operator.
    /// </summary>
    public class PdfMoveTextPosOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfMoveTextPosOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.UpdateTextMatrix(Operands[0].ToNumber, Operands[1].ToNumber);
        }
    }
    
    //**************************************************************
    /// <summary>
    /// Defines the Move Text Position and Set Leading operator.
    /// </summary>
    public class PdfMoveTextPosSetLeadingOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfMoveTextPosSetLeadingOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            double xOffSet = Operands[0].ToNumber;
            double yOffSet = Operands[1].ToNumber;

            interpreter.GraphicsState.TextState.Leading = -yOffSet;
            interpreter.UpdateTextMatrix(xOffSet, yOffSet);
        }
    }
 
    //**************************************************************
    /// <summary>
    /// Defines the Move To Next Line and
    /// Show Text operators.
    /// </summary>
    public class PdfMoveToNextLineAndShowOperator : PdfShowTextOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfMoveToNextLineAndShowOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }
        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            interpreter.UpdateTextMatrix(0, -interpreter.GraphicsState.TextState.Leading);
            base.Execute(interpreter);
        }
    }
}
