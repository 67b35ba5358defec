/*
 * Stand-in for DevExpress.XtraPdfViewer.PdfViewer, a PDF viewer control that can resave a PDF. It
 * is not the real control: LoadDocument reads the file's bytes and SaveDocument writes them out
 * again unchanged; it neither renders nor rewrites the PDF.
 */
using System.IO;
using System.Windows.Forms;

namespace DevExpress.XtraPdfViewer
{
    public class PdfViewer : Control
    {
        byte[] m_Document;

        public void LoadDocument(string fileName)
        {
            m_Document = File.ReadAllBytes(fileName);
        }

        public void SaveDocument(string fileName)
        {
            File.WriteAllBytes(fileName, m_Document);
        }
    }
}
