/*
 * Builds a table of character widths keyed by character code, read from a spreadsheet stored as
 * "AFM" in the PdfResources resources. The first read of CharacterWidths opens every sheet with
 * FlexCel and fills the table. Later reads return the same dictionary. If the resource is absent,
 * the table stays empty.
 */
using System.Collections.Generic;
using System.Resources;
using System.IO;
using FlexCel.Core;
using FlexCel.XlsAdapter;
using System.Reflection;

namespace PdfToVector
{
    public static class PdfCharacters
    {
        private static SortedDictionary<int, double> m_CharacterWidths = null;
        private static ResourceManager m_ResourceManager = null;


        public static SortedDictionary<int, double> CharacterWidths
        {
            get
            {
                if (m_CharacterWidths == null) LoadCharacterWidths();
                return m_CharacterWidths; 
            }
        }


        private static ResourceManager ResourceManager
        {
            get
            {
                if (m_ResourceManager == null)  m_ResourceManager = new ResourceManager("PdfToVector.Resources.PdfResources", Assembly.GetExecutingAssembly());
                return m_ResourceManager;
            }
        }


        private static void LoadCharacterWidths()
        {
            // The table is created before any reading, so a missing resource still gives an empty,
            // non-null table that is never reloaded.
            m_CharacterWidths = new SortedDictionary<int, double>();
            object obj = ResourceManager.GetObject("AFM");
            if (obj != null)
            {
                ExcelFile xls = new XlsFile(true);
                xls.Open(new MemoryStream(obj as byte[]));
                for (int i = 1; i <= xls.SheetCount; i++)
                {
                    xls.ActiveSheet = i;
                    // The row counter is incremented before the first read, so row 1 is skipped.
                    // Column 1 holds the code and column 2 the width.
                    int row = 1;

                    while (true)
                    {
                        row++;
                        object objChar = xls.GetCellValue(row, 1);
                        string strChar;
                        // The first empty or blank code cell ends the current sheet.
                        if (objChar == null || (strChar = objChar.ToString().Trim()) == string.Empty) break;

                        // Codes of zero or less are skipped. A code repeated on any sheet makes
                        // Add throw.
                        if (System.Convert.ToInt32(strChar) > 0) 
                            m_CharacterWidths.Add(System.Convert.ToInt32(strChar), System.Convert.ToDouble(xls.GetCellValue(row,2)));
                    }
                }
            }
        }
    }
}
