using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using VectorDraw.Geometry;

namespace PdfToVector
{
    //**********************************************************************************************************
    /// <summary>
    /// This class implements the processor of the pdf operators.
    /// </summary>
    public class PdfOperatorsInterpreter
    {
        private VectorDraw.Professional.vdObjects.vdDocument m_vdDoc = null;
        private Stack<PdfGraphicsState> m_GraphicsStateStack = new Stack<PdfGraphicsState>();
        private PdfDraw m_PdfDraw = null;

        //******************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="vdDoc">The VectorDraw Document</param>
        public PdfOperatorsInterpreter(VectorDraw.Professional.vdObjects.vdDocument vdDoc, PdfPage page)
        {
            m_vdDoc = vdDoc;
            Page = page;
            Paths = new List<PdfPath>();
            GraphicsState = new PdfGraphicsState();
            PathsFiguresAdded = 0;
            m_PdfDraw = new PdfDraw(vdDoc);
            TextHeightFactor = 1.0;
            TextWidthFactor = 1.0;
            Pln2PointDist = 0.1;
            MaxEntitiesNo = 0;
            LineWidth = 1.0;

            RotatePage();
        }

        //******************************************************************
        /// <summary>
        /// Sets the initial transformation matrix according to the page rotation.
        /// </summary>
        private void RotatePage()
        {
            PdfRectangle cropBox = Page.CropBox;
            switch ((int)Page.Rotate)
            {
                case 90:
                    GraphicsState.TransformationMatrix = new PdfTransformationMatrix(new double[] { 0, -1, 1, 0,
                        0, 0 }).Translate(-cropBox.Bottom, cropBox.Right);
                    break;
                case 180:
                    GraphicsState.TransformationMatrix = new PdfTransformationMatrix(new double[] { -1, 0, 0, -1,
                        0, 0 }).Translate(cropBox.Right, cropBox.Top);
                    break;
                case 270:
                    GraphicsState.TransformationMatrix = new PdfTransformationMatrix(new double[] { 0, 1, -1, 0,
                        0, 0 }).Translate(cropBox.Top, -cropBox.Left);
                    break;
                default:
                    GraphicsState.TransformationMatrix = new PdfTransformationMatrix(new double[] { 1, 0, 0, 1,
                        0, 0 }).Translate(-cropBox.Left, -cropBox.Bottom);
                    break;
            }
        }

        //******************************************************************
        /// <summary>
        /// gets/sets the factor text height is multiplied.
        /// </summary>
        public double TextHeightFactor { get; set; }
        public double TextWidthFactor { get; set; }
        public double Pln2PointDist { get; set; }
        public int CheckWithPreviousNo { get; set; }
        public int MaxEntitiesNo { get; set; }
        public bool IgnorePoints { get; set; }
        public bool ConvertWhiteElements { get; set; }
        //******************************************************************
        /// <summary>
        /// gets/sets the Page of the pdf.
        /// </summary>
        public PdfPage Page { get; set; }
        //******************************************************************
        /// <summary>
        /// gets/sets the Graphics State.
        /// </summary>
        public PdfGraphicsState GraphicsState { get; set; }
        //******************************************************************
        /// <summary>
        /// gets/sets the Paths that will be added in the next drawing operation.
        /// </summary>
        public List<PdfPath> Paths { get; set; }
        //******************************************************************
        /// <summary>
        /// gets the current path
        /// </summary>
        public PdfPath CurrentPath
        {
            get
            {
                return Paths.Count == 0 ? null : Paths[Paths.Count - 1];
            }
        }
        //******************************************************************
        /// <summary>
        /// gets/sets the number of figures generated for clipping.
        /// </summary>
        public int PathsFiguresAdded { get; set; }
        //******************************************************************
        /// <summary>
        /// gets/sets the number of operators processed.
        /// </summary>
        public int OperatorCntr { get; set; }
        //******************************************************************
         /// <summary>
        /// gets/sets the list of processed operators.
        /// </summary>
        public string OperatorsTypes { get; set; }
        public List<string> Operators { get; set; }
        //******************************************************************
         /// <summary>
        /// gets/sets the list of types of non implemented operators
        /// </summary>
        public string NIOperatorTypes { get; set; }
        public double LineWidth { get; set; }
        //******************************************************************
         /// <summary>
         /// Adds a type name in NIOperatorTypes if it is not already present.
         /// </summary>
         /// <param name="operatorCode">code of non implemented operator</param>
        public void AddNIOperator(string operatorCode)
        {
            if ((NIOperatorTypes + ";").IndexOf(";" + operatorCode + ";") < 0)
                NIOperatorTypes = NIOperatorTypes + ";" + operatorCode;
        }

