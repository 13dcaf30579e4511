// Stand-in for Mono.Data.Sqlite (Mono's own, not served for this runtime): what DbAccess and
// MessageProxy call, handed on to Microsoft.Data.Sqlite, so the databases are real SQLite files.
using System.Collections.Generic;

namespace Mono.Data.Sqlite
{
    public class SqliteParameterCollection
    {
        internal readonly List<SqliteParameter> Items = new List<SqliteParameter>();

        public void AddRange(SqliteParameter[] values)
        {
            Items.AddRange(values);
        }
    }
}
