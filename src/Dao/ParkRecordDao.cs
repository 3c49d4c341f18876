/*
 * Data access for parking entry and exit records in the MySQL park_record table, through
 * MysqlDao's shared helper. Lookups by id or plate return the first matching row or null. The
 * "last incomplete" and "last out" queries take the newest row for an upper-cased plate and keep
 * it only if its state fits. Insert and Update build their column lists by reflection over every
 * public property of ParkRecord, so each property must have a column of the same name.
 * ParseCondition turns search criteria into the WHERE clause used by both Total and Page.
 */
using ElraRex.Model;
using ElraRex.Utils;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ElraRex.Dao
{
    /// <summary>
    /// MySQL停车记录表操作
    /// </summary>
    public class ParkRecordDao : MysqlDao
    {
        /// <summary>
        /// Escapes with MySqlHelper.EscapeString. Null concatenates as empty text.
        /// </summary>
        private static string EscapeValue(object value)
        {
            return value == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value.ToString());
        }
        public List<ParkRecord> Select()
        {
            // Returns every record, with no filter or limit.
            string sql = "select * from park_record";
            log.Info(sql);
            return helper.Select<ParkRecord>(sql);
        }

        public ParkRecord Select(int id)
        {
            string sql = "select * from park_record where id =" + id;
            log.Info(sql);
            List<ParkRecord> list = helper.Select<ParkRecord>(sql);
            if (list == null || list.Count < 1)
            {
                return null;
            }
            return list[0];
        }

        public ParkRecord Select(string car_no)
        {
            // Exact plate match, case as given. With several records, the first one the server
            // returns is used, since no ordering is requested.
            string sql = "select * from park_record where car_no ='" + EscapeValue(car_no) + "'";
            log.Info(sql);
            List<ParkRecord> list = helper.Select<ParkRecord>(sql);
            if (list == null || list.Count < 1)
            {
                return null;
            }
            return list[0];
        }


        /// <summary>
        /// 查询最后未离场的车辆
        /// </summary>
        /// <param name="carNo"></param>
        /// <returns></returns>
        public ParkRecord SelectLastIncompleteByCarNo(string carNo)
        {
            // Only the newest record for the plate is checked. If its state is not 未出场, null is
            // returned even when an older row still has that state. carNo must not be null because
            // ToUpper is called on it.
            string sql = "select * from park_record where car_no='" + EscapeValue(carNo.ToUpper()) + "' order by id desc limit 1";
            log.Info(sql);
            List<ParkRecord> list = helper.Select<ParkRecord>(sql);
            if (list == null || list.Count == 0)
            {
                return null;
            }
            ParkRecord parkRecord = list[0];
            if (parkRecord.state == "未出场")
            {
                return parkRecord;
            }
            return null;
        }

        /// <summary>
        /// 查询最后未离场的车辆(近七天内)
        /// </summary>
        /// <param name="carNo"></param>
        /// <returns></returns>
        public ParkRecord SelectLastIncompleteByCarNo7(string carNo)
        {
            DateTime dateTime=DateTime.Now;
            // The window starts at 00:00:00 seven calendar days back, so at any time of day the
            // start is the previous week's same weekday at midnight.
            dateTime =dateTime.AddDays(-7);    //从当天时间开始，倒退7天

            string sDate = dateTime.ToString("yyyy-MM-dd");
            string startDate = sDate + " 00:00:00";

            // Same newest-row rule as SelectLastIncompleteByCarNo, limited to rows whose time_in
            // is on or after that midnight.
            string sql = "select * from park_record where car_no='" + EscapeValue(carNo.ToUpper()) + "'  and time_in >= '" + startDate + "' order by id desc limit 1";
            log.Info(sql);
            List<ParkRecord> list = helper.Select<ParkRecord>(sql);
            if (list == null || list.Count == 0)
            {
                return null;
            }
            ParkRecord parkRecord = list[0];
            if (parkRecord.state == "未出场")
            {
                return parkRecord;
            }
            return null;
        }

        /// <summary>
        /// 查询最后出场记录
        /// </summary>
        /// <param name="carNo"></param>
        /// <returns></returns>
        public ParkRecord SelectLastOut(string carNo, string time)
        {
            // Takes the newest record for the plate with time_out at or after time, and returns it
            // only when its state is not 未出场.
            string sql = "select * from park_record where car_no='" + EscapeValue(carNo.ToUpper()) + "'  and time_out >= '" + EscapeValue(time) + "' order by id desc limit 1";
            log.Info(sql);
            List<ParkRecord> list = helper.Select<ParkRecord>(sql);
            if (list == null || list.Count == 0)
            {
                return null;
            }
            ParkRecord parkRecord = list[0];
            if (parkRecord.state != "未出场")
            {
                return parkRecord;
            }
            return null;
        }

        public bool Insert(ParkRecord parkRecord)
        {
            try
            {
                string fieldStr = "";
                string values = "";
                // Every public property except id becomes a column, in reflection order. A null
                // value is written as '', and any other value as its trimmed ToString text, always
                // quoted.
                PropertyInfo[] fields = parkRecord.GetType().GetProperties();
                foreach (PropertyInfo pi in fields)
                {
                    string name = pi.Name;
                    string val = "";
                    object oval = parkRecord.GetType().GetProperty(pi.Name).GetValue(parkRecord, null);
                    if (oval != null)
                    {
                        val = oval.ToString().Trim();
                    }
                    
                    if (!"id".Equals(name))
                    {
                        fieldStr = fieldStr + name + ",";
                        values = values + "'" + EscapeValue(val) + "',";

                    }

                }
                // Cuts the trailing comma from both lists. This relies on ParkRecord having at
                // least one property besides id.
                fieldStr = fieldStr.Substring(0, fieldStr.Length - 1);
                values = values.Substring(0, values.Length - 1);


                string sql = "insert into park_record(" + fieldStr + ") values(" + values + ")";
                log.Info("执行SQL: " + sql);
                // Fewer than one affected row gives false. Any exception in building or running
                // the statement is logged and also gives false, never rethrown.
                int row = helper.ExecuteNonQuery(sql);
                log.Info("修改的行数：" + row);
                if (row < 1)
                {
                    log.Info("修改的行数：" + row + "修改失败");
                    return false;
                }
            }
            catch (Exception e)
            {
                log.Error("新增记录异常：" + e.Message);
                return false;
            }
            return true;
        }

        public void Delete(int id)
        {
            string sql = "delete from park_record where id =" + id;
            log.Info("执行SQL: " + sql);
            helper.ExecuteNonQuery(sql);
        }

        public bool Update(ParkRecord parkRecord)
        {
            string fieldStr = "";
            // Only non-null properties go into SET, so a null property keeps its stored value.
            // Value-type properties are always written, and the id property, if non-null, is set
            // to itself.
            PropertyInfo[] fields = parkRecord.GetType().GetProperties();
            foreach (PropertyInfo pi in fields)
            {
                string name = pi.Name;
                string val = "";
                object oval = parkRecord.GetType().GetProperty(pi.Name).GetValue(parkRecord, null);
                if (oval != null)
                {
                    val = oval.ToString().Trim();

                    fieldStr = fieldStr + name + "='" + EscapeValue(val) + "',";
                }


            }
            // This trim runs outside the try, so an exception here reaches the caller instead of
            // producing false.
            fieldStr = fieldStr.Substring(0, fieldStr.Length - 1);
            try
            {
                // The id is escaped but not quoted.
                string sql = "update park_record set " + fieldStr + " where id = " + EscapeValue(parkRecord.id);
                log.Info("执行SQL: " + sql);
                int row = helper.ExecuteNonQuery(sql);
                log.Info("修改的行数：" + row);
                if (row < 1)
                {
                    log.Info("修改的行数：" + row + "修改失败");
                    return false;
                }

            }
            catch (Exception e)
            {
                log.Info("异常信息：" + e.Message);
                log.Error("异常信息：" + e.Message);
                return false;
            }
            return true;
        }

        private string ParseCondition(Condition condition)
        {
            // Starts from 1=1 so that every filter can be appended with "and".
            String sCondition = "1=1 ";
            // time_type chooses time_in or time_out for the inclusive range from time_start to
            // time_end. Any other time_type adds no time filter.
            if (condition.time_type == "进入时间")
            {
                sCondition = sCondition + " and time_in >= '" + EscapeValue(condition.time_start) + "' and time_in <= '" + EscapeValue(condition.time_end) + "'";
            }
            else if (condition.time_type == "出场时间")
            {
                sCondition = sCondition + " and time_out >= '" + EscapeValue(condition.time_start) + "' and time_out <= '" + EscapeValue(condition.time_end) + "'";
            }
            // A state of 全部 adds no state filter. A state containing 手动放行 filters on remarks
            // instead, and any other state must match exactly. condition.state must not be null
            // because Contains is called on it.
            if (condition.state != "全部" && !condition.state.Contains("手动放行"))
            {
                sCondition = sCondition + " and state = '" + EscapeValue(condition.state) + "'";
            }
            if (condition.state.Contains("手动放行"))
            {
                sCondition += " and remarks like '%手动放行%'";
            }
            // Plate and owner are trimmed substring matches, and blank values are skipped.
            if (condition.car_no != null && condition.car_no.Trim() != "")
            {
                sCondition = sCondition + " and car_no like '%" + EscapeValue(condition.car_no.Trim()) + "%'";
            }
            if (condition.car_owner != null && condition.car_owner.Trim() != "")
            {
                sCondition = sCondition + " and car_owner like '%" + EscapeValue(condition.car_owner.Trim()) + "%'";
            }
            // A remarks value of 异常 adds a requirement of state 无进场 or a 手动放行 remark, on top of
            // the filters above.
            if (condition.remarks == "异常")
            {
                sCondition += " and (state = '无进场' or remarks like '%手动放行%')";
            }
            return sCondition;
        }

        /// <summary>
        /// Counts with the same WHERE clause that Page uses. The pageNo correction is written back
        /// into page but does not change the count, and a null scalar gives 0.
        /// </summary>
        public int Total(Condition condition, Page page)
        {
            string sCondition = ParseCondition(condition);
            if (page.pageNo <= 0)
            {
                page.pageNo = 1;
            }
            int pageSize = page.pageSize;
            int row = pageSize * (page.pageNo - 1);
            string sql = "select count(*) from park_record where " + sCondition;
            log.Info("SQL: " + sql);
            object total = helper.ExecuteScalar(sql);
            if (total == null)
            {
                return 0;
            }
            return int.Parse(total.ToString());
        }

        public List<ParkRecord> Page(Condition condition, Page page)
        {
            try
            {
                ParkRecord parkRecord = new ParkRecord();
                PropertyInfo[] fields = parkRecord.GetType().GetProperties();
                string fieldStr = "";
                for (var i = 0; i < fields.Length; i++)
                {
                    string fieldName = fields[i].Name;
                    if (fieldName == "car_no_color")
                    {
                        continue;
                    }
                    fieldStr = fieldStr + fieldName + ",";
                }
                fieldStr = fieldStr.Substring(0, fieldStr.Length - 1);
                string sCondition = ParseCondition(condition);
                if (page.pageNo <= 0)
                {
                    page.pageNo = 1;
                }
                int pageSize = page.pageSize;
                // Offset is pageSize*(pageNo-1), so pageNo 2 with pageSize 15 gives limit 15,15,
                // newest ids first.
                int row = pageSize * (page.pageNo - 1);
                string sql = "select * from park_record where " + sCondition + " order by id desc " + " limit " + row + "," + pageSize;
                log.Info("SQL: " + sql);
                return helper.Select<ParkRecord>(sql);
            }
            catch (Exception e)
            {
                // Errors are logged and null is returned, so callers must handle a null list.
                log.Error("分页查询数据异常：" + e.Message);
            }
            return null;
        }

        public ParkRecord SelectLast(string car_no)
        {
            // Newest record for the plate by max(id), whatever its state. Unlike the incomplete
            // and out lookups, the plate is not upper-cased.
            string sql = "select * from park_record where id=(select max(id) from park_record where car_no = '" + EscapeValue(car_no) + "' )";
            log.Info(sql);
            List<ParkRecord> list = helper.Select<ParkRecord>(sql);
            if (list == null || list.Count == 0)
            {
                return null;
            }
            return list[0];

        }

        

    }
}