        private string GetOperatorParameters(PdfOperator oprtr)
        {
            string parameters = "";
            if ((oprtr.Operands != null) && (oprtr.Operands.Count > 0))
            {
                foreach (PdfBase pdfBase in oprtr.Operands)
                    parameters = parameters + (parameters == "" ? "" : ", ") +
                        pdfBase.ToString().Replace("\n","").Replace("\r","");
            }
            return parameters;
        }

        private void LogOperator(PdfOperator oprtr, string msg)
        {
            if (!ILVSLib.ilLIB.DevMode)
                return;

            if (oprtr != null)
            {
                string str = oprtr.ToString();
                if (str.IndexOf(".") > 0)
                    str = str.Remove(0, str.IndexOf(".") + 1);

                if (OperatorsTypes.IndexOf(str) < 0)
                    OperatorsTypes = OperatorsTypes + ";" + str;

                Operators.Add(string.Format("{0}:{1}({2}) //{3}", OperatorCntr, str, GetOperatorParameters(oprtr), oprtr.Oprtr.ToString()));
            }
            else
                Operators.Add(string.Format("Exception >>>>>>>>>>> {0}:{1}", OperatorCntr, msg));
        }

        //******************************************************************
        /// <summary>
        /// The pdf operators of the page are processed 
        /// and the building of the pdf vector 
        /// structure is completed.
        /// </summary>
        public BuildResult BuildDrawing(PdfToVectorBuildCallback cb)
        {
            List<PdfOperator> lstOprtrs = Page.Operators.ToList();
            int opNo = lstOprtrs.Count;
            OperatorCntr = 0;
            OperatorsTypes = "";
            Operators = new List<string>();
            NIOperatorTypes = "";

            foreach (PdfOperator oprtr in lstOprtrs)
            {
                try
                {
                    OperatorCntr = OperatorCntr + 1;
                    LogOperator(oprtr, "");

                    if ((cb != null) && (OperatorCntr % 100 == 0))
                    {
                        BuildResult cbRet = cb(string.Format("{0} {1}/{2}", 
                            ILStandardLIB.ilStandardLIB.RsrcMngr.rsrcGetMessage("Element"), OperatorCntr, opNo));
                        if (cbRet != BuildResult.brOK)
                            return cbRet;
                    }
                    
                    oprtr.Execute(this);

                    if ((MaxEntitiesNo > 0) && (m_vdDoc.ActiveLayOut.Entities.Count > MaxEntitiesNo))
                    {
                        return BuildResult.brMaxSizeExceeded;
                    }
                }
                catch (Exception e)
                {
                    if (ILVSLib.ilLIB.DevMode)
                        LogOperator(null, e.Message);
                    else
                        throw;
                }
            }

            m_PdfDraw.AdjustTexts(this);

            return BuildResult.brOK;
        }

        //******************************************************************
        /// <summary>
        /// Saves the graphics state.
        /// </summary>
        public void SaveGraphicsState()
        {
            m_GraphicsStateStack.Push(GraphicsState.Clone());
        }

        //******************************************************************
        /// <summary>
        /// Restores the graphics state.
        /// </summary>
        public void RestoreGraphicsState()
        {
            if (m_GraphicsStateStack.Count > 0)
                GraphicsState = m_GraphicsStateStack.Pop();
        }

