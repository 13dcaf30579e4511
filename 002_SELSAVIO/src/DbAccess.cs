/*
 * Keeps one SQLite connection wrapper per type string in the static _instanceTable. GetInstance
 * opens a file connection when an entry is missing or its connection field has been nulled. The
 * instance methods build SQL text, bind values as named parameters and run them through the
 * queryCommand field, which each call replaces. ExecuteNonQuery and ExecuteScalar log failures and
 * return 0 or null, while ExecuteQuery and the length checks throw. Clear closes connections so
 * that a later GetInstance reopens them, and DBType holds two key strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class DbAccess
{
    SqliteConnection dbConnection;
    /// <summary>
    /// Each Execute call replaces this, so CloseSqlConnection disposes only the most recent
    /// command.
    /// </summary>
    SqliteCommand queryCommand;
    SqliteDataReader reader;

    /// <summary>
    /// OpenDB logs a failure rather than throwing, so a failed open still produces an instance.
    /// </summary>
    private DbAccess(string dbPath)
    {
        OpenDB(dbPath);
    }

    public static DbAccess GetInstance(string dbPath, string type)
    {
        // An entry is reused while its dbConnection is non-null, and dbPath is then ignored:
        // asking for an existing type with a different path returns the connection that is already
        // open. A missing key, a null entry or a closed connection creates and stores a fresh
        // instance.
        if ((!_instanceTable.ContainsKey(type)) || (_instanceTable[type] == null)
            || (_instanceTable[type].dbConnection == null))
        {
            _instanceTable[type] = new DbAccess(dbPath);
        }
        return _instanceTable[type];
    }

    ///<summary>
    ///打开数据链接
    ///</summary>
    ///<param name='dbPath'>
    ///数据库路径
    ///</param>
    public void OpenDB (string dbPath)
    {
        try {
            // Any exception while building, opening or configuring the connection is caught and
            // only logged.
            string connectionString = "URI=file:" + dbPath;
            dbConnection = new SqliteConnection (connectionString);
            dbConnection.Open ();
            dbConnection.DefaultTimeout = 1;
        } catch (Exception e) {
            Debug.LogError ("DbAccess Exception: " + e);
        }
    }

    public static void Clear()
    {
        if ((_instanceTable != null) && (_instanceTable.Count > 0))
        {
            // Every entry is closed first and the dictionary is replaced afterwards, because
            // removing keys while enumerating Keys would throw.
            foreach (string key in _instanceTable.Keys)
            {
                if ((_instanceTable.ContainsKey(key) == true) && (_instanceTable[key] != null)) 
                _instanceTable[key].CloseSqlConnection();
            }
            _instanceTable = new Dictionary<string, DbAccess>();
        }
    }

    public static void Clear(string connType)
    {
        // Closes one connection but keeps its entry. Since its dbConnection is then null, the next
        // GetInstance for that type opens a new one. Unknown types are ignored.
        if ((_instanceTable.ContainsKey(connType) == true) && (_instanceTable[connType] != null)) 
            _instanceTable[connType].CloseSqlConnection();
    }

    public static Dictionary<string, DbAccess> _instanceTable = new Dictionary<string, DbAccess>();

    /// <summary>
    /// 手动关闭数据库链接
    /// </summary>
    public void CloseSqlConnection ()
    {
        
        // kill reader
        if (reader != null) {
            // Closes the reader, then the command, then the connection, nulling each field, so
            // repeated calls do nothing further.
            reader.Close ();
        }
        reader = null;
        
        // kill queryCommand
        if (queryCommand != null) {
            queryCommand.Dispose ();
        }
        queryCommand = null;
        
        // kill DB connection
        if (dbConnection != null) {
            dbConnection.Close ();
        }
        dbConnection = null;
    }

    public SqliteTransaction BeginTransaction()
    {
        return dbConnection.BeginTransaction();
    }

    /// <summary>
    /// 执行Sql事务
    /// </summary>
    /// <param name="sqlList">Sql语句集合</param>
    public void ExecuteSqlTrans(List<string> sqlList){
        // All statements share one command and one transaction. The first failing statement stops
        // the loop, is logged and rolls back the earlier ones. Nothing is rethrown or returned,
        // and an empty list commits an empty transaction.
        queryCommand = new SqliteCommand(dbConnection);
        using (SqliteTransaction trans = BeginTransaction())
        {
            try
            {
                foreach (string sql in sqlList)
                {
                    queryCommand.CommandText = sql;
                    queryCommand.ExecuteNonQuery();
                }
                trans.Commit();
            }
            catch (Exception e)
            {
                Debug.Log("error " + e.Message);
                trans.Rollback();
            }
        }
    }

    public SqliteDataReader ExecuteQuery(string sqlQuery)
    {
        // There is no error handling here, so exceptions reach the caller. The returned reader is
        // not stored in the reader field, so the caller must close it.
        queryCommand = new SqliteCommand(dbConnection);
        queryCommand.CommandText = sqlQuery;
        return queryCommand.ExecuteReader();
    }

    /// <summary>
    /// 执行查询语句
    /// </summary>
    /// <param name="sqlQuery">Sql语句</param>
    /// <param name="parameters">参数数据</param>
    public int ExecuteNonQuery(string sqlQuery, SqliteParameter[] parameters = null)
    {
        queryCommand = new SqliteCommand(dbConnection);
        // The result is 1 when the statement succeeds and 0 when it throws; errors are logged.
        int result = 1;
        try
        {
            queryCommand.CommandText = sqlQuery;
            // The affected-row count is discarded, so an UPDATE or DELETE that matches no rows
            // still returns 1.
            if (parameters != null)
                queryCommand.Parameters.AddRange(parameters);
            queryCommand.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            Debug.Log("error " + e.Message);
            result = 0;
        }
        return result;
    }

    public object ExecuteScalar(string sqlQuery, SqliteParameter[] parameters)
    {
        // The result is the first column of the first row, or null when there are no rows, and
        // also null after a logged error.
        object result = null;
        queryCommand = new SqliteCommand(dbConnection);
        try
        {
            queryCommand.CommandText = sqlQuery;
            if (parameters != null)
                queryCommand.Parameters.AddRange(parameters);
            result = queryCommand.ExecuteScalar();
        }
        catch (Exception e)
        {
            Debug.Log("error " + e.Message);
        }
        return result;
    }

    //REPLACE INTO $tableName ($replaceCols) VALUES ($replaceValues)

    /// <summary>
    /// 如果当前行有主键冲突，替换该行
    /// </summary>
    /// <param name="tableName">表名</param>
    /// <param name="cols">字段列表</param>
    /// <param name="values">字段值列表</param>
    public int ReplaceSpecific(string tableName, string[] cols, string[] values)
    {
        // The length check throws SqliteException before any SQL is built, unlike execution
        // errors, which come back as 0.
        if (cols.Length != values.Length)
        {
            throw new SqliteException("columns.Length != values.Length");
        }

        string[] sqlKeys = new string[cols.Length];
        string[] sqlValues = new string[cols.Length];
        SqliteParameter[] parameters = new SqliteParameter[cols.Length];
        // Example: cols {id, name} with values {"1", "a"} yields REPLACE INTO t(id, name) VALUES
        // (@id, @name), with @id = "1" and @name = "a". Only values are parameterized; the table
        // and column names go into the text as given.
        for (int i = 0; i < cols.Length; ++i)
        {
            sqlValues[i] = "@" + cols[i];
            sqlKeys[i] = cols[i] + '=' + sqlValues[i];
            parameters[i] = new SqliteParameter(sqlValues[i], values[i]);
        }

        string keyStr = String.Join(", ", cols);
        string valueStr = String.Join(", ", sqlValues);
        string sql = "REPLACE INTO " + tableName + "(" + keyStr + ") VALUES (" + valueStr + ")";

        return ExecuteNonQuery(sql, parameters);
    }

    public int UpdateIntoSpecific(string tableName, string[] cols, string[] values, string condition="")
    {
        if (cols.Length != values.Length)
        {
            throw new SqliteException("columns.Length != values.Length");
        }

        string[] sqlKeys = new string[cols.Length];
        string[] sqlValues = new string[cols.Length];
        SqliteParameter[] parameters = new SqliteParameter[cols.Length];

        for (int i = 0; i < cols.Length; ++i)
        {
            sqlValues[i] = "@" + cols[i];
            sqlKeys[i] = cols[i] + '=' + sqlValues[i];
            parameters[i] = new SqliteParameter(sqlValues[i], values[i]);
        }

        // The WHERE clause is added only for a non-empty condition, which is inserted verbatim.
        // With the default empty condition, every row of the table is updated.
        string sql = "UPDATE " + tableName + " SET " + String.Join(", ", sqlKeys);
        if (condition != String.Empty)
            sql += " WHERE " + condition;
        return ExecuteNonQuery(sql, parameters);
    }

    public int InsertIntoSpecific(string tableName, string[] cols, string[] values)
    {
        if (cols.Length != values.Length)
        {
            throw new SqliteException("columns.Length != values.Length");
        }

        string keyStr = String.Join(", ", cols);
        string[] sqlValues = new string[cols.Length];
        SqliteParameter[] parameters = new SqliteParameter[cols.Length];

        for (int i = 0; i < cols.Length; ++i)
        {
            sqlValues[i] = "@" + cols[i];
            parameters[i] = new SqliteParameter(sqlValues[i], values[i]);
        }

        string valueStr = String.Join(", ", sqlValues);
        string sql = "INSERT INTO " + tableName + "(" + keyStr +") VALUES (" + valueStr + ")";
        return ExecuteNonQuery(sql, parameters);
    }

    public int DeleteIntoSpecific(string tableName, string[] cols, string[] values, string condition="")
    {
        if (cols.Length != values.Length)
        {
            throw new SqliteException("columns.Length != values.Length");
        }

        SqliteParameter[] parameters = new SqliteParameter[cols.Length];
        // cols[0] opens the WHERE clause, so at least one column is required. Later columns join
        // with "and", e.g. {a, b} gives DELETE FROM t WHERE a = @a and b = @b.
        parameters[0] = new SqliteParameter("@" + cols[0], values[0]);
        string sql = "DELETE FROM " + tableName + " WHERE " + cols[0] + " = @" + cols[0];

        for (int i = 1; i < cols.Length; ++i)
        {
            parameters[i] = new SqliteParameter("@" + cols[i], values[i]);
            sql += " and " + cols[i] + " = @" + cols[i];
        }
        // condition is appended straight after the last comparison, with no separator added.
        sql += condition;
        return ExecuteNonQuery(sql, parameters);
    }

    /// <summary>
    /// 创建一张表
    /// </summary>
    /// <param name="name">表名</param>
    /// <param name="col">字段列表</param>
    /// <param name="colType">字段类型列表</param>
    /// <returns>执行成功的语句个数</returns>
    public int CreateTable(string name, string[] col, string[] colType)
    {
        if (col.Length != colType.Length)
        {
            throw new SqliteException("columns.Length != colType.Length");
        }
        // col needs at least one entry. {id, name} with types {INTEGER, TEXT} gives CREATE TABLE t
        // (id INTEGER, name TEXT). Creating a table that already exists is logged and returns 0.
        string query = "CREATE TABLE " + name + " (" + col[0] + " " + colType[0];
        for (int i = 1; i < col.Length; ++i)
        {
            query += ", " + col[i] + " " + colType[i];
        }
        query += ")";
        return ExecuteNonQuery(query, null);
    }
}

/// <summary>
/// 数据库类型枚举
/// </summary>
public class DBType
{
    //消息表、聊天记录表
    public const string MESSAGE = "message";
    public const string CHAT = "chat";
}
