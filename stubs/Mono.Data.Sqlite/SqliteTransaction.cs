// Stand-in for Mono.Data.Sqlite (Mono's own, not served for this runtime): what DbAccess and
// MessageProxy call, handed on to Microsoft.Data.Sqlite, so the databases are real SQLite files.
using System;

namespace Mono.Data.Sqlite
{
    /// <summary>
    /// While it is open, every command of its connection runs inside it.
    /// </summary>
    public class SqliteTransaction : IDisposable
    {
        private readonly SqliteConnection connection;
        internal readonly Microsoft.Data.Sqlite.SqliteTransaction Inner;

        internal SqliteTransaction(SqliteConnection connection, Microsoft.Data.Sqlite.SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
            End();
        }

        public void Rollback()
        {
            Inner.Rollback();
            End();
        }

        /// <summary>
        /// Rolls back what was neither committed nor rolled back.
        /// </summary>
        public void Dispose()
        {
            Inner.Dispose();
            End();
        }

        private void End()
        {
            if (connection.CurrentTransaction == this)
                connection.CurrentTransaction = null;
        }
    }
}
