using System.Collections.Generic;

namespace Records {
    /// <summary>
    /// Plain holder; no setter validates, so row count, source and properties may be negative or
    /// null.
    /// </summary>
    internal class RecordEntry {
        private int rowCount;
        private string sourceName;
        private long timestamp;
        private Dictionary<string, string> properties;

        public int GetRowCount() {
            return rowCount;
        }

        public void SetRowCount(int value) {
            rowCount = value;
        }

        public string GetSourceName() {
            return sourceName;
        }

        public void SetSourceName(string value) {
            sourceName = value;
        }

        public long GetTimestamp() {
            return timestamp;
        }

        public void SetTimestamp(long value) {
            timestamp = value;
        }

        /// <summary>
        /// Returns the stored dictionary itself, so caller edits change this record.
        /// </summary>
        public Dictionary<string, string> GetProperties() {
            return properties;
        }

        public void SetProperties(Dictionary<string, string> value) {
            properties = value;
        }
    }
}
