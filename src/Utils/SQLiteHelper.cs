/*
 * Serves as the DBHelper over SQLite, opening a fresh SqliteConnection inside Execute for each
 * call and disposing it before returning. Query reads every row into a DataTable named "Table"
 * whose columns are all typed object. The public methods wrap Query or Execute; Execute logs a
 * failure, and most wrappers then swallow it as null or 0. ExecuteNonQueryThrowError and SaveFile
 * let the exception reach the caller. Open, Close, BeginTran and DBCommit do nothing because no
 * connection outlives a call.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ElraRex.Utils
{
    /// <summary>
    /// SQLite数据库操作，和 MySqlHelper 一样每次调用打开一个连接，返回前关闭
    /// </summary>
    public class SQLiteHelper : DBHelper
    {
        private static SQLiteHelper Instance;

        private readonly string connectStr;

        //获取单例，第一次调用创建，之后的调用忽略传入的路径
        public static SQLiteHelper getInstance(string path)
        {
            if (Instance == null)
            {
                Instance = new SQLiteHelper(path);
            }
            return Instance;
        }

        public SQLiteHelper(string path)
        {
            log.Info("正在初始化SQLite数据库：" + path);
            // Nothing is opened here; the database file is only touched when Execute opens a
            // connection.
            this.connectStr = "Data Source=" + path;
        }

        public void Open()
        {
        }

        public void Close()
        {
        }

        /// <summary>
        /// 每次调用各用一个连接，事务无法跨调用，所以空过
        /// </summary>
        public void BeginTran()
        {
        }

        public void DBCommit()
        {
        }

        public DataSet ExecuteDataSet(string sql)
        {
            try
            {
                return Query(sql);
            }
            catch (Exception)
            {
                // A failed query gives null rather than an empty DataSet, so callers must check
                // for null.
                return null;
            }
        }

        public List<T> Select<T>(string sql) where T : new()
        {
            try
            {
                // Passes the DataSet and a fresh T to DataTrans.DataSetBindList and returns its
                // list; any exception, from the query or the binding, gives null.
                return DataTrans.DataSetBindList<T>(Query(sql), new T());
            }
            catch (Exception)
            {
                return null;
            }
        }

        public int ExecuteNonQuery(string sql)
        {
            try
            {
                return ExecuteNonQueryThrowError(sql);
            }
            catch (Exception)
            {
                // A failure returns 0, the same as a statement that matched no rows, so callers
                // cannot tell the two apart.
                return 0;
            }
        }

        public int ExecuteNonQueryThrowError(string sql)
        {
            return Execute(sql, null, command => command.ExecuteNonQuery());
        }

        public object ExecuteScalar(string sql)
        {
            try
            {
                return Execute(sql, null, command => command.ExecuteScalar());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 插入数据，值作为参数绑定，返回影响的行数
        /// </summary>
        public int InsertData(string table, Dictionary<string, object> dict)
        {
            // Column names come from the dictionary keys and each value is bound as @key. For
            // example, {car_no:"A1", id:3} gives "insert into t (car_no,id) values (@car_no,@id)".
            string sql = "insert into " + table + " (" + string.Join(",", dict.Keys) + ") values ("
                + string.Join(",", dict.Keys.Select(k => "@" + k)) + ")";
            try
            {
                return Execute(sql, dict, command => command.ExecuteNonQuery());
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public void SaveFile(string sql, byte[] data)
        {
            // Execute logs a failure and passes it on, as in MySqlHelper, so the caller learns that the
            // file was not stored.
            Execute(sql, new Dictionary<string, object> { { "file", data } }, command => command.ExecuteNonQuery());
        }

        private DataSet Query(string sql)
        {
            DataSet ds = new DataSet();
            Execute(sql, null, command =>
            {
                using SqliteDataReader reader = command.ExecuteReader();
                // Columns are typed object, so any SQLite value, including DBNull, fits without
                // conversion.
                DataTable table = ds.Tables.Add("Table");
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                // One buffer is reused for every row; Rows.Add copies the values into a new
                // DataRow, so later rows do not overwrite earlier ones.
                object[] values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
                // The value returned here is never used; it exists only because Execute needs a
                // result type.
                return 0;
            });
            return ds;
        }

        private T Execute<T>(string sql, Dictionary<string, object> parameters, Func<SqliteCommand, T> run)
        {
            // A null statement fails before any connection is opened, and it is not logged.
            if (sql == null) { throw new ArgumentNullException("sql=null"); }
            try
            {
                using var connection = new SqliteConnection(connectStr);
                connection.Open();
                using var command = new SqliteCommand(sql, connection);
                if (parameters != null)
                {
                    foreach (var p in parameters)
                    {
                        // Null values are bound as DBNull.Value so that they are stored as SQL
                        // NULL.
                        command.Parameters.AddWithValue("@" + p.Key, p.Value ?? DBNull.Value);
                    }
                }
                return run(command);
            }
            catch (Exception ex)
            {
                log.Error("SQLiteHelper 执行sql(" + sql + ")，异常：" + ex.Message);
                // throw; keeps the original stack trace, and the public wrappers decide whether to
                // swallow the exception.
                throw;
            }
        }
    }
}
