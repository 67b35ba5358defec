/*
 * Base class for content-stream operators. It holds the operator token and a private copy of its
 * operands. It offers GetNumbers for operators that take only numbers. The interpreter calls
 * Execute, which subclasses override; the base version does nothing.
 */
using System.Collections.Generic;



namespace PdfToVector
{
    public class PdfOperator
    {
        public PdfBase Oprtr
        {
            get;
            set;
        }

        private List<PdfBase> m_Operands = null;
        /// <summary>
        /// Created on first access, so Operands is never null.
        /// </summary>
        public List<PdfBase> Operands
        {
            get
            {
                if (m_Operands == null)
                    m_Operands = new List<PdfBase>();
                return m_Operands;
            }
        }

        /// <summary>
        /// Builds a new list on every read. An operator with no operands gets an empty list.
        /// </summary>
        public List<double> GetNumbers
        {
            get
            {
                List<double> numbers = new List<double>();

                if (Operands.Count > 0)
                {
                    foreach (PdfBase obj in Operands)
                    {
                        if (obj.IsNumber)
                            numbers.Add(obj.ToNumber);
                        else
                        {
                            // One non-numeric operand empties the whole result. For example, 1 0
                            // /X gives an empty list, not 1 0.
                            numbers.Clear();
                            break;
                        }
                    }
                }

                return numbers;
            }
        }

        public PdfOperator(PdfBase oprtr, List<PdfBase> operands)
        {
            this.Oprtr = oprtr;
            // The operands are copied into this object's own list, so later changes to the
            // caller's list do not affect it. A null list throws here.
            foreach (PdfBase oper in operands)
                this.Operands.Add(oper);
        }

       
        /// <summary>
        /// Operators that do not override this do nothing when run.
        /// </summary>
        public virtual void Execute(PdfOperatorsInterpreter interpreter)
        {

        }
    }
}
