/*
 * Pairs a dictionary key with its value. Pairs sort by key alone, which is the order
 * PdfDictionary's binary search needs.
 */
using System;

namespace PdfToVector
{
    public class PdfPair : IComparable<PdfPair>
    {
        public string Key;
        public PdfBase ObjValue;

        public PdfPair(string Key, PdfBase ObjValue)
        {
            this.Key = Key;
            this.ObjValue = ObjValue;
        }

        /// <summary>
        /// Leaves ObjValue null. Such a pair works as a search probe but must not be written out.
        /// </summary>
        public PdfPair(string Key)
        {
            this.Key = Key;
        }

        public int CompareTo(PdfPair Other)
        {
            // The ordering used to sort DictValue must match this comparison, or the binary search
            // in GetValue can miss keys.
            return string.Compare(Key, Other.Key);
        }

        public override string ToString()
        {
            string Value = ObjValue.ToString();

            // No space goes between key and value when the value starts with a delimiter. The
            // value must not write out as empty.
            if (PdfParser.IsDelimiter(Value[0])) return Key + Value;
            else return Key + ' ' + Value;
        }
    }
}
