using System;
using System.Globalization;

namespace GIS.ALRIREN.QUANERO.SHP.DBF
{
    /// <summary>
    ///     Represents a column in an Xbase Database Format (DBF) file.
    /// </summary>
    /// <remarks>
    ///     Column order is implied by the order that the columns are stored in
    ///     the owning DbfFile.Columns collection.
    /// </remarks>
    public class DbfColumn : ICloneable
    {
        /// <summary>
        ///     Valid field types allowed by DBase format.
        /// </summary>
        public enum DbfColumnType
        {
            /// <summary>
            ///     ASCII characters.  Allowable characters are determined by the
            ///     particular application.
            /// </summary>
            Character = 0,

            /// <summary>
            ///     The data can only contain the characters 0 1 2 3 4 5 6 7 8 9 .
            ///     Any other character is invalid and should be stored as blank for
            ///     CharacterType_F, 0 for IntegerType_F and 0.0 for BigIntType_F.
            /// </summary>
            Number = 1,

            /// <summary>
            ///     Logical data. Valid values are:
            /// </summary>
            Boolean = 2,

            /// <summary>
            ///     Eight character date with no separators, e.g. YYYYMMDD.
            /// </summary>
            Date = 3,

            /// <summary>
            ///     Expects an integer that points to the block number where the text
            ///     is to begin.
            /// </summary>
            Memo = 4,

            /// <summary>
            /// Maps to and from the 'B' type character, like the other values in ColumnTypeChar and
            /// GetDbaseType(char).
            /// </summary>
            Binary = 5,

            /// <summary>
            ///     Signed long integers.  Added by the FoxPro to dotnet conversion process.
            /// </summary>
            Integer = 6
        }

        private string name = string.Empty;
        private DbfColumnType columnType;
        /// <summary>
        /// Stays 0 for columns made with the public constructors; only the internal constructor
        /// sets it.
        /// </summary>
        internal int ColumnOffset;
        private int decimalCount;
        private int length;

        /// <summary>
        ///     Constructs a Dbffile_Column and initializes it's values.
        /// </summary>
        /// <param name="sName">
        ///     Column name.  If more than 10 charactes, it will be truncated.
        ///     Trailing null consumes byte 11.
        /// </param>
        /// <param name="type">
        ///     Column type.  Valid types are char, bool, number, memo, date
        /// </param>
        /// <param name="nLength">
        ///     Length of the field.
        /// </param>
        /// <param name="nDecimals">
        ///     For numberType_F only.  Indicates how many decimals to carry.
        /// </param>
        /// <remarks>
        ///     Dbf colunn types map to .Net types according to the following table:
        ///     Dbf Type  .Net Type  Description
        ///     ========  ========   ===========
        ///     Char      String     ASCII characters.  Allowable characters are determined by the
        ///     particular application.
        ///     Number    Double     The data can only contain the characters 0 1 2 3 4 5 6 7 8 9 .
        ///     Any other character is invalid and should be stored as blank for
        ///     CharacterType_F, 0 for IntegerType_F and 0.0 for BigIntType_F.
        ///     Bool      Boolean    Logical data. Valid values are Y, y, N, n, F, f, T, t.
        ///     Date      DateTime   8-byte date as an 8-character string with no separators, e.g.
        ///     YYYYMMDD.
        ///     Memo      Not used   Expects an integer that points to the block number where the
        ///     text is to begin.
        ///     Binary    Not used
        ///     Integer   Not used   Signed long integers.  Added by the FoxPro to dotnet conversion
        ///     process.
        /// </remarks>
        public DbfColumn(string sName, DbfColumnType type, int nLength, int nDecimals)
        {
            // The Name setter truncates, so the stored name may be shorter than sName.
            Name = sName;
            columnType = type;
            length = nLength;
            decimalCount = nDecimals;
        }

        internal DbfColumn(string sName, DbfColumnType type, int nLength, int nDecimals, int nDataAddress)
        {
            Name = sName;
            columnType = type;
            length = nLength;
            decimalCount = nDecimals;
            ColumnOffset = nDataAddress;
        }

        /// <summary>
        /// Leaves length, decimal count and offset at 0.
        /// </summary>
        public DbfColumn(string sName, DbfColumnType type)
        {
            Name = sName;
            columnType = type;
        }


        /// <summary>
        ///     Gets or sets the name of the column as it appears in the DBF table.
        /// </summary>
        public string Name
        {
            get { return name; }
            // Keeps at most 10 characters, leaving the 11-byte header field its null terminator;
            // "shapeField" has 10 and is kept whole. A null name throws here.
            set { name = value.Substring(0, value.Length >= 10 ? 10 : value.Length); }
        }

        /// <summary>
        ///     Gets the column type.
        /// </summary>
        public DbfColumnType ColumnType
        {
            get { return columnType; }
        }

        public DbfColumnType Type
        {
            get { return columnType; }
            set { columnType = value; }
        }

        /// <summary>
        ///     Start of the column in the row, after the deletion marker.
        /// </summary>
        public int Offset
        {
            get { return ColumnOffset; }
        }

        /// <summary>
        ///     Gets the ASCII value of the column type character.
        /// </summary>
        public char ColumnTypeChar
        {
            get
            {
                // Character and any value outside the enum both give 'C'.
                switch (columnType)
                {
                    case DbfColumnType.Number:
                        return 'N';
                    case DbfColumnType.Boolean:
                        return 'L';
                    case DbfColumnType.Date:
                        return 'D';
                    case DbfColumnType.Memo:
                        return 'M';
                    case DbfColumnType.Binary:
                        return 'B';
                    case DbfColumnType.Integer:
                        return 'I';
                    default:
                        return 'C';
                }
            }
        }

