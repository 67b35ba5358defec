/*
 * Stand-in for FlexCel, a spreadsheet library: the members that PdfCharacters calls, handing the
 * reading of the file on to the NuGet package ExcelDataReader. Rows, columns and sheets count
 * from 1; an empty or missing cell gives null.
 */
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace FlexCel.Core
{
    public abstract class ExcelFile
    {
        public abstract void Open(Stream stream);
        public abstract int SheetCount { get; }
        public abstract int ActiveSheet { get; set; }
        public abstract object GetCellValue(int row, int col);
    }
}

namespace FlexCel.XlsAdapter
{
    public class XlsFile : FlexCel.Core.ExcelFile
    {
        List<List<object[]>> m_Sheets = new List<List<object[]>>();

        public XlsFile(bool createIfEmpty) { }

        public override void Open(Stream stream)
        {
            m_Sheets.Clear();
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    m_Sheets.Add(rows);
                } while (reader.NextResult());
            }
            ActiveSheet = 1;
        }

        public override int SheetCount { get { return m_Sheets.Count; } }

        public override int ActiveSheet { get; set; }

        public override object GetCellValue(int row, int col)
        {
            List<object[]> rows = m_Sheets[ActiveSheet - 1];
            if (row < 1 || row > rows.Count || col < 1 || col > rows[row - 1].Length) return null;
            object value = rows[row - 1][col - 1];
            return value is System.DBNull ? null : value;
        }
    }
}
