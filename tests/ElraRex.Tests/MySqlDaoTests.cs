/*
 * Runs the MysqlDao classes against a live MariaDB server, covering login lookup, the
 * entry-to-exit record cycle, filtering and paging, the seven-day and exit-time lookups, and the
 * helper's table check, empty transaction and failed file save. Rows stay on the server between
 * runs, so each test narrows every plate query to the plate prefix it makes. xUnit builds a new
 * instance for each test, so the constructor sets the shared static helper and a new prefix is
 * drawn before every test.
 */
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Service;
using ElraRex.Utils;
using System;
using System.Linq;
using Xunit;

namespace ElraRex.Tests
{
    /// <summary>
    /// The MysqlDao classes on MariaDB, with the helper built as DataSource builds it. The server
    /// and account come from ELRAREX_MYSQL_* and default to the loopback server tests/run.sh starts.
    /// </summary>
    [Collection("db")]
    public class MySqlDaoTests
    {
        /// <summary>
        /// An unset variable gives the fallback, so with none set the tests reach the loopback
        /// server with the elrarex database and account.
        /// </summary>
        private static string Env(string name, string fallback)
        {
            return Environment.GetEnvironmentVariable("ELRAREX_MYSQL_" + name) ?? fallback;
        }

        // Each test run uses plates of its own, so the rows of earlier runs do not count.
        private readonly string plate = "M" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();

        public MySqlDaoTests()
        {
            MysqlDao.helper = MySqlHelper.getInstance(MySqlService.getMysqlConnStr(
                Env("IP", "127.0.0.1"), Env("PORT", "3306"), Env("DATABASE", "elrarex"), Env("USERNAME", "elrarex"), Env("PASSWORD", "elrarex")));
        }

        private static Page FirstPage(int size = 20)
        {
            return new Page { pageSize = size, pageNo = 1 };
        }

        /// <summary>
        /// A record in park 1 under this run's prefix plus suffix, with time set equal to time_in.
        /// </summary>
        private ParkRecord Record(string suffix, string state, string time_in)
        {
            return new ParkRecord { park_id = 1, car_no = plate + suffix, state = state, time_in = time_in, time = time_in };
        }

        [Fact]
        public void Login_lookup_runs_on_mysql()
        {
            var dao = new SysUserinfoDao();
            // The server must hold the seeded admin account with this password, just as the
            // shipped SQLite database does.
            Assert.Equal("123456", dao.SelectOne("admin").password);
            Assert.Null(dao.SelectOne("nobody"));
        }

        [Fact]
        public void Entry_and_exit_records_on_mysql()
        {
            var dao = new ParkRecordDao();
            // Entry 75 minutes before now; the exit below is stamped with the current time, so
            // countDiff is expected to give 1小时15分, as 75 = 60 + 15.
            string time_in = DateTime.Now.AddMinutes(-75).ToString("yyyy-MM-dd HH:mm:ss");
            Assert.True(dao.Insert(Record("1", "未出场", time_in)));

            ParkRecord recordIn = dao.SelectLastIncompleteByCarNo(plate + "1");
            Assert.NotNull(recordIn);
            recordIn.state = "已出场";
            recordIn.time_out = TimeUtils.getCurrentTime();
            recordIn.time_park = TimeUtils.countDiff(recordIn.time_in, recordIn.time_out);
            Assert.True(dao.Update(recordIn));
            // Once the state is 已出场 the record no longer counts as incomplete, yet SelectLast
            // still returns it.
            Assert.Null(dao.SelectLastIncompleteByCarNo(plate + "1"));
            Assert.Equal("1小时15分", dao.SelectLast(plate + "1").time_park);

            dao.Insert(Record("2", "无进场", "2026-12-01 08:00:00"));
            dao.Insert(Record("3", "未出场", "2026-12-02 08:00:00"));
            // The condition holds only the prefix, yet all three plates are expected, so car_no
            // matches on part of the plate.
            Assert.Equal(3, dao.Total(new Condition { car_no = plate }, FirstPage()));
            var page2 = new Page { pageSize = 2, pageNo = 2 };
            // The list is expected newest time_in first: the two later fixed times fill page one
            // of size 2, leaving the entry made 75 minutes ago alone on page two.
            Assert.Equal(plate + "1", dao.Page(new Condition { car_no = plate }, page2).Single().car_no);
            // The 异常 filter is expected to pick the 无进场 row, which has no remarks, so that filter
            // goes by state as well.
            Assert.Equal(plate + "2", dao.Page(new Condition { car_no = plate, remarks = "异常" }, FirstPage()).Single().car_no);
        }

        // The helper's reader, transaction and file paths, which the DAOs do not reach.
        [Fact]
        public void Helper_reads_commits_and_reports_a_failed_file_save_on_mysql()
        {
            // The cast holds only because the constructor set a MySqlHelper.
            var helper = (MySqlHelper)MysqlDao.helper;
            Assert.True(helper.TableExists("park_record"));
            Assert.False(helper.TableExists("no_such_table"));
            // An empty transaction is begun and committed; the test passes as long as neither call
            // throws.
            helper.BeginTran();
            helper.DBCommit();
            // Saving into a missing table must surface as an exception of any type rather than a
            // quiet failure.
            Assert.ThrowsAny<Exception>(() => helper.SaveFile("insert into no_such_table(f) values(@file)", new byte[] { 1 }));
        }

        [Fact]
        public void Api_queries_on_mysql()
        {
            var dao = new ParkRecordDao();
            // Eight days back lies outside the seven-day window that SelectLastIncompleteByCarNo7
            // searches.
            dao.Insert(Record("1", "未出场", DateTime.Now.AddDays(-8).ToString("yyyy-MM-dd HH:mm:ss")));
            Assert.Null(dao.SelectLastIncompleteByCarNo7(plate + "1"));

            dao.Insert(Record("2", "未出场", TimeUtils.getCurrentTime()));
            Assert.NotNull(dao.SelectLastIncompleteByCarNo7(plate + "2"));

            ParkRecord record = dao.SelectLast(plate + "2");
            record.state = "已出场";
            record.time_out = "2026-12-10 10:00:00";
            dao.Update(record);
            // SelectLastOut is expected to match an exit at or after the given time: the exact
            // exit time finds the row, one second later finds none.
            Assert.NotNull(dao.SelectLastOut(plate + "2", "2026-12-10 10:00:00"));
            Assert.Null(dao.SelectLastOut(plate + "2", "2026-12-10 10:00:01"));
        }
    }
}
