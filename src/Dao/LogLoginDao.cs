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
        /// <summary>
        /// The body is empty, so calling this writes nothing.
        /// </summary>
        public void Insert(LogLogin logLogin)
        {
        }

        /// <summary>
        /// Never returns null: when there are no rows it returns an empty LogLogin, so check its
        /// fields instead.
        /// </summary>
        public LogLogin SelectLastOne(string username)
        {
            // Latest login by highest id; a null username becomes username='', which matches no
            // real row.
            string sql = "select * from log_login where id=(select max(id) from log_login where username='" + (username == null ? null : MySqlHelper.EscapeString(username)) + "')";
            log.Info(sql);
            List<LogLogin> list = helper.Select<LogLogin>(sql);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return new LogLogin();
        }
        public LogLogin SelectLastOne()
        {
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
