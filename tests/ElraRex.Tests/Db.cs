using ElraRex.Dao;
using ElraRex.Utils;
using System;
using System.IO;
using Xunit;

namespace ElraRex.Tests
{
    /// <summary>
    /// The DAOs share static helpers, so every data test runs in this one collection.
    /// </summary>
    [CollectionDefinition("db", DisableParallelization = true)]
    public class DbCollection
    {
    }

    public static class Db
    {
        /// <summary>
        /// Points both DAO helpers at a fresh copy of the shipped SQLite database, as DataSource does
        /// when mysqlSelected is False.
        /// </summary>
        public static void UseFreshSqlite()
        {
            string path = Path.Combine(Path.GetTempPath(), "elrarex-" + Guid.NewGuid().ToString("N") + ".db");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "DB", "ElraRex.db"), path);
            SQLiteHelper helper = new SQLiteHelper(path);
            LocalDao.helper = helper;
            MysqlDao.helper = helper;
        }
    }
}