        //******************************************************************
        /// <summary>
        /// Creates a new path array for the the pdf element.
        /// </summary>
        public void CreateNewPaths(bool zeroFigs)
        {
            Paths = new List<PdfPath>();
            if (zeroFigs)
                PathsFiguresAdded = 0;
        }

        //******************************************************************
        /// <summary>
        /// Transforms all paths using the transformation matrix of the Graphics State.
        /// </summary>
        public void TransformPaths()
        {
            PdfTransformationMatrix matrix = GraphicsState.TransformationMatrix;
            foreach (PdfPath path in Paths)
                path.Transform(matrix);
        }

        //******************************************************************
        /// <summary>
        /// Draws the paths as being stroked.
        /// </summary>
        public void StrokePaths()
        {
            m_PdfDraw.DrawPaths(this);
        }

        //******************************************************************
        /// <summary>
        /// Closes the current path.
        /// </summary>
        public void ClosePath()
        {
            PdfPath curPath = CurrentPath;
            if (curPath != null)
                curPath.IsClosed = true;
        }

        //******************************************************************
        /// <summary>
        /// Deletes the last figures added for a clipping path.
        /// </summary>
        public void DeleteFigures()
        {
            if (PathsFiguresAdded > 0)
            {
                int sr = m_vdDoc.ActiveLayOut.Entities.Count;
                int k = 1;
                for (; k <= Math.Min(PathsFiguresAdded, sr); k++)
                    m_vdDoc.ActiveLayOut.Entities[sr - k].Deleted = true;
                PathsFiguresAdded = 0;
            }
        }
        //******************************************************************
        /// <summary>
        /// Sets the clipping path, where only inner area of path is drawn.
        /// </summary>
        public void SetClippingPath()
        {
            //only a single path is supported for clipping
            if (Paths.Count == 1)
            {
                PdfTransformationMatrix matrix = GraphicsState.TransformationMatrix;
                Paths[0].Transform(matrix);

                m_PdfDraw.SetClippingPath(this, Paths[0]);
            }
            DeleteFigures();
            CreateNewPaths(true);
        }

        //******************************************************************
        /// <summary>
        /// Draws the paths as being filled.
        /// </summary>
        public void FillPaths()
        {
            m_PdfDraw.FillPaths(this);
        }

        //******************************************************************
        /// <summary>
        /// Sets the stroking or non stroking color in GraphicsState.
        /// </summary>
        /// <param name="color">the color to be set</param>
        public void SetColor(Color color, bool isStroking)
        {
            if (isStroking)
                GraphicsState.StrokingColor = color;
            else
                GraphicsState.NonStrokingColor = color;
        }

        //******************************************************************
        /// <summary>
        /// Sets the layer name in graph state.
        /// </summary>
        /// <param name="lrName">the layer name to be set</param>
        public void SetLayerName(string lrName)
        {
            if (lrName == "")
                m_PdfDraw.CurLayerName = "";
            else
                //get the layername of the property page
                m_PdfDraw.CurLayerName = Page.GetLayerName(lrName);
        }

        //******************************************************************
        /// <summary>
        /// Sets the text matrix in GraphicsState.
        /// </summary>
        /// <param name="matrix">the text matrix</param>
        public void SetTextMatrix(PdfTransformationMatrix matrix)
        {
            PdfTextState textState = GraphicsState.TextState;
            textState.TextLineMatrix = matrix;
            textState.TextMatrix = new PdfTransformationMatrix(matrix.Value);
        }

        //******************************************************************
        /// <summary>
        /// Sets the text rendering mode in GraphicsState.
        /// </summary>
        /// <param name="txtRenderingMode">the text rendering mode</param>
        public void SetTextRenderingMode(int txtRenderingMode)
        {
            GraphicsState.TextState.TextRenderingMode = txtRenderingMode;
        }

