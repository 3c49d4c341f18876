/*
 * Base class for the MySQL DAOs. The first instance fetches the shared helper from DataSource and
 * later instances reuse it. heartBeat can keep a helper busy in the background.
 */
using ElraRex.Utils;
using System.Threading.Tasks;

namespace ElraRex.Dao
{
    public class MysqlDao
    {
        public static DBHelper helper ;

        public MysqlDao() {
            if (helper != null)
            {
                return;
            }
            // 初始化全局DBHelper
            helper = DataSource.GetDBHelper();

        }

        /// <summary>
        /// Starts a background task that runs select 1 on the given helper, then sleeps 600000 ms
        /// (ten minutes), in an endless loop with no exit.
        /// </summary>
        public void heartBeat(DBHelper helper)
        {
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    helper.ExecuteNonQuery("select 1");
                    System.Threading.Thread.Sleep(600000);
                }
            });
        }
    }

}
