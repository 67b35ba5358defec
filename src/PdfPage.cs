/*
 * Wraps one PDF page object. The constructor resolves the page's /Resources dictionary and then
 * builds a map from layer property keys to display names. Rotation and boxes are read from the
 * page dictionary on every access. Fonts are created on first request and cached per page.
 * PdfPages keeps the loaded pages in one static list shared by all callers.
 */
using System;
using System.Collections.Generic;

namespace PdfToVector 
{
    public class PdfPage
    {
        /// <summary>
        /// Maps each /Properties key to the /Name of the object it refers to; it is filled by
        /// LoadLayers and is never null once construction ends.
        /// </summary>
        Dictionary<string, string>      m_Layers = null;
        PdfDictionary                   m_Resources = null;
        /// <summary>
        /// Cache for GetFont, keyed by font resource name.
        /// </summary>
        Dictionary<string, PdfFont>     m_Fonts = new Dictionary<string, PdfFont>();

        public PdfPage(PdfDocument pdfDoc, PdfIndirectObject pageData)
        {
            Operators = new List<PdfOperator>();

            PdfDoc = pdfDoc;
            // PageData must be set before this line, because Dictionary reads it; resources are
            // resolved before LoadLayers, which stops early when they are missing.
            PageData = pageData;
            m_Resources = PdfDictionary.GetDictionary(PdfDoc, Dictionary.GetValue("/Resources"));

            LoadLayers();
        }

        public PdfDictionary Dictionary
        {
            get { return PageData.ObjectValue.ToDictionary; }
        }
        public PdfDocument   PdfDoc { get; set; }
        public List<PdfOperator> Operators { get; set; }
        public PdfIndirectObject PageData { get; set; }

        public  double Rotate
        {
            get
            {
                double rot = Dictionary.GetValue("/Rotate").ToNumber;
                // A missing or non-numeric /Rotate yields NaN, and the page then counts as
                // unrotated.
                if (!double.IsNaN(rot))
                {
                    // Negative angles are raised and large ones lowered by 360 at a time, so -90
                    // becomes 270 and 450 becomes 90; values from 0 to 270 pass unchanged.
                    if (rot < 0)
                        while (rot < 0)
                            rot += 360;
                    else
                        while (rot > 270)
                            rot -= 360;
                    return rot;
                }
                return 0;
            }
        }
        public  PdfRectangle MediaBox
        {
            get
            {
                return Dictionary.GetValue("/MediaBox").ToRectangle;
            }
        }
        public  PdfRectangle CropBox
        {
            get
            {
                // A page without its own /CropBox uses its MediaBox.
                return Dictionary.GetValue("/CropBox").ToRectangle ?? MediaBox;
            }
        }

        public string GetLayerName(string lrCode)
        {
            string lr = "";
            // Unknown codes give an empty string; a name stored as a literal string loses one pair
            // of outer parentheses, so "(Ink)" becomes "Ink".
            if (!m_Layers.TryGetValue(lrCode, out lr))
                lr = "";
            else
                if (lr.StartsWith("(") && lr.EndsWith(")"))
                    lr = lr.Substring(1, lr.Length - 2);
            return lr;
        }
        void LoadLayers()
        {
            // Makes loading run only once per page.
            if(m_Layers != null) return;

            m_Layers = new Dictionary<string, string>();
            if(m_Resources == null) return;
            // Any exception while reading ends loading quietly and keeps the layers added so far.
            try
            {
                if (m_Resources.GetValue("/Properties").ToDictionary != null)
                {
                    foreach (var pair in m_Resources.GetValue("/Properties").ToDictionary.DictValue)
                    {
                        // Only entries that are indirect references are resolved; direct values
                        // are skipped.
                        PdfRef v = pair.ObjValue as PdfRef;
                        if (v != null)
                        {
                            var objref = PdfDoc.FindObject(v.ObjNoValue);
                            if (objref != null)
                            {
                                string val = PdfText.GetStr(null, objref.ObjectValue.ToDictionary.GetValue("/Name"));
                                m_Layers.Add(pair.Key, val);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        public PdfFont GetFont(string fontName)
        {
            PdfFont ret = null;
            // Each font is built once per page and reused from the cache afterwards.
            if (!m_Fonts.TryGetValue(fontName, out ret))
            {
                ret = new PdfFont(this, fontName);
                m_Fonts.Add(fontName, ret);
            }
            return ret;
        }
    }


    public static class PdfPages
    {
        /// <summary>
        /// Static, so one list is shared across the whole process; Clear empties it.
        /// </summary>
        public static List<PdfPage> Items = new List<PdfPage>();
        public static void Clear()
        {
            Items.Clear();
        }
        public static void Add(PdfPage page)
        {
            Items.Add(page);
        }
    }
}
