/*
 * Drawing runs as the calling program runs it: a PdfDocument opened from a file, each page
 * converted by a PdfOperatorsInterpreter into a drawing; then the rules the drawing rests on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ILVSLib;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using Xunit;

namespace PdfToVector.Tests
{
    /// <summary>
    /// Each test builds a one-page file with PdfFile.Page, converts it with PdfFile.Draw and
    /// compares the Describe strings of the figures left in the layout.
    /// </summary>
    public class DrawingTests
    {
        /// <summary>
        /// Passed as the trailing objects after the four fixed ones, FontObjects become objects 5
        /// to 8, so F1 is Helvetica and F2 the Type0 font. F2's descendant font is 7 and its
        /// ToUnicode map is 8.
        /// </summary>
        const string Fonts = "/Font << /F1 5 0 R /F2 6 0 R >>";

        /// <summary>Helvetica without /Widths, and a Type0 font with /W and a ToUnicode map.</summary>
        static readonly string[] FontObjects = {
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            "<< /Type /Font /Subtype /Type0 /BaseFont /Arial /DescendantFonts [7 0 R] /ToUnicode 8 0 R >>",
            "<< /Type /Font /Subtype /CIDFontType2 /BaseFont /Arial /W [1 [500 600]] >>",
            PdfFile.Stream("4 beginbfchar\n<0001> <0041>\n<0002> <0042>\n<0006> <0041>\n<000A> <0051>\nendbfchar\n" +
                "2 beginbfrange\n<0007> <0008> [<0058> <005A>]\n<0003> <0005> <0061>\nendbfrange") };

        /// <summary>
        /// Reads type, layer and pen colour, then geometry: polyline points, point position, or a
        /// hatch's fill colour and first curve. Any other figure is cast to vdText, shown with its
        /// string, insertion point, height and rotation in whole degrees.
        /// </summary>
        static string Describe(vdFigure fig)
        {
            string s = fig.GetType().Name + " " + fig.Layer.Name + " " + fig.PenColor;
            if (fig is vdPolyline) return s + " " + PdfFile.Points(fig);
            if (fig is vdPoint) return s + " " + ((vdPoint)fig).InsPoint;
            if (fig is vdPolyhatch)
                return s + " " + ((vdPolyhatch)fig).HatchProperties.FillColor + " " + PdfFile.Points(((vdPolyhatch)fig).PolyCurves[0][0]);
            vdText txt = (vdText)fig;
            return FormattableString.Invariant($"{txt.TextString} {txt.InsertionPoint} {txt.Height} {Math.Round(txt.Rotation * 180 / Math.PI)}");
        }

        static List<string> Draw(PdfPage page, Action<PdfOperatorsInterpreter> settings = null)
        {
            return PdfFile.Draw(page, settings).Select(Describe).ToList();
        }

        [Fact]
        public void DrawsPathsWithTheirColoursAndLayers()
        {
            // The cm scales by 2, so 1,1 to 5,1 becomes 2,2 to 10,2, and Q restores the unscaled
            // state. "v" repeats the start point and "y" the end point, so both curves get four
            // points. "0.5 g" fills 127,127,127. B gives a hatch plus an outline, "n" draws
            // nothing, and the BDC puts its line on layer Walls. The last path's line and
            // rectangle become two polylines.
            PdfPage page = PdfFile.Page(
                "q 2 0 0 2 0 0 cm 0 0 1 RG 1 1 m 5 1 l S Q 0 1 0 SC 10 10 m 20 10 l 20 20 l h S " +
                "10 30 m 20 40 30 40 40 30 c S 50 30 m 60 40 70 30 v S 80 30 m 90 40 100 30 y s " +
                "0.5 g 10 50 20 10 re f 1 0 0 RG 0 1 0 rg 100 50 20 10 re B 140 50 m 160 50 l n " +
                "/OC /OC1 BDC 0 G 10 80 m 30 80 l S EMC 0 0 1 sc 0 0 m 1 0 l 1 1 l F " +
                "1 0 0 RG 130 10 m 150 10 l 160 10 5 5 re S",
                "/Properties << /OC1 5 0 R >>", "/MediaBox [0 0 200 100]", "<< /Name (Walls) >>");

            Assert.Equal(new[] {
                "vdPolyline alc0 0,0,255 2,2 10,2",
                "vdPolyline alc0 0,255,0 10,10 20,10 20,20",
                "vdPolyline alc0 0,255,0 10,30 20,40 30,40 40,30",
                "vdPolyline alc0 0,255,0 50,30 50,30 60,40 70,30",
                "vdPolyline alc0 0,255,0 80,30 90,40 100,30 100,30",
                "vdPolyhatch alc0_Fill 0,255,0 127,127,127 10,50 30,50 30,60 10,60 10,50",
                "vdPolyhatch alc0_Fill 255,0,0 0,255,0 100,50 120,50 120,60 100,60 100,50",
                "vdPolyline alc0 255,0,0 100,50 120,50 120,60 100,60 100,50",
                "vdPolyline Walls SetWhiteOrBlackToContrast 10,80 30,80",
                "vdPolyhatch alc0_Fill SetWhiteOrBlackToContrast 0,0,255 0,0 1,0 1,1",
                "vdPolyline alc0 255,0,0 130,10 150,10",
                "vdPolyline alc0 255,0,0 160,10 165,10 165,15 160,15 160,10" }, Draw(page));
        }

        [Theory]
        [InlineData("", "10,20 30,40")]
        [InlineData("/Rotate 450", "20,190 40,170")]
        [InlineData("/Rotate -180", "190,80 170,60")]
        [InlineData("/Rotate -90", "80,10 60,30")]
        public void RotatedPagesAreTurnedOntoThePage(string rotate, string points)
        {
            // MediaBox 200 by 100. A /Rotate of 450 acts as 90: (10,20) becomes (20, 200-10) =
            // (20,190). -180 acts as 180: (200-10, 100-20) = (190,80). -90 acts as 270: (100-20,
            // 10) = (80,10).
            PdfPage page = PdfFile.Page("10 20 m 30 40 l S", "", "/MediaBox [0 0 200 100] " + rotate);

            Assert.Equal(points, PdfFile.Points(PdfFile.Draw(page).Single()));
        }

        [Fact]
        public void ClipDropsFiguresOutsideIt()
        {
            // The clip is 0,0 to 100,50. The segment from 90,40 to 110,40 crosses its edge and is
            // dropped whole, not cut, as is "Out" at 20,-10. After Q the clip is gone, so the same
            // segment at 150,10 is drawn.
            PdfPage page = PdfFile.Page(
                "q 0 0 100 50 re W n 10 10 m 20 20 l S 150 10 m 160 20 l S 90 40 m 110 40 l S " +
                "BT /F1 10 Tf 20 30 Td (In) Tj 0 -40 Td (Out) Tj ET Q 150 10 m 160 20 l S", Fonts, "/MediaBox [0 0 200 100]", FontObjects);

            Assert.Equal(new[] {
                "vdPolyline alc0 SetWhiteOrBlackToContrast 10,10 20,20",
                "In (20,30) 10 0",
                "vdPolyline alc0 SetWhiteOrBlackToContrast 150,10 160,20" }, Draw(page));
        }

        [Fact]
        public void DrawsTextWithItsFontsAndPositions()
        {
            // Several cases are traced here. With TL 14, T* goes from 40 to 26, ' to 12, and "0
            // -14 TD" to -2. Y sits at 100 + 667*10/1000 + 2 Tc = 108.67. C sits at 100 +
            // (667+278+667)/100 + 5 Tw + 1000*10/1000 = 131.12. Render mode 3 hides text and still
            // holds after q Q and a new BT. Through ToUnicode, codes 1 and 2 give A and B, codes 3
            // and 5 give a and c, and the rotated Tm gives 90 degrees. In "\0123" the octal escape
            // takes three digits, so byte 10 (Q) is followed by "3". In F1, \351 is é, a doubled
            // backslash gives one, and <FEFF...> is read as UTF-16.
            PdfPage page = PdfFile.Page(
                "BT /F1 12 Tf 10 80 Td (a\\(b\\)) Tj (c) Tj ET " +
                "BT /F1 10 Tf 14 TL 10 40 Td (L1) Tj T* (L2) Tj (L3) ' 0 -14 TD (L4) Tj ET " +
                "BT /F1 10 Tf 1 0 0 1 100 80 Tm 2 Tc [(XY)] TJ 0 Tc ET " +
                "BT /F1 10 Tf 100 60 Td 5 Tw [(A B) -1000 (C)] TJ 0 Tw ET " +
                "BT /F1 10 Tf 3 Tr 150 90 Td (Hidden) Tj ET q Q BT 150 90 Td (Hidden) Tj 0 Tr ET " +
                "BT /F2 10 Tf 0 1 -1 0 150 60 Tm (\\000\\001\\000\\002) Tj (\\000\\003\\000\\005) Tj ET " +
                "BT /F2 10 Tf 170 80 Td [<0024> -2000 <0025>] TJ ET " +
                "BT /F2 10 Tf 10 90 Td (\\000\\006\\000\\007\\000\\010\\000\\0123) Tj ET " +
                "BT /F1 10 Tf 60 20 Td (Caf\\351 C:\\\\new a\\\\) Tj [(b\\\\)] TJ [<FEFFAC00>] TJ ET", Fonts, "/MediaBox [0 0 200 100]", FontObjects);

            Assert.Equal(new[] {
                "a(b)c (10,80) 12 0",
                "L1 (10,40) 10 0", "L2 (10,26) 10 0", "L3 (10,12) 10 0", "L4 (10,-2) 10 0",
                "X (100,80) 10 0", "Y (108.67,80) 10 0",
                "A B (100,60) 10 0", "C (131.12,60) 10 0",
                "ABac (150,60) 10 90",
                "A (170,80) 10 0", "B (195,80) 10 0",
                "AXZQ3 (10,90) 10 0", "Caf\u00e9 C:\\new a\\b\\\uac00 (60,20) 10 0" }, Draw(page));
        }

        [Fact]
        public void StandardFontWidthsPlaceTheText()
        {
            // These are Helvetica widths in thousandths for the space, "A" and "a".
            Assert.Equal(new[] { 278.0, 667, 556 }, new[] { 32, 65, 97 }.Select(code => PdfCharacters.CharacterWidths[code]));

            PdfPage page = PdfFile.Page("BT /F1 10 Tf 10 50 Td [(AB) -3000 (CD)] TJ ET", Fonts, "/MediaBox [0 0 200 100]", FontObjects);

            // 10 + (667+667)*10/1000 + 3000*10/1000 = 10 + 13.34 + 30 = 53.34.
            Assert.Equal(new[] { "AB (10,50) 10 0", "CD (53.34,50) 10 0" }, Draw(page));
        }

        static string ManyOperators()
        {
            // 2 + 83 * 3 = 251 operators, w and Do among them.
            return "2 w /Im1 Do " + string.Join(" ", Enumerable.Range(1, 83).Select(i => i + " 0 m " + i + " 10 l S"));
        }

        [Fact]
        public void ReportsProgressAndStopsWhenAsked()
        {
            PdfPage page = PdfFile.Page(ManyOperators());
            vdDocument doc = new vdDocument();
            PdfOperatorsInterpreter interpreter = new PdfOperatorsInterpreter(doc, page);
            List<string> messages = new List<string>();

            // Progress is reported every 100 operators, at 100 and 200 of 251. "w" and "Do" are
            // listed once each as not handled, with a leading ";".
            Assert.Equal(BuildResult.brOK, interpreter.BuildDrawing(msg => { messages.Add(msg); return BuildResult.brOK; }));
            Assert.Equal(new[] { "Element 100/251", "Element 200/251" }, messages);
            Assert.Equal(83, doc.ActiveLayOut.Entities.Count);
            Assert.Equal(";LineWidth;XObject", interpreter.NIOperatorTypes);

            doc = new vdDocument();
            interpreter = new PdfOperatorsInterpreter(doc, page);
            // Cancelling at the first report stops after 100 operators: 2, then 32 full m-l-S
            // triples, then the m and l of the 33rd, so 32 lines.
            Assert.Equal(BuildResult.brCancel, interpreter.BuildDrawing(msg => BuildResult.brCancel));
            Assert.Equal(32, doc.ActiveLayOut.Entities.Count);

            doc = new vdDocument();
            // Going past MaxEntitiesNo stops the build once a sixth entity is added.
            interpreter = new PdfOperatorsInterpreter(doc, page) { MaxEntitiesNo = 5 };
            Assert.Equal(BuildResult.brMaxSizeExceeded, interpreter.BuildDrawing(null));
            Assert.Equal(6, doc.ActiveLayOut.Entities.Count);
        }

        [Fact]
        public void DeveloperModeLogsAFaultyOperatorInsteadOfThrowing()
        {
            // "re" with only two operands throws ArgumentException, which reaches the caller
            // outside developer mode.
            PdfPage page = PdfFile.Page("0 0 m 10 10 l S 1 2 re 0.00001 20.5 m 30 30 l S");
            Assert.ThrowsAny<ArgumentException>(() => PdfFile.Draw(page));

            // In developer mode the fault is logged and drawing goes on. The German culture checks
            // that the log still writes 0.00001 and 20.5 with a point. Entries are numbered from
            // 1, so operator 4 sits at index 3 and its exception at index 4.
            ilLIB.DevMode = true;
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                PdfOperatorsInterpreter log = null;
                Assert.Equal(2, PdfFile.Draw(page, interpreter => log = interpreter).Count);
                Assert.Equal("4:PdfRectangleOperator(1, 2) //re", log.Operators[3]);
                Assert.StartsWith("Exception >>>>>>>>>>> 4:", log.Operators[4]);
                Assert.Equal("5:PdfMoveToOperator(0.00001, 20.5) //m", log.Operators[5]);
            }
            finally
            {
                // DevMode and the culture are process-wide, so they are restored even when an
                // assertion fails.
                ilLIB.DevMode = false;
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PreparePdfResavesTheFile()
        {
            string file = PdfFile.Write("<< /Type /Catalog >>");

            // The copy gets a new .pdf path with the same bytes; a missing file gives "".
            string copy = PdfViewerFrm.PreparePdf(file);
            Assert.EndsWith(".pdf", copy);
            Assert.NotEqual(file, copy);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(copy));

            Assert.Equal("", PdfViewerFrm.PreparePdf(file + ".missing"));
        }

        [Fact]
        public void JoinsPolylinesThatMeetTheOneBefore()
        {
            // With CheckWithPreviousNo at 1, a polyline whose end meets an end of the one before
            // is merged, reversed where needed. 20-30 is put before 30-40, and 50,0-50,10 is
            // reversed onto 50-60. The red line is not joined although it starts at 80,10. Without
            // the setting, all nine lines stay separate.
            string content = "0 0 m 10 0 l S 10 0 m 10 10 l S 30 0 m 40 0 l S 20 0 m 30 0 l S " +
                "50 0 m 60 0 l S 50 0 m 50 10 l S 70 0 m 80 0 l S 80 10 m 80 0 l S 1 0 0 RG 80 10 m 90 10 l S";

            Assert.Equal(new[] { "0,0 10,0 10,10", "20,0 30,0 40,0", "50,10 50,0 60,0", "70,0 80,0 80,10", "80,10 90,10" },
                PdfFile.Draw(PdfFile.Page(content), interpreter => interpreter.CheckWithPreviousNo = 1).Select(PdfFile.Points));
            Assert.Equal(9, PdfFile.Draw(PdfFile.Page(content)).Count);
        }

        [Fact]
        public void SkipsWhiteElementsUnlessAsked()
        {
            // White fill and stroke (1 g, 1 G) are skipped by default; with ConvertWhiteElements
            // the line and the text are drawn.
            PdfPage page = PdfFile.Page("1 g 1 G 0 0 m 10 0 l S 0 0 10 10 re f BT /F1 10 Tf (w) Tj ET", Fonts, "/MediaBox [0 0 200 100]", FontObjects);

            Assert.Empty(Draw(page));
            Assert.Equal(new[] { "vdPolyline alc0 SetWhiteOrBlackToContrast 0,0 10,0", "w (0,0) 10 0" },
                Draw(page, interpreter => interpreter.ConvertWhiteElements = true));
            // A dark stroke is drawn under a white fill colour.
            Assert.Single(Draw(PdfFile.Page("1 g 0 0 m 10 0 l S")));
        }

        [Fact]
        public void ShortPathsBecomePoints()
        {
            // The zero-length path and the 0.05-long one become points, while the 0.2-long one
            // stays a polyline. The filled path of zero extent draws nothing.
            PdfPage page = PdfFile.Page("5 5 m 5 5 l S 7 7 m 7.05 7 l S 9 9 m 9 9 l f 20 20 m 20.2 20 l S");

            Assert.Equal(new[] {
                "vdPoint alc0 SetWhiteOrBlackToContrast (5,5)",
                "vdPoint alc0 SetWhiteOrBlackToContrast (7,7)",
                "vdPolyline alc0 SetWhiteOrBlackToContrast 20,20 20.2,20" }, Draw(page));
            // IgnorePoints drops the two points, leaving only the polyline.
            Assert.Single(Draw(page, interpreter => interpreter.IgnorePoints = true));
        }
    }
}
