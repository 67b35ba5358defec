/*
 * Runs the S operator as a fixed sequence of interpreter calls: transform the collected paths,
 * stroke them, then start new paths. The sequence ends the current path, so the next drawing
 * begins fresh.
 */
using System.Collections.Generic;

using VectorDraw.Geometry;

namespace PdfToVector
{
    /// <summary>
    /// Implementation of GRAPHICS OBJECTS -> Path Painting -> Path painting operator "S"
    ///    Stroke the path.
    ///    Operands: none
    /// </summary>
    public class PdfStrokeOperator:PdfOperator
    {
        public PdfStrokeOperator(PdfBase oprtr, List<PdfBase> operands) : base(oprtr, operands)
        {
            
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            // The order matters: paths are transformed before they are stroked, and CreateNewPaths
            // runs last so the stroked paths are not discarded before use.
            interpreter.TransformPaths();
            interpreter.StrokePaths();
            interpreter.CreateNewPaths(true);
        }
    }
}
