// Stand-in for Mono.Data.Sqlite (Mono's own, not served for this runtime): what DbAccess and
// MessageProxy call, handed on to Microsoft.Data.Sqlite, so the databases are real SQLite files.
using System;

namespace Mono.Data.Sqlite
{
    public class SqliteParameter
    {
        public SqliteParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }

        internal Microsoft.Data.Sqlite.SqliteParameter ToInner()
        {
            return new Microsoft.Data.Sqlite.SqliteParameter(ParameterName, Value ?? DBNull.Value);
        }
    }
}
