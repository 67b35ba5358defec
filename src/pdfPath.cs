using System.Collections.Generic;

using VectorDraw.Geometry;

namespace PdfToVector
{
    //***************************************************************
    /// <summary>
    /// This class implements a bezier curve of pdf.
    /// </summary>
    public class PdfBezierCurve : PdfPathPart
    {
        //******************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pt1">the first bezier point</param>
        /// <param name="pt2">the second bezier point</param>
        /// <param name="pt3">the third bezier point</param>
        public PdfBezierCurve(gPoint pt1, gPoint pt2, gPoint pt3)
            : base(pt3)
        {
            Pt1 = pt1;
            Pt2 = pt2;
        }

        //******************************************************************
        /// <summary>
        /// gets/sets the first bezier point
        /// </summary>
        public gPoint Pt1 { get; set; }
        //******************************************************************
        /// <summary>
        /// gets/sets the second bezier point
        /// </summary>
        public gPoint Pt2 { get; set; }
        //******************************************************************
        /// <summary>
        /// Transforms the bezier curve with the specified matrix.
        /// </summary>
        /// <param name="matrix">the transformation matrix</param>
        public override void Transform(PdfTransformationMatrix matrix)
        {
            base.Transform(matrix);
            Pt1 = matrix.Transform(Pt1);
            Pt2 = matrix.Transform(Pt2);
        }
    }
    //***************************************************************
    /// <summary>
    /// This class implements a pdf line segment.
    /// </summary>
    public class PdfLineSegment : PdfPathPart
    {
       //******************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pt">the end point</param>
        public PdfLineSegment(gPoint pt)
            : base(pt)
        {
        }
    }

    //***************************************************************
    /// <summary>
    /// This class implements a pdf path.
    /// </summary>
    public class PdfPath
    {
        //******************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="startPoint">the start point</param>
        public PdfPath(gPoint startPoint)
        {
            Parts = new List<PdfPathPart>();
            IsClosed = false;
            StartPoint = startPoint;
        }

        //******************************************************************
        /// <summary>
        /// gets/sets the parts that form the path
        /// </summary>
        public List<PdfPathPart> Parts { get; set; }
        //******************************************************************
        /// <summary>
        /// gets set if path is closed
        /// </summary>
        public bool IsClosed { get; set; }
        //******************************************************************
        /// <summary>
        /// gets/sets the start point of the path
        /// </summary>
        public gPoint StartPoint { get; set; }
        //******************************************************************
        /// <summary>
        /// gets the end point of the path
        /// </summary>
        public gPoint EndPoint
        {
            get
            {
                return Parts.Count > 0 ? Parts[Parts.Count - 1].EndPoint : StartPoint;
            }
        }
        //******************************************************************
        /// <summary>
        /// Add a line segment in path
        /// </summary>
        /// <param name="endPoint">the end point of the line segment</param>
        public void AddLineSegment(gPoint endPoint)
        {
            Parts.Add(new PdfLineSegment(endPoint));
        }
        //******************************************************************
        /// <summary>
        /// Adds a Bezier curve in path
        /// </summary>
        /// <param name="pt1">the first bezier point</param>
        /// <param name="pt2">the second bezier point</param>
        /// <param name="pt3">the third bezier point</param>
        public void AddBezierCurve(gPoint pt1, gPoint pt2, gPoint pt3)
        {
            Parts.Add(new PdfBezierCurve(pt1, pt2, pt3));
        }
        //******************************************************************
        /// <summary>
        /// Transforms the path with the specified matrix.
        /// </summary>
        /// <param name="matrix">the transformation matrix</param>
        public virtual void Transform(PdfTransformationMatrix matrix)
        {
            StartPoint = matrix.Transform(StartPoint);
            foreach (PdfPathPart part in Parts)
                part.Transform(matrix);
        }
    }

    //***************************************************************
    /// <summary>
    /// This class is the base class for a path part.
    /// </summary>
    public class PdfPathPart
    {
         //******************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="endPoint">the end point</param>
        public PdfPathPart(gPoint endPoint)
        {
            EndPoint = endPoint;
        }

        //******************************************************************
        /// <summary>
        /// gets the end point
        /// </summary>
        public gPoint EndPoint { get; set; }
        //******************************************************************
        /// <summary>
        /// Transforms the path part with the specifid matrix.
        /// </summary>
        /// <param name="matrix">the transformation matrix</param>
        public virtual void Transform(PdfTransformationMatrix matrix)
        {
            EndPoint = matrix.Transform(EndPoint);
        }
    }
}
