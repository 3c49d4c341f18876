/*
 * Reads and writes rows of the park_channel table through the inherited helper and log, building
 * SQL strings with text values passed through Escape. The lookups return all channels, one channel
 * by id, channels of one park, or channels with state=1. Insert and Update map the model's public
 * properties to columns by reflection. Properties whose names contain car_no, and img_path, are
 * left out of both, so those values never reach this table through these methods.
 */
using ElraRex.Utils;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ElraRex.Dao
{
    /// <summary>
    /// 车道数据库操作
    /// </summary>
    public class ParkChannelDao : MysqlDao
    {
        /// <summary>
        /// 转义 SQL 字符串中的特殊字符
        /// </summary>
        private static string Escape(string value)
        {
            // Doubles backslashes and single quotes before a value is placed inside a quoted
            // literal; null stays null.
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public List<Model.ParkChannel> Select()
        {
            string sql = "select * from park_channel";
            log.Info(sql);
            return helper.Select<Model.ParkChannel>(sql);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public Model.ParkChannel Select(int id)
        {
            string sql = "select * from park_channel where id =" + id.ToString();
            log.Info(sql);
            var list =  helper.Select<Model.ParkChannel>(sql);

            // Returns null when the helper gives null or no rows, and otherwise the first row.
            if (list == null || list.Count < 1)
            {
                return null;
            }
            else
            {
                return list[0];
            }
        }


        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public List<Model.ParkChannel> SelectByParkId(int parkId)
        {
            string sql = "select * from park_channel where park_id =" + parkId.ToString();
            log.Info(sql);
            return helper.Select<Model.ParkChannel>(sql);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public List<Model.ParkChannel> SelectActiveByParkId(int parkId)
        {
            // Combines the state=1 filter with the park filter; SelectActive below applies the
            // same state filter across all parks.
            string sql = "select * from park_channel where state=1 and park_id =" + parkId.ToString();
            log.Info(sql);
            return helper.Select<Model.ParkChannel>(sql);
        }



        /// <summary>
        /// 查询 state=1 的车道
        /// </summary>
        /// <returns></returns>
        public List<Model.ParkChannel> SelectActive()
        {
            string sql = "select * from park_channel where state=1";
            log.Info(sql);
            return helper.Select<Model.ParkChannel>(sql);
        }


        /// <summary>
        /// 新增 ParkChannel 信息
        /// </summary>
        /// <param name="parkChannel"></param>
        /// <returns></returns>
        public bool Insert(Model.ParkChannel parkChannel)
        {
            try
            {
                string fields = "";
                string values = "";
                foreach (PropertyInfo field in parkChannel.GetType().GetProperties())
                {
                    string name = field.Name;
                    string value = "";
                    if (parkChannel.GetType().GetProperty(field.Name).GetValue(parkChannel, null) != null)
                    {
                        value = parkChannel.GetType().GetProperty(field.Name).GetValue(parkChannel, null).ToString().Trim();
                    }

                    // Skips img_path, id, and any property whose name contains car_no, before the
                    // column is added. Null values of the other properties are written as ''.
                    if (name.Contains("car_no") || name == "img_path")
                        continue;

                    if (name == "id")
                        continue;

                    

                    fields += name + ",";
                    values += "'" + Escape(value) + "',";
                }

                // Removes the trailing commas. If every property was skipped, Substring(0, -1)
                // throws, and the catch returns false.
                fields = fields.Substring(0, fields.Length - 1);
                values = values.Substring(0, values.Length - 1);

                string sql = "insert into park_channel(" + fields + ") values(" + values + ")";
                log.Info("执行SQL: " + sql);
                int rows = helper.ExecuteNonQuery(sql);
                log.Info("修改的行数：" + rows.ToString());

                if (rows < 1)
                {
                    log.Info("修改的行数：" + rows.ToString() + "修改失败");
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.Error("新增称重记录异常：" + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 删除 ParkChannel 信息
        /// </summary>
        /// <param name="id"></param>
        public void Delete(string id)
        {
            // The id arrives as text, so it is escaped and compared as a quoted string literal
            // rather than as a number.
            string sql = "delete from park_channel where id ='" + Escape(id) + "'";
            log.Info("执行SQL: " + sql);
            helper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 更新 ParkChannel 信息
        /// </summary>
        /// <param name="parkChannel"></param>
        public bool Update(Model.ParkChannel parkChannel)
        {
            string fields = "";
            foreach (PropertyInfo field in parkChannel.GetType().GetProperties())
            {
                string name = field.Name;
                string value = "";
                // The car_no and img_path skip applies only inside the non-null branch; null
                // properties are already left out. Unlike in Insert, id is not skipped, so it
                // appears in the SET list.
                if (parkChannel.GetType().GetProperty(field.Name).GetValue(parkChannel, null) != null)
                {
                    value = parkChannel.GetType().GetProperty(field.Name).GetValue(parkChannel, null).ToString().Trim();

                    
                    if (name.Contains("car_no") || name == "img_path")
                        continue;

                    fields += name + "='" + Escape(value) + "',";
                }



            }
            // This trim runs before the try block. If nothing was added, the exception from
            // Substring(0, -1) reaches the caller.
            fields = fields.Substring(0, fields.Length - 1);

            try
            {
                string sql = "update park_channel set " + fields + " where id = " + parkChannel.id.ToString();
                log.Info("执行SQL: " + sql);
                int rows = helper.ExecuteNonQuery(sql);
                log.Info("修改的行数：" + rows.ToString());
                // No affected row means failure. Exceptions are logged and also give false.
                if (rows < 1)
                {
                    log.Info("修改的行数：" + rows.ToString() + "修改失败");
                    return false;
                }

            }
            catch (Exception ex)
            {
                log.Info("异常信息：" + ex.Message);
                log.Error("异常信息：" + ex.Message);
                return false;
            }
            return true;
        }


    }
}
