/*
 * Holds one graphics state for PDF drawing: the transformation matrix, the stroking and fill
 * colours, an optional clipping polygon and the text state. A new state starts with a default
 * matrix, opaque black colours and no clipping.
 */
using System.Drawing;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdPrimaries;

namespace PdfToVector
{
    public class PdfGraphicsState
    {
        public PdfGraphicsState()
        {
            TransformationMatrix = new PdfTransformationMatrix();
            StrokingColor = Color.FromArgb(0, 0, 0);
            NonStrokingColor = Color.FromArgb(0, 0, 0);
            // Null means no clipping, and IsInside then accepts every point.
            ClippingPath = null;
            TextState = new PdfTextState();
        }
        public PdfTransformationMatrix TransformationMatrix { get; set; }
        public Color StrokingColor { get; set; }
        public Color NonStrokingColor { get; set; }
        public gPoints ClippingPath { get; set; }
        public PdfTextState TextState { get; set; }
        /// <summary>
        /// Builds new matrix, clipping and text state objects instead of sharing references;
        /// colours are structs and so are copied by value.
        /// </summary>
        public PdfGraphicsState Clone()
        {
            PdfGraphicsState gs = new PdfGraphicsState();
            gs.TransformationMatrix = new PdfTransformationMatrix(TransformationMatrix.Value);
            if (ClippingPath != null)
                gs.ClippingPath = ClippingPath.Clone() as gPoints;
            gs.StrokingColor = StrokingColor;
            gs.NonStrokingColor = NonStrokingColor;
            gs.TextState = TextState.Clone();
            return gs;
        }
    }
}
