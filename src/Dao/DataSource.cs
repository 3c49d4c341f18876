/*
 * Builds the database helper once and keeps it in a static field for later calls. The
 * mysqlSelected setting picks a MySQL helper, built from the ip, port, database, username and
 * password settings, or a SQLite helper on DB/ElraRex.db under the base directory.
 */
using NewLife;
using ElraRex.Service;
using ElraRex.Utils;
using System;

namespace ElraRex.Dao;
public class DataSource
{
    public static DBHelper helper;
    public static DBHelper GetDBHelper()
    {
        if (helper != null) return helper;
        string mysqlSelected = ConfigUtils.GetVaule("mysqlSelected");
        if (mysqlSelected == null || "".Equals(mysqlSelected)) mysqlSelected = "False";
        // A missing or empty setting counts as False. Any other text besides True or False (in any
        // case) makes Boolean.Parse throw.
        if (Boolean.Parse(mysqlSelected))
        {
            string ip = ConfigUtils.GetVaule("ip");
            string port = ConfigUtils.GetVaule("port");
            string database = ConfigUtils.GetVaule("database");
            string username = ConfigUtils.GetVaule("username");
            string password = ConfigUtils.GetVaule("password");

            MySqlHelper mySqlHelper = MySqlHelper.getInstance(MySqlService.getMysqlConnStr(ip, port, database, username, password));
            helper = mySqlHelper;
            return mySqlHelper;
        }
        else
        {
            SQLiteHelper sqlite = SQLiteHelper.getInstance(SystemUtil.BaseDir() + "DB/ElraRex.db"); ;
            helper = sqlite;
            return sqlite;
        }
    }
}
