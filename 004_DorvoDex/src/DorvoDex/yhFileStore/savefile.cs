/*
 * Packs every file under a directory tree into one SQLite database and reads single entries back
 * out. Start spawns a background thread that deletes the target database, creates table RYHDATA
 * and inserts each file's bytes, optionally gzip-compressed, keyed by its relative path encrypted
 * with yhEncryptHelper.AESEncrypt. Progress goes out through the runJD callback. getFile encrypts
 * the requested name with the same call, so a lookup only matches when both sides produce
 * identical ciphertext.
 */
using System;
using System.IO;
using System.Threading;
using System.Data.Common;
using System.Runtime.CompilerServices;
using DorvoDex.yh_tools;
using System.Data.SQLite;
using System.Diagnostics;

namespace DorvoDex.yhFileStore
{
    public class SaveFile
    {
        /// <summary>
        /// Progress callback; receives "index/total/percent" strings during packing and one closing
        /// string at the end.
        /// </summary>
        public delegate void runJD(string jd);
        public string Dir;
        public string Fn;
        /// <summary>
        /// Filled by the worker thread in Start, so it stays null until that thread reaches the
        /// directory scan.
        /// </summary>
        public string[] flist;
        public Boolean isGzip;
        runJD jda;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SaveFile(string dir, string fn, bool gzip, runJD callback)
        {
            Dir = dir;
            Fn = fn;
            isGzip = gzip;
            jda = callback;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start()
        {
            // The work runs on a background thread, so Start returns before any file is stored and
            // process exit stops the packing midway.
            Thread threadToStart = new Thread(() =>
            {
                int gzipFlag = isGzip ? 1 : 0;
                flist = Directory.GetFiles(Dir, "*.*", SearchOption.AllDirectories);
                long lengthf = flist.Length;
                DbProviderFactory factory = SQLiteFactory.Instance;
                DbConnection conn = factory.CreateConnection();
                try
                {
                    // Deleting first makes every run rebuild the database from scratch;
                    // File.Delete does nothing when the file is absent.
                    File.Delete(Fn);
                    conn.ConnectionString = "Data Source=" + Fn;
                    conn.Open();

                    DbCommand p = conn.CreateCommand();
                    p.Connection = conn;
                    p.CommandText = "CREATE TABLE IF NOT EXISTS RYHDATA(FileName varchar(500) PRIMARY KEY,fnDir text, FileBin BLOB not null);";
                    p.ExecuteNonQuery();
                    p.Parameters.Add(p.CreateParameter());

                    var watch = new Stopwatch();
                    watch.Start();
                    // Rows are inserted inside transactions committed in batches rather than one
                    // implicit transaction per insert.
                    DbTransaction tran = conn.BeginTransaction();

                    long index = 0;
                    while (index < flist.Length)
                    {
                        FileStream fsRead = new FileStream(flist[index], FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        long length = fsRead.Length;
                        Byte[] bytes = new byte[length];
                        fsRead.Read(bytes, 0, bytes.Length);
                        fsRead.Close();

                        if (isGzip)
                        {
                            bytes = yhGzip.Compress(bytes);
                            length = bytes.Length;
                        }

                        // Makes the path relative by removing Dir wherever it occurs, then swaps
                        // one looked-up string for another.
                        string dstr = flist[index].Replace(Dir, "").Replace((string)LookupString(2688), (string)LookupString(0));
                        // The encrypted relative path becomes the primary key, so a duplicate path
                        // makes the insert throw.
                        dstr = yhEncryptHelper.AESEncrypt(dstr, null);

                        p.CommandText = "INSERT INTO [RYHDATA](FileName, fnDir, FileBin) values(@Data ,@Dir, @UPDF)";
                        p.Parameters.Clear();

                        DbParameter param = p.CreateParameter();
                        param.ParameterName = "@Data";
                        param.Value = dstr;
                        p.Parameters.Add(param);

                        param = p.CreateParameter();
                        param.ParameterName = "@Dir";
                        // The fnDir column receives the stored byte count, measured after
                        // compression when gzip is on.
                        param.Value = length;
                        p.Parameters.Add(param);

                        param = p.CreateParameter();
                        param.ParameterName = "@IsGzip";
                        param.Value = gzipFlag;
                        p.Parameters.Add(param);

                        param = p.CreateParameter();
                        param.ParameterName = "@UPDF";
                        param.Value = bytes;
                        p.Parameters.Add(param);

                        p.ExecuteNonQuery();

                        // Commits after every 1000th row; with 2500 files, index 1000 reports
                        // "1000/2500/40" and index 2000 reports "2000/2500/80".
                        if (index % 1000 == 0 && index != 0)
                        {
                            tran.Commit();
                            tran = conn.BeginTransaction();
                            jda(index + "/" + lengthf + "/" + (Convert.ToDouble(index) * 100 / Convert.ToDouble(lengthf)).ToString());
                        }
                        index = index + 1;
                    }

                    // Commits the final partial batch, for example rows 2001 to 2499 in the
                    // 2500-file case.
                    tran.Commit();
                    conn.Close();
                    conn.Dispose();
                    watch.Stop();
                    Console.WriteLine(watch.Elapsed);
                    var temp2 = Console.ReadLine();
                    jda((string)LookupString(2910));
                }
                finally
                {
                    // Disposes the connection even when a read or insert throws; batches committed
                    // before the failure stay in the database.
                    if (conn != null)
                    {
                        conn.Dispose();
                    }
                }
            });
            threadToStart.IsBackground = true;
            threadToStart.Start();
        }

        /// <summary>
        /// 获取文件的Byte类型数据
        /// </summary>
        /// <param name="fn">SQLite缓存文件位置</param>
        /// <param name="dir">文件名 - 仅包含文件名信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] getFile(string fn, string dir)
        {
            // Stays null when the name is not found, and also when any error occurs, because the
            // catch discards every exception.
            Byte[] bytes = null;
            try
            {
                DbProviderFactory factory = SQLiteFactory.Instance;
                using (DbConnection cnn = factory.CreateConnection())
                {
                    cnn.ConnectionString = "Data Source=" + fn;
                    cnn.Open();
                    using (DbCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Connection = cnn;
                        cmd.CommandText = "SELECT FileBin FROM RYHDATA WHERE  FileName = @FileName;";
                        DbParameter param = cmd.CreateParameter();
                        param.ParameterName = "@FileName";
                        // The name must be given in the same relative form Start stored, since
                        // only the encrypted text is compared.
                        param.Value = yhEncryptHelper.AESEncrypt(dir, null);
                        cmd.Parameters.Add(param);
                        using (DbDataReader r = cmd.ExecuteReader())
                        {
                            if (r.Read())
                            {
                                // Bytes come back exactly as stored, still gzip-compressed if the
                                // archive was packed with compression on.
                                bytes = (Byte[])r["FileBin"];
                            }
                        }
                    }
                    cnn.Close();
                }
            }
            catch
            {

            }
            return bytes;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LookupString(int id)
        {
            // Returns the string resource for a numeric id from ResourceStrings.
            return ResourceStrings.Instance2.BWGD9P4p8(id);
        }
    }
}
