/*
 * Base of every PDF object read by PdfParser. The Is… tests and To… conversions let callers read
 * an object without checking its class: a conversion that does not apply gives null (NaN for
 * ToNumber). Empty stands for a missing value, such as an absent dictionary key: it writes out
 * as "" and converts to nothing.
 */
using System.IO;
using System.IO.Compression;

namespace PdfToVector
{
    public class PdfBase
    {
        public static readonly PdfBase Empty = new PdfBase();

        public override string ToString()
        {
            return "";
        }

        public virtual string TypeToString()
        {
            return "Empty";
        }

        public bool IsEmpty { get { return this == Empty; } }

        public bool IsDictionary { get { return this is PdfDictionary; } }
        public PdfDictionary ToDictionary { get { return this as PdfDictionary; } }

        public bool IsReference { get { return this is PdfRef; } }
        /// <summary>The object number of a reference, else -1.</summary>
        public int ToObjectRefNo { get { return IsReference ? ((PdfRef)this).ObjNoValue : -1; } }

        public string ToName { get { return this is PdfName ? ((PdfName)this).NameValue : null; } }

        public bool IsArray { get { return this is PdfArray; } }
        public PdfBase[] ToArray { get { return IsArray ? ((PdfArray)this).ArrayValue : null; } }

        public bool IsNumber { get { return this is PdfReal; } }
        public double ToNumber { get { return IsNumber ? ((PdfReal)this).RealValue : double.NaN; } }

        public bool IsInteger { get { return IsNumber && ToNumber == System.Math.Floor(ToNumber); } }
        public bool GetInteger(out int value)
        {
            value = IsInteger ? (int)ToNumber : 0;
            return IsInteger;
        }

        /// <summary>The code of an operator; Operator.Count for any other object.</summary>
        public Operator ToOperator { get { return this is PdfOp ? ((PdfOp)this).OpValue : Operator.Count; } }

        /// <summary>[left bottom right top] as a rectangle; null unless an array of four numbers.</summary>
        public PdfRectangle ToRectangle
        {
            get
            {
                PdfBase[] ar = ToArray;
                if (ar == null || ar.Length != 4) return null;
                foreach (PdfBase obj in ar)
                    if (!obj.IsNumber) return null;
                return new PdfRectangle(ar[0].ToNumber, ar[1].ToNumber, ar[2].ToNumber, ar[3].ToNumber);
            }
        }

        /// <summary>
        /// A stream's data with the filters of its /Filter undone in order (FlateDecode,
        /// LZWDecode); null for any other object.
        /// </summary>
        public byte[] StreamContents
        {
            get
            {
                PdfStream stream = this as PdfStream;
                if (stream == null || stream.Contents == null) return null;

                byte[] data = stream.Contents;
                string[] filters;
                if (!stream.Dictionary.GetArrayOfNames("/Filter", out filters)) return data;

                foreach (string filter in filters)
                {
                    if (filter == "/FlateDecode")
                    {
                        // The zlib header's two bytes come before the deflate data.
                        using (DeflateStream inflater = new DeflateStream(new MemoryStream(data, 2, data.Length - 2), CompressionMode.Decompress))
                        using (MemoryStream result = new MemoryStream())
                        {
                            inflater.CopyTo(result);
                            data = result.ToArray();
                        }
                    }
                    else if (filter == "/LZWDecode")
                        data = LZW.Decode(data);
                    else
                        ILVSLib.ilLIB.ThrowException("Unsupported filter " + filter);
                }
                return data;
            }
        }
    }
}
