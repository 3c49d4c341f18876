/*
 * Checks each DAO against its own copy of the shipped SQLite database: what the seed holds (one
 * admin user, four sites with only the first active, an entry and an exit lane, isBlack at "1")
 * and how inserts, lookups, filters, paging, updates and deletes come back. xUnit makes a new
 * instance for each test, so the constructor copies the database every time and no test sees
 * another's changes. Record and owner lists are expected newest first.
 */
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Service;
using ElraRex.Utils;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xunit;

namespace ElraRex.Tests
{
    [Collection("db")]
    public class SqliteDaoTests
    {
        public SqliteDaoTests()
        {
            // A new temp file per test, so the password change or deletes in one test never reach
            // the rest.
            Db.UseFreshSqlite();
        }

        private static string Now(int addMinutes = 0)
        {
            // Local time in the stored text form; Now(-250) is 250 minutes, that is 4 hours 10
            // minutes, ago.
            return DateTime.Now.AddMinutes(addMinutes).ToString("yyyy-MM-dd HH:mm:ss");
        }

        private static ParkRecord Record(string car_no, string state, string time_in, string remarks = null, string car_owner = null)
        {
            return new ParkRecord { park_id = 1, car_no = car_no, state = state, time_in = time_in, time = time_in, remarks = remarks, car_owner = car_owner };
        }

        private static Page FirstPage(int size = 20)
        {
            return new Page { pageSize = size, pageNo = 1 };
        }

        /// <summary>
        /// A one-column row type used only to check that a value maps onto an int? property.
        /// </summary>
        private class NullableRow
        {
            public int? n { get; set; }
        }

        // Every DAO maps its rows through DataTrans; a nullable property takes the column's value.
        [Fact]
        public void Rows_map_onto_nullable_properties()
        {
            Assert.Equal(5, LocalDao.helper.Select<NullableRow>("select 5 as n").Single().n);
        }

        [Fact]
        public void Login_finds_the_seeded_user_and_a_changed_password()
        {
            var dao = new SysUserinfoDao();
            Assert.Equal("123456", dao.SelectOne("admin").password);
            Assert.Null(dao.SelectOne("nobody"));
            // The seed holds exactly one user.
            Assert.Single(dao.Select());

            // The new password must be written back and read by the next lookup.
            dao.UpdatePassword("admin", "654321");
            Assert.Equal("654321", dao.SelectOne("admin").password);
        }

        [Fact]
        public void Each_login_is_recorded_and_the_last_one_read_back()
        {
            var dao = new LogLoginDao();
            // With no rows SelectLastOne is expected to return an object with empty fields rather
            // than null, since username is read off it directly.
            Assert.Null(dao.SelectLastOne("admin").username);

            dao.Insert(new LogLogin { username = "admin", device = "pc1", time = "2026-12-01 08:00:00" });
            dao.Insert(new LogLogin { username = "admin", device = "pc2", time = "2026-12-02 08:00:00" });

            LogLogin last = dao.SelectLastOne("admin");
            // Of two logins the later one, on pc2, is expected as the last.
            Assert.Equal("pc2", last.device);
            Assert.Equal("2026-12-02 08:00:00", last.time);
        }

        [Fact]
        public void Entry_record_is_found_until_the_exit_closes_it()
        {
            var dao = new ParkRecordDao();
            string time_in = Now(-250);
            Assert.True(dao.Insert(new ParkRecord { park_id = 1, car_no = "苏A12345", car_no_color = "蓝", channel_in = "入口", time_in = time_in, car_owner = "", car_owner_type = "临时车", state = "未出场", time = time_in }));

            // The plate was stored with an upper-case A; the lowercase lookup must still find it,
            // so the match ignores the case of the Latin letter.
            ParkRecord recordIn = dao.SelectLastIncompleteByCarNo("苏a12345");
            Assert.NotNull(recordIn);
            Assert.Equal("临时车", recordIn.car_owner_type);

            recordIn.channel_out = "出口";
            recordIn.time_out = Now();
            recordIn.state = "已出场";
            // Entry 250 minutes ago and exit now give 4 hours 10 minutes, which must be written as
            // 4小时10分.
            recordIn.time_park = TimeUtils.countDiff(recordIn.time_in, recordIn.time_out);
            Assert.True(dao.Update(recordIn));

            Assert.Null(dao.SelectLastIncompleteByCarNo("苏A12345"));
            ParkRecord last = dao.SelectLast("苏A12345");
            Assert.Equal("已出场", last.state);
            Assert.Equal("4小时10分", last.time_park);
            // Update must leave time_in as it was inserted.
            Assert.Equal(time_in, last.time_in);
        }

        [Fact]
        public void Only_the_newest_record_of_a_plate_counts_as_inside()
        {
            var dao = new ParkRecordDao();
            dao.Insert(Record("苏B00001", "未出场", Now(-60)));
            dao.Insert(Record("苏B00001", "已出场", Now(-30)));
            // The older row is still 未出场, yet only the newest row of a plate decides, and it has
            // left.
            Assert.Null(dao.SelectLastIncompleteByCarNo("苏B00001"));
            // A plate with no rows gives null.
            Assert.Null(dao.SelectLast("苏B99999"));
        }

