/*
 * Five content categories, numbered from zero: Binary, Text, Image, Font, XRef.
 */
namespace PdfToVector
{
    public enum FileType
    {
        Binary=0,
        Text,
        Image,
        Font,
        XRef
    }
}
