/*
 * Pairs a path and a name fn with a PathID: the two-argument constructor generates a 7-character
 * random ID, and the three-argument one takes the ID as given.
 */
using System;
using System.Text;
using System.IO;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data;
using System.Data.SQLite;
using System.Web;
using System.Security;
using Microsoft.JScript;

namespace HttpServer
{
    public class HomePath
    {
        public string PathID;
        public string Path;
        public string Fn;

        public HomePath(string path, string fn)
        {
            PathID = GetRandomString(7);
            Path = path;
            Fn = fn;
        }

        public HomePath(string path, string pathid, string fn)
        {
            PathID = pathid;
            Path = path;
            Fn = fn;
        }




        /// <summary>
        /// Seeds Random from 4 cryptographic bytes, so objects created in quick succession do not
        /// share a seed.
        /// </summary>
        static int getNewSeed()
        {
            byte[] rndBytes = new byte[4];
            var rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
            rng.GetBytes(rndBytes);
            rng.Dispose();
            return BitConverter.ToInt32(rndBytes, 0);
        }

        /// <summary>
        /// Returns len characters drawn from the 64-symbol table; a len of 0 gives an empty string.
        /// </summary>
        public static string GetRandomString(int len)
        {
            char[] temp = { 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '{', '}' };
            sbyte[] b = new sbyte[len];
            char[] v = new char[len];
            // The sbyte array is passed to NextBytes through an array cast, which fills the same
            // memory. Casting each element back to byte below gives 0 to 255, so the index is
            // never negative.
            new Random(getNewSeed()).NextBytes((byte[])(Array)b);
            for (int i = 0; i < len; i++)
            {
                // The byte value 0 to 255 modulo the 64 characters selects each one equally often.
                // For example, 100 gives 36, which selects 'K'.
                int idmod = (byte)b[i] % temp.Length;
                v[i] = temp[idmod];
            }
            return new string(v);
        }

    }
}
