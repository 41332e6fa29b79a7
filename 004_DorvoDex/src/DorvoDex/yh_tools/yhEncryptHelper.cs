using System;
using System.Security.Cryptography;
using System.Text;

namespace DorvoDex.yh_tools
{
    public class yhEncryptHelper
    {
        public const string DefaultKey = "KEY_HERE";

        public static string AESEncrypt(string text, string key)
        {
            byte[] k = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(key ?? DefaultKey));
            using (var aes = Aes.Create())
            using (ICryptoTransform enc = aes.CreateEncryptor(k, k))
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(enc.TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }
}
