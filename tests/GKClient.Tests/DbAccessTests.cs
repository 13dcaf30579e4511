/*
 * Exercises DbAccess against a real SQLite file in the temp directory, using a file name and a
 * type key that are unique to each test instance. Each test gets an instance from
 * GetInstance(path, type) and creates the message table. It then writes with the insert, replace
 * and update helpers or with ExecuteSqlTrans, and reads back through ExecuteQuery using the Names
 * helper. Dispose calls DbAccess.Clear on the type and then deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// DbAccess as MessageProxy keeps its messages: a real SQLite file, written and read back.
    /// </summary>
    public class DbAccessTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own GUID-named
        /// file and no table carries over between tests.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "gk-dbaccess-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// A type key for this instance, passed to both GetInstance and Clear, so tests never share
        /// what DbAccess keeps under a type.
        /// </summary>
        private readonly string type = "test-" + Guid.NewGuid().ToString("N");

        public void Dispose()
        {
            DbAccess.Clear(type);
            File.Delete(path);
        }

        private List<string> Names(DbAccess db)
        {
            var names = new List<string>();
            // Ordering by id makes the list follow the primary key, so the name for id 1 comes
            // before the name for id 2.
            SqliteDataReader reader = db.ExecuteQuery("SELECT name FROM message ORDER BY id");
            while (reader.Read())
                names.Add(reader.GetValue(reader.GetOrdinal("name")).ToString());
            reader.Close();
            return names;
        }

        [Fact]
        public void RowsWrittenByParameterAreReadBackAfterReopening()
        {
            DbAccess db = DbAccess.GetInstance(path, type);
            db.CreateTable("message", new[] { "id", "name" }, new[] { "INTEGER PRIMARY KEY", "TEXT" });
            // The apostrophe in it's checks that values go in as parameters rather than being
            // spliced into the SQL text, where an unescaped quote would break the statement.
            db.InsertIntoSpecific("message", new[] { "id", "name" }, new[] { "1", "it's" });
            // Replace inserts id 2 as b, and the update with the raw where clause id = 2 turns it
            // into c, so the reads expect it's and c with a count of 2.
            db.ReplaceSpecific("message", new[] { "id", "name" }, new[] { "2", "b" });
            db.UpdateIntoSpecific("message", new[] { "name" }, new[] { "c" }, "id = 2");
            db.CloseSqlConnection();

            // Asking GetInstance again after CloseSqlConnection reopens the same file, so the rows
            // read back come from disk.
            db = DbAccess.GetInstance(path, type);
            Assert.Equal(new[] { "it's", "c" }, Names(db));
            SqliteDataReader reader = db.ExecuteQuery("SELECT count(*) AS cnt FROM message");
            reader.Read();
            Assert.Equal(2, reader.GetInt32(reader.GetOrdinal("cnt")));
            reader.Close();
        }

        [Fact]
        public void TransactionWithAFailingStatementLeavesNothingBehind()
        {
            DbAccess db = DbAccess.GetInstance(path, type);
            db.CreateTable("message", new[] { "id", "name" }, new[] { "INTEGER PRIMARY KEY", "TEXT" });
            // The second statement names a table that does not exist, so the whole batch must roll
            // back and row 1 must not remain.
            db.ExecuteSqlTrans(new List<string> { "INSERT INTO message VALUES (1, 'a')", "INSERT INTO nowhere VALUES (2)" });
            Assert.Empty(Names(db));

            // Reusing id 1 also proves the failed batch left nothing, since a leftover id 1 would
            // collide on the primary key.
            db.ExecuteSqlTrans(new List<string> { "INSERT INTO message VALUES (1, 'a')", "INSERT INTO message VALUES (2, 'b')" });
            Assert.Equal(new[] { "a", "b" }, Names(db));
        }
    }
}
