/*
 * Connects to a MySQL database through DBHelper and sets up its schema once. HasInit checks
 * information_schema for a table named weight in the configured schema, and Init runs the bundled
 * script only when that check fails. ExecuteSqlScript splits a script into statements on trailing
 * semicolons and runs them one by one. The static database field, set as a side effect of
 * getMysqlConnStr, is the schema that HasInit queries against.
 */
using HandyControl.Controls;
using MySql.Data.MySqlClient;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.IO;
using System.Security.Cryptography;

namespace ElraRex.Service
{

    public class MySqlService
    {
        MainVM mainVM;

        private DBHelper helper;

        //本地库ip
        private static string ip;
        //本地库端口
        private string port;
        //本地库数据库名
        private static string database;
        //本地库用户名
        private string username;
        //本地库密码
        private string password;

        /// <summary>
        /// mysql连接字符串
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="database"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string getMysqlConnStr(string ip, string port, string database, string username, string password)
        {
            // Storing the name here is what lets HasInit find the schema; because the field is
            // static, each instance built later overwrites it.
            MySqlService.database = database;
            return "datasource=" + ip +
                    ";username=" + username +
                    ";password=" + password +
                    ";port=" + port +
                    ";database=" + database +
                    ";Charset=utf8mb4;SslMode=None;Pooling=true;allowPublicKeyRetrieval=true";
        }

        public MySqlService(MainVM mainVM,string ip, string port, string database, string username, string password)
        {
            this.mainVM = mainVM;
            helper = ElraRex.Utils.MySqlHelper.getInstance(getMysqlConnStr(ip, port, database, username,password));
        }

        public void Init()
        {
            if (HasInit())
            {
                MessageBox.Info("数据库已经存在，无需再次初始化");
                return;
            }
            try
            {
                ExecuteSqlScript(SystemUtil.BaseDir() + "/DB/Init/qqweight.sql");
                MessageBox.Info("Mysql数据库初始化完成！" );
            }
            catch (Exception e)
            {
                // Any exception from the script, including the one ExecuteSqlScript rethrows on
                // its first failed statement, is shown in an error box.
                MessageBox.Error("Mysql数据库初始化异常："+e.Message);
            }
        }

        /// <summary>
        /// 是否已经初始化
        /// </summary>
        /// <returns></returns>
        public bool HasInit()
        {
            // The schema name is escaped before it goes into the quoted literal, and a null name
            // becomes an empty string.
            string sql = "select * from information_schema.TABLES where TABLE_NAME = 'weight' and TABLE_SCHEMA='" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(database ?? "") + "'";
            log.Info(sql);
            var ds = helper.ExecuteDataSet(sql);
            if (ds==null)
            {
                return false;
            }
            // Zero rows means the table is absent and also writes an error to the screen log; a
            // null dataset returns false without that message.
            if (ds.Tables[0].Rows.Count == 0)
            {
                //这里提示图像存储数据库配置错误
                LogService.Error("检测不到数据库："+ database);
                return false;
            }
            return true;
        }



        /// <summary>
        /// 执行sql脚本文件
        /// </summary>
        /// <param name="sqlFile"></param>
        /// <returns></returns>
        public int ExecuteSqlScript(string sqlFile)
        {
            int ret = -1;
            int sucCount = 0, errCount = 0;

            if (!File.Exists(sqlFile))
            {
                log.Info(string.Format("sql  file {0} not  exists!", sqlFile));
                return -1;
            }
            using (StreamReader sr = new StreamReader(sqlFile))
            {
                string line;
                char charsToTrim = ' ';
                string enterline = "\r\n";
                string separator = ";";
                string annotation_symbol_ = " /";
                string annotation_symbol_line_ = " -";

                string strSql = string.Empty;
                while ((line = sr.ReadLine()) != null)
                {

                    // Only lines that start with a space followed by a slash or dash are skipped;
                    // a line such as "-- note" with no leading space is kept as SQL.
                    if (line.StartsWith(annotation_symbol_))
                    {
                        continue;
                    }
                    if (line.StartsWith(annotation_symbol_line_))
                    {
                        continue;
                    }

                    line = line.TrimEnd(charsToTrim);
                    strSql += line;

                    // Statements are built across lines joined with CRLF and run once the text
                    // ends in ';'. For example, "CREATE TABLE t (" followed by "id int);" runs as
                    // one statement with a line break inside. Trailing spaces are trimmed first,
                    // so "x; " still counts as ending, and text left without a closing ';' at the
                    // end of the file is never run.
                    if (strSql.EndsWith(separator))
                    {
                        try
                        {
                            // The count rises before execution, so a failing statement is counted
                            // both as a success and as an error before the rethrow.
                            sucCount++;
                            log.Info(strSql);
                            helper.ExecuteNonQuery(strSql);

                        }
                        catch (Exception ex)
                        {
                            errCount++;
                            log.Info(strSql + enterline + ex.Message);
                            // The rethrow keeps only the message and stops the script at the first
                            // failing statement.
                            throw new Exception(ex.Message);
                        }
                        strSql = string.Empty;
                    }
                    else if (strSql.Length > 0)
                        strSql += enterline;
                }
            }

            // When the loop finishes without a throw, the result is 1 if any statement ran and 0
            // if none did; a missing file has already returned -1.
            if (sucCount > 0 && errCount == 0)
            {
                ret = 1;
            }
            if (sucCount == 0 && errCount == 0)
            {
                ret = 0;
            }
            else if (sucCount > errCount && errCount > 0)
            {
                ret = -1;
            }
            else if (sucCount == errCount)
            {
                ret = -2;
            }
            return ret;
        }
    }
}
