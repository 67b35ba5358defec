/*
 * Recognised keywords, with Undefined as the zero default.
 */
namespace PdfToVector
{
    public enum KeyWord
    {
        Undefined=0,
        Stream,
        EndStream,
        EndObj,
        Xref,
        Trailer,
        N,
        F
    }
}
