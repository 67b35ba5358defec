/*
 * Small static helpers: converting hex text to bytes, dumping a string or byte array to a file,
 * and swapping two doubles. The dump does nothing unless the process was started with the exact
 * argument "alcdev".
 */
using FlexCel.XlsAdapter;
using System.Linq;

namespace PdfToVector
{
    public static class Utils
    {
        public static byte[] HexToBytes(string hex)
        {
            // Each byte takes two hex digits, and an odd trailing digit is ignored. For example,
            // "0AF" gives the single byte 0x0A.
            int len = hex.Length / 2;
            byte[] bytes = new byte[len];
            for (int i = 0;i<len;i++)
            {
                bytes[i] = System.Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        public static void ExportObject (string filename, object data)
        {

            if ((from x in System.Environment.GetCommandLineArgs() where x == "alcdev" select x).Count()==0) return;
            // Only strings and byte arrays are written; any other data type writes nothing. A
            // string replaces the file's contents as text.
            if (data is string) 
            {
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(filename))
                {
                    writer.Write(data as string);
                    writer.Close();
                }
            }
            else if (data is byte[])
            {
                // FileMode.Create replaces any existing file. The encoding affects only string
                // writes, not the raw bytes written here.
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None), System.Text.Encoding.UTF8))
                {
                    writer.Write(data as byte[]);
                }
            }
        }

        public static void SwapNumbers (ref double n1, ref double n2)
        {
            double n = n1;
            n1 = n2;
            n2 = n;
        }
    }
}
