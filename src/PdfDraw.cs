/*
 * Turns the paths and text collected by a PdfOperatorsInterpreter into VectorDraw entities in the
 * document's active layout. DrawPaths and FillPaths flatten each path to points and filter it by
 * white colour, clipping rectangle and size, then build a polyline, a point or one solid
 * polyhatch. Addtext places text at the transformed text origin, or appends to the previous text
 * entity when that position falls inside it. Every new figure goes through AddFigToDoc, which may
 * merge a polyline into one of the last few polylines instead of adding it. SetClippingPath stores
 * the rectangle that later IsInside checks use, and AdjustTexts rescales all texts at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace PdfToVector
{
    public class PdfDraw
    {
        VectorDraw.Professional.vdObjects.vdDocument m_vdDoc;

        public PdfDraw(VectorDraw.Professional.vdObjects.vdDocument vdDoc)
        {
            m_vdDoc = vdDoc;
            CurLayerName = "";
        }

        /// <summary>
        /// Base layer name for new figures; an empty name maps to "alc0" in GetLayer.
        /// </summary>
        public string CurLayerName { get; set; }
        /// <summary>
        /// Tags the figure with the interpreter's operator counter as a "LineNo" extended property;
        /// a counter of zero or less adds nothing.
        /// </summary>
        void AddLineNoXProp(vdFigure fig, int lnNo)
        {
            if (fig != null && lnNo > 0)
            {
                vdXProperty xprop = new vdXProperty();
                xprop.Name = "LineNo";
                xprop.PropValue = lnNo;
                fig.XProperties.AddItem(xprop);
            }
        }

        /// <summary>
        /// Finds the layer named lrName + extName or creates it, taking its pen colour from the
        /// current stroking colour. With an empty name and "_Fill" the result is "alc0_Fill", which
        /// does not get the auto colour, because the test compares the full name.
        /// </summary>
        vdLayer GetLayer(PdfOperatorsInterpreter interpreter, String lrName, string extName = "")
        {
            if (lrName == "")
                lrName = "alc0";
            lrName += extName;
            vdLayer lr = m_vdDoc.Layers.FindName(lrName);
            if (lr == null)
            {
                lr = new vdLayer();
                lr.Name = lrName;
                lr.SetUnRegisterDocument(m_vdDoc);
                lr.setDocumentDefaults();
                lr.PenColor = new vdColor(interpreter.GraphicsState.StrokingColor);
                if (lr.Name == "alc0")
                    lr.PenColor.ColorFlag = vdColor.ColorType.SetAuto;
                m_vdDoc.Layers.Add(lr);
            }
            return lr;
        }
        /// <summary>
        /// Flattens the path into vertices: the start point, each line's end point, and for every
        /// Bezier both control points plus its end, so each curve adds three points. isBezier tells
        /// the caller whether to mark the polyline as a fitted spline.
        /// </summary>
        gPoints GetPoints(PdfPath path, ref bool isBezier)
        {
            isBezier = false;
            gPoints pts = new gPoints();
            pts.Add(path.StartPoint.x, path.StartPoint.y, 0.0);
            foreach (PdfPathPart part in path.Parts)
            {
                if (part is PdfLineSegment)
                {
                    pts.Add(part.EndPoint.x, part.EndPoint.y, 0.0);
                }
                else if (part is PdfBezierCurve)
                {
                    isBezier = true;
                    PdfBezierCurve pdfBezier = part as PdfBezierCurve;
                    pts.Add(pdfBezier.Pt1.x, pdfBezier.Pt1.y, 0.0);
                    pts.Add(pdfBezier.Pt2.x, pdfBezier.Pt2.y, 0.0);
                    pts.Add(pdfBezier.EndPoint.x, pdfBezier.EndPoint.y, 0.0);
                }
            }
            return pts;
        }
        /// <summary>
        /// Every point must lie inside or on the clipping polygon, and a single outside point
        /// rejects the whole figure; with no clipping path everything is accepted.
        /// </summary>
        bool IsInside(PdfOperatorsInterpreter interpreter, gPoints pts)
        {
            if (interpreter.GraphicsState.ClippingPath == null)
                return true;
            gPoints cliPath = interpreter.GraphicsState.ClippingPath;
            foreach (gPoint p in pts)
            {
                if (!cliPath.IsPointInside(p) && !cliPath.PointOnThis2d(p))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when pl must be added as a new entity and false when it was merged into an
        /// existing one. It looks back over the last CheckWithPreviousNo entities, newest first,
        /// and joins only polylines on the same layer with the same pen colour, using a 0.1
        /// end-point tolerance.
        /// </summary>
        private bool AddThisFigure(PdfOperatorsInterpreter interpreter, vdPolyline pl)
        {
            if (pl == null)
                return true;
            for (int i = 1; i <= interpreter.CheckWithPreviousNo; ++i)
            {
                // Stops when there are fewer entities than the look-back distance.
                if (m_vdDoc.ActiveLayOut.Entities.Count < i) break;
                int l = m_vdDoc.ActiveLayOut.Entities.Count - i;
                var pl2 = m_vdDoc.ActiveLayOut.Entities[l] as VectorDraw.Professional.vdFigures.vdPolyline;
                if (pl2 == null || pl2.VertexList.Count <= 0)
                    continue;
                if (pl.Layer != pl2.Layer)
                    continue;
                if (pl.PenColor != pl2.PenColor)
                    continue;
                // pl starts where pl2 ends: drop pl's duplicate first vertex and append the rest
                // to pl2.
                if (IsSamePoint(pl2.VertexList[pl2.VertexList.Count - 1], pl.VertexList[0], 0.1))
                {
                    pl.VertexList.RemoveAt(0);
                    pl2.VertexList.AddRange(pl.VertexList);
                    pl2.Update();
                    return false;
                }
                // pl ends where pl2 starts: pl takes over pl2's vertices, pl2 is marked deleted,
                // and pl is still added as a new entity.
                if (IsSamePoint(pl2.VertexList[0], pl.VertexList[pl.VertexList.Count - 1], 0.1))
                {
                    pl.VertexList.RemoveAt(pl.VertexList.Count - 1);
                    pl.VertexList.AddRange(pl2.VertexList);
                    pl2.Deleted = true;
                    return true;
                }
                // Both start at the same point: pl's vertices after the first are inserted at the
                // front one by one, which reverses them; pl = A,B,C and pl2 = A,D give C,B,A,D.
                if (IsSamePoint(pl2.VertexList[0], pl.VertexList[0], 0.1))
                {
                    for (int j = 1; j < pl.VertexList.Count; j++)
                        pl2.VertexList.InsertAt(0, new VectorDraw.Geometry.Vertex(pl.VertexList[j]));
                    return false;
                }
                // Both end at the same point: pl's vertices except its last are appended in
                // reverse; pl = A,B,C and pl2 = D,C give D,C,B,A.
                if (IsSamePoint(pl2.VertexList[pl2.VertexList.Count - 1], pl.VertexList[pl.VertexList.Count - 1], 0.1))
                {
                    for (int j = pl.VertexList.Count - 2; j >= 0; j--)
                        pl2.VertexList.Add(new VectorDraw.Geometry.Vertex(pl.VertexList[j]));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Non-polylines reach AddThisFigure as null and so are always added.
        /// </summary>
        private void AddFigToDoc(PdfOperatorsInterpreter interpreter, vdFigure fig)
        {
            if (AddThisFigure(interpreter, fig as vdPolyline))
                m_vdDoc.ActiveLayOut.Entities.Add(fig);
        }
        /// <summary>
        /// Only paths that produce a figure are counted in PathsFiguresAdded.
        /// </summary>
        public void DrawPaths(PdfOperatorsInterpreter interpreter)
        {
            foreach (PdfPath path in interpreter.Paths)
            {
                vdFigure fig = DrawFigure(interpreter, path, false);
                if (fig != null)
                    interpreter.PathsFiguresAdded++;
            }
        }

        /// <summary>
        /// Compares full ARGB values, so only opaque pure white matches; drawing checks the
        /// stroking colour and filling checks the non-stroking colour.
        /// </summary>
        private bool SkipElement(PdfOperatorsInterpreter interpreter, bool stroking)
        {
            Color col = stroking ? interpreter.GraphicsState.StrokingColor : interpreter.GraphicsState.NonStrokingColor;
            if (!interpreter.ConvertWhiteElements && col.ToArgb() == Color.White.ToArgb())
                return true;
            return false;
        }

        /// <summary>
        /// All collected paths become boundaries of one solid polyhatch; a white fill is skipped
        /// here whatever ConvertWhiteElements says.
        /// </summary>
        public void FillPaths(PdfOperatorsInterpreter interpreter)
        {
            int fillARGB = interpreter.GraphicsState.NonStrokingColor.ToArgb();
            if (fillARGB == Color.White.ToArgb())
                return;
            vdPolyhatch ph = new vdPolyhatch();
            ph.SetUnRegisterDocument(m_vdDoc);
            ph.setDocumentDefaults();
            // Layer "0" acts as a marker, and the first figure that is drawn switches the hatch to
            // the "_Fill" layer.
            ph.Layer = m_vdDoc.Layers.FindName("0");
            foreach (PdfPath path in interpreter.Paths)
            {
                vdFigure fig = DrawFigure(interpreter, path, true);
                if (fig != null)
                {
                    vdCurves curves = new vdCurves();
                    // With fillPath true, DrawFigure returns the figure without adding it to the
                    // document; a clone of it becomes its own closed boundary set.
                    curves.AddItem(fig.Clone(m_vdDoc) as vdCurve);
                    foreach (vdCurve cu in curves)
                        if (cu is vdPolyline)
                            (cu as vdPolyline).Flag = VdConstPlineFlag.PlFlagCLOSE;
                    ph.PolyCurves.AddItem(curves);
                    if (ph.Layer.Name == "0") ph.Layer = GetLayer(interpreter, CurLayerName, "_Fill");
                }
            }
            if (ph.PolyCurves.Count > 0)
            {
                // The hatch properties are created only when at least one boundary exists, and
                // before the colours that write into them.
                ph.HatchProperties = new vdHatchProperties(VdConstFill.VdFillModeSolid);
                ph.HatchProperties.Solid2dTransparency = 255;
                ph.HatchProperties.DrawBoundary = false;
                // The pen colour comes from the stroking colour, then the fill colour from the
                // non-stroking colour.
                SetFigureColor(interpreter, ph);
                SetFillColor(interpreter, ph);
                AddLineNoXProp(ph, interpreter.OperatorCntr);
                AddFigToDoc(interpreter, ph);
                interpreter.PathsFiguresAdded++;
            }
        }

        private bool IsSamePoint(gPoint pt1, gPoint pt2, double epsilon = 0.1)
        {
            return Math.Abs(pt1.Distance2D(pt2)) <= epsilon; 
        }
        /// <summary>
        /// A single vertex, or two vertices no farther apart than Pln2PointDist, counts as a point;
        /// for example a 0.05 long segment with a tolerance of 0.1. Three or more vertices never
        /// do.
        /// </summary>
        private bool IsPoint(PdfOperatorsInterpreter interpreter, gPoints pts)
        {
            if (pts.Count > 2)
                return false;
            else if (pts.Count == 1)
                return true;
            return IsSamePoint(pts[0], pts[1], interpreter.Pln2PointDist);
        }

        /// <summary>
        /// Pure white or black becomes a colour that contrasts with the background, and the layer
        /// is set to auto; any other colour is applied as is.
        /// </summary>
        private void SetFigureColor(PdfOperatorsInterpreter interpreter, vdFigure fig)
        {
            Color col = interpreter.GraphicsState.StrokingColor;
            if (col.ToArgb() == Color.White.ToArgb() || col.ToArgb() == Color.Black.ToArgb())
            {
                fig.PenColor.ColorFlag = vdColor.ColorType.SetWhiteOrBlackToContrast;
                fig.Layer.PenColor.ColorFlag = vdColor.ColorType.SetAuto;
            }
            else
                fig.PenColor = new vdColor(col);
        }
        
        private void SetFillColor(PdfOperatorsInterpreter interpreter, vdPolyhatch ph)
        {
            Color col = interpreter.GraphicsState.NonStrokingColor;
            if (col.ToArgb() == Color.White.ToArgb() || col.ToArgb() == Color.Black.ToArgb())
            {
                ph.PenColor.ColorFlag = vdColor.ColorType.SetWhiteOrBlackToContrast;
                ph.HatchProperties.FillColor.ColorFlag = vdColor.ColorType.SetWhiteOrBlackToContrast;
                ph.Layer.PenColor.ColorFlag = vdColor.ColorType.SetAuto;
            }
            else
                ph.HatchProperties.FillColor = new vdColor(col);
        }
        /// <summary>
        /// Checks run in order: colour skip, empty points, clipping, then point size.
        /// </summary>
        private vdFigure DrawFigure(PdfOperatorsInterpreter interpreter, PdfPath path, bool fillPath)
        {
            if (SkipElement(interpreter, !fillPath))
                return null;
            vdFigure fig = null;
            bool isBezier= false;
            gPoints pts = GetPoints(path, ref isBezier);
            if (pts == null || pts.Count == 0)
                return null;
            if (!IsInside(interpreter, pts))
                return null;
            if (IsPoint(interpreter, pts))
            {
                // Point-size paths produce nothing when filling.
                if (fillPath)
                    return null;
                if (!interpreter.IgnorePoints)
                {
                    vdPoint pt = new vdPoint(m_vdDoc, pts[0]);
                    pt.SetUnRegisterDocument(m_vdDoc);
                    pt.setDocumentDefaults();
                    fig = pt;
                }
            }
            else
            {
                vdPolyline pl = new vdPolyline();
                pl.SetUnRegisterDocument(m_vdDoc);
                pl.setDocumentDefaults();
                pl.VertexList.AddRange(pts);
                if (isBezier)
                    pl.SPlineFlag = VdConstSplineFlag.SFlagFITTING;
                if (path.IsClosed)
                    pl.Flag = VdConstPlineFlag.PlFlagCLOSE;
                fig = pl;
            }
            if (fig != null)
            {
                AddLineNoXProp(fig, interpreter.OperatorCntr);
                // Fill figures are returned bare; FillPaths wraps them in the hatch.
                if (!fillPath)
                {
                    fig.Layer = GetLayer(interpreter, CurLayerName);
                    SetFigureColor(interpreter, fig);
                    AddFigToDoc(interpreter, fig);
                }
            }
            return fig;
        }
        /// <summary>
        /// Multiplies the text matrix by the transformation matrix and zeroes the translation,
        /// leaving only the linear part.
        /// </summary>
        PdfTransformationMatrix TextTransformationMatrix(PdfOperatorsInterpreter interpreter)
        {
            PdfTransformationMatrix tm = interpreter.GraphicsState.TextState.TextMatrix.Multiply(interpreter.GraphicsState.TransformationMatrix);
            tm.Value[4] = 0;
            tm.Value[5] = 0;
            return new PdfTransformationMatrix(tm.Value);
        }
        /// <summary>
        /// Angle in radians of the transformed x unit vector; a 90° rotation maps (1,0) to (0,1),
        /// giving atan2(1,0) = π/2.
        /// </summary>
        double TextAngle(PdfOperatorsInterpreter interpreter)
        {
            gPoint p = TextTransformationMatrix(interpreter).Transform(new gPoint(1, 0));
            return Math.Atan2(p.y, p.x);
        }
        /// <summary>
        /// Returns the last entity only if it is a text whose bounding box contains insPt.
        /// </summary>
        private vdText AppendToText(gPoint insPt)
        {
            int count = m_vdDoc.ActiveLayOut.Entities.Count;
            if (count == 0)
                return null;
            vdText txt = m_vdDoc.ActiveLayOut.Entities[count - 1] as vdText;
            if (txt == null)
                return null;
            if (txt.BoundingBox.PointInBox(insPt))
                return txt;
            return null;
        }
        
        /// <summary>
        /// Rendering mode 3 is invisible text in PDF, so it is dropped.
        /// </summary>
        public void Addtext(PdfOperatorsInterpreter interpreter, string text, double offset)
        {
            if (SkipElement(interpreter, false))
                return;
            if (interpreter.GraphicsState.TextState.TextRenderingMode == 3)
                return;
            if (text == "")
                return;
            // Height is the font size times the vertical scaling factor.
            double height = interpreter.GraphicsState.TextState.FontSize * interpreter.CalcTextScalingFactor(new gPoint(0.0, 1.0));
            PdfTransformationMatrix startTextMatrix = interpreter.GraphicsState.TextState.TextMatrix;
            // The offset is divided by the horizontal scaling factor to get a text-space distance,
            // then rotated by the text matrix's linear part. It shifts the text matrix only long
            // enough to compute the position, and the original matrix is restored afterwards.
            if (offset > 0)
            {
                gPoint gp = new PdfTransformationMatrix(new double[] { startTextMatrix.Value[0], startTextMatrix.Value[1], startTextMatrix.Value[2], startTextMatrix.Value[3], 0, 0 })
                    .Transform(new gPoint(offset / interpreter.CalcTextScalingFactor(new gPoint(1.0, 0.0)), 0.0));
                interpreter.GraphicsState.TextState.TextMatrix = startTextMatrix.Translate(gp.x, gp.y);
            }
            // Elements 4 and 5 of the combined matrix are the translation, which becomes the
            // insertion point.
            PdfTransformationMatrix tm = interpreter.GraphicsState.TextState.TextRenderingMatrix.Multiply(interpreter.GraphicsState.TransformationMatrix);
            if (offset > 0)
                interpreter.SetTextMatrix(startTextMatrix);
            gPoints pts = new gPoints() {  new gPoint(tm.Value[4], tm.Value[5], 0.0)};
            if (!IsInside(interpreter, pts))
                return;

            vdText txt;
            // Only zero-offset text may be appended; the string is joined without changing height
            // or position.
            if (offset == 0 && (txt = AppendToText(pts[0])) != null)
                txt.TextString += text;
            else
            {
                txt = new vdText(m_vdDoc);
                txt.SetUnRegisterDocument(m_vdDoc);
                txt.setDocumentDefaults();
                txt.Layer = GetLayer(interpreter, CurLayerName);
                txt.TextString = text;
                txt.Height = height;
                txt.InsertionPoint = pts[0];
                txt.Rotation = TextAngle(interpreter);
                SetFigureColor(interpreter, txt);
                AddLineNoXProp(txt, interpreter.OperatorCntr);
                AddFigToDoc(interpreter, txt);
            }
        }

        /// <summary>
        /// Height is multiplied on each call, so repeated calls compound, while the width factor is
        /// set outright; RegenAll then refreshes the display.
        /// </summary>
        public void AdjustTexts(PdfOperatorsInterpreter interpreter)
        {
            foreach (vdFigure fig in m_vdDoc.ActiveLayOut.Entities)
                if (fig is vdText)
                {
                    (fig as vdText).Height *= interpreter.TextHeightFactor;
                    (fig as vdText).WidthFactor = interpreter.TextWidthFactor;
                }
            m_vdDoc.CommandAction.RegenAll();
        }

        /// <summary>
        /// Replaces the clipping path with the path's bounding box widened to whole numbers; an
        /// empty path clears clipping.
        /// </summary>
        public void SetClippingPath(PdfOperatorsInterpreter interpreter, PdfPath path)
        {
            bool isBezier = false;
            gPoints pts = GetPoints(path, ref isBezier);
            if (pts == null || pts.Count == 0)
            {
                interpreter.GraphicsState.ClippingPath = null;
                return;
            }
            var box = pts.GetBox();
            double tmp;
            double[] vals = new double[] { box.Left, box.Right, box.Bottom, box.Top };
            // For the x pair and then the y pair, the code orders min before max, then widens
            // outward by truncation: x from -2.3 to 5.6 becomes -3 to 6. A whole negative minimum
            // such as -2.0 still drops to -3.
            for (int i = 0; i < 4; i += 2)
            {
                if (vals[i] > vals[i + 1])
                {
                    tmp = vals[i];
                    vals[i] = vals[i + 1];
                    vals[i + 1] = tmp;
                }
                vals[i] = (vals[i] >= 0) ? vals[i] : vals[i] - 1;
                vals[i+1] = (vals[i + 1] >= 0) ? vals[i+1] + 1: vals[i + 1];
                vals[i] = Math.Truncate(vals[i]);
                vals[i+1] = Math.Truncate(vals[i+1]);
            }
            // Builds a closed five-point rectangle that repeats its first corner.
            pts.RemoveAll();
            pts.Add(new gPoint(vals[0], vals[2]));
            pts.Add(new gPoint(vals[1], vals[2]));
            pts.Add(new gPoint(vals[1], vals[3]));
            pts.Add(new gPoint(vals[0], vals[3]));
            pts.Add(new gPoint(vals[0], vals[2]));
            interpreter.GraphicsState.ClippingPath = pts;
        }
    }
}
