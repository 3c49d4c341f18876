/*
 * Writes and reads login events in the MySQL log_login table through MysqlDao's shared helper.
 * Inserts go through the helper's dictionary-based InsertData, while reads build SQL text.
 */
using ElraRex.Model;
using ElraRex.Utils;
using MySql.Data.MySqlClient;
using System.Collections.Generic;
using System.Linq;

namespace ElraRex.Dao
{
    /// <summary>
    /// MySQL登录日志表操作
    /// </summary>
    public class LogLoginDao : MysqlDao
    {
        public void Insert(LogLogin logLogin)
        {
            // Dictionary keys are the column names. id is not supplied here.
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("username", logLogin.username);
            dict.Add("role_name", logLogin.role_name);
            dict.Add("device", logLogin.device);
            dict.Add("time", logLogin.time);
            helper.InsertData("log_login", dict);
        }

        public LogLogin SelectLastOne(string username)
        {
            // Picks the newest row for the user by max(id). A null username becomes an empty
            // literal and so matches username=''.
            string sql = "select * from log_login where id=(select max(id) from log_login where username='" + (username == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(username)) + "')";
            log.Info(sql);
            List<LogLogin> list = helper.Select<LogLogin>(sql);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            // No match returns an empty LogLogin instead of null. Callers therefore test its
            // fields rather than checking for null.
            return new LogLogin();
        }
        public LogLogin SelectLastOne()
        {
            // Newest login row overall, whatever the user.
            string sql = "select * from log_login where id=(select max(id) from log_login)";
            log.Info(sql);
            List<LogLogin> list = helper.Select<LogLogin>(sql);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return new LogLogin();
        }


    }
}
