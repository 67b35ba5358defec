/*
 * Runs cm by concatenating a matrix onto the current transformation matrix held in the graphics
 * state. The matrix is built once when the operator is created and reused on every Execute.
 */
using System.Collections.Generic;

namespace PdfToVector
{
    /// <summary>
    /// Implementation of GRAPHICS OBJECTS -> Special graphics state operator "cm"
    ///    Modify the current transformation matrix, CTM(cm), by concatenating the
    ///    specified matrix.
    /// </summary>
    public class PdfTransformationMatrixOperator : PdfOperator
    {
        private PdfTransformationMatrix m_TransformationMatrix;

        public PdfTransformationMatrixOperator(PdfBase oprtr, List<PdfBase> operands) : base(oprtr, operands)
        {
            // Built from the raw operand list passed in, which holds the same items as Operands.
            m_TransformationMatrix = new PdfTransformationMatrix(operands);
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            // The operand matrix is the receiver and the current CTM is the argument. Matrix
            // products do not commute, so swapping them changes the result. Each Execute
            // concatenates again.
            interpreter.GraphicsState.TransformationMatrix =
                m_TransformationMatrix.Multiply(interpreter.GraphicsState.TransformationMatrix);
        }
    }
}
