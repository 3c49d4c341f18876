/*
 * Reads and writes the black_list table in the shared MySQL database through the static helper
 * inherited from MysqlDao. Each statement is built as text, with string values passed through
 * EscapeValue, and is logged before it runs. Insert and Update stamp the time column from the
 * local clock. Page and Total serve a paged, filtered list. Select and SelectByCard look up exact
 * matches on plate or card number.
 */
using ElraRex.Model;
using ElraRex.Utils;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElraRex.Dao
{
    /// <summary>
    /// MySQL黑名单表操作
    /// </summary>
    public class BlackListDao : MysqlDao
    {
        /// <summary>
        /// Runs the value's ToString() text through MySqlHelper.EscapeString so it can sit inside a
        /// single-quoted literal. Null stays null, which concatenates as empty text and so becomes
        /// ''.
        /// </summary>
        private static string EscapeValue(object value)
        {
            return value == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value.ToString());
        }
        /// <summary>
        /// 插入黑名单
        /// </summary>
        /// <param name="blackList"></param>
        public void Insert(BlackList blackList)
        {
            // The time column always gets the current local time as yyyy-MM-dd HH:mm:ss, whatever
            // blackList carries. The id column is not written here.
            string sql = "insert into black_list(car_no, time, card_no) values('" + EscapeValue(blackList.car_no) + "', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', '" + EscapeValue(blackList.card_no) + "')";
            log.Info("执行SQL: " + sql);
            helper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        public void Delete(long id)
        {
            // The numeric id is placed inside quotes, and MySQL converts that string when it
            // compares it with id.
            string sql = "delete from black_list where id = '" + id + "'";
            log.Info("执行SQL: " + sql);
            helper.ExecuteNonQuery(sql);
        }



        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="blackList"></param>
        public void Update(BlackList blackList)
        {
            // Rewrites plate, card and time for the row whose id matches. The id is escaped but
            // left unquoted.
            string sql = "update black_list set car_no='" + EscapeValue(blackList.car_no) + "', card_no = '" + EscapeValue(blackList.card_no) + "', time='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where id = " + EscapeValue(blackList.id);
            log.Info("执行SQL: " + sql);
            helper.ExecuteNonQuery(sql);
        }


        public List<BlackList> Page(String car_no, String card_no, Page page)
        {
            string sCondition = "";
            // Both filters are substring matches joined with AND, and a null or empty filter adds
            // nothing.
            if (car_no != null && !"".Equals(car_no))
            {
                sCondition = " and car_no like '%" + EscapeValue(car_no) + "%'";
            }
            if (card_no != null && !"".Equals(card_no))
            {
                sCondition = sCondition + " and card_no like '%" + EscapeValue(card_no) + "%'";
            }
            // A pageNo of zero or below is written back into the caller's Page object as 1.
            if (page.pageNo <= 0)
            {
                page.pageNo = 1;
            }
            int pageSize = page.pageSize;
            // Offset is pageSize*(pageNo-1), so pageNo 3 with pageSize 20 gives limit 40,20, with
            // the highest ids first.
            int row = pageSize * (page.pageNo - 1);
            string sql = "select * from black_list where 1=1 " + sCondition + " order by id desc limit " + row + "," + pageSize;
            log.Info("SQL: " + sql);
            return helper.Select<BlackList>(sql);
        }

        /// <summary>
        /// Counts rows matching only the car_no substring filter. The page argument is normalised
        /// the same way as in Page but does not affect the count, and a null scalar gives 0.
        /// </summary>
        public int Total(string car_no, Page page)
        {
            string sCondition = "";
            if (car_no != null && !"".Equals(car_no))
            {
                sCondition = " and car_no like '%" + EscapeValue(car_no) + "%'";
            }
            if (page.pageNo <= 0)
            {
                page.pageNo = 1;
            }
            int pageSize = page.pageSize;
            int row = pageSize * (page.pageNo - 1);
            string sql = "select count(*) from black_list where 1=1 " + sCondition;
            log.Info("SQL: " + sql);
            object total = helper.ExecuteScalar(sql);
            if (total == null)
            {
                return 0;
            }
            return int.Parse(total.ToString());
        }


        public List<BlackList> Select(string car_no)
        {
            string sCondition = "";
            // A null or empty car_no adds no condition, so every row is returned. Otherwise the
            // plate must match exactly.
            if (car_no != null && !"".Equals(car_no))
            {
                sCondition = " and car_no = '" + EscapeValue(car_no) + "'";
            }
            string sql = "select * from black_list where 1=1 " + sCondition;
            log.Info("SQL: " + sql);
            return helper.Select<BlackList>(sql);
        }

        public List<BlackList> SelectByCard(string card_no)
        {
            string sCondition = "";
            // Same rule as Select, applied to card_no: empty returns the whole table, anything
            // else must match exactly.
            if (card_no != null && !"".Equals(card_no))
            {
                sCondition = " and card_no = '" + EscapeValue(card_no) + "'";
            }
            string sql = "select * from black_list where 1=1 " + sCondition;
            log.Info("SQL: " + sql);
            return helper.Select<BlackList>(sql);
        }

    }
}
