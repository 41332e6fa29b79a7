using System;

namespace zenviRio
{
    public class HomePath
    {

        public string PathID;
        public string Path;

        public HomePath(string path)
        {
            this.PathID = GetRandomString(9);
            this.Path = path;
        }
        public HomePath(string path, string pathid)
        {
            this.PathID = pathid;
            this.Path = path;
        }
        private static int getNewSeed()
        {
            byte[] rndBytes = new byte[4];
            var rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
            rng.GetBytes(rndBytes);
            rng.Dispose();
            int seed = (rndBytes[0] << 24)
              | (rndBytes[1] << 16)
              | (rndBytes[2] << 8)
              | rndBytes[3];
            return seed;
        }
        public static string GetRandomString(int len)
        {
            string password = string.Empty;
            const string allowedChars = "abcdefghjklmnpqrstuvwxyz0123456789ABCDEFGHJKLMNPQRSTUVWXYZ";
            Random random = new Random(getNewSeed());
            for (int i = 0; i < len; i++)
            {
                password += allowedChars[random.Next(0, allowedChars.Length)];
            }
            return password;
        }
    }

}
