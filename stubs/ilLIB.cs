/*
 * Stand-ins for the maker's own libraries ILVSLib and ILStandardLIB, which cannot be had: only the
 * members that the library calls.
 */
using System;
using System.IO;
using System.Linq;

namespace ILVSLib
{
    public static class ilLIB
    {
        /// <summary>Developer mode: on when the process was started with the argument "alcdev".</summary>
        public static bool DevMode { get; set; } = Environment.GetCommandLineArgs().Contains("alcdev");

        public static void ThrowException(string message)
        {
            throw new Exception(message);
        }

        /// <summary>For what should not happen.</summary>
        public static void ThrowExceptionSNH(string message)
        {
            throw new Exception(message);
        }

        /// <summary>A new temporary file's name; the file is not created.</summary>
        public static string GetTempFilename()
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }
    }
}

namespace ILStandardLIB
{
    public static class ilStandardLIB
    {
        /// <summary>
        /// Gives the text of s before token and leaves in s what follows the token; when the token
        /// is absent, gives all of s and leaves s empty.
        /// </summary>
        public static string StrUpToToken(ref string s, string token)
        {
            string res;
            int i = s.IndexOf(token, StringComparison.Ordinal);
            if (i < 0) { res = s; s = ""; }
            else { res = s.Substring(0, i); s = s.Substring(i + token.Length); }
            return res;
        }

        /// <summary>The program's messages; with no message table here, a key is its own message.</summary>
        public static class RsrcMngr
        {
            public static string rsrcGetMessage(string key)
            {
                return key;
            }
        }
    }
}
