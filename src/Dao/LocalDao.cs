/*
 * Base class for the SQLite DAOs. The first instance opens the shared helper on DB/ElraRex.db
 * under the application base directory, and later instances reuse it.
 */
using ElraRex.Model;
using ElraRex.Utils;

namespace ElraRex.Dao
{
    /// <summary>
    /// SQLite数据表操作
    /// </summary>
    public class LocalDao
    {
        /// <summary>
        /// Static, so all LocalDao subclasses share one helper. It is a separate field from
        /// MysqlDao's helper.
        /// </summary>
        public static DBHelper helper;

        public LocalDao()
        {
            

            if (helper != null)
            {
                return;
            }

            helper = SQLiteHelper.getInstance(SystemUtil.BaseDir() + "DB/ElraRex.db");

        }
    }
}
