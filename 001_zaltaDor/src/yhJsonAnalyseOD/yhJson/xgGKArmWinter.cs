using System.Collections.Generic;
using System.Data.SQLite;
using yhAttribute;

namespace yhJsonAnalyseOD.yhJson
{
    public class xgGKArmWinter
    {
        // 读回数据库 Yhjs 表中的工程
        public IEnumerable<leaf> Analyse(string dbPath)
        {
            List<leaf> list = new List<leaf>();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + dbPath))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT name FROM Yhjs", conn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(new leaf { _Name = reader.GetString(0) });
                    }
                }
            }
            return list;
        }
    }
}
