/*
 * Holds a 2D affine transform as six numbers [a b c d e f], mapping a point (x,y) to (a·x + c·y +
 * e, b·x + d·y + f). A matrix starts as the identity, as a copy of a six-element array, or as six
 * parsed operands. Multiply, Translate and Scale each return a new matrix and leave the receiver
 * unchanged, so calls can be chained. Transform applies the current matrix to a VectorDraw point.
 */
using System.Collections.Generic;
using ILVSLib;
using VectorDraw.Geometry;

namespace PdfToVector
{
    public class PdfTransformationMatrix
    {
        public PdfTransformationMatrix() : this(new double[] { 1, 0, 0, 1, 0, 0 })
        {
        }

        public PdfTransformationMatrix(double[] value)
        {
            // Any array that is not exactly six long is passed to ilLIB.ThrowExceptionSNH.
            if (value.Length != 6) ilLIB.ThrowExceptionSNH("PdfTransformationMatrix - 2");

            // Copies element by element, so later changes to the caller's array do not alter this
            // matrix.
            Value = new double[value.Length];
            for (int i = 0; i < value.Length; i++) Value[i] = value[i];
        }

        public PdfTransformationMatrix(List<PdfBase> operands)
        {
            if (operands.Count != 6) ilLIB.ThrowExceptionSNH("PdfTransformationMatrix - 1");

            Value = new double[operands.Count];
            for (int i = 0; i < operands.Count; i++)
            {
                Value[i] = operands[i].ToNumber;
            }
        }

        public double[] Value { get; set; }

        /// <summary>
        /// Applies this matrix first and the argument second. For example, [1 0 0 1 10 0] times [2
        /// 0 0 2 0 0] gives [2 0 0 2 20 0], which maps (1,1) to (22,2).
        /// </summary>
        public PdfTransformationMatrix Multiply(PdfTransformationMatrix matrix)
        {

            return new PdfTransformationMatrix(new double[] {
            Value[0] * matrix.Value[0] + Value[1] * matrix.Value[2],
            Value[0] * matrix.Value[1] + Value[1] * matrix.Value[3],
            Value[2] * matrix.Value[0] + Value[3] * matrix.Value[2],
            Value[2] * matrix.Value[1] + Value[3] * matrix.Value[3],
            Value[4] * matrix.Value[0] + Value[5] * matrix.Value[2] + matrix.Value[4],
            Value[4] * matrix.Value[1] + Value[5] * matrix.Value[3] + matrix.Value[5] });

        }

        public gPoint Transform(gPoint pt)
        {
            return new gPoint(pt.x * Value[0] + pt.y * Value[2] + Value[4], pt.x * Value[1] + pt.y * Value[3] + Value[5]);
        }

        /// <summary>
        /// The offset is added after the existing transform. For example, the identity translated
        /// by (5,3) maps (x,y) to (x+5,y+3).
        /// </summary>
        public PdfTransformationMatrix Translate(double translateX, double translateY)
        {
            return new PdfTransformationMatrix(new double[] {
                Value[0],
                Value[1],
                Value[2],
                Value[3],
                Value[4]+translateX,
                Value[5]+translateY
            });
        }

        /// <summary>
        /// Scaling also applies after the existing transform, including its offset. For example, [1
        /// 0 0 1 10 0] scaled by (2,3) gives [2 0 0 3 20 0].
        /// </summary>
        public PdfTransformationMatrix Scale (double scaleX, double scaleY)
        {
            return new PdfTransformationMatrix(new double[] {
                Value[0]*scaleX,
                Value[1]*scaleY,
                Value[2]*scaleX,
                Value[3]*scaleY,
                Value[4]*scaleX,
                Value[5]*scaleY
            });
        }
    }
}
