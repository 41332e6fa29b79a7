/*
 * Wraps a byte buffer with the path it came from: one constructor reads len bytes from offset s of
 * a file, and the other wraps bytes already in memory.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace zenviRio
{
    public class JMPath
    {

        public string Path ;
        public string FileName ;
        public int Start ;
        public int Len ;
        public byte[] buf ;
        public String Str ;

        public JMPath(string p,int s,int len,string fn)
        {
            try
            {
                byte[] buffer = new byte[len];

                // fs.Read may return fewer than len bytes, and any bytes not read stay zero.
                FileStream fs = File.OpenRead(p);
                fs.Seek(s, SeekOrigin.Begin);
                fs.Read(buffer,0,len);
                fs.Dispose();
                Path = p;
                FileName = fn;
                Start = s;
                Len = len;
                buf = buffer;
                Str = "";
            }
            catch (Exception e)
            {
                // Any failure, such as a missing file or a negative len, is shown in a message box
                // and then rethrown, so the caller never gets a half-filled object.
                MessageBox.Show("JMPath构造：" + e.Message);
                throw;
            }
        }

        /// <summary>
        /// bf is stored as given, and Start and Len stay 0 whatever its length.
        /// </summary>
        public JMPath(string p,byte[] bf )
        {
            Path = p;
            FileName = "";
            Start = 0;
            Len = 0;
            buf = bf;
            Str = "";
        }

    }

}
