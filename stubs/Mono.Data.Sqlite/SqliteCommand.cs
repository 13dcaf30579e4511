// Stand-in for Mono.Data.Sqlite (Mono's own, not served for this runtime): what DbAccess and
// MessageProxy call, handed on to Microsoft.Data.Sqlite, so the databases are real SQLite files.
using System;

namespace Mono.Data.Sqlite
{
    public class SqliteCommand : IDisposable
    {
        private readonly SqliteConnection connection;
        private readonly Microsoft.Data.Sqlite.SqliteCommand inner;

        public SqliteCommand(SqliteConnection connection)
        {
            this.connection = connection;
            inner = connection.Inner.CreateCommand();
            Parameters = new SqliteParameterCollection();
        }

        public string CommandText { get; set; }
        public SqliteParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            return Prepare().ExecuteNonQuery();
        }

        /// <summary>
        /// A column that is NULL comes out as DBNull.
        /// </summary>
        public object ExecuteScalar()
        {
            return Prepare().ExecuteScalar();
        }

        public SqliteDataReader ExecuteReader()
        {
            return new SqliteDataReader(Prepare().ExecuteReader());
        }

        private Microsoft.Data.Sqlite.SqliteCommand Prepare()
        {
            inner.CommandText = CommandText;
            // The connection's open transaction, if any, takes the command.
            inner.Transaction = connection.CurrentTransaction == null ? null : connection.CurrentTransaction.Inner;
            inner.Parameters.Clear();
            foreach (SqliteParameter parameter in Parameters.Items)
                inner.Parameters.Add(parameter.ToInner());
            return inner;
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }
}
