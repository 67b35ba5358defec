using System.Collections.Generic;

using VectorDraw.Geometry;

namespace PdfToVector
{
    //***************************************************************
    /// <summary>
    /// This class implements a pdf bezier operator.
    /// </summary>
    public class PdfBezierOperator : PdfOperator
    {
        //******************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">pdf operator</param>
        /// <param name="operands">pdf operands</param>
        public PdfBezierOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        //******************************************************************
        /// <summary>
        /// Executes the pdf bezier operator.
        /// </summary>
        /// <param name="interpreter">the operator interpreter</param>
        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            PdfPath curPath = interpreter.CurrentPath;
            if (curPath != null)
            {
                gPoint firstBezierPt =
                    new gPoint(Operands[0].ToNumber, Operands[1].ToNumber);
                gPoint secondBezierPt =
                    new gPoint(Operands[2].ToNumber, Operands[3].ToNumber);

                if (Oprtr.ToOperator == Operator.Bezier)
                {
                    gPoint endPoint =
                        new gPoint(Operands[4].ToNumber, Operands[5].ToNumber);

                    curPath.AddBezierCurve(firstBezierPt, secondBezierPt, endPoint);
                }
                else
                    if (Oprtr.ToOperator == Operator.BezierNoP1)
                        curPath.AddBezierCurve(firstBezierPt, secondBezierPt,
                            secondBezierPt);
                else
                    if (Oprtr.ToOperator == Operator.BezierNoP2)
                        curPath.AddBezierCurve(curPath.EndPoint, firstBezierPt,
                            secondBezierPt);
            }
        }
    }
    //***************************************************************
    /// <summary>
    /// This class implements a pdf line to operator.
    /// </summary>
    public class PdfLineToOperator : PdfOperator
    {
        //******************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">pdf operator</param>
        /// <param name="operands">pdf operands</param>
        public PdfLineToOperator(PdfBase oprtr, List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

         //******************************************************************
        /// <summary>
        /// Executes the pdf line to operator.
        /// </summary>
        /// <param name="interpreter">the operator interpreter</param>
        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            if (interpreter.CurrentPath != null)
                interpreter.CurrentPath.AddLineSegment(
                     new gPoint(Operands[0].ToNumber, Operands[1].ToNumber));
        }
    }
}