        [Fact]
        public void Api_queries_look_back_seven_days_and_from_the_weighing_time()
        {
            var dao = new ParkRecordDao();
            dao.Insert(Record("苏C00001", "未出场", DateTime.Now.AddDays(-9).ToString("yyyy-MM-dd HH:mm:ss")));
            // Nine days back: the plain lookup has no age limit, while the 7 variant keeps to the
            // last seven days.
            Assert.NotNull(dao.SelectLastIncompleteByCarNo("苏C00001"));
            Assert.Null(dao.SelectLastIncompleteByCarNo7("苏C00001"));

            dao.Insert(Record("苏C00002", "未出场", Now(-120)));
            Assert.NotNull(dao.SelectLastIncompleteByCarNo7("苏C00002"));

            ParkRecord record = dao.SelectLast("苏C00002");
            record.state = "已出场";
            record.time_out = "2026-12-10 10:00:00";
            dao.Update(record);
            // An exit at exactly the given time is found; one second later finds nothing, so the
            // exit must be at or after it.
            Assert.NotNull(dao.SelectLastOut("苏C00002", "2026-12-10 10:00:00"));
            Assert.Null(dao.SelectLastOut("苏C00002", "2026-12-10 10:00:01"));
        }

        [Fact]
        public void Record_table_filters_pages_and_deletes()
        {
            var dao = new ParkRecordDao();
            dao.Insert(Record("苏D00001", "已出场", "2026-11-01 08:00:00", car_owner: "张三"));
            dao.Insert(Record("苏D00002", "未出场", "2026-12-01 08:00:00"));
            dao.Insert(Record("苏D00003", "无进场", "2026-12-02 08:00:00"));
            dao.Insert(Record("苏D00004", "已出场", "2026-12-03 08:00:00", remarks: "【手动放行】"));
            dao.Insert(Record("浙E00005", "未出场", "2026-12-04 08:00:00"));

            // An empty condition counts all five rows.
            Assert.Equal(5, dao.Total(new Condition(), FirstPage()));

            var range = new Condition { time_type = "进入时间", time_start = "2026-12-01 00:00:00", time_end = "2026-12-02 23:59:59" };
            // The two-day entry-time window keeps only the second and third inserts and lists the
            // later entry first; the rows a month earlier and on later days fall out.
            Assert.Equal(new[] { "苏D00003", "苏D00002" }, dao.Page(range, FirstPage()).Select(r => r.car_no));

            // The partial plate 苏D takes the four D plates and not the 浙 one.
            Assert.Equal(4, dao.Total(new Condition { car_no = "苏D" }, FirstPage()));
            // 张 matches part of the owner name; rows with no owner are left out.
            Assert.Equal("苏D00001", dao.Page(new Condition { car_owner = "张" }, FirstPage()).Single().car_no);
            // Two rows are 未出场: the second D plate and the 浙 plate.
            Assert.Equal(2, dao.Total(new Condition { state = "未出场" }, FirstPage()));

            var abnormal = dao.Page(new Condition { remarks = "异常" }, FirstPage());
            // 异常 is expected to give the 无进场 row and the row whose remarks carry 【手动放行】, newest
            // first; the plain exited row and the rows still inside are left out.
            Assert.Equal(new[] { "苏D00004", "苏D00003" }, abnormal.Select(r => r.car_no));
            // No row has the state 手动放行, so this filter is expected to match on the remark
            // instead.
            Assert.Equal("苏D00004", dao.Page(new Condition { state = "手动放行" }, FirstPage()).Single().car_no);

            var page2 = new Page { pageSize = 2, pageNo = 2 };
            // Newest entry first in pages of 2: page one is the 浙 plate and 苏D00004, page two
            // 苏D00003 and 苏D00002.
            Assert.Equal(new[] { "苏D00003", "苏D00002" }, dao.Page(new Condition(), page2).Select(r => r.car_no));

            // Delete goes by id, which SelectLast supplies here.
            dao.Delete(dao.SelectLast("苏D00001").id);
            Assert.Equal(4, dao.Total(new Condition(), FirstPage()));
        }

