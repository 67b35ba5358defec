/*
 * Opening a PDF into its pages and reading their operators, and the parser and filter rules
 * they rest on.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;

namespace PdfToVector.Tests
{
    /// <summary>
    /// Each test reopens its file because PdfDocument fills the process-wide PdfPages.Items, so the
    /// list only ever holds the pages of the most recent file.
    /// </summary>
    public class DocumentTests
    {
        /// <summary>"/OC /OC1 BDC 1 0 0 rg 10 10 50 30 re f", LZW-encoded.</summary>
        const string LzwContent = "800bc9e43104088631101088904840c0410e3919c4031874504035870ce20651019a02";

        /// <summary>
        /// Builds nine objects: catalog 1, page tree 2, pages 3 and 4, content streams 5 to 7, the
        /// optional-content group 8, and object 9. Object 9 is the bare number 16, the indirect
        /// /Length of stream 7, since "EMC 0.5 G (a) Tj" is 16 chars. Page 2 lists two streams, so
        /// its BDC in stream 6 is closed by the EMC in stream 7.
        /// </summary>
        static void OpenTwoPages()
        {
            // Latin1 maps each byte to one char and back, so the hex bytes reach the file
            // unchanged.
            string lzw = PdfFile.Latin1.GetString(Utils.HexToBytes(LzwContent));
            new PdfDocument(PdfFile.Write(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 600 400] /CropBox [10 20 590 380] /Rotate 90 /Contents 5 0 R >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << /Properties << /OC1 8 0 R >> >> /Contents [6 0 R 7 0 R] >>",
                PdfFile.Stream(PdfFile.Deflate("0 0 1 RG 10 20 m 100 20 l S"), "/Filter /FlateDecode"),
                PdfFile.Stream(lzw, "/Filter /LZWDecode"),
                "<< /Length 9 0 R >>\nstream\nEMC 0.5 G (a) Tj\nendstream",
                "<< /Type /OCG /Name (Walls) >>",
                "16"));
        }

        /// <summary>
        /// Joins each operator name with its operands in parentheses, so a whole page compares as
        /// one string.
        /// </summary>
        static string Codes(PdfPage page)
        {
            return string.Join(" ", page.Operators.Select(op => op.Oprtr + "(" + string.Join(",", op.Operands) + ")"));
        }

        [Fact]
        public void OpensPagesWithBoxesRotationAndLayers()
        {
            // Page 2 gives no /CropBox and no /Rotate, so it must fall back to its MediaBox and to
            // 0.
            OpenTwoPages();

            Assert.Equal(2, PdfPages.Items.Count);
            PdfPage first = PdfPages.Items[0], second = PdfPages.Items[1];
            Assert.Equal(new double[] { 0, 0, 600, 400 }, Box(first.MediaBox));
            Assert.Equal(new double[] { 10, 20, 590, 380 }, Box(first.CropBox));
            Assert.Equal(90, first.Rotate);
            Assert.Equal(new double[] { 0, 0, 300, 200 }, Box(second.CropBox));
            Assert.Equal(0, second.Rotate);
            // The layer name is found through /Properties to object 8's /Name; an unknown property
            // name gives "" rather than null.
            Assert.Equal("Walls", second.GetLayerName("/OC1"));
            Assert.Equal("", second.GetLayerName("/OC2"));
        }

        /// <summary>
        /// Orders the corners as a PDF box array does: left, bottom, right, top.
        /// </summary>
        static double[] Box(PdfRectangle box)
        {
            return new[] { box.Left, box.Bottom, box.Right, box.Top };
        }

        [Fact]
        public void ReadsEachPagesOperatorsInOrder()
        {
            OpenTwoPages();

            Assert.Equal("RG(0,0,1) m(10,20) l(100,20) S()", Codes(PdfPages.Items[0]));
            // Page 2's two streams read as one sequence, and "re" is built as a
            // PdfRectangleOperator at index 2.
            Assert.Equal("BDC(/OC,/OC1) rg(1,0,0) re(10,10,50,30) f() EMC() G(0.5) Tj((a))", Codes(PdfPages.Items[1]));
            Assert.IsType<PdfRectangleOperator>(PdfPages.Items[1].Operators[2]);
        }

        /// <summary>
        /// Reads only the first object; with streamMode set, bare words come back as operators.
        /// </summary>
        static PdfBase Parse(string text, bool streamMode = false)
        {
            return new PdfByteArrayParser(PdfFile.Latin1.GetBytes(text), streamMode).ReadObject();
        }

        [Fact]
        public void ReadsObjectsAsWritten()
        {
            PdfDictionary dict = Parse("<< /Type /Pages /Kids [12 0 R [2 /N (a\\)b(c)) <0A 1b>] << /Z 1 /A -.5 >>] /Count 3 >>").ToDictionary;

            // Keys come back sorted, with their slash, not in the order they were written.
            Assert.Equal(new[] { "/Count", "/Kids", "/Type" }, dict.DictValue.Select(pair => pair.Key));
            // The lookup finds "Kids" without the slash as well as "/Type" with it.
            PdfBase[] kids = dict.GetValue("Kids").ToArray;
            Assert.Equal(12, kids[0].ToObjectRefNo);
            PdfBase[] inner = kids[1].ToArray;
            Assert.Equal(2, inner[0].ToNumber);
            Assert.Equal("/N", inner[1].ToName);
            // Strings keep their outer parentheses and escapes as written; the balanced "(c)" does
            // not end the string early.
            Assert.Equal("(a\\)b(c))", ((PdfStr)inner[2]).StrValue);
            // Hex strings keep their brackets, spacing and letter case.
            Assert.Equal("<0A 1b>", ((PdfHex)inner[3]).HexStrValue);
            // "-.5", with no digit before the point, parses to -0.5.
            Assert.Equal(-0.5, kids[2].ToDictionary.GetValue("/A").ToNumber);
            Assert.Equal("/Pages", dict.GetValue("/Type").ToName);

            // Whole numbers not followed by "g R" stay numbers.
            Assert.Equal(3, Parse("3 0 obj").ToNumber);
        }

        [Fact]
        public void MissingKeyGivesEmpty()
        {
            // A missing key gives the shared PdfBase.Empty, whose conversions return NaN, "" or
            // null instead of throwing.
            PdfBase missing = Parse("<< /A 1 >>").ToDictionary.GetValue("/B");

            Assert.Same(PdfBase.Empty, missing);
            Assert.True(missing.IsEmpty);
            Assert.Equal("", missing.ToString());
            Assert.True(double.IsNaN(missing.ToNumber));
            Assert.Null(missing.ToDictionary);
            Assert.Null(missing.ToArray);
            Assert.Null(missing.ToName);
            Assert.Null(missing.ToRectangle);
            Assert.False(missing.IsNumber || missing.IsReference || missing.IsDictionary || missing.IsArray);
        }

        [Fact]
        public void StreamModeReadsEveryOperatorWord()
        {
            // Every Operator value but Count must come back from its own OperatorCode word.
            foreach (Operator op in Enum.GetValues(typeof(Operator)).Cast<Operator>().Where(op => op != Operator.Count))
                Assert.Equal(op, Parse(PdfParser.OperatorCode(op), true).ToOperator);
            Assert.Equal(Operator.FillNonZeroRule, Parse("F", true).ToOperator);
            Assert.Equal(Operator.BezierNoP1, Parse("y", true).ToOperator);
            Assert.Equal(Operator.BezierNoP2, Parse("v", true).ToOperator);
            // Words that stand next to a delimiter.
            PdfParser parser = new PdfByteArrayParser(PdfFile.Latin1.GetBytes("(x)'[1]TJ"), true);
            // The quote operator directly after ")" and TJ directly after "]" still split off, so
            // four reads give String, Operator, Array, Operator.
            Assert.Equal(new[] { "String", "Operator", "Array", "Operator" }, new[] { 1, 2, 3, 4 }.Select(i => parser.ReadObject().TypeToString()));
        }

        [Fact]
        public void UndoesFiltersInOrder()
        {
            // The PDF reference's LZW example: "-----A---B".
            string lzw = PdfFile.Latin1.GetString(new byte[] { 0x80, 0x0B, 0x60, 0x50, 0x22, 0x0C, 0x0C, 0x85, 0x01 });

            Assert.Equal("-----A---B", Contents(PdfFile.Stream(lzw, "/Filter /LZWDecode")));
            Assert.Equal("0 0 m", Contents(PdfFile.Stream(PdfFile.Deflate("0 0 m"), "/Filter /FlateDecode")));
            // A filter array is undone in order: Flate first, then LZW, the reverse of how the
            // data was built.
            Assert.Equal("-----A---B", Contents(PdfFile.Stream(PdfFile.Deflate(lzw), "/Filter [/FlateDecode /LZWDecode]")));
        }

        static string Contents(string stream)
        {
            // Contents is filled by hand from Position and /Length before StreamContents, which
            // undoes the /Filter entries.
            PdfStream obj = (PdfStream)Parse(stream);
            obj.Contents = PdfFile.Latin1.GetBytes(stream.Substring(obj.Position, (int)obj.Dictionary.GetValue("/Length").ToNumber));
            return Encoding.ASCII.GetString(obj.StreamContents);
        }

        [Fact]
        public void FileThatIsNotReadableFails()
        {
            string text = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(text, "not a PDF");
            // Only some exception is required, not its type.
            Assert.ThrowsAny<Exception>(() => new PdfDocument(text));

            // A cross-reference stream instead of a table.
            string xrefStream = System.IO.Path.GetTempFileName();
            // startxref 9 points just past "%PDF-1.5\n" (9 bytes), at an object with /Type /XRef;
            // the error message must name the cross-reference.
            System.IO.File.WriteAllText(xrefStream, "%PDF-1.5\n1 0 obj\n<< /Type /XRef >>\nendobj\nstartxref\n9\n%%EOF\n");
            Assert.Contains("cross-reference", Assert.ThrowsAny<Exception>(() => new PdfDocument(xrefStream)).Message);
        }
    }
}
