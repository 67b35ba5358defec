namespace PdfToVector
{
    /// <summary>pdf text state</summary>
    public class PdfTextState
    {
        #region Properties
        /// <summary>Character Spacing</summary>
        public double CharacterSpacing { get; set; }
        /// <summary>Word Spacing</summary>
        public double WordSpacing { get; set; }
        /// <summary>Tlm. Each text shows starts at the beggining of a line, by default just after the last text, simple +=. Changed by Td, TD</summary>
        public PdfTransformationMatrix TextLineMatrix { get; set; }
        /// <summary>Tm. Text matrix transform user coordinates into texts coordinates.</summary>
        public PdfTransformationMatrix TextMatrix { get; set; }
        /// <summary>Add Tm, TextMatrix (page units to textbox points)  and Fonts to TextRenderingMatrix (between textbos points to page units)</summary>
        public PdfTransformationMatrix TextRenderingMatrix
        {
            get
            {
                var mat = new PdfTransformationMatrix(new double[] { FontSize, 0, 0, FontSize, 0, 0});
                return mat.Multiply(TextMatrix);
            }
        }
        /// <summary>Text rendering mode (0 to 7)</summary>
        public int TextRenderingMode { get; set; }
        /// <summary>leading . For line shift.</summary>
        public double Leading { get; set; }
        /// <summary>Font;</summary>
        public PdfFont Font { get; set; }
        /// <summary>Font size</summary>
        public double FontSize { get; set; }
        #endregion

        #region Methods
        public PdfTextState()
        {
            TextMatrix = new PdfTransformationMatrix();
            TextLineMatrix = new PdfTransformationMatrix();
            Font = null;
            FontSize = 0;
            Leading = 0;
            CharacterSpacing = 0;
            WordSpacing= 0;
        }
        /// <summary>Clone a txt State</summary>
        /// <returns>Clone</returns>
        public PdfTextState Clone()
        {
            PdfTextState res =new PdfTextState();
            res.Leading = this.Leading;
            res.Font = this.Font;
            res.FontSize = this.FontSize;
            res.CharacterSpacing = this.CharacterSpacing;
            res.WordSpacing = this.WordSpacing;
            res.TextRenderingMode = this.TextRenderingMode;
            return res;
        }
        #endregion
    }
}