        [Fact]
        public void Sites_and_lanes_are_seeded_and_saved()
        {
            var siteDao = new ParkSiteDao();
            var channelDao = new ParkChannelDao();
            var sites = siteDao.SelectAll();
            Assert.Equal(4, sites.Count);
            // Only the first seeded site is active.
            Assert.Equal(new[] { 1, 0, 0, 0 }, sites.Select(s => s.state));

            var lanes = channelDao.SelectActiveByParkId(sites[0].id);
            // The first site's active lanes come back as entry lane, then exit lane.
            Assert.Equal(new[] { "进口", "出口" }, lanes.Select(c => c.in_out));
            Assert.All(lanes, c => Assert.Equal("海康威视", c.ocr_type));

            ParkChannel lane = lanes[1];
            lane.car_no = "苏F00001";
            lane.img_path = "./pic/a.jpg";
            lane.state_curr = "无进场记录,禁止出场";
            lane.state = 0;
            Assert.True(channelDao.Update(lane));
            // State 0 takes the exit lane out of the active list, while Select by id still finds
            // it with its new state_curr.
            Assert.Single(channelDao.SelectActiveByParkId(sites[0].id));
            Assert.Equal("无进场记录,禁止出场", channelDao.Select(lane.id).state_curr);

            sites[1].state = 1;
            sites[1].name = "二号场";
            Assert.True(siteDao.Update(sites[1]));
            // Select by id returns a list, so Single checks there is exactly one match.
            Assert.Equal("二号场", siteDao.Select(sites[1].id).Single().name);
            // Activating the second site brings the active count to two.
            Assert.Equal(2, siteDao.SelectActive().Count);
        }

        [Fact]
        public void Settings_are_inserted_then_updated_by_key()
        {
            // LocalDao's constructor only fills the static helper, set above, and reaches the WPF
            // SystemUtil, which cannot load here; the DAO's own methods run as they are.
            var dao = (DictDao)RuntimeHelpers.GetUninitializedObject(typeof(DictDao));
            // A key with no row gives null.
            Assert.Null(dao.get("com_name"));
            dao.put("com_name", "一号公司");
            dao.put("com_name", "二号公司");
            Assert.Equal("二号公司", dao.get("com_name"));
            // The second put must update the first row by key, not add another: one row remains.
            Assert.Equal(1, Convert.ToInt32(LocalDao.helper.ExecuteScalar("select count(*) from dict where key_str='com_name'")));
        }

        [Fact]
        public void Owners_are_added_queried_paged_edited_and_deleted()
        {
            var dao = new ParkCarOwnerDao();
            dao.Insert(new ParkCarOwner { type = "VIP车", name = "李四", car_no = "苏G00001", state = "正常" });
            dao.Insert(new ParkCarOwner { type = "员工车", name = "王五", car_no = "苏G00002", state = "正常" });
            dao.Insert(new ParkCarOwner { type = "VIP车", name = "赵六", car_no = "浙G00003", state = "停用" });

            ParkCarOwner vip = dao.Select("苏G00001", "正常");
            Assert.Equal("VIP车", vip.type);
            // Both plate and state must match; this owner is 停用.
            Assert.Null(dao.Select("浙G00003", "正常"));

            // Counting by type takes both VIP owners, whatever their state.
            Assert.Equal(2, dao.Total(new ParkCarOwner { type = "VIP车" }, FirstPage()));
            // Two owners match, and the later insert comes first.
            Assert.Equal("苏G00002", dao.Page(new ParkCarOwner { car_no = "苏G", state = "正常" }, FirstPage()).First().car_no);

            vip.type = "员工车";
            dao.Update(vip);
            Assert.Equal("员工车", dao.Select(vip.id).type);

            dao.Delete(vip.id);
            Assert.Null(dao.Select("苏G00001", "正常"));
        }

        [Fact]
        public void Blacklist_entries_are_added_queried_paged_edited_and_deleted()
        {
            var dao = new BlackListDao();
            dao.Insert(new BlackList { car_no = "苏H00001", card_no = "C001" });
            dao.Insert(new BlackList { car_no = "苏H00002", card_no = "C002" });

            BlackList entry = dao.Select("苏H00001").Single();
            Assert.Equal("C001", entry.card_no);
            Assert.Equal("苏H00002", dao.SelectByCard("C002").Single().car_no);
            Assert.Equal(2, dao.Total("苏H", FirstPage()));
            // With a page size of 1 the later entry is expected, so entries are listed newest
            // first.
            Assert.Equal("苏H00002", dao.Page("苏H", null, FirstPage(1)).Single().car_no);

            entry.card_no = "C009";
            dao.Update(entry);
            Assert.Equal("苏H00001", dao.SelectByCard("C009").Single().car_no);

            dao.Delete(entry.id);
            // After the delete the lookup gives an empty list, not null.
            Assert.Empty(dao.Select("苏H00001"));

            // BlackListService refuses a listed plate only when the setting isBlack reads "1".
            var dictDao = (DictDao)RuntimeHelpers.GetUninitializedObject(typeof(DictDao));
            // The shipped database holds "1", so listed plates are refused from the start.
            Assert.Equal("1", dictDao.get("isBlack"));
        }

        // The licence stays closed without a valid code.
        [Fact]
        public void A_code_that_does_not_decrypt_authorises_nothing()
        {
            // Decrypt is expected to give null rather than throw on text that is not its
            // ciphertext.
            Assert.Null(DesUtils.Decrypt("not a licence"));
            // get passes that failure on as null instead of a licence.
            Assert.Null(AuthorService.get("AAAAAAAAAAAAAAAAAAAAAA==", "UUID"));
        }
    }
}