        /// <summary>
        ///     Gets the data address of the column relative to the beginning of
        ///     the DBF file.
        /// </summary>
        public int DataAddress
        {
            get { return ColumnOffset; }
        }

        /// <summary>
        ///     Gets the maximum length of the data in the DBF column.
        /// </summary>
        public int Length
        {
            get { return length; }
        }

        /// <summary>
        ///     For NumberType_F columns only.  Indicates the number of decimal
        ///     characters to store.
        /// </summary>
        public int DecimalCount
        {
            get { return decimalCount; }
        }

        /// <summary>
        ///     Gets the Dbase type corresponding to a .NET type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static DbfColumn.DbfColumnType GetDbaseType(Type type)
        {
            // The non-short-circuit | evaluates both tests; comparing a null Type is valid, so
            // null and DBNull both give Character.
            if (type is null | type == typeof(DBNull))
            {
                return DbfColumn.DbfColumnType.Character;
            }

            var withBlock = System.Type.GetTypeCode(type);
            // Only these five types give Number. Int16, Int64, unsigned types and Char fall to
            // Character, and Memo, Binary and Integer are never returned.
            switch (withBlock)
            {
                case TypeCode.Boolean:
                    {
                        return DbfColumn.DbfColumnType.Boolean;
                    }

                case TypeCode.Byte:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Int32:
                case TypeCode.Single:
                    {
                        return DbfColumn.DbfColumnType.Number;
                    }

                case TypeCode.DateTime:
                    {
                        return DbfColumn.DbfColumnType.Date;
                    }

                case TypeCode.Empty:
                case TypeCode.SByte:
                case TypeCode.String:
                default:
                    {
                        return DbfColumn.DbfColumnType.Character;
                    }
            }
        }

        /// <summary>
        ///     Gets the Dbase type corresponding to the character input
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static DbfColumn.DbfColumnType GetDbaseType(char c)
        {
            // Case-insensitive. Any unrecognised letter, including 'C', maps to Character, so
            // passing ColumnTypeChar back here returns the original type for every enum value.
            switch (char.ToUpper(c))
            {
                case 'N':
                    return DbfColumn.DbfColumnType.Number;
                case 'L':
                    return DbfColumn.DbfColumnType.Boolean;
                case 'D':
                    return DbfColumn.DbfColumnType.Date;
                case 'M':
                    return DbfColumn.DbfColumnType.Memo;
                case 'B':
                    return DbfColumn.DbfColumnType.Binary;
                case 'I':
                    return DbfColumn.DbfColumnType.Integer;
                default:
                    return DbfColumn.DbfColumnType.Character;
            }
        }

        /// <summary>
        ///     Returns a standard column for storing record number or shape index.
        /// </summary>
        /// <returns></returns>
        public static DbfColumn ShapeField()
        {
            // Use number so that string conversions will properly back out of dbf format;
            return new DbfColumn("shapeField", DbfColumnType.Number, 19, 10);
        }

        /// <summary>
        ///     Returns a standard column suitable for storing record or feature
        ///     Ids on a shape database.
        /// </summary>
        /// <returns></returns>
        public static DbfColumn IdField()
        {
            // use number so that string conversions will work
            // correctly.
            return new DbfColumn("Id", DbfColumnType.Number, 19, 10);
        }

        /// <summary>
        ///     Creates a deep, value copy of this DbfColumn.
        /// </summary>
        public object Clone()
        {
            // Passing DataAddress keeps the offset, which the public constructors would leave at
            // 0. The name is already within 10 characters, so the setter keeps it unchanged.
            var newCol = new DbfColumn(Name, ColumnType, Length, DecimalCount, DataAddress);
            return newCol;
        }

        /// <summary>
        ///     Decodes this column from the record's row; dates come back as DateTime text.
        /// </summary>
        public string ColumnToString(byte b, DbfRecord rec, int rowStart, int colIndex)
        {
            string value = rec.RecordEncoding.GetString(rec.Row, rowStart + Offset, length).Trim(' ', '\0');
            DateTime date;
            if (columnType == DbfColumnType.Date && DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date.ToString();
            return value;
        }

        /// <summary>
        ///     Encodes a value into the record's row. Too long a value throws
        ///     DbfDataTruncateException unless the record allows cutting it.
        /// </summary>
        public void StringToColumn(string value, DbfRecord rec, int rowStart, int colIndex)
        {
            value = (value ?? string.Empty).Trim();
            bool allowCut = rec.AllowStringTurncate;
            if (columnType == DbfColumnType.Number)
            {
                allowCut = value.Contains(".") ? rec.AllowDecimalTruncate : rec.AllowIntegerTruncate;
                if (value.Length > length && allowCut)
                    value = value.Substring(0, length);
                value = value.PadLeft(length);
            }
            else if (columnType == DbfColumnType.Date && value.Length > 0)
                value = Convert.ToDateTime(value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            else if (columnType == DbfColumnType.Boolean && value.Length > 0)
                value = "TtYy".IndexOf(value[0]) >= 0 ? "T" : "F";

            byte[] bytes = rec.RecordEncoding.GetBytes(value);
            if (bytes.Length > length && !allowCut)
                throw new DbfDataTruncateException();
            for (int i = 0; i < length; i++)
                rec.Row[rowStart + Offset + i] = i < bytes.Length ? bytes[i] : (byte)' ';
        }
    }

    [Serializable]
    public class DbfDataTruncateException : Exception
    {
    }
}
