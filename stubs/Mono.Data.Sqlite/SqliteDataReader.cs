// Stand-in for Mono.Data.Sqlite (Mono's own, not served for this runtime): what DbAccess and
// MessageProxy call, handed on to Microsoft.Data.Sqlite, so the databases are real SQLite files.
using System;

namespace Mono.Data.Sqlite
{
    public class SqliteDataReader : IDisposable
    {
        private readonly Microsoft.Data.Sqlite.SqliteDataReader inner;

        internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public bool Read()
        {
            return inner.Read();
        }

        public int GetOrdinal(string name)
        {
            return inner.GetOrdinal(name);
        }

        /// <summary>
        /// NULL comes out as DBNull.
        /// </summary>
        public object GetValue(int ordinal)
        {
            return inner.GetValue(ordinal);
        }

        public int GetInt32(int ordinal)
        {
            return inner.GetInt32(ordinal);
        }

        public void Close()
        {
            inner.Close();
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }
}
