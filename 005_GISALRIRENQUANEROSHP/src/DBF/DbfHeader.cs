using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GIS.ALRIREN.QUANERO.SHP.DBF
{
    /// <summary>
    ///     dBASE III header: record count, lengths and the column descriptors.
    /// </summary>
    public class DbfHeader
    {
        public Encoding Encoding = Encoding.GetEncoding(936);
        public List<DbfColumn> Column = new List<DbfColumn>();
        public uint RecordCount;

        /// <summary>
        ///     Row length including the one-byte deletion marker.
        /// </summary>
        public int RecordLength = 1;

        // Header length stored in an opened file (0 for a new one), which may exceed 32 + 32 * n + 1.
        private ushort m_nStoredHeaderLength;

        public int ColumnCount
        {
            get { return Column.Count; }
        }

        public ushort HeaderLength
        {
            get { return m_nStoredHeaderLength > 0 ? m_nStoredHeaderLength : (ushort)(32 + 32 * Column.Count + 1); }
        }

        public DbfColumn this[int index]
        {
            get { return Column[index]; }
        }

        public DbfColumn this[string sName]
        {
            get { return Column.Find(c => c.Name.Trim().ToUpper() == sName.Trim().ToUpper()); }
        }

        public void AddColumn(DbfColumn oNewCol)
        {
            oNewCol.ColumnOffset = RecordLength - 1;
            RecordLength += oNewCol.Length;
            Column.Add(oNewCol);
        }

        public void Read(BinaryReader reader)
        {
            reader.BaseStream.Seek(0, SeekOrigin.Begin);
            reader.ReadBytes(4); // version, date
            RecordCount = reader.ReadUInt32();
            m_nStoredHeaderLength = reader.ReadUInt16();
            RecordLength = reader.ReadUInt16();
            reader.ReadBytes(20);

            Column.Clear();
            int nDataAddress = 0;
            byte first;
            while ((first = reader.ReadByte()) != 0x0D)
            {
                byte[] desc = new byte[32];
                desc[0] = first;
                reader.Read(desc, 1, 31);
                string sName = Encoding.ASCII.GetString(desc, 0, 11).TrimEnd('\0');
                var col = new DbfColumn(sName, DbfColumn.GetDbaseType((char)desc[11]), desc[16], desc[17], nDataAddress);
                nDataAddress += col.Length;
                Column.Add(col);
            }
        }

        public void Write(BinaryWriter writer)
        {
            DateTime now = DateTime.Now;
            writer.Seek(0, SeekOrigin.Begin);
            writer.Write((byte)0x03);
            writer.Write((byte)(now.Year - 1900)); writer.Write((byte)now.Month); writer.Write((byte)now.Day);
            writer.Write(RecordCount);
            writer.Write(HeaderLength);
            writer.Write((ushort)RecordLength);
            writer.Write(new byte[20]);
            foreach (DbfColumn col in Column)
            {
                var name = new byte[11];
                Encoding.ASCII.GetBytes(col.Name, 0, Math.Min(col.Name.Length, 10), name, 0);
                writer.Write(name);
                writer.Write((byte)col.ColumnTypeChar);
                writer.Write(new byte[4]);
                writer.Write((byte)col.Length);
                writer.Write((byte)col.DecimalCount);
                writer.Write(new byte[14]);
            }
            writer.Write((byte)0x0D);
        }
    }
}
