/*
 * Reads and writes rows of the park_site table through the inherited helper and log. Queries are
 * built as SQL strings, with text values passed through Escape. Reads return every site, the sites
 * matching one id, or sites with state=1. Insert and Update map the model's public properties to
 * columns by reflection and report success as true when at least one row changed. Delete runs its
 * statement without reporting a result.
 */
using ElraRex.Utils;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ElraRex.Dao
{
    /// <summary>
    /// 车场数据库操作
    /// </summary>
    public class ParkSiteDao : MysqlDao
    {
        /// <summary>
        /// 转义 SQL 字符串中的特殊字符
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public List<Model.ParkSite> Select(int id = 0)
        {
            string sql = "select * from park_site";
            // An id of 0, the default, selects every row. Any other id still returns a list,
            // filtered to that id, rather than a single object.
            if (id != 0)
            {
                sql = "select * from park_site where id="+id.ToString();
            }
            log.Info(sql);
            return helper.Select<Model.ParkSite>(sql);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public List<Model.ParkSite> SelectAll()
        {
            string sql = "select * from park_site";
            log.Info(sql);
            return helper.Select<Model.ParkSite>(sql);
        }

        /// <summary>
        /// 查询有效
        /// </summary>
        /// <returns></returns>
        public List<Model.ParkSite> SelectActive()
        {
            // Only sites whose state column equals 1 are returned.
            string sql = "select * from park_site where state = 1";
            log.Info(sql);
            return helper.Select<Model.ParkSite>(sql);
        }


        /// <summary>
        /// 新增 ParkSite 信息
        /// </summary>
        /// <param name="parkSite"></param>
        /// <returns></returns>
        public bool Insert(Model.ParkSite parkSite)
        {
            try
            {
                string fields = "";
                string values = "";
                foreach (PropertyInfo field in parkSite.GetType().GetProperties())
                {
                    string name = field.Name;
                    string value = "";
                    // Null properties are written as '', every value is quoted as a string, and id
                    // is skipped so the database assigns it.
                    if (parkSite.GetType().GetProperty(field.Name).GetValue(parkSite, null) != null)
                    {
                        value = parkSite.GetType().GetProperty(field.Name).GetValue(parkSite, null).ToString().Trim();
                    }

                    if (name == "id")
                        continue;

                    fields += name + ",";
                    values += "'" + Escape(value) + "',";
                }

                // Removes the trailing commas. With no columns left, Substring(0, -1) throws, and
                // the catch turns that into false.
                fields = fields.Substring(0, fields.Length - 1);
                values = values.Substring(0, values.Length - 1);

                string sql = "insert into park_site(" + fields + ") values(" + values + ")";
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
        /// 删除 ParkSite 信息
        /// </summary>
        /// <param name="id"></param>
        public void Delete(string id)
        {
            // The id is taken as text, escaped, and compared as a quoted literal.
            string sql = "delete from park_site where id ='" + Escape(id) + "'";
            log.Info("执行SQL: " + sql);
            helper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 更新 ParkSite 信息
        /// </summary>
        /// <param name="parkSite"></param>
        public bool Update(Model.ParkSite parkSite)
        {
            string fields = "";
            foreach (PropertyInfo field in parkSite.GetType().GetProperties())
            {
                string name = field.Name;
                string value = "";
                // Only non-null properties are set, id included, so a null property keeps its
                // stored column value.
                if (parkSite.GetType().GetProperty(field.Name).GetValue(parkSite, null) != null)
                {
                    value = parkSite.GetType().GetProperty(field.Name).GetValue(parkSite, null).ToString().Trim();
                    fields += name + "='" + Escape(value) + "',";
                }



            }
            // This runs outside the try block, so an all-null model makes Substring throw straight
            // to the caller.
            fields = fields.Substring(0, fields.Length - 1);

            try
            {
                string sql = "update park_site set " + fields + " where id = " + parkSite.id.ToString();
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
                log.Info("异常信息：" + ex.Message);
                log.Error("异常信息：" + ex.Message);
                return false;
            }
            return true;
        }

    }
}
