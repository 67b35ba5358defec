/*
 * Holds a PDF dictionary as an array of key–value pairs sorted by key, which allows binary-search
 * lookups. Keys are matched with or without their leading slash, and a missing key gives
 * PdfBase.Empty instead of null. GetDictionary resolves one level of reference through the
 * document. GetArrayOfNames accepts a single name or an array made only of names.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PdfToVector
{
    public class PdfDictionary : PdfBase
    {
        /// <summary>
        /// Sorting must follow PdfPair.CompareTo, because GetValue uses a binary search that relies
        /// on that order.
        /// </summary>
        public PdfPair[] DictValue;                     // PdfDictionaries are sorted by Key. Do not insert items without preserving the order

        /// <summary>
        /// Gets the PdfDictionary from a given PdfBase.
        /// </summary>
        /// <param name="obj">PdfBase to retrieve the dictionary from.</param>
        /// <returns>PdfDictionary for the given PdfBase. If the passed object cannot be converted into
        /// a dictionary, the function will return null.</returns>
        /// <remarks>This function resolves references if the type is Reference.</remarks>
        public static PdfDictionary GetDictionary(PdfDocument pdfDoc, PdfBase obj)
        {
            // A direct dictionary is returned as is. A reference is resolved one level through the
            // document. Any other kind gives null.
            if (obj.IsDictionary) return obj.ToDictionary;

            else if (obj.IsReference)
            {
                PdfIndirectObject indObj = pdfDoc.FindObject(obj.ToObjectRefNo);
                return indObj.ObjectValue.ToDictionary;

            }
            else return null;
        }

        public PdfDictionary(PdfPair[] DictValue)
        {
            this.DictValue = DictValue;
        }

        public PdfBase GetValue(string Key)
        {
            // An empty key gives PdfBase.Empty without searching.
            if (Key == "") return PdfBase.Empty;                             // Apparently Acrobat takes an empty key as if it was /Empty. How handy!

            // Stored keys carry the slash, so "Type" is looked up as "/Type".
            if (Key[0] != '/') Key = '/' + Key;                             // Apparently Acrobat does not care if the leading slash is not there. How handy!

            // Searches with a key-only probe pair. The comparison uses keys alone, so the probe's
            // null value is never read.
            int i = Array.BinarySearch<PdfPair>(DictValue, new PdfPair(Key));        // Binary search.

            // A negative index means the key is absent, which gives PdfBase.Empty. Callers never
            // receive null for a missing key.
            return i < 0 ? PdfBase.Empty : DictValue[i].ObjValue;
        }

        
       

        /// <summary>
        /// Returns the value of an array of names key into the given result
        /// returns false and result is null of the key is null, not an array or not an array of names.
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Result"></param>
        /// <returns></returns>
        public bool GetArrayOfNames(string Key, out string[] Result)
        {
            PdfBase obj = GetValue(Key);
            string s = obj.ToName;

            // A single name counts as a one-element array.
            if (s != null) { Result = new string[] { s }; return true; }

            PdfBase[] Ar = obj.ToArray;

            // An empty array is rejected, the same as a non-array.
            if (Ar != null && Ar.Length > 0)
            {
                string[] Ar2 = new string[Ar.Length];

                int i = 0;
                for (; i < Ar.Length; i++)
                    if ((Ar2[i] = Ar[i].ToName) == null) break;

                // Succeeds only when the loop ran to the end with a name at every position. For
                // example, [/A /B 3] stops at index 2 and fails.
                if (i == Ar.Length) { Result = Ar2; return true; }
            }
            Result = null;
            return false;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("<<");
            int LastNewLine = 0;

            foreach (PdfPair pair in DictValue)
            {
                string Value = pair.ToString();

                // Line breaking and spacing follow the same rules as PdfArray.ToString, applied to
                // whole key–value pairs.
                if (sb.Length + Value.Length > LastNewLine + 80)
                {
                    sb.Append('\n');
                    LastNewLine = sb.Length;
                }

                else if (!PdfParser.IsDelimiter(Value[0]) && !PdfParser.IsDelimiter(sb[sb.Length - 1])) sb.Append(' ');
                sb.Append(Value);
            }

            sb.Append(">>");

            return sb.ToString();
        }

        public override string TypeToString()
        {
            return "Dictionary";
        }
    }
}
