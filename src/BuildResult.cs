/*
 * Outcomes a build can report, numbered from one.
 */
namespace PdfToVector
{
    public enum BuildResult { brOK = 1, brError, brMaxSizeExceeded, brCancel };
}
