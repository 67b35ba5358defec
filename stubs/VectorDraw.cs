/*
 * Stand-in for VectorDraw, the CAD engine whose document the library fills. It is not the real
 * library: it only holds what the code sets, in the namespaces the code uses. The geometry that
 * decides a result (point in polygon, point on an outline, distances, boxes, a text's box) is
 * computed for real; drawing (RegenAll) does nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Geometry
{
    public class gPoint
    {
        public double x, y, z;

        public gPoint() { }
        public gPoint(double x, double y) : this(x, y, 0.0) { }
        public gPoint(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public gPoint(gPoint pt) : this(pt.x, pt.y, pt.z) { }

        public double Distance2D(gPoint pt)
        {
            return Math.Sqrt((x - pt.x) * (x - pt.x) + (y - pt.y) * (y - pt.y));
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##},{1:0.##})", x, y);
        }
    }

    /// <summary>A vertex of a polyline.</summary>
    public class Vertex : gPoint
    {
        public Vertex(gPoint pt) : base(pt) { }
    }

    /// <summary>An axis-aligned box; points on its edge count as inside.</summary>
    public class Box
    {
        public double Left, Bottom, Right, Top;

        public Box(double left, double bottom, double right, double top)
        {
            Left = left; Bottom = bottom; Right = right; Top = top;
        }

        public bool PointInBox(gPoint pt)
        {
            return pt.x >= Left && pt.x <= Right && pt.y >= Bottom && pt.y <= Top;
        }
    }

    /// <summary>A list of points, also taken as a polygon (closed from its last point to its first).</summary>
    public class gPoints : List<gPoint>
    {
        const double Equality = 1e-6;

        public void Add(double x, double y, double z)
        {
            Add(new gPoint(x, y, z));
        }

        public gPoints Clone()
        {
            gPoints pts = new gPoints();
            foreach (gPoint pt in this) pts.Add(new gPoint(pt));
            return pts;
        }

        public void RemoveAll()
        {
            Clear();
        }

        public Box GetBox()
        {
            Box box = new Box(double.MaxValue, double.MaxValue, double.MinValue, double.MinValue);
            foreach (gPoint pt in this)
            {
                box.Left = Math.Min(box.Left, pt.x);
                box.Right = Math.Max(box.Right, pt.x);
                box.Bottom = Math.Min(box.Bottom, pt.y);
                box.Top = Math.Max(box.Top, pt.y);
            }
            return box;
        }

        /// <summary>Even-odd ray casting; a point on the outline may give either answer.</summary>
        public bool IsPointInside(gPoint pt)
        {
            bool inside = false;
            for (int i = 0, j = Count - 1; i < Count; j = i++)
            {
                gPoint a = this[i], b = this[j];
                if ((a.y > pt.y) != (b.y > pt.y) && pt.x < (b.x - a.x) * (pt.y - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>True when the point lies on one of the polygon's sides.</summary>
        public bool PointOnThis2d(gPoint pt)
        {
            for (int i = 0, j = Count - 1; i < Count; j = i++)
            {
                gPoint a = this[j], b = this[i];
                double len2 = (b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y);
                double t = len2 == 0 ? 0 : ((pt.x - a.x) * (b.x - a.x) + (pt.y - a.y) * (b.y - a.y)) / len2;
                t = Math.Max(0, Math.Min(1, t));
                if (pt.Distance2D(new gPoint(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y))) <= Equality)
                    return true;
            }
            return false;
        }
    }

    /// <summary>The vertices of a polyline.</summary>
    public class Vertexes : List<Vertex>
    {
        public void AddRange(gPoints pts)
        {
            foreach (gPoint pt in pts) Add(new Vertex(pt));
        }

        public void InsertAt(int index, Vertex v)
        {
            Insert(index, v);
        }
    }
}

namespace VectorDraw.Professional.Constants
{
    public enum VdConstPlineFlag { PlFlagOPEN, PlFlagCLOSE }
    public enum VdConstSplineFlag { SFlagSTANDARD, SFlagFITTING }
    public enum VdConstFill { VdFillModeSolid }
}

namespace VectorDraw.Professional.vdCollections
{
    /// <summary>A list whose items are added with AddItem.</summary>
    public class vdArray<T> : List<T>
    {
        public void AddItem(T item)
        {
            Add(item);
        }
    }

    public class vdLayers : vdArray<vdLayer>
    {
        public vdLayer FindName(string name)
        {
            return Find(lr => string.Equals(lr.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class vdEntities : vdArray<VectorDraw.Professional.vdFigures.vdFigure> { }
    public class vdXProperties : vdArray<vdXProperty> { }
}

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>The drawing: its layers, from the start holding layer "0", and its entities.</summary>
    public class vdDocument
    {
        public vdDocument()
        {
            Layers = new vdLayers();
            ActiveLayOut = new vdLayout();
            CommandAction = new vdCommandAction();
            vdLayer lr = new vdLayer();
            lr.Name = "0";
            lr.SetUnRegisterDocument(this);
            lr.setDocumentDefaults();
            Layers.Add(lr);
        }

        public vdLayers Layers { get; private set; }
        public vdLayout ActiveLayOut { get; private set; }
        public vdCommandAction CommandAction { get; private set; }
    }

    public class vdLayout
    {
        public vdEntities Entities = new vdEntities();
    }

    public class vdCommandAction
    {
        /// <summary>Redraws the drawing; there is nothing to draw here.</summary>
        public void RegenAll() { }
    }

    public class vdPrimary
    {
        protected vdDocument Document;

        public bool Deleted { get; set; }

        public void SetUnRegisterDocument(vdDocument doc)
        {
            Document = doc;
        }

        /// <summary>Gives the object the document's defaults.</summary>
        public virtual void setDocumentDefaults() { }
    }
}

namespace VectorDraw.Professional.vdPrimaries
{
    /// <summary>A colour, compared by value: a flag, and the colour itself when the flag is SetColor.</summary>
    public class vdColor
    {
        public enum ColorType { SetColor, SetByLayer, SetAuto, SetWhiteOrBlackToContrast }

        public vdColor() { ColorFlag = ColorType.SetByLayer; }
        public vdColor(Color color) { SystemColor = color; ColorFlag = ColorType.SetColor; }

        public ColorType ColorFlag { get; set; }
        public Color SystemColor { get; set; }

        public override bool Equals(object obj)
        {
            vdColor col = obj as vdColor;
            return col != null && col.ColorFlag == ColorFlag &&
                (ColorFlag != ColorType.SetColor || col.SystemColor.ToArgb() == SystemColor.ToArgb());
        }

        public override int GetHashCode()
        {
            return (int)ColorFlag ^ (ColorFlag == ColorType.SetColor ? SystemColor.ToArgb() : 0);
        }

        public static bool operator ==(vdColor a, vdColor b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(vdColor a, vdColor b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return ColorFlag == ColorType.SetColor
                ? string.Format("{0},{1},{2}", SystemColor.R, SystemColor.G, SystemColor.B) : ColorFlag.ToString();
        }
    }

    public class vdLayer : vdPrimary
    {
        public string Name { get; set; }
        public vdColor PenColor { get; set; }

        public override void setDocumentDefaults()
        {
            PenColor = new vdColor(Color.White);
        }
    }

    public class vdXProperty
    {
        public string Name { get; set; }
        public object PropValue { get; set; }
    }

    public class vdHatchProperties
    {
        public vdHatchProperties(VdConstFill fillMode)
        {
            FillMode = fillMode;
            FillColor = new vdColor();
        }

        public VdConstFill FillMode { get; set; }
        public vdColor FillColor { get; set; }
        public int Solid2dTransparency { get; set; }
        public bool DrawBoundary { get; set; }
    }
}

namespace VectorDraw.Professional.vdFigures
{
    /// <summary>An entity of the drawing.</summary>
    public class vdFigure : vdPrimary
    {
        public vdFigure()
        {
            XProperties = new vdXProperties();
        }

        public vdLayer Layer { get; set; }
        public vdColor PenColor { get; set; }
        public vdXProperties XProperties { get; private set; }

        /// <summary>Layer "0" and a pen colour that follows the layer.</summary>
        public override void setDocumentDefaults()
        {
            Layer = Document.Layers.FindName("0");
            PenColor = new vdColor();
        }

        public virtual object Clone(vdDocument doc)
        {
            vdFigure fig = (vdFigure)MemberwiseClone();
            fig.SetUnRegisterDocument(doc);
            return fig;
        }
    }

    public class vdCurve : vdFigure { }

    public class vdCurves : vdArray<vdCurve> { }

    public class vdPolyline : vdCurve
    {
        public vdPolyline()
        {
            VertexList = new Vertexes();
        }

        public Vertexes VertexList { get; private set; }
        public VdConstPlineFlag Flag { get; set; }
        public VdConstSplineFlag SPlineFlag { get; set; }

        /// <summary>Recomputes what is drawn after a change of the vertices; nothing here.</summary>
        public void Update() { }

        public override object Clone(vdDocument doc)
        {
            vdPolyline pl = (vdPolyline)base.Clone(doc);
            pl.VertexList = new Vertexes();
            pl.VertexList.AddRange(VertexList);
            return pl;
        }
    }

    public class vdPoint : vdFigure
    {
        public vdPoint(vdDocument doc, gPoint pt)
        {
            SetUnRegisterDocument(doc);
            InsPoint = pt;
        }

        public gPoint InsPoint { get; set; }
    }

    public class vdPolyhatch : vdFigure
    {
        public vdPolyhatch()
        {
            PolyCurves = new vdArray<vdCurves>();
        }

        public vdArray<vdCurves> PolyCurves { get; private set; }
        public vdHatchProperties HatchProperties { get; set; }
    }

    public class vdText : vdFigure
    {
        public vdText(vdDocument doc)
        {
            SetUnRegisterDocument(doc);
            TextString = "";
            WidthFactor = 1.0;
        }

        public string TextString { get; set; }
        public double Height { get; set; }
        public double WidthFactor { get; set; }
        public double Rotation { get; set; }
        public gPoint InsertionPoint { get; set; }

        /// <summary>
        /// The box around the text, each character taken as wide as the height times the width
        /// factor, turned by Rotation about the insertion point.
        /// </summary>
        public Box BoundingBox
        {
            get
            {
                double w = Height * WidthFactor * TextString.Length, c = Math.Cos(Rotation), s = Math.Sin(Rotation);
                gPoints pts = new gPoints();
                foreach (gPoint p in new[] { new gPoint(0, 0), new gPoint(w, 0), new gPoint(w, Height), new gPoint(0, Height) })
                    pts.Add(new gPoint(InsertionPoint.x + p.x * c - p.y * s, InsertionPoint.y + p.x * s + p.y * c));
                return pts.GetBox();
            }
        }
    }
}
