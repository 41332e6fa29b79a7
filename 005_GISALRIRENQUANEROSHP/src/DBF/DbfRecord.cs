/*
 * Holds one fixed-length DBF record as raw bytes and moves it to and from a stream. The
 * constructor sizes the byte buffer from the header and builds a name-to-index map. The string
 * indexer uses that map to reach the integer indexer, which converts values through the column
 * objects. Read consumes the delete marker and then fills the buffer, and Write emits the marker
 * followed by the buffer. ReadValue pulls a single column straight from the stream and leaves the
 * buffer alone. Read, Write and ReadValue all start with the marker byte, so the stream must sit
 * on a record boundary before each call.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
namespace GIS.ALRIREN.QUANERO.SHP.DBF
{
    public partial class DbfRecord
    {
        private DbfHeader m_oHeader;
        /// <summary>
        /// Record bytes without the leading delete marker; allocated once in the constructor and
        /// overwritten by every Read.
        /// </summary>
        private byte[] m_row;
        private int m_nRecordIndex;
        private readonly byte[] m_clearRow;
        private bool m_bDeleted;
        private bool m_bAllowBadStringData;
        private bool m_bAllowBadDecimalData;
        private bool m_bAllowBadIntegerData;
        private static readonly byte[] s_nullBytes;
        private int[] m_colOffsets;
        private readonly Encoding m_enc;
        /// <summary>
        /// Maps trimmed, upper-cased column names to column indexes; filled in the constructor.
        /// </summary>
        private readonly Dictionary<string, int> m_dicIndex = new Dictionary<string, int>();

        public int RecordIndex
        {
            get { return m_nRecordIndex; }
            set { m_nRecordIndex = value; }
        }


        public int ColumnCount
        {
            get
            {
                return m_oHeader.ColumnCount;
            }
        }


        public bool IsDeleted
        {
            get { return m_bDeleted; }
            set { m_bDeleted = value; }
        }

        public bool AllowStringTurncate
        {
            get { return m_bAllowBadStringData; }
            set { m_bAllowBadStringData = value; }
        }

        public bool AllowDecimalTruncate
        {
            get { return m_bAllowBadDecimalData; }
            set { m_bAllowBadDecimalData = value; }
        }

        public bool AllowIntegerTruncate
        {
            get { return m_bAllowBadIntegerData; }
            set { m_bAllowBadIntegerData = value; }
        }

        public DbfHeader Header
        {
            get { return m_oHeader; }
        }



        public string this[int nColIndex]
        {
            get
            {
                return this.Column(nColIndex).ColumnToString(m_row[nColIndex], this, 0, nColIndex);
            }
            set
            {
                this.Column(nColIndex).StringToColumn(value, this, 0, nColIndex);
            }
        }


        /// <summary>
        /// Resolves the name through FindColumEx; an unknown name gives index -1, and that index is
        /// passed on to the integer indexer.
        /// </summary>
        public string this[string nColName]
        {
            get { return this[this.FindColumEx(nColName)]; }
            set { this[this.FindColumEx(nColName)] = value; }
        }




        public DbfRecord(DbfHeader oHeader)
        {
            m_oHeader = oHeader;
            // The header's record length includes the delete-marker byte, which Read and Write
            // handle separately, so the buffer is one byte shorter; e.g. RecordLength 41 gives a
            // 40-byte row.
            m_row = new byte[m_oHeader.RecordLength - 1];   //(1 byte deleted marker)

            m_enc = GetEncoding();

            m_dicIndex.Clear();
            if (m_oHeader.Column != null)
            {
                for (int i = 0; i < m_oHeader.Column.Count; i++)
                {
                    // Keys are trimmed and upper-cased so lookups ignore case and padding, e.g. "
                    // name " becomes NAME; if two names collide after this, the later column's
                    // index wins.
                    m_dicIndex[m_oHeader.Column[i].Name.Trim().ToUpper()] = i;
                }
            }
        }



        /// <summary>Returns the specified column of data as a DateTime.</summary>
        /// <param name="nColIndex">The index of the specified column</param>
        /// <returns>A .NET DateTime object with the data from the specified column</returns>
        public DateTime GetDateValue(int nColIndex)
        {
            // Convert.ToDateTime parses with the current culture, so the text only reads back
            // reliably when SetDateValue wrote it under the same culture.
            return Convert.ToDateTime(this[nColIndex]);
        }


        /// <summary>Sets the value for the specified column using a .NET 
        /// DateTime object.</summary>
        /// <param name="nColIndex">The index of the specified column</param>
        /// <param name="value">A .NET DateTime object to set it the specified column to.</param>
        public void SetDateValue(int nColIndex, DateTime value)
        {
            // DateTime.ToString() formats with the current culture, so the stored text depends on
            // the machine's settings.
            SetValue(nColIndex, value.ToString());
        }





        /// <summary>This clears the current row; sets all of its values to an empty string.</summary>
        public void Clear()
        {
            int nMax = m_oHeader.ColumnCount;

            // Goes column by column through SetValue. Write calls this after each write by
            // default, so a record reused for writing starts from empty values.
            for (int x = 0; x < nMax; x++)
            {
                SetValue(x, string.Empty);
            }
        }


        public override string ToString()
        {
            StringBuilder ob = new StringBuilder();

            // Joins the column values with ", " in column order, e.g. columns holding A and B give
            // "A, B".
            for (int i = 0; i < this.ColumnCount; i++)
            {
                if (i > 0)
                    ob.Append(", ");

                ob.Append(this[i]);
            }

            return ob.ToString();
        }





        #region Working with DbfColumn
        public DbfColumn Column(int index)
        {
            return (DbfColumn)m_oHeader[index];
        }

        public DbfColumn Column(string sName)
        {
            return m_oHeader[sName];
        }


        /// <summary>
        /// Linear scan using the same trim and upper-case rule as the dictionary; it reads the
        /// header's columns at call time and returns -1 when none match.
        /// </summary>
        public int FindColumn(string sName)
        {
            sName = sName.Trim().ToUpper();

            for (int i = 0; i < ColumnCount; i++)
            {
                DbfColumn col = Column(i);
                if (col.Name.Trim().ToUpper() == sName)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Dictionary lookup over the names captured in the constructor; returns -1 for an unknown
        /// name, or for every name when the header had no columns.
        /// </summary>
        public int FindColumEx(string sName)
        {
            string val = sName.Trim().ToUpper();

            if (m_dicIndex.ContainsKey(val))
                return m_dicIndex[val];

            return -1;
        }
        #endregion Working with DbfColumn








        #region Reading and Writing to Streams
        /// <summary>
        /// Writes the record and then clears it.
        /// </summary>
        protected internal void Write(Stream osw)
        {
            Write(osw, true);
        }

        protected internal void Write(Stream obw, bool bClearRecordAfterWrite)
        {
            // Every record on disk begins with the delete flag byte, followed by the raw row
            // bytes.
            if (m_bDeleted)
                obw.WriteByte(DbfFile.RECORD_DELETED_MARK);
            else
                obw.WriteByte(DbfFile.RECORD_NOT_DELETED_MARK);

            obw.Write(m_row, 0, m_row.Length);

            if (bClearRecordAfterWrite)
                this.Clear();
        }


        protected internal bool Read(Stream obr)
        {
            int bDeleteMark = 0;

            // Reaching the end of the stream before a marker means there are no more records.
            if (obr.Position >= obr.Length)
                return false;

            bDeleteMark = obr.ReadByte();

            // 0x1A is the end-of-file mark after the last record, not a record.
            if (bDeleteMark == 0x1A)
                return false;

            if (bDeleteMark == DbfFile.RECORD_DELETED_MARK)
                m_bDeleted = true;
            else
                m_bDeleted = false;

            // Reads into the existing buffer, replacing the previous record's bytes.
            obr.Read(m_row, 0, m_row.Length);

            return true;
        }


        /// <summary>
        /// Reads one column of the record at the current stream position without loading the whole
        /// row, and decodes it to text. Returns an empty string at the end of the stream or on the
        /// 0x1A end mark.
        /// </summary>
        protected internal string ReadValue(Stream obr, int colIndex)
        {
            int bDeleteMark = 0;

            if (obr.Position >= obr.Length) { return string.Empty; }

            bDeleteMark = obr.ReadByte();

            if (bDeleteMark == 0x1A) { return string.Empty; }

            if (bDeleteMark == DbfFile.RECORD_DELETED_MARK)
                m_bDeleted = true;
            else
                m_bDeleted = false;

            Column(colIndex).Type = DbfColumn.DbfColumnType.Character;
            // prePos is the start of the row data just after the marker; the column offset is
            // counted from here.
            long prePos = obr.Position;
            obr.Seek(Column(colIndex).Offset, SeekOrigin.Current);

            byte[] pBytes = new byte[Column(colIndex).Length];
            obr.Read(pBytes, 0, pBytes.Length);

            // Returns to the row start and then skips the full row length, so the stream ends on
            // the next record's marker; e.g. with prePos p and a 40-byte row the stream ends at p
            // + 40, whichever column was read.
            obr.Seek(prePos, SeekOrigin.Begin);
            obr.Seek(m_row.Length, SeekOrigin.Current);

            // Decoded with the record's encoding and not trimmed, so any padding bytes stay in the
            // result.
            return m_enc.GetString(pBytes);
        }
        #endregion Reading and Writing to Streams
    }
}
