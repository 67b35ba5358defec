/*
 * Opens a PDF file: reads its cross-reference table (and those before it, through /Prev) and its
 * trailer, then every object in use with its stream bytes, then walks /Root /Pages /Kids in order
 * into PdfPages, filling each page's Operators from its /Contents. A file that has no classic
 * cross-reference table (a cross-reference stream, say) fails through ilLIB.ThrowException.
 */
using ILVSLib;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PdfToVector
{
    public class PdfDocument
    {
        Dictionary<int, PdfIndirectObject> m_Objects = new Dictionary<int, PdfIndirectObject>();
        PdfDictionary m_Trailer = null;

        public PdfDocument(string fileName)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
            {
                PdfFileParser parser = new PdfFileParser(reader);
                Dictionary<int, int> offsets = ReadCrossReference(parser, FindStartXref(reader));
                foreach (KeyValuePair<int, int> entry in offsets)
                {
                    // Each entry points at "objNo gen obj" followed by the object's value.
                    parser.SetPos(entry.Value);
                    parser.ReadObject();
                    parser.ReadObject();
                    parser.ReadObject();
                    m_Objects[entry.Key] = new PdfIndirectObject(parser.ReadObject());
                }
                foreach (PdfIndirectObject obj in m_Objects.Values)
                {
                    // Lengths are read once all objects are there, since one may be a reference.
                    PdfStream stream = obj.ObjectValue as PdfStream;
                    if (stream == null) continue;
                    PdfBase length = stream.Dictionary.GetValue("/Length");
                    if (length.IsReference) length = FindObject(length.ToObjectRefNo).ObjectValue;
                    stream.Length = (int)length.ToNumber;
                    reader.BaseStream.Position = stream.Position;
                    stream.Contents = reader.ReadBytes(stream.Length);
                }
            }

            PdfPages.Clear();
            PdfDictionary root = PdfDictionary.GetDictionary(this, m_Trailer.GetValue("/Root"));
            if (root == null) ilLIB.ThrowException("The PDF file has no /Root");
            AddPages(root.GetValue("/Pages"));
        }

        /// <summary>The object of that number; null when the file has none.</summary>
        public PdfIndirectObject FindObject(int objNo)
        {
            PdfIndirectObject obj;
            return m_Objects.TryGetValue(objNo, out obj) ? obj : null;
        }

        static int FindStartXref(BinaryReader reader)
        {
            // startxref and its offset stand at the end of the file.
            Stream file = reader.BaseStream;
            file.Position = System.Math.Max(0, file.Length - 1024);
            string tail = Encoding.ASCII.GetString(reader.ReadBytes(1024));
            int i = tail.LastIndexOf("startxref");
            int pos = -1;
            if (i < 0 || !int.TryParse(tail.Substring(i + 9).Trim().Split('\r', '\n')[0], out pos))
                ilLIB.ThrowException("Not a PDF file: no startxref");
            return pos;
        }

        /// <summary>The offset of each object in use; of two sections, the later one's.</summary>
        Dictionary<int, int> ReadCrossReference(PdfFileParser parser, int xrefPos)
        {
            Dictionary<int, int> offsets = new Dictionary<int, int>();
            while (xrefPos >= 0)
            {
                parser.SetPos(xrefPos);
                if (parser.ReadObject() != null || parser.KeyWord != KeyWord.Xref)
                    ilLIB.ThrowException("Unsupported PDF file: no cross-reference table");

                // Subsections: the first object number and a count, then "offset gen n|f" each.
                PdfBase first;
                while ((first = parser.ReadObject()) != null)
                {
                    int count = (int)parser.ReadObject().ToNumber;
                    for (int i = 0; i < count; i++)
                    {
                        int offset = (int)parser.ReadObject().ToNumber;
                        parser.ReadObject();
                        parser.ReadObject();
                        int objNo = (int)first.ToNumber + i;
                        if (parser.KeyWord == KeyWord.N && !offsets.ContainsKey(objNo)) offsets[objNo] = offset;
                    }
                }
                if (parser.KeyWord != KeyWord.Trailer) ilLIB.ThrowException("Unsupported PDF file: no trailer");

                PdfDictionary trailer = parser.ReadObject().ToDictionary;
                if (m_Trailer == null) m_Trailer = trailer;
                PdfBase prev = trailer.GetValue("/Prev");
                xrefPos = prev.IsNumber ? (int)prev.ToNumber : -1;
            }
            return offsets;
        }

        void AddPages(PdfBase node)
        {
            PdfIndirectObject obj = FindObject(node.ToObjectRefNo);
            PdfDictionary dict = obj.ObjectValue.ToDictionary;
            if (dict.GetValue("/Type").ToName == "/Pages")
            {
                foreach (PdfBase kid in dict.GetValue("/Kids").ToArray)
                    AddPages(kid);
                return;
            }
            PdfPage page = new PdfPage(this, obj);
            ReadOperators(page);
            PdfPages.Add(page);
        }

        /// <summary>The operators of /Contents, one stream or an array of them read as one.</summary>
        void ReadOperators(PdfPage page)
        {
            PdfBase contents = page.Dictionary.GetValue("/Contents");
            MemoryStream data = new MemoryStream();
            foreach (PdfBase part in contents.IsArray ? contents.ToArray : new PdfBase[] { contents })
            {
                PdfIndirectObject obj = FindObject(part.ToObjectRefNo);
                if (obj == null) continue;
                byte[] bytes = obj.ObjectValue.StreamContents;
                data.Write(bytes, 0, bytes.Length);
                data.WriteByte((byte)'\n');
            }

            PdfByteArrayParser parser = new PdfByteArrayParser(data.ToArray(), true);
            List<PdfBase> operands = new List<PdfBase>();
            PdfBase item;
            while ((item = parser.ReadObject()) != null)
            {
                if (item is PdfOp)
                {
                    page.Operators.Add(PdfOperatorCreator.Create(item, operands));
                    operands.Clear();
                }
                else
                    operands.Add(item);
            }
        }
    }
}
