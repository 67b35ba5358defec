/*
 * Pairs an operator's text with its Operator code and orders instances by that text, using
 * culture-aware String.Compare, so lists of them can be sorted or searched.
 */
using System;

namespace PdfToVector
{
    public class OpCtrl : IComparable<OpCtrl>
    {
        public string   OpStr;
        public Operator OpCode;

        public OpCtrl(string OpStr, Operator OpCode)
        {
            this.OpStr = OpStr;
            this.OpCode = OpCode;
        }
        public OpCtrl(string OpStr)
        {
            this.OpStr = OpStr;
        }

        public int CompareTo(OpCtrl Other)
        {
            return String.Compare(OpStr, Other.OpStr);
        }
    }
}
