/*
 * Turns each parsed content-stream operator, together with its operands, into a PdfOperator
 * subclass whose Execute applies it to a PdfOperatorsInterpreter. PdfDocument.ReadOperators calls
 * Create once per operator and passes the operands gathered since the previous operator. Codes
 * that have no class of their own fall through to PdfNotImplementedOperator, so they are still
 * recorded rather than lost. The classes shown here do four jobs: they append rectangle subpaths,
 * save and restore the graphics state, set an RGB colour, and select a font and size.
 */
namespace PdfToVector
{
    //**************************************************************
    /// <summary>
    /// Creates the operator object for a pdf operator.
    /// </summary>
    public static class PdfOperatorCreator
    {
        /// <summary>
        /// Chooses the class from oprtr.ToOperator. Any object that is not a PdfOp reports
        /// Operator.Count, so it reaches the fallback at the end. One class can serve several
        /// codes; for example, c, y and v all become PdfBezierOperator. Such a class tells those
        /// codes apart by reading Oprtr itself, as PdfRgbColorOperator does.
        /// </summary>
        public static PdfOperator Create(PdfBase oprtr, System.Collections.Generic.List<PdfBase> operands)
        {

            switch (oprtr.ToOperator)
            {
                // Every case that only breaks leaves the switch and reaches the
                // PdfNotImplementedOperator fallback, so the operator stays in the page's list
                // with its operands. To support one of these operators, replace its break with a
                // return of a new class.
                case Operator.BeginCompatibility:
                    break;
                case Operator.BeginMarkedContentPropList:
                case Operator.BeginMarkedContent:
                    return new PdfBeginMarkedContentOperator(oprtr, operands);
                case Operator.BeginText:
                    return new PdfBeginTextOperator(oprtr, operands);
                case Operator.Bezier:
                case Operator.BezierNoP1:
                case Operator.BezierNoP2:
                    return new PdfBezierOperator(oprtr, operands);
                case Operator.ClippingPathNonZeroRule:
                case Operator.ClippingPathEvenOddRule:
                    return new PdfClippingPathOperator(oprtr, operands);
                case Operator.CloseFillStrokeNonZeroRule:
                case Operator.CloseFillStrokeEvenOddRule:
                    return new PdfCloseFillStrokeOperator(oprtr, operands);
                case Operator.ClosePath:
                    return new PdfClosePathOperator(oprtr, operands);
                case Operator.CloseStroke:
                    return new PdfCloseStrokeOperator(oprtr, operands);
                case Operator.MoveTo:
                    return new PdfMoveToOperator(oprtr, operands);
                case Operator.CmykColorForNonStroking:
                    break;
                case Operator.CmykColorForStroking:
                    break;
                case Operator.ColorForNonStroking:
                case Operator.ColorForNonStrokingSpecial:
                    return new PdfColorForNonStrokingOperator(oprtr, operands);
                case Operator.ColorForStroking:
                case Operator.ColorForStrokingSpecial:
                    return new PdfColorForStrokingOperator(oprtr, operands);
                case Operator.ColorRenderingIntent:
                    break;
                case Operator.ColorSpaceForNonStroking:
                    break;
                case Operator.ColorSpaceForStroking:
                    break;
                case Operator.Count:
                    break;
                case Operator.DefineMarkedContent:
                    break;
                case Operator.DefineMarkedContentPropList:
                    break;
                case Operator.EndCompatibility:
                    break;
                case Operator.EndMarkedContent:
                    return new PdfEndMarkedContentOperator(oprtr, operands);
                case Operator.EndTextObject:
                    return new PdfEndTextObjectOperator(oprtr, operands);
                case Operator.FillNonZeroRule:
                case Operator.FillEvenOddRule:
                    return new PdfFillOperator(oprtr, operands);
                case Operator.FillStrokeNonZeroRule:
                case Operator.FillStrokeEvenOddRule:
                    return new PdfFillStrokeOperator(oprtr, operands);
                case Operator.FlatnessTolerance:
                    break;
                case Operator.GlyphWidthBBoxType3:
                    break;
                case Operator.GlyphWidthType3:
                    break;
                case Operator.GrayLevelForStroking:
                case Operator.GrayLevelForNonStroking:
                    return new PdfGrayLevelOperator(oprtr, operands);
                case Operator.LineCapStyle:
                    break;
                case Operator.LineDashPattern:
                    break;
                case Operator.LineJoinStyle:
                    break;
                case Operator.LineTo:
                    return new PdfLineToOperator(oprtr, operands);
                case Operator.LineWidth:
                    break;
                case Operator.MiterLimit:
                    break;
                case Operator.MoveTextPos:
                    return new PdfMoveTextPosOperator(oprtr, operands);
                case Operator.MoveTextPosSetLeading:
                    return new PdfMoveTextPosSetLeadingOperator(oprtr, operands);
                case Operator.MoveToNextLineAndShow:
                    return new PdfMoveToNextLineAndShowOperator(oprtr, operands);
                case Operator.MoveToStartOfNextLine:
                    return new PdfMoveToStartOfNextLineOperator(oprtr, operands);
                case Operator.NoPaint:
                    return new PdfNoPaintOperator(oprtr, operands);
                case Operator.PaintAreaShadingPattern:
                    break;
                case Operator.ParamFromGraphicsStateDict:
                    break;
                case Operator.Rectangle:
                    return new PdfRectangleOperator(oprtr, operands);
                case Operator.RestoreGraphicsState:
                    return new PdfRestoreGraphicsStateOperator(oprtr, operands);
                case Operator.RgbColorForStroking:
                case Operator.RgbColorForNonStroking:
                    return new PdfRgbColorOperator(oprtr, operands);
                case Operator.SaveGraphicsState:
                    return new PdfSaveGraphicsStateOperator(oprtr, operands);
                case Operator.SelectFontAndSize:
                    return new PdfSelectFontAndSizeOperator(oprtr, operands);
                case Operator.SetCharSpacing:
                    return new PdfSetCharSpacingOperator(oprtr, operands);
                case Operator.ShowText:
                    return new PdfShowTextOperator(oprtr, operands);
                case Operator.ShowTextWithGlyphPos:
                    return new PdfShowTextWithGlyphPosOperator(oprtr, operands);
                case Operator.Stroke:
                    return new PdfStrokeOperator(oprtr, operands);
                case Operator.TextHorizontalScaling:
                    break;
                case Operator.TextLeading:
                    return new PdfTextLeadingOperator(oprtr, operands);
                case Operator.TextMatrix:
                    return new PdfTextMatrixOperator(oprtr, operands);
                case Operator.TextRenderingMode:
                    return new PdfTextRenderingModeOperator(oprtr, operands);
                case Operator.TextRize:
                    break;
                case Operator.TextWorkSpacing:
                    return new PdfTextWorkSpacingOperator(oprtr, operands);
                case Operator.TransformationMatrix:
                    return new PdfTransformationMatrixOperator(oprtr, operands);
                case Operator.WordCharSpacingShowText:
                    break;
                case Operator.XObject:
                    break;
            }

            // Reached by every case that breaks and by Operator.Count. Since every enum member has
            // a case, this is the only way Create returns for those codes.
            return new PdfNotImplementedOperator(oprtr, operands);
        }
    }

