using System.Collections.Generic;
using System.Data.SQLite;

namespace Session {
    /// <summary>
    /// Plain holder; every field stays null until its setter runs, and no setter checks its value.
    /// </summary>
    internal class SessionState {
        private object data;
        private string userName;
        private string token;
        private Dictionary<string, string> headers;
        private string endpoint;

        public string GetUserName() {
            return userName;
        }

        public void SetUserName(string value) {
            userName = value;
        }

        public string GetToken() {
            return token;
        }

        public void SetToken(string value) {
            token = value;
        }

        /// <summary>
        /// Returns the stored dictionary itself, so caller edits change this session's headers.
        /// </summary>
        public Dictionary<string, string> GetHeaders() {
            return headers;
        }

        public void SetHeaders(Dictionary<string, string> value) {
            headers = value;
        }

        public string GetEndpoint() {
            return endpoint;
        }

        public void SetEndpoint(string value) {
            endpoint = value;
        }
    }
}
