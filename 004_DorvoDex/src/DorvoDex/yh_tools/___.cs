/*
 * String helpers for random text, marker-delimited extraction, splitting, and line-based file
 * reading and writing. The extraction methods find a start marker, slice up to an end marker, then
 * resume searching from that end marker. Most swallow exceptions and return "" or whatever they
 * collected before the failure. The single-line writers share one lock, so appends and overwrites
 * from different threads never interleave. The list writer uses a separate lock and reopens the
 * file for each line.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DorvoDex.yh_tools
{
    public class yhRandomString
    {
        public static string GetRandomString(int len)
        {
            // Characters are drawn from this fixed pool, which contains repeated characters.
            var j = "数了吧,数了吧啊,入罢,以刀加后人" + "t";
            string s = j;
            string tstr = "";
            Random x = new Random(GetRandomSeed());
            // A drawn character is kept only if it is not already in the result, so every
            // character in the output is distinct. len must not exceed the number of distinct pool
            // characters, or the loop never ends.
            while (tstr.Length < len)
            {
                string ch = s[x.Next(0, s.Length)].ToString();
                if (tstr.IndexOf(ch) == -1)
                {
                    tstr = tstr + ch;
                }
            }

            string ret = tstr;
            return ret;
        }

        /// <summary>
        /// Seeds Random from four cryptographic random bytes read as an Int32, so two calls close
        /// together still get different sequences.
        /// </summary>
        private static int GetRandomSeed()
        {
            byte[] bytes = new byte[4];
            System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
            rng.GetBytes(bytes);
            rng.Dispose();
            int seed = BitConverter.ToInt32(bytes, 0);
            return seed;
        }
    }

    public class yhSplit
    {
        private static object readwrite = new object();
        private static object readF_lock = new object();
        /// <summary>
        /// Splits str on sp. Tracing sp="," and str="a,b,c" gives "a", "b", then the tail "c" once
        /// no further separator is found. It returns an empty list when sp is absent or str begins
        /// with sp, because fi must exceed startIndex.
        /// </summary>
        public static List<string> getSpList(string sp, string str)
        {
            List<string> rret = new List<string>();
            int startIndex = 0;
            int fi = str.IndexOf(sp);
            while (fi > startIndex)
            {
                rret.Add(str.Substring(startIndex, fi - startIndex));

                startIndex = fi + sp.Length;
                fi = str.IndexOf(sp, startIndex);
                if (fi < startIndex)
                {
                    rret.Add(str.Substring(startIndex, str.Length - startIndex));
                }
            }

            return rret;
        }

        /// <summary>
        /// Returns the text between the first a and the next b after it. For example, a="[", b="]"
        /// and "x[ab]y" give "ab". If a is missing, it returns "". If b is missing, e is -1,
        /// Substring throws, and the catch returns "".
        /// </summary>
        public static string substr(string a, string b, string str)
        {
            try
            {
                int s = str.IndexOf(a);
                if (s < 0) return "";
                s += a.Length;
                int e = str.IndexOf(b, s);

                return str.Substring(s, e - s);
            }
            catch
            {
                return "";
            }
        }

        public static List<string> substrlist(string a, string b, string str)
        {
            var rret = new List<string>();
            try
            {
                int s = str.IndexOf(a);
                // Each pair's content is added, then the next a is searched from the end marker's
                // position. A missing b throws, and the list built so far is returned.
                while (s < 0 == false)
                {
                    s += a.Length;
                    int e = str.IndexOf(b, s);
                    rret.Add(str.Substring(s, e - s));
                    s = str.IndexOf(a, e);
                }
            }
            catch
            {

            }
            return rret;
        }

        /// <summary>
        /// Like substrlist, but s is not moved past a, so each item keeps the start marker. For
        /// example, "&lt;" and "&gt;" on "&lt;x&gt;" give "&lt;x".
        /// </summary>
        public static List<string> substrlistb(string a, string b, string str)
        {
            var rret = new List<string>();
            try
            {
                int s = str.IndexOf(a);
                while (s < 0 == false)
                {
                    int e = str.IndexOf(b, s);
                    rret.Add(str.Substring(s, e - s));
                    s = str.IndexOf(a, e);
                }
            }
            catch
            {

            }

            return rret;
        }

        /// <summary>
        /// For each a, it finds the next b and takes the text from after b up to the next c. It
        /// stops when no b follows.
        /// </summary>
        public static List<string> substrlist(string a, string b, string c, string str)
        {
            var rret = new List<string>();
            try
            {
                int s = str.IndexOf(a);
                while (s < 0 == false)
                {
                    s = str.IndexOf(b, s);
                    if (s < 0) break;
                    s += b.Length;
                    int e = str.IndexOf(c, s);
                    rret.Add(str.Substring(s, e - s));
                    s = str.IndexOf(a, e);
                }
            }
            catch
            {

            }
            return rret;
        }

        /// <summary>
        /// Extracts the same way as the three-argument substrlist, then removes every r and every
        /// rr from each item. These loops sit outside the try, so an empty or null r or rr throws
        /// to the caller.
        /// </summary>
        public static List<string> substrlistr(string a, string b, string str, string r, string rr)
        {
            var rret = new List<string>();
            try
            {
                int s = str.IndexOf(a);
                while (s < 0 == false)
                {
                    s += a.Length;
                    int e = str.IndexOf(b, s);
                    rret.Add(str.Substring(s, e - s));
                    s = str.IndexOf(a, e);
                }
            }
            catch
            {

            }

            for (int i = 0; i < rret.Count; i++)
                rret[i] = rret[i].Replace(r, "");

            for (int i = 0; i < rret.Count; i++)
                rret[i] = rret[i].Replace(rr, "");

            return rret;
        }

        public static List<string> readFlist(string fn,System.Text.Encoding eod)
        {
            var rret = new List<string>();
            StreamReader afile;
            afile = new StreamReader(fn,eod);

            string aline = afile.ReadLine();
            while (aline != null)
            {
                // Reading stops at the first empty line as well as at end of file. Lines after a
                // blank are never returned.
                if (aline == "") break;
                rret.Add(aline);
                aline = afile.ReadLine();
            }
            afile.Close();
            return rret;
        }
        /// <summary>
        /// Appends str as one line, creating the parent directory first. It shares the readwrite
        /// lock with writeFF.
        /// </summary>
        public static void writeF(string str, string fn)
        {
            lock (readwrite)
            {
                StreamWriter afile;
                FileInfo fr = new FileInfo(fn);

                if (!fr.Directory.Exists)
                {
                    fr.Directory.Create();
                }

                afile = new StreamWriter(fn, true);

                afile.WriteLine(str);
                afile.Close();
            }
        }

        public static void writeFF(string str, string fn)
        {
            lock (readwrite)
            {
                StreamWriter afile;
                FileInfo fr = new FileInfo(fn);

                if (!fr.Directory.Exists)
                {
                    fr.Directory.Create();
                }

                // Passing false truncates the file, so it ends up holding only str and a line
                // break.
                afile = new StreamWriter(fn, false);

                afile.WriteLine(str);
                afile.Close();
            }
        }

        /// <summary>
        /// Writes strl[from] through strl[to] inclusive, so to must be below strl.Count. The file
        /// is deleted outside any lock and written under readF_lock, not readwrite, so writeF and
        /// writeFF calls are not serialized against it.
        /// </summary>
        public static void writeFlist(List<string> strl, string fn, int from, int to)
        {
            FileInfo fr = new FileInfo(fn);

            if (!fr.Directory.Exists)
            {
                fr.Directory.Create();
            }

            if(File.Exists(fn))
                File.Delete(fn);
            for (int i = from; i <= to; i++)
            {
                lock (readF_lock)
                {
                    StreamWriter afile;
                    afile = new StreamWriter(fn, true);

                    afile.WriteLine(strl[i]);
                    afile.Close();
                }
            }
        }
    }
}