    //**************************************************************
    /// <summary>
    /// Defines the Append rectangle operator.
    /// </summary>
    public class PdfRectangleOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfRectangleOperator(PdfBase oprtr, System.Collections.Generic.List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        /// <summary>
        /// The re operands are x, y, width and height, in that order, and the corners are derived
        /// from them. For example, 10 20 30 40 gives (10,20), (40,20), (40,60) and (10,60). A
        /// negative width or height puts the far corner to the left of or below the start.
        /// </summary>
        public override void Execute(PdfOperatorsInterpreter interpreter)
        {

            // Operands are read by position, and an operand that is not a number gives NaN through
            // ToNumber. That NaN then spreads into every corner computed from it.
            double x1 = Operands[0].ToNumber;
            double y1 = Operands[1].ToNumber;
            double x2 = x1 + Operands[2].ToNumber;
            double y2 = y1 + Operands[3].ToNumber;
            // A new path is added when there is none yet or the current one already has segments.
            // If the current path exists but is still empty (for example, after a bare m), it is
            // reused and its start is moved to the rectangle's corner, so no empty subpath is left
            // behind.
            if (interpreter.CurrentPath == null || interpreter.CurrentPath.Parts.Count > 0)
                interpreter.Paths.Add(new PdfPath(new VectorDraw.Geometry.gPoint(x1, y1)));
            else
                interpreter.CurrentPath.StartPoint = new VectorDraw.Geometry.gPoint(x1, y1);

            // The segments are added counter-clockwise for a positive width and height: along the
            // bottom edge, up the right edge, then back along the top.
            interpreter.CurrentPath.AddLineSegment(
                new VectorDraw.Geometry.gPoint(x2, y1));
            interpreter.CurrentPath.AddLineSegment(
                new VectorDraw.Geometry.gPoint(x2, y2));
            interpreter.CurrentPath.AddLineSegment(
                new VectorDraw.Geometry.gPoint(x1, y2));
            // The fourth segment returns to the starting corner, which closes the outline with an
            // explicit edge rather than with a close flag.
            interpreter.CurrentPath.AddLineSegment(
                new VectorDraw.Geometry.gPoint(x1, y1));
        }
    }
    public class PdfRestoreGraphicsStateOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfRestoreGraphicsStateOperator(PdfBase oprtr, System.Collections.Generic.List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            // Pops the state pushed by the matching q, which PdfSaveGraphicsStateOperator handles
            // through SaveGraphicsState. The order of q and Q in the stream decides which colour,
            // font and matrix the later operators see.
            interpreter.RestoreGraphicsState();
        }
    }
    public class PdfRgbColorOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfRgbColorOperator(PdfBase oprtr, System.Collections.Generic.List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            // The same class handles both RG and rg. The boolean is true only for RG, which
            // selects the stroking colour; rg sets the non-stroking one. All numeric operands are
            // collected and passed through VerifyColors before PdfColor.SetColor builds the
            // colour.
            interpreter.SetColor(
                PdfColor.SetColor(PdfColor.VerifyColors(GetNumbers.ToArray())),
                (Oprtr.ToOperator == Operator.RgbColorForStroking));
        }
    }
    public class PdfSaveGraphicsStateOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfSaveGraphicsStateOperator(PdfBase oprtr, System.Collections.Generic.List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            // Pushes the current graphics state so that a later Q can bring it back. Any changes
            // made between the two operators then apply only inside that pair.
            interpreter.SaveGraphicsState();
        }
    }
    public class PdfSelectFontAndSizeOperator : PdfOperator
    {
        //**************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oprtr">the PDF operator</param>
        /// <param name="operands">the operands of the PDF operator</param>
        public PdfSelectFontAndSizeOperator(PdfBase oprtr, System.Collections.Generic.List<PdfBase> operands)
            : base(oprtr, operands)
        {
        }

        public override void Execute(PdfOperatorsInterpreter interpreter)
        {
            // Tf takes a font resource name, then a size. The font comes from the page's cache, so
            // repeated Tf operators with the same name share one PdfFont.
            interpreter.GraphicsState.TextState.Font =
                interpreter.Page.GetFont(Operands[0].ToString());
            // The size is stored separately from the font. An operand that is not a number stores
            // NaN.
            interpreter.GraphicsState.TextState.FontSize = Operands[1].ToNumber;
        }
    }

}
