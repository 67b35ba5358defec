/*
 * Feeds the base PdfParser one byte at a time from a file reader and maps each byte straight to a
 * char. It moves through the file by seeking the reader's underlying stream.
 */
using ILVSLib;
using System.IO;

namespace PdfToVector
{
    public class PdfFileParser : PdfParser
    {
        BinaryReader PdfFile;

        public PdfFileParser(BinaryReader PdfFile)
            : base(false)
        {
            this.PdfFile = PdfFile;
        }

        public override char ReadChar()
        {
            char c;
            try
            {
                // Reading past the end throws, and that is reported through ilLIB.ThrowException.
                c = (char)PdfFile.ReadByte();
            }
            catch
            {
                ilLIB.ThrowException("Unexpected end of file");
                c = '0';
            }

            return c;
        }

        public override void StepBack()
        {
            PdfFile.BaseStream.Position--;
        }

        public override int GetPos()
        {
            return (int)PdfFile.BaseStream.Position;
        }

        public override void SetPos(int Pos)
        {
            PdfFile.BaseStream.Position = Pos;
        }
    }
}