        //******************************************************************
        /// <summary>
        /// Updates the text matrix in graphics state with the specified offset.
        /// This operator is invoced in text operations.
        /// </summary>
        /// <param name="xOffset">the x offset</param>
        /// <param name="yOffset">the y offset</param>
        public void UpdateTextMatrix(double xOffset, double yOffset)
        {
            PdfTransformationMatrix matrix = new PdfTransformationMatrix(new double[] { 1, 0, 0, 1,
                 xOffset, yOffset });

            PdfTransformationMatrix newMatrix = matrix.Multiply(GraphicsState.TextState.TextLineMatrix);
            SetTextMatrix(newMatrix);
        }

        //******************************************************************
        /// <summary>
        /// Gets the text transformation matrix.
        /// </summary>
        public PdfTransformationMatrix TextTransformationMatrix
        {
            get
            {
                //move to origin
                PdfTransformationMatrix textMatrix = GraphicsState.TextState.TextMatrix.Multiply(GraphicsState.TransformationMatrix);
                textMatrix.Value[4] = 0;
                textMatrix.Value[5] = 0;
                return new PdfTransformationMatrix(textMatrix.Value);
            }
        }
        
        //******************************************************************
        /// <summary>
        /// Calculates the scaling factor that will be applied
        /// in the text transformation matrix.
        /// </summary>
        /// <param name="p">a point</param>
        /// <returns>the calculated scaling factor</returns>
        public double CalcTextScalingFactor(gPoint p)
        {
            p = TextTransformationMatrix.Transform(p);
            double x = p.x;
            double y = p.y;
            return Math.Sqrt(x * x + y * y);
        }

        //******************************************************************
        /// <summary>
        /// Builds the text that will be drawn.
        /// </summary>
        /// <param name="data">array containing the character codes</param>
        /// <param name="offset">the offset</param>
        /// <param name="isHex">show true if text is in hex</param>
        private void DoDrawString(List<byte[]> data, double offset, bool isHex)
        {
            if (data == null || data.Count == 0)
                return;

            // get the text to display via MapString
            string text = GraphicsState.TextState.Font.MapString(data, !isHex);

            // get the text via PdfText.GetText
            if (!isHex)
                text = PdfText.GetText(this, text,
                    !GraphicsState.TextState.Font.IsSimpleFont);

            //draw text
            m_PdfDraw.Addtext(this, text, offset);
        }
        
        //******************************************************************
        /// <summary>
        /// Draws a string, splitting it where character spacing or offsets apply.
        /// </summary>
        /// <param name="data">array containing the character codes</param>
        /// <param name="offsets">array containing all displacements</param>
        /// <param name="isHex">show true if text is in hex</param>
        public void DrawString(List<byte[]> data, double[] offsets, bool isHex)
        {
            if (data == null || data.Count == 0)
                return;

            if (offsets == null)
                DoDrawString(data, 0, isHex);
            else
            {
                double[] displacements = GraphicsState.TextState.Font.GetCharacterPositions(data, offsets,
                    GraphicsState.TextState.FontSize / 1000,
                    CalcTextScalingFactor(new gPoint(1, 0)),
                    GraphicsState.TextState.CharacterSpacing,
                    GraphicsState.TextState.WordSpacing);

                List<byte[]> concatenatedStr = new List<byte[]>();
                concatenatedStr.Add(data[0]);

                double offset = 0;
                for (int i = 1; i < data.Count; i++)
                {
                    //if there is a character spacing or the offset is greater than 0
                    if (GraphicsState.TextState.CharacterSpacing > 0 ||
                        Math.Abs(Math.Round(offsets[i] / 1000)) > 0)
                    {
                        DoDrawString(concatenatedStr, offset, isHex);
                        //create a new array taking last element as 1st for next
                        concatenatedStr.Clear();
                        offset = displacements[i - 1];
                    }
                    concatenatedStr.Add(data[i]);
                }

                DoDrawString(concatenatedStr, offset, isHex);
            }
        }

        public delegate BuildResult PdfToVectorBuildCallback(string msg);
    }
}
