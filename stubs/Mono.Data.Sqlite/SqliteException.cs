// Stand-in for Mono.Data.Sqlite (Mono's own, not served for this runtime): what DbAccess and
// MessageProxy call, handed on to Microsoft.Data.Sqlite, so the databases are real SQLite files.
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public class SqliteException : DbException
    {
        public SqliteException(string message) : base(message)
        {
        }
    }
}
