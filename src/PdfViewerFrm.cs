/*
 * Hosts a DevExpress PdfViewer in a form so that PreparePdf can load a PDF with that viewer and
 * write it back out as a new temporary file. PreparePdf builds and disposes the form within one
 * call and never shows it.
 */
using DevExpress.XtraPdfViewer;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ilLIB = ILVSLib.ilLIB;

namespace PdfToVector
{
    /// <summary>Pdf viewer</summary>
    public class PdfViewerFrm : Form
    {


        #region Data Members
        /// <summary>External pdf viewer to process unsupported pdf</summary>
        private IContainer components = null;
        public PdfViewer pdfViewer;
        #endregion

        #region Events
        /// <summary>Dispose obj</summary>
        /// <param name="disposing">True by default</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Main
        /// <summary>Resave a pdf file through the viewer into a temporary pdf file</summary>
        /// <param name="fileName">File name and path</param>
        /// <returns>Temporary file name, empty if failed</returns>
        public static string PreparePdf(string fileName)
        {
            // The .pdf extension is appended to the temporary name from ilLIB, and that path is
            // returned on success.
            string res = ilLIB.GetTempFilename()+".pdf";
            try
            {
                // The using block disposes the form, and through Dispose its viewer, once the copy
                // is saved.
                using (PdfViewerFrm frm = new PdfViewerFrm())
                {
                    frm.pdfViewer.LoadDocument(fileName);
                    frm.pdfViewer.SaveDocument(res);

                }
            }
            catch
            {
                // Any exception from loading or saving turns the result into an empty string,
                // which is how callers detect failure.
                res = "";
            }
            return res;
        }
        /// <summary>Constructor</summary>
        public PdfViewerFrm()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pdfViewer = new DevExpress.XtraPdfViewer.PdfViewer();
            this.SuspendLayout();
            // 
            // pdfViewer
            // 
            this.pdfViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfViewer.Location = new System.Drawing.Point(0, 0);
            this.pdfViewer.Name = "pdfViewer";
            this.pdfViewer.Size = new System.Drawing.Size(297, 255);
            this.pdfViewer.TabIndex = 0;
            // 
            // PdfViewerFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(297, 255);
            this.Controls.Add(this.pdfViewer);
            this.Name = "PdfViewerFrm";
            this.Text = "PdfViewerFrm";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
