/*
 * Wraps MySQL access in a lazily created shared instance that keeps only a connection string and
 * builds a fresh MySqlConnection for each call. The query methods take raw SQL plus optional
 * MySqlParameter arrays and return readers, DataSets, typed lists, scalars or affected-row counts.
 * Most of them catch failures, log them and return null, false or 0, while
 * ExecuteNonQueryThrowError, SaveFile and DBCommit pass errors on. InsertData, Update and Delete
 * build SQL text from a table name and a column dictionary, whose keys name both the columns and
 * the @parameters, then hand it to ExecuteNonQuery. BeginTran must succeed before DBCommit, since
 * the commit works on the transaction stored in the instance.
 */
using MySql.Data.MySqlClient;
using NewLife;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Text;

namespace ElraRex.Utils
{
    /// <summary>
    /// Every query method opens its own pooled connection and closes it before returning; only the
    /// reader from ExecuteReader and the transaction from BeginTran keep theirs until the reader is
    /// closed or DBCommit ends the transaction.
    /// </summary>
    public class MySqlHelper: DBHelper
    {
        /// <summary>
        /// Set by BeginTran and read by DBCommit, and it is the only path back to the transaction's
        /// open connection. If BeginTran fails, it keeps its previous value, which is null on a
        /// fresh instance.
        /// </summary>
        private DbTransaction DBtrans;

        /// <summary>
        /// Every connection the class opens is built from this string. No connection object is kept
        /// between calls.
        /// </summary>
        private string connectStr;

        private readonly string LockName;

        /// <summary>
        /// Static, so every caller of getInstance shares one helper and its single DBtrans field.
        /// </summary>
        private static MySqlHelper Instance;  

        private static readonly Dictionary<string, ClsLock> RWL = new Dictionary<string, ClsLock>();

        private const int MAX_POOL_SIZE = 100;

        //新增静态方法获取单例
        public static MySqlHelper getInstance(string connectStr)
        {
            // The first call's connection string fixes the instance. For example, getInstance("A")
            // followed by getInstance("B") returns the helper built with "A" both times.
            if (Instance == null)
            {
                Instance = new MySqlHelper(connectStr);
            }
            return Instance;
        }
        

        /// <summary>
        /// 构造函数
        /// </summary>
        public MySqlHelper(string connectStr) {
            
            log.Info("正在初始化MySql数据库链接");
            // Only the string is stored and no connection is tried here, so a bad connection
            // string first surfaces on the first query.
            this.connectStr = connectStr;
        }

