// Stand-in for Mono.Data.Sqlite (Mono's own, not served for this runtime): what DbAccess and
// MessageProxy call, handed on to Microsoft.Data.Sqlite, so the databases are real SQLite files.
using System;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : IDisposable
    {
        internal readonly Microsoft.Data.Sqlite.SqliteConnection Inner;
        internal SqliteTransaction CurrentTransaction;

        /// <summary>
        /// Takes "URI=file:PATH" (keys separated by ';') and opens PATH.
        /// </summary>
        public SqliteConnection(string connectionString)
        {
            string path = null;
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0)
                    continue;
                string key = part.Substring(0, eq).Trim();
                string value = part.Substring(eq + 1).Trim();
                if (key.Equals("URI", StringComparison.OrdinalIgnoreCase))
                    path = value.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? value.Substring(5) : value;
                else if (key.Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    path = value;
            }
            if (path == null)
                throw new ArgumentException("No database file in the connection string: " + connectionString);
            var builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder { DataSource = path };
            Inner = new Microsoft.Data.Sqlite.SqliteConnection(builder.ToString());
        }

        /// <summary>
        /// Seconds a command waits on a locked database before it fails.
        /// </summary>
        public int DefaultTimeout
        {
            get { return Inner.DefaultTimeout; }
            set { Inner.DefaultTimeout = value; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public SqliteTransaction BeginTransaction()
        {
            CurrentTransaction = new SqliteTransaction(this, Inner.BeginTransaction());
            return CurrentTransaction;
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }
}
