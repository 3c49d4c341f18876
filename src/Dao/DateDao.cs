/*
 * Keeps a one-row usage counter in a password-protected Access .mdb file in the Windows System32
 * folder, reached through the Jet OLE DB provider. CreateMdb builds the file and its date table
 * with ADOX when the file is absent. The constructor only creates an OleDbConnection, and each
 * query method opens and closes that connection itself. Increase is the main entry point: it reads
 * the row through SelectOne, then either inserts a first row with times 1 or updates last_time and
 * times. Unlike the other DAOs, this class has no shared static helper.
 */
using ADODB;
using ADOX;
using ElraRex.Model;
using ElraRex.Utils;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Windows;

namespace ElraRex.Dao
{
    /// <summary>
    /// 系统日期
    /// </summary>
    public class DateDao
    {
        /// <summary>
        /// One connection is shared by every method, and each method opens it and closes it in
        /// finally. Overlapping calls would try to open a connection that is already open.
        /// </summary>
        OleDbConnection myCon;
        string filename = "C:\\Windows\\System32\\date.mdb";
        

        /// <summary>
        /// Only builds the connection object without opening it, so construction succeeds even
        /// before the file exists. CreateMdb must run before any query.
        /// </summary>
        public DateDao() {
            myCon = Getconnection();

        }

        public bool FileExists() {
            return File.Exists(filename);
        }

        /// <summary>
        /// Does nothing if the file exists. Otherwise it creates a Jet 4 database (Engine Type 5)
        /// with a date table of two 50-character text columns and an integer times column. A
        /// failure to append the table is shown in a message box and logged, and the connection is
        /// still closed.
        /// </summary>
        public void CreateMdb()
        {
            if (!File.Exists(filename))
            {
                string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filename +  ";Jet OLEDB:Engine Type=5;Jet OLEDB:Database Password=YOUR_DB_PASSWORD";
                Catalog cat = new Catalog();
                cat.Create(strCon);
                log.Info(filename + ",文件创建成功");
                ADODB.Connection conn = new ADODB.Connection();
                conn.Open(strCon, null, null, -1);
                cat.ActiveConnection = conn;
                ADOX.Table tab = new ADOX.Table();
                tab.Name = "date";
                tab.Columns.Append("first_time", ADOX.DataTypeEnum.adVarWChar, 50);
                tab.Columns.Append("last_time", ADOX.DataTypeEnum.adVarWChar, 50);
                tab.Columns.Append("times", ADOX.DataTypeEnum.adInteger, 9);
                try
                {
                    cat.Tables.Append(tab);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                    log.Error("函数CreateMdb异常：" + e.ToString());
                }
                tab = null;
                cat = null;
                conn.Close();
            }
            
        }

        public OleDbConnection Getconnection()
        {

            var connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filename + ";Jet OLEDB:Database Password=YOUR_DB_PASSWORD");
            return connection;
        }


        /// <summary>
        /// Loads the whole date table into a list of T through DataTrans. Any error is logged and
        /// returns null, and the connection is closed in every case.
        /// </summary>
        public List<T> Select<T>() where T : new()
        {
            try
            {
                myCon.Open();
                OleDbDataAdapter apter = new OleDbDataAdapter("select * from `date`", myCon);
                DataSet ds = new DataSet();
                apter.Fill(ds, "date");
                return DataTrans.DataSetBindList<T>(ds, new T());
            }
            catch (Exception e)
            {
                log.Info("函数Select<T>异常：" + e.Message.ToString());
                log.Error("函数Select<T>异常：" + e.ToString());
                return null;
            }
            finally
            {
                myCon.Close();
            }
        }

        /// <summary>
        /// Same as the parameterless overload but runs the given SQL. The logged error includes the
        /// statement text.
        /// </summary>
        public List<T> Select<T>(string sql) where T : new()
        {
            try
            {
                myCon.Open();
                OleDbDataAdapter apter = new OleDbDataAdapter(sql, myCon);
                DataSet ds = new DataSet();
                apter.Fill(ds, "date");
                return DataTrans.DataSetBindList<T>(ds, new T());
            }
            catch (Exception e)
            {
                log.Info("函数Select<T>异常：" + e.Message.ToString() + ",sql:" + sql);
                log.Error("函数Select<T>异常：" + e.Message.ToString() + ",sql:" + sql);
                return null;
            }
            finally
            {
                myCon.Close();
            }
        }

        /// <summary>
        /// 通用SQL执行方法
        /// </summary>
        /// <param name="sql">sql</param>
        public void ExecuteNonQuery(string sql)
        {
            // Open sits outside the try, so a failure to open reaches the caller, while errors
            // from the statement itself are only logged and swallowed.
            myCon.Open();
            try
            {
                OleDbCommand command = new OleDbCommand(sql, myCon);
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                log.Info("执行sql(" + sql + ")异常：" + e.ToString());
                log.Error("执行sql(" + sql + ")异常：" + e.ToString());
            }
            finally
            {
                myCon.Close();
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="date"></param>
        public void Update(Model.Date date)
        {
            // Builds the SET clause only from fields that are present: a null last_time or a times
            // of 0 is left out. With both present and times 3, the clause becomes
            // last_time='…',times='3' once the trailing comma is cut.
            string fieldStr = "";
            if (date.last_time != null)
            {
                fieldStr = "last_time='" + date.last_time + "'," ;
            }
            if(date.times != 0)
            {
                fieldStr = fieldStr + "times='" + date.times + "',";
            }
            // If neither field is present, no statement runs.
            if ("".Equals(fieldStr)) {
                return;
            }
            fieldStr = fieldStr.Substring(0, fieldStr.Length - 1);
            // There is no WHERE clause, so every row is updated. Increase keeps the table at one
            // row.
            string sql = "update `date` set " +  fieldStr;
            log.Info(sql);
            ExecuteNonQuery(sql);
        }



        //插入
        public void Insert(Model.Date date)
        {

            // times is written as a quoted string into the integer column.
            string sql = "insert into `date`(first_time, last_time, times) values('" + date.first_time + "', '" + date.last_time + "', '" + date.times + "')";
            log.Info(sql);
            ExecuteNonQuery(sql);
        }


        //查询最近一条
        public Model.Date SelectOne()
        {
            // Uses the first row the provider returns; the table has no ordering column.
            var sql = "select * from `date` ";
            log.Info(sql);
            var list = Select<Model.Date>(sql);
            if (list == null || list.Count == 0) {
                return null;
            }
            return list[0];
        }

        /// <summary>
        /// Records one more use, with last_time set to today as yyyy-MM-dd. With no row yet,
        /// first_time is also today and times 1 is inserted. Otherwise times becomes the stored
        /// count plus one, so 4 becomes 5, and Update writes last_time and times. In that case the
        /// returned object's first_time stays null.
        /// </summary>
        public Date Increase()
        {
            Date date = new Date();
            date.last_time = DateTime.Now.ToString("yyyy-MM-dd");
            var get = SelectOne();
            if (get == null)
            {
                
                date.first_time = DateTime.Now.ToString("yyyy-MM-dd");
                date.times = 1;
                Insert(date);
                return date;
            }
            date.times = get.times + 1;
            Update(date);
            return date;
        }


    }
}
