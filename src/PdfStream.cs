/*
 * Describes a stream by its dictionary and its place in the containing file. The raw contents and
 * length are kept separately.
 */
namespace PdfToVector
{
    public class PdfStream : PdfBase
    {
        public PdfDictionary Dictionary;            // Stream dictionary
        public byte[] Contents;                     // Original Contents bytes before been unfiltered. Should be null if
                                                    // the PdfObjects were not expanded.
        public int Position;                        // Location of the data within the containing file.
        /// <summary>
        /// The constructor does not set this field, so it stays 0 until something assigns it.
        /// </summary>
        public int Length;                          // Stream length

        /// <summary>
        /// Contents stays null here. Only the dictionary and the file position are set.
        /// </summary>
        public PdfStream(PdfDictionary Dictionary, int Position)
        {
            this.Dictionary = Dictionary;
            this.Position = Position;
        }

        public override string TypeToString()
        {
            return "Stream";
        }
    }
}
