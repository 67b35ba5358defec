/*
 * Decodes LZW data by reading variable-width codes most significant bit first. Codes 0 to 255
 * stand for single bytes, 256 clears the table, 257 ends the data, and new entries start at 258.
 * Each new entry is the previous entry plus the first byte of the current one. The code width
 * grows from 9 to 12 bits one code before each width is used up. Example: codes 65, 66, 258 decode
 * to "ABAB".
 */
using System;
using System.Collections.Generic;

namespace PdfToVector
{
    /// <summary>
    /// Performs the LZW compression as described in the PDF specification. Uses the GIF algorithm.
    /// </summary>
    public static class LZW
    {
        /// <summary>
        /// Decodes data encoded with the LZW encoding filter.
        /// </summary>
        /// <param name="ReadBuffer"></param>
        /// <returns></returns>
        public static byte[] Decode(byte[] ReadBuffer)
        {
            // Initialize the code table
            byte[][] CodeTable = new byte[4096][];
            // Only the 256 single-byte entries exist at the start. Higher slots are filled as
            // decoding proceeds.
            for (int i = 0; i < 256; i++) CodeTable[i] = new byte[1] { (byte)i };

            List<byte> Result = new List<byte>();

            int c = 0;
            uint Bit_Buffer = 0x0;
            int Bits_In_buffer = 0;

            int code_length = 9;					//Length of the code to read from the stream. 
            // 256 and 257 are reserved control codes, so the first added entry is 258.
            int next_code = 258;					//258 -> EOD
            int max_code_value = (1 << code_length) - 1;
            uint IncomingCode = 0;

            int OldCode = -1;

            while (true)
            {
                // Refills one byte at a time until more than 16 bits are buffered, which is enough
                // for a 12-bit code. Bits above the unread ones are masked off when a code is
                // read.
                while (Bits_In_buffer <= 16 && c < ReadBuffer.Length)		//16 bit number.
                {
                    Bit_Buffer = (Bit_Buffer << 8) | ReadBuffer[c++];
                    Bits_In_buffer += 8;
                }

                // Fewer bits left than the current code width are treated as end of data, so
                // trailing padding ends decoding quietly.
                if (Bits_In_buffer < code_length) break;

                // Takes the top code_length bits of the unread part. For example, with 9 bits
                // buffered holding 001000001, the code is 65.
                IncomingCode = (Bit_Buffer >> (Bits_In_buffer - code_length)) & (uint)max_code_value;
                Bits_In_buffer -= code_length;

                if (IncomingCode == 257) break;					//257 -> EOF
                if (IncomingCode == 256)					//CLEAR_TABLE
                {
                    next_code = 258;
                    code_length = 9;
                    max_code_value = 511;
                    OldCode = -1;
                    continue;
                }


                byte[] Entry = null;

                // A known code is output as is. Unless it directly follows a clear, it also adds
                // the previous entry plus this entry's first byte.
                if (IncomingCode < next_code)					//The code exists. No need to create new Entries
                {
                    Entry = CodeTable[IncomingCode];
                    // The first code after a clear, or at the very start, is only output, because
                    // there is no previous entry to extend.
                    if (OldCode < 0)						//It was a CLEAR_TABLE
                    {
                        Result.AddRange(Entry);
                        OldCode = (int)IncomingCode;
                        continue;
                    }
                    // New entries are added only while slots remain below 4096. After that,
                    // decoding goes on with the table unchanged.
                    if (next_code < CodeTable.Length)					//The table is full: keep decoding without new entries
                        CodeTable[next_code++] = BuildString(CodeTable[OldCode], Entry[0]);
                }

                else if (IncomingCode == next_code && OldCode >= 0)
                {
                    // The code names the entry about to be made, so it is the previous entry plus
                    // its own first byte. For example, 65 then 258 gives "A" then "AA".
                    Entry = CodeTable[OldCode];
                    Entry = BuildString(Entry, Entry[0]);
                    CodeTable[next_code++] = Entry;
                }
                else ILVSLib.ilLIB.ThrowException("LZWDecode: Code error");


                Result.AddRange(Entry);

                OldCode = (int)IncomingCode;

                // The width grows when next_code reaches 511, 1023 and 2047, one code early. It
                // never goes past 12 bits.
                if (next_code == 511 || next_code == 1023 || next_code == 2047)
                {
                    code_length++;
                    max_code_value = (max_code_value << 1) + 1;
                }
            }

            return Result.ToArray();
        }

        /// <summary>
        /// Returns a new array holding OldString plus one byte, so table entries never share
        /// storage.
        /// </summary>
        private static byte[] BuildString(byte[] OldString, byte AddedByte)
        {
            int i = OldString.Length;
            byte[] Result = new byte[i + 1];

            Array.Copy(OldString, 0, Result, 0, i);
            Result[i] = AddedByte;

            return Result;
        }
    }
}
