using System.IO;

namespace GIS.ALRIREN.QUANERO.SHP.DBF
{
    /// <summary>
    ///     A dBASE III file: header, fixed-length records and the 0x1A end mark.
    /// </summary>
    public class DbfFile
    {
        public const byte RECORD_DELETED_MARK = 0x2A;
        public const byte RECORD_NOT_DELETED_MARK = 0x20;

        private DbfHeader m_oHeader = new DbfHeader();
        private FileStream m_stream;
        private bool m_bHeaderWritten;
        private bool m_bChanged;

        public DbfHeader Header
        {
            get { return m_oHeader; }
        }

        public void Create(string sPath)
        {
            m_stream = File.Open(sPath, FileMode.Create, FileAccess.ReadWrite);
            m_bHeaderWritten = false;
            m_bChanged = true;
        }

        public void Open(string sPath)
        {
            Open(sPath, FileMode.Open);
        }

        public void Open(string sPath, FileMode mode)
        {
            m_stream = File.Open(sPath, mode, FileAccess.ReadWrite);
            m_bChanged = false;
            m_bHeaderWritten = m_stream.Length > 0;
            if (m_bHeaderWritten)
                m_oHeader.Read(new BinaryReader(m_stream));
        }

        /// <summary>
        ///     Reads record number index (from 0); false past the last record.
        /// </summary>
        public bool Read(int index, DbfRecord oFillRecord)
        {
            if (index < 0 || index >= m_oHeader.RecordCount)
                return false;
            m_stream.Seek(m_oHeader.HeaderLength + (long)index * m_oHeader.RecordLength, SeekOrigin.Begin);
            oFillRecord.RecordIndex = index;
            return oFillRecord.Read(m_stream);
        }

        public bool ReadValue(int rowIndex, int columnIndex, out string result)
        {
            result = string.Empty;
            if (rowIndex < 0 || rowIndex >= m_oHeader.RecordCount)
                return false;
            m_stream.Seek(m_oHeader.HeaderLength + (long)rowIndex * m_oHeader.RecordLength, SeekOrigin.Begin);
            result = new DbfRecord(m_oHeader).ReadValue(m_stream, columnIndex);
            return true;
        }

        /// <summary>
        ///     Appends the record (and clears it for reuse).
        /// </summary>
        public void Write(DbfRecord orec)
        {
            if (!m_bHeaderWritten)
            {
                m_oHeader.Write(new BinaryWriter(m_stream));
                m_bHeaderWritten = true;
            }
            m_stream.Seek(m_oHeader.HeaderLength + (long)m_oHeader.RecordCount * m_oHeader.RecordLength, SeekOrigin.Begin);
            orec.RecordIndex = (int)m_oHeader.RecordCount;
            orec.Write(m_stream);
            m_oHeader.RecordCount++;
            m_bChanged = true;
        }

        public void Close()
        {
            if (m_bChanged)
            {
                m_stream.Seek(m_oHeader.HeaderLength + (long)m_oHeader.RecordCount * m_oHeader.RecordLength, SeekOrigin.Begin);
                m_stream.WriteByte(0x1A);
                m_oHeader.Write(new BinaryWriter(m_stream));
                m_stream.Flush();
            }
            m_stream.Close();
            m_stream = null;
        }
    }
}