        /// <summary>
        /// 打开连接
        /// </summary>
        public void Open()
        {
            
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void Close()
        {
        
        }

        /// <summary>
        /// 兼容MySqlProXX数据库连接的事务类
        /// </summary>
        public void BeginTran()
        {
            // On success this connection is not disposed here: the transaction holds it open, and
            // DBCommit later disposes it through DBtrans.Connection.
            var dbConnection = new MySqlConnection(connectStr);
            try
            {
                dbConnection.Open();
                DBtrans = dbConnection.BeginTransaction();
            }
            catch (Exception ex)
            {
                // On failure the connection is released and the error is only logged. The caller
                // gets no exception, and DBtrans keeps whatever it held before.
                dbConnection.Dispose();
                log.Info("MySqlHelper.BeginTran异常：" + ex.Message);
                log.Error("MySqlHelper.BeginTran异常：" + ex.Message);
            }
        }
        /// <summary>
        /// 兼容MySqlProXX数据库连接的事务类数据提交
        /// </summary>
        public void DBCommit()
        {
            // Read before Commit so the finally block can dispose the connection BeginTran opened,
            // whatever Commit or Rollback does.
            DbConnection dbConnection = DBtrans.Connection;
            try
            {
                // If the commit fails, the transaction is rolled back and the exception is passed
                // on to the caller.
                DBtrans.Commit();
            }
            catch (Exception) {
                // If Rollback also throws, its exception replaces the commit error, following the
                // normal C# catch semantics.
                DBtrans.Rollback();
                throw;
            }
            finally
            {
                // Disposing closes the connection that BeginTran opened. DBtrans is not cleared
                // and still references the finished transaction.
                dbConnection?.Dispose();
            }
        }

        protected void EnsureConnection()
        {
        }

        /// <summary>
        /// 判断指定数据表是否存在 
        /// ExecuteReader 
        /// </summary>
        /// <param name="table">数据表名</param>
        /// <returns></returns>
        public bool TableExists(string table)
        {
            MySqlDataReader dr = null;
            try
            {
                // This check sits inside the try block, so a null table name is caught below and
                // becomes false rather than an exception.
                if (table == null) { throw new ArgumentNullException("table=null"); }
                EnsureConnection();
                // The query is restricted to the connection's current schema by DATABASE(), and
                // the name is bound as a parameter. For example, an existing table 'orders' gives
                // count 1 and true, and a missing one gives 0 and false.
                dr = ExecuteReader("SELECT count(*) as c FROM information_schema.tables WHERE table_schema=DATABASE() AND table_name=@tableName ", new MySqlParameter[] { new MySqlParameter("tableName", table) });
                // ExecuteReader returns null after logging its own failure, so a connection or SQL
                // error reads here as "table absent".
                if (dr == null)
                {
                    return false;
                }
                dr.Read();
                int count = dr.GetInt32(0);
                // Closing the reader also closes its connection, because ExecuteReader used
                // CommandBehavior.CloseConnection. The finally block covers the paths that leave
                // before this point.
                dr.Close();
                dr.Dispose();
                return count == 1;
            }
            catch (Exception)
            {
            }
            finally
            {
                dr?.Close();
                dr?.Dispose();
            }
            // Reached only after an exception, which is swallowed, so any failure looks the same
            // as a missing table.
            return false;
        }

        /// <summary>
        /// 优化数据库 
        /// </summary>
        /// <returns></returns>
        public  bool Vacuum()
        {
            using (var dbConnection = new MySqlConnection(connectStr))
            {
                try
                {
                    using (MySqlCommand command = new MySqlCommand("VACUUM", dbConnection))
                    {
                        command.ExecuteNonQuery();
                    }
                    return true;
                }
                catch
                {
                    // Any exception is swallowed and reported only as false.
                    return false;
                }
              
            }
           
        }

        /// <summary>
        /// 查询单行单列
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="paramArr">sql参数数组</param>
        /// <returns></returns>
        public MySqlDataReader ExecuteReader(string sql, MySqlParameter[] paramArr)
        {
            // 参数校验
            if (sql == null) { throw new ArgumentNullException("sql=null"); }


            // The connection stays open for the returned reader and closes when the reader is closed.
            var dbConnection = new MySqlConnection(connectStr);
            // Nothing in this method closes the connection on success. The caller owns the
            // returned reader and must close or dispose it to release the connection.
            try
            {
                dbConnection.Open();
                using (var dbCommand = new MySqlCommand(sql, dbConnection))
                {
                    if (paramArr != null)
                    {
                        dbCommand.Parameters.AddRange(paramArr);

                    }
                    // CloseConnection ties the connection's lifetime to the reader. Disposing the
                    // command at the end of the using block leaves both the reader and the
                    // connection open.
                    MySqlDataReader reader = dbCommand.ExecuteReader(CommandBehavior.CloseConnection);
                    // Detaches the caller's parameter objects from this command before the reader
                    // is handed back.
                    dbCommand.Parameters.Clear();
                    return reader;
                }
            }
            catch (Exception ex)
            {
                // The reader was never created, so the connection is disposed here and null is
                // returned instead of an exception. Callers must test for null, as TableExists
                // does.
                dbConnection.Dispose();
                log.Error("执行sql(" + sql + ")异常：" + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// 使用该方法，在程序执行过程中MySqlParameter[]实例不超过1000时，使用效率为sqlite SQL语句的2/3
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataSet ExecuteDataSet(string sql)
        {
            // 参数校验
            if (sql == null) { throw new ArgumentNullException("sql=null"); }
            // A one-argument call binds to this overload rather than the one with an optional
            // paramArr, because C# prefers the candidate that needs no default value filled in. Of
            // the DataSet overloads, only this one ends the process on a connection failure.
            using (var dbConnection = new MySqlConnection(connectStr))
            {
                MySqlDataAdapter mAdapter = null;
                try
                {

                    dbConnection.Open();
                    using (var dbCommand = new MySqlCommand(sql, dbConnection))
                    {
                        mAdapter = new MySqlDataAdapter();
                        DataSet ds = new DataSet();

                        mAdapter.SelectCommand = dbCommand;
                        // Fill adds one DataTable per result set. For example, two SELECT
                        // statements separated by a semicolon give Tables[0] and Tables[1].
                        mAdapter.Fill(ds);
                        dbCommand.Parameters.Clear();
                        mAdapter.Dispose();
                        return ds;
                    }
                }
                catch (Exception ex)
                {
                    // A connection failure is recognised only by text in the exception message. A
                    // message containing "Unable to connect" shows an error box and kills the
                    // process, so nothing after it runs. Any other error is logged and gives null.
                    if (ex.Message.Contains("Unable to connect"))
                    {
                        HandyControl.Controls.MessageBox.Error("MySql数据库连接异常，请检查数据库服务是否正常启动！");
                        Process.GetCurrentProcess().Kill();
                    }
                    log.Info("MysqlHelper.ExecuteDataSet 执行sql(" + sql + "),异常：" + ex.Message);
                    log.Error("MysqlHelper.ExecuteDataSet 执行sql(" + sql + "),异常：" + ex.Message);
                    return null;
                }
                finally
                {
                    // Covers the paths where Fill threw before the adapter was disposed inside the
                    // try block.
                    mAdapter?.Dispose();
                    dbConnection?.Close();
                    dbConnection?.Dispose();
                }
            }
        }

        /// <summary>
        /// 查询单行单列,返回一个List<T>
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public List<T> Select<T>(string sql) where T : new()
        {
            // 参数校验
            if (sql == null) { throw new ArgumentNullException("sql=null"); }
            using (var dbConnection = new MySqlConnection(connectStr))
            {
                MySqlDataAdapter mAdapter = null;
                try
                {
                    dbConnection.Open();
                    using (var dbCommand = new MySqlCommand(sql, dbConnection))
                    {
                        mAdapter = new MySqlDataAdapter();
                        DataSet ds = new DataSet();
                        mAdapter.SelectCommand = dbCommand;
                        mAdapter.Fill(ds);

                        dbCommand.Parameters.Clear();
                        mAdapter.Dispose();

                        // Hands the filled DataSet and a new T to DataTrans.DataSetBindList and
                        // returns its result. The new() constraint is what allows new T() here.
                        return DataTrans.DataSetBindList<T>(ds, new T());
                    }
                }
                catch (Exception ex)
                {
                    log.Info("MysqlHelper.Select<T> 执行sql（"+ sql +"）,异常："+ ex.Message);
                    log.Error("MysqlHelper.Select<T> 执行sql（" + sql + "）,异常：" + ex.Message);
                    // Failures, including any thrown by DataSetBindList, are logged and give null
                    // rather than an empty list.
                    return null;
                }
                finally
                {
                    mAdapter?.Dispose();
                    dbConnection?.Close();
                    dbConnection?.Dispose();
                }
            }
        }



        /// <summary>
        /// 使用该方法，在程序执行过程中MySqlParameter[]实例不超过1000时，使用效率为sqlite SQL语句的2/3
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramArr"></param>
        /// <returns></returns>
        public DataSet ExecuteDataSet(string sql, MySqlParameter[] paramArr = null)
        {
            // 参数校验
            if (sql == null) { throw new ArgumentNullException("sql=null"); }


            using (var dbConnection = new MySqlConnection(connectStr))
            {
                MySqlDataAdapter mAdapter = null;
                try
                {
                    dbConnection.Open();
                    using (var dbCommand = new MySqlCommand(sql, dbConnection))
                    {
                        // With the default null paramArr the SQL runs without parameters, so it
                        // must contain no @placeholders.
                        if (paramArr != null)
                        {
                            dbCommand.Parameters.AddRange(paramArr);
                        }
                        mAdapter = new MySqlDataAdapter();
                        DataSet ds = new DataSet();

                        mAdapter.SelectCommand = dbCommand;
                        mAdapter.Fill(ds);

                       
                        dbCommand.Parameters.Clear();
                        mAdapter.Dispose();
                       
                        return ds;
                    }
                }
                catch (Exception ex)
                {
                    log.Info("MysqlHelper.ExecuteDataSet 执行sql(" + sql + ")，异常："+ ex.Message);
                    log.Error("MysqlHelper.ExecuteDataSet 执行sql(" + sql + ")，异常：" + ex.Message);
                    return null;
                }
                finally
                {
                    mAdapter?.Dispose();
                    // The using block disposes the connection after this Close.
                    dbConnection?.Close();
                }
            }
        }

        /// <summary>
        /// 使用该方法，在程序执行过程中MySqlParameter[]实例不超过1000时，使用效率为sqlite SQL语句的2/3
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramArr"></param>
        /// <returns></returns>
        public DataSet ExecuteDataSet(string strTable, string sql, MySqlParameter[] paramArr)
        {
            // 参数校验
            if (sql == null) { throw new ArgumentNullException("sql=null"); }


            using (var dbConnection = new MySqlConnection(connectStr))
            {
                MySqlDataAdapter mAdapter = null;
                try
                {
                    dbConnection.Open();
                    using (var dbCommand = new MySqlCommand(sql, dbConnection))
                    {
                        if (paramArr != null)
                        {
                            dbCommand.Parameters.AddRange(paramArr);
                        }
                        mAdapter = new MySqlDataAdapter();
                        DataSet ds = new DataSet();

                        mAdapter.SelectCommand = dbCommand;
                        // Passing a source table name makes the first result table be named
                        // strTable, so it can be read as ds.Tables[strTable]. For example, "users"
                        // gives Tables["users"], and further result sets are named users1, users2
                        // and so on.
                        mAdapter.Fill(ds, strTable);


                        dbCommand.Parameters.Clear();
                        mAdapter.Dispose();

                        return ds;
                    }
                }
                catch (Exception ex)
                {
                    log.Info("MysqlHelper.ExecuteDataSet 执行sql(" + sql + ")，异常："+ ex.Message);
                    log.Error("MysqlHelper.ExecuteDataSet 执行sql(" + sql + ")，异常：" + ex.Message);
                    return null;
                }
                finally
                {
                    mAdapter?.Dispose();
                    dbConnection?.Close();
                }
            }
        }


        /// <summary>
        /// 查询若干行,若干列
        /// insert/update/delete操作
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramArr"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(string sql)
        {
            // Delegates with no parameters, so the SQL must carry its values literally.
            return ExecuteNonQuery(sql, null);
        }
        public int ExecuteNonQuery(string sql, MySqlParameter[] paramArr)
        {
            // 参数校验
            if (sql == null) { throw new ArgumentNullException("sql=null"); }

            using (var dbConnection = new MySqlConnection(connectStr))
            {
                try
                {
                    dbConnection.Open();

                    using (var dbCommand = new MySqlCommand(sql, dbConnection))
                    {
                        if (paramArr != null)
                        {
                            // Each parameter name must match a placeholder in sql. InsertData and
                            // Update rely on this by naming their parameters after the dictionary
                            // keys.
                            foreach (MySqlParameter p in paramArr)
                            {
                                //参数绑定
                                dbCommand.Parameters.Add(p);
                            }
                        }
                        // row is the affected-row count reported by the server for the statement.
                        int row = dbCommand.ExecuteNonQuery();
                        dbCommand.Parameters.Clear();
                        return row;
                    }
                }
                catch (Exception ex)
                {
                    log.Info("MysqlHelper.ExecuteNonQuery 执行sql(" + sql + ")，异常："+ ex.Message);
                    log.Error("MysqlHelper.ExecuteNonQuery 执行sql(" + sql + ")，异常：" + ex.Message);
                    // A return of 0 on error cannot be told apart from a statement that matched no
                    // rows. ExecuteNonQueryThrowError passes the error on instead, but it takes no
                    // parameters.
                    return 0;
                }
                finally
                {
                    if (dbConnection != null)
                    {
                        dbConnection.Close();
                    }
                }
            }
        }


        /// <summary>
        /// 查询若干行,若干列
        /// insert/update/delete操作
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int ExecuteNonQueryThrowError(string sql)
        {
            // 参数校验
            if (sql == null) { throw new ArgumentNullException("sql=null"); }

            using (var dbConnection = new MySqlConnection(connectStr))
            {
                try
                {
                    dbConnection.Open();
                    using (var dbCommand = new MySqlCommand(sql, dbConnection))
                    {
                        int row = dbCommand.ExecuteNonQuery();
                        dbCommand.Parameters.Clear();
                        return row;
                    }
                }
                catch (Exception ex)
                {
                    log.Info("MysqlHelper.ExecuteNonQuery 执行sql(" + sql + ")，异常："+ ex.Message);
                    log.Error("MysqlHelper.ExecuteNonQuery 执行sql(" + sql + ")，异常：" + ex.Message);
                    // A new Exception carries only the message, so the original exception type and
                    // stack trace do not reach the caller.
                    throw new Exception(ex.Message);
                }
                finally
                {
                    if (dbConnection != null)
                    {
                        dbConnection.Close();
                    }
                }
            }

        }

      
        /// <summary>
        /// 将数据保存到mysql  二进制转换
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public  void SaveFile(string sql, Byte[] data)
        {
            // 参数校验
            if (sql == null) { throw new ArgumentNullException("sql=null"); }

            using (var dbConnection = new MySqlConnection(connectStr))
            {
                try
                {
                    dbConnection.Open();
                    using (var dbCommand = new MySqlCommand(sql, dbConnection))
                    {
                        //数据绑定参数检查：1、参数@后为绑定参数name值  ； 2 绑定参数前3个参数一致
                        dbCommand.Parameters.AddWithValue("@file", data);
                        // sql must contain the placeholder @file, which receives the byte array.
                        // For example, "update docs set body=@file where id=3" stores data in body
                        // for row 3.
                        dbCommand.ExecuteNonQuery();
                        dbCommand.Parameters.Clear();
                    }
                    return;
                }
                catch (Exception ex)
                {
                    log.Info("MysqlHelper.SaveFile 执行sql(" + sql + ")，异常："+ ex.Message);
                    log.Error("MysqlHelper.SaveFile 执行sql(" + sql + ")，异常：" + ex.Message);
                    // Errors are logged and passed on, so a caller knows the file was not stored.
                    throw;
                }
                finally
                {
                    if (dbConnection != null)
                    {
                        dbConnection.Close();
                    }
                }
            }

        }


        /// <summary>
        /// 获取单个值
        /// </summary>
        /// <param name="paramArr"></param>
        /// <returns></returns>
        public object ExecuteScalar(string sql)
        {
            return ExecuteScalar(sql, null);
        }
        public object ExecuteScalar(string sql, MySqlParameter[] paramArr)
        {
            // 参数校验
            if (sql == null) { throw new ArgumentNullException("sql=null"); }
            using (var dbConnection = new MySqlConnection(connectStr))
            {
                object val = null;
                try
                {
                    dbConnection.Open();
                    using (var dbCommand = new MySqlCommand(sql, dbConnection))
                    {
                        if (paramArr != null)
                        {
                            dbCommand.Parameters.AddRange(paramArr);
                        }
                        // Returns the first column of the first row, or null when the query
                        // returns no rows. A SQL NULL comes back as DBNull.Value.
                        val = dbCommand.ExecuteScalar();
                        dbCommand.Parameters.Clear();
                        dbCommand.Dispose();
                        NewLife.DisposeHelper.TryDispose(val);
                        return val;
                    }
                }
                catch (Exception ex)
                {
                    log.Info("MysqlHelper.ExecuteScalar 执行sql(" + sql + ")，异常："+ ex.Message);
                    log.Error("MysqlHelper.ExecuteScalar 执行sql(" + sql + ")，异常：" + ex.Message);
                    // A null here means an error was logged, but a query with no rows also yields
                    // null, so callers cannot tell the two apart.
                    return null;
                }
                finally
                {
                    if (val != null)
                    {
                        NewLife.DisposeHelper.TryDispose(val);
                    }
                    if (dbConnection != null)
                    {
                        dbConnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 查询单行单列
        /// </summary>
        /// <param name="table"></param>
        /// <param name="conditionCol"></param>
        /// <param name="conditionVal"></param>
        /// <returns></returns>
        public object QueryOne(string table, string conditionCol, object conditionVal)
        {
            // 参数校验
            if (table == null) { throw new ArgumentNullException("table=null"); }

            EnsureConnection();

            // table and conditionCol go straight into the SQL text, and conditionCol also names
            // the parameter. For example, table "users" with conditionCol "id" gives "select *
            // from users where id=@id", with conditionVal bound to @id.
            string strsql = "select * from " + table;
            if (conditionCol != null)
            {
                strsql += " where " + conditionCol + "=@" + conditionCol;
            }

            // Through ExecuteScalar, only the first column of the first matching row is returned,
            // not the whole row.
            return ExecuteScalar(strsql, new MySqlParameter[] { new MySqlParameter(conditionCol, conditionVal) });
        }

        /// <summary>
        /// 插入数据  返回插入行ID
        /// </summary>
        /// <param name="table"></param>
        /// <param name="entity"></param>
        /// <returns></returns>
        public int InsertData(string table, Dictionary<string, object> entity)
        {
           // 参数校验
            if (table == null) { throw new ArgumentNullException("table=null"); }
            EnsureConnection();

            // Each key becomes both a column and a same-named parameter. For example, {name:"a",
            // age:3} on table "t" gives "insert into t (name,age) values(@name,@age) ", and
            // BuildParamArray binds the values.
            string strSql = BuildInsert(table, entity);
            log.Info("==================insert sql: " + strSql);
            // Returns the affected-row count from ExecuteNonQuery, which is 1 for a single-row
            // insert and 0 on a logged error, rather than an id.
            return ExecuteNonQuery(strSql, BuildParamArray(entity));
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="table"></param>
        /// <param name="entity"></param>
        /// <param name="where"></param>
        /// <param name="whereParams"></param>
        /// <returns></returns>
        public int Update(string table, Dictionary<string, object> entity, string where, MySqlParameter[] whereParams)
        {
            // 参数校验
            if (table == null) { throw new ArgumentNullException("table=null"); }
            EnsureConnection();

            string strSql = BuildUpdate(table, entity);
            MySqlParameter[] valParams = BuildParamArray(entity);
            // With a null where, the statement has no condition and updates every row in the
            // table.
            if (where != null)
            {
                strSql += " where " + where;
                // When where is given without whereParams, only the SET parameters are bound, so
                // where must carry literal values.
                if (whereParams != null)
                {
                    // The SET parameters come first and whereParams are appended in one array. For
                    // example, entity {age:4}, where "id=@id" and whereParams [@id=7] give "update
                    // t set age=@age  where id=@id", bound to age and id.
                    MySqlParameter[] tmp = new MySqlParameter[valParams.Length + whereParams.Length];
                    Array.Copy(valParams, tmp, valParams.Length);
                    Array.Copy(whereParams, 0, tmp, valParams.Length, whereParams.Length);
                    valParams = tmp;
                }
            }
            return ExecuteNonQuery(strSql, valParams);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="table"></param>
        /// <param name="where"></param>
        /// <param name="whereParams"></param>
        /// <returns></returns>
        public int Delete(string table, string where, MySqlParameter[] whereParams)
        {
            // 参数校验
            if (table == null) { throw new ArgumentNullException("table=null"); }

            EnsureConnection();

            //拼deleteSQL 
            string strsql = "delete from " + table + " ";
            // With a null where, the SQL is "delete from table " with no condition, which removes
            // every row.
            if (where != null)
            {
                strsql += "where " + where;
            }

            //执行生成的SQL
            return ExecuteNonQuery(strsql, whereParams);
        }
        
        /// <summary>
        /// 创建MySqlParameter[] 数组，
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private  MySqlParameter[] BuildParamArray(Dictionary<string, object> entity)
        {
            List<MySqlParameter> paramList = new List<MySqlParameter>();
            foreach (string key in entity.Keys)
            {
                paramList.Add(new MySqlParameter(key, entity[key]));
            }
            // An empty dictionary gives null rather than an empty array, which ExecuteNonQuery
            // treats as no parameters.
            if (paramList.Count == 0) { return null; }
            return paramList.ToArray();
        }

       
        /// <summary>
        /// 数据转化InsertSQL
        /// </summary>
        /// <param name="table"></param>
        /// <param name="entity"></param>
        /// <returns></returns>
        private string BuildInsert(string table, Dictionary<string, object> entity)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("insert into ").Append(table);

            sb.Append(" (");
            foreach (string key in entity.Keys)
            {
                sb.Append(key).Append(",");
            }
            // Drops the comma after the last key. This assumes at least one key, because with none
            // it removes the "(" instead.
            sb.Remove(sb.Length - 1, 1);
            sb.Append(") ");

            sb.Append("values(");
            foreach (string key in entity.Keys)
            {
                sb.Append("@").Append(key).Append(",");
            }
            sb.Remove(sb.Length - 1, 1);
            sb.Append(") ");

            return sb.ToString();
        }

        /// <summary>
        /// 转换UpdateSQL
        /// </summary>
        /// <param name="table"></param>
        /// <param name="entity"></param>
        /// <returns></returns>
        private string BuildUpdate(string table, Dictionary<string, object> entity)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("update ").Append(table).Append(" set ");
            foreach (string key in entity.Keys)
            {
                // For example, keys name and age give "update t set name=@name,age=@age " once the
                // trailing comma is removed below.
                sb.Append(key).Append("=").Append("@").Append(key).Append(",");
            }
            sb.Remove(sb.Length - 1, 1);
            sb.Append(" ");
            return sb.ToString();
        }
    }
}
