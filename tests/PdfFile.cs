/*
 * Writes the small PDF files the tests read: the objects given, numbered from 1, with a classic
 * cross-reference table and a trailer whose /Root is object 1. Each char stands for one byte.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using PdfToVector;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;

// PdfPages and ilLIB.DevMode are shared by the whole process.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PdfToVector.Tests
{
    static class PdfFile
    {
        public static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        public static string Write(params string[] objects)
        {
            StringBuilder sb = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(sb.Length);
                sb.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]);
            }
            int xref = sb.Length;
            sb.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Length + 1);
            foreach (int offset in offsets) sb.AppendFormat("{0:D10} 00000 n \n", offset);
            sb.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Length + 1, xref);
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, Latin1.GetBytes(sb.ToString()));
            return path;
        }

        public static string Stream(string data, string dictionary = "")
        {
            return string.Format("<< /Length {0} {1} >>\nstream\n{2}\nendstream", data.Length, dictionary, data);
        }

        /// <summary>zlib data: its two-byte header, then the deflated bytes.</summary>
        public static string Deflate(string data)
        {
            MemoryStream result = new MemoryStream();
            result.WriteByte(0x78);
            result.WriteByte(0x9C);
            using (DeflateStream deflater = new DeflateStream(result, CompressionMode.Compress, true))
                deflater.Write(Latin1.GetBytes(data), 0, data.Length);
            return Latin1.GetString(result.ToArray());
        }

        /// <summary>Opens a one-page file of the content and resources given, with objects 5 on.</summary>
        public static PdfPage Page(string content, string resources = "", string page = "/MediaBox [0 0 200 100]", params string[] more)
        {
            new PdfDocument(Write(new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R " + page + " /Resources << " + resources + " >> /Contents 4 0 R >>",
                Stream(content) }.Concat(more).ToArray()));
            return PdfPages.Items[0];
        }

        /// <summary>Converts the page into a new drawing as the calling program does; its entities that are not deleted.</summary>
        public static List<vdFigure> Draw(PdfPage page, System.Action<PdfOperatorsInterpreter> settings = null)
        {
            vdDocument doc = new vdDocument();
            PdfOperatorsInterpreter interpreter = new PdfOperatorsInterpreter(doc, page);
            if (settings != null) settings(interpreter);
            Xunit.Assert.Equal(BuildResult.brOK, interpreter.BuildDrawing(null));
            return doc.ActiveLayOut.Entities.Where(fig => !fig.Deleted).ToList();
        }

        /// <summary>A polyline's points as "x,y x,y …".</summary>
        public static string Points(vdFigure fig)
        {
            return string.Join(" ", ((vdPolyline)fig).VertexList.Select(pt => System.FormattableString.Invariant($"{pt.x},{pt.y}")));
        }
    }
}
