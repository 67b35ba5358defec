/*
 * The calling program's part: opens the PDF named on the command line (when that fails, resaves
 * it through PdfViewerFrm.PreparePdf and opens the copy), converts each page into a vdDocument
 * with a progress callback, and prints the entities that are not deleted and the operators that
 * are not implemented. With the argument "alcdev" it also writes each page's operator log next to
 * the PDF.
 */
using System;
using System.Linq;
using PdfToVector;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;

namespace Example
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // The file name is the first argument that is not "alcdev", so the flag may come
            // before or after it. With no such argument, the usage line is printed and the exit
            // code is 2.
            string fileName = args.FirstOrDefault(arg => arg != "alcdev");
            if (fileName == null)
            {
                Console.WriteLine("usage: Example.exe file.pdf [alcdev]");
                return 2;
            }
            // PreparePdf returns "" when it makes no copy. The program exits with 1 when neither
            // the original nor the resaved copy opens.
            if (!Open(fileName))
            {
                string copy = PdfViewerFrm.PreparePdf(fileName);
                Console.WriteLine(copy == "" ? "The viewer could not resave it." : "Resaved through the viewer as " + copy);
                if (copy == "" || !Open(copy)) return 1;
            }

            // PdfDocument clears PdfPages.Items before filling it, so the list holds only the
            // pages of the file that opened last.
            for (int i = 0; i < PdfPages.Items.Count; i++)
            {
                PdfPage page = PdfPages.Items[i];
                // Each page gets a fresh vdDocument so that entities from different pages never
                // share one layout.
                vdDocument doc = new vdDocument();
                PdfOperatorsInterpreter interpreter = new PdfOperatorsInterpreter(doc, page);
                BuildResult result;
                try
                {
                    // The callback prints each progress message and always answers brOK.
                    result = interpreter.BuildDrawing(msg =>
                    {
                        Console.WriteLine("  progress: " + msg);
                        return BuildResult.brOK;
                    });
                }
                catch (Exception e)
                {
                    // A page that throws is reported and skipped. The remaining pages still
                    // convert, and the exit code stays 0.
                    Console.WriteLine("Page {0}: {1}", i + 1, e.Message);
                    continue;
                }
                Console.WriteLine("Page {0} (rotate {1}): {2}", i + 1, page.Rotate, result);
                foreach (vdFigure fig in doc.ActiveLayOut.Entities)
                    if (!fig.Deleted) Console.WriteLine("  " + Describe(fig));
                Console.WriteLine("  not implemented: " + interpreter.NIOperatorTypes);

                if (args.Contains("alcdev"))
                {
                    // For example, for "a.pdf" the log of the second page is written as
                    // "a.pdf.page2.log".
                    string log = fileName + ".page" + (i + 1) + ".log";
                    Utils.ExportObject(log, string.Join(Environment.NewLine, interpreter.Operators));
                    Console.WriteLine("  operator log: " + log);
                }
            }
            return 0;
        }

        static bool Open(string fileName)
        {
            try
            {
                // The object itself is discarded; the constructor is needed only because it fills
                // PdfPages.
                new PdfDocument(fileName);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot open {0}: {1}", fileName, e.Message);
                return false;
            }
        }

        static string Describe(vdFigure fig)
        {
            // Every entity gets its type, layer and pen colour. Only polylines, points, texts and
            // hatches add more detail.
            string s = string.Format("{0} layer={1} colour={2}", fig.GetType().Name, fig.Layer.Name, fig.PenColor);
            if (fig is vdPolyline)
            {
                vdPolyline pl = (vdPolyline)fig;
                s += (pl.Flag == VdConstPlineFlag.PlFlagCLOSE ? " closed" : "") +
                    (pl.SPlineFlag == VdConstSplineFlag.SFlagFITTING ? " curve" : "") + " " + Points(pl.VertexList);
            }
            else if (fig is vdPoint)
                s += " " + ((vdPoint)fig).InsPoint;
            else if (fig is vdText)
            {
                vdText txt = (vdText)fig;
                // Rotation is held in radians and shown in degrees, so 1.5708 prints as 90. Height
                // and angle keep at most two decimals.
                s += string.Format(" \"{0}\" at {1} height={2:0.##} rotation={3:0.##}",
                    txt.TextString, txt.InsertionPoint, txt.Height, txt.Rotation * 180 / Math.PI);
            }
            else if (fig is vdPolyhatch)
            {
                vdPolyhatch ph = (vdPolyhatch)fig;
                s += " fill=" + ph.HatchProperties.FillColor;
                // Only polyline boundaries of a hatch list their points; boundary curves of any
                // other kind add nothing.
                foreach (vdCurves curves in ph.PolyCurves)
                    foreach (vdCurve cu in curves)
                        if (cu is vdPolyline) s += " " + Points(((vdPolyline)cu).VertexList);
            }
            return s;
        }

        static string Points(Vertexes pts)
        {
            // Joins the points with spaces, so an empty vertex list gives "".
            return string.Join(" ", pts.Select(pt => pt.ToString()));
        }
    }
}
