/*
 * Gives the base PdfParser the same byte-wise reading over an in-memory buffer, tracking the read
 * position itself from zero.
 */
namespace PdfToVector
{
    public class PdfByteArrayParser : PdfParser
    {
        byte[] Contents;
        int Position;

        public PdfByteArrayParser(byte[] Contents, bool StreamMode)
            : base(StreamMode)
        {
            this.Contents = Contents;
        }

        public override char ReadChar()
        {
            int c;
            // At the end of the buffer, char.MaxValue is returned as an end marker and the
            // position does not advance.
            if (Position != Contents.Length)
                c = Contents[Position++];
            else
                c = char.MaxValue;

            return (char)c;
        }

        public override void StepBack()
        {
            Position--;
        }

        public override int GetPos()
        {
            return Position;
        }

        public override void SetPos(int Pos)
        {
            Position = Pos;
        }
    }
}
