/*
 * Reads and writes rows of the park_car_owner table through the inherited helper and log. Each
 * query is built as a SQL string, with text values passed through Escape and numeric ids
 * concatenated directly. Insert and Update turn a model's public properties into the column list
 * by reflection, so property names must match column names. ParseCondition builds one WHERE clause
 * that both Total and Page use, so a count and its pages always describe the same filter. Write
 * failures and exceptions are logged and reported as false, or as null from Page.
 */
using ElraRex.Utils;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ElraRex.Dao
{
    /// <summary>
    /// 车主数据库操作
    /// </summary>
    public class ParkCarOwnerDao : MysqlDao
    {
        /// <summary>
        /// 转义 SQL 字符串中的特殊字符
        /// </summary>
        private static string Escape(string value)
        {
            // Doubles each backslash and each single quote, so `O'a\b` becomes `O''a\\b`. Null
            // stays null, and a null concatenated between quotes yields the empty literal ''.
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public List<Model.ParkCarOwner> Select()
        {
            string sql = "select * from park_car_owner";
            log.Info(sql);
            return helper.Select<Model.ParkCarOwner>(sql);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public Model.ParkCarOwner Select(int id)
        {
            string sql = "select * from park_car_owner where id =" + id.ToString();
            log.Info(sql);
            var list =  helper.Select<Model.ParkCarOwner>(sql);

            // Returns null when the helper gives null or no rows. When several rows match, it
            // returns the first one in the order the helper produced.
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
        public Model.ParkCarOwner Select(string car_no, string state = "正常")
        {
            // Both values are escaped and wrapped in quotes. When state is omitted, the default
            // state string is used, so only rows in that state are found.
            string sql = "select * from park_car_owner where car_no = '" + Escape(car_no) + "' and state = '" + Escape(state) + "'";
            log.Info(sql);
            var list =  helper.Select<Model.ParkCarOwner>(sql);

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
        /// 新增 ParkCarOwner 信息
        /// </summary>
        /// <param name="parkCarOwner"></param>
        /// <returns></returns>
        public bool Insert(Model.ParkCarOwner parkCarOwner)
        {
            try
            {
                string fields = "";
                string values = "";
                // Walks every public property of the model by reflection. A null value becomes '',
                // and every value is written as a quoted string, so an int 3 becomes '3'. The id
                // property is skipped so the database can assign it.
                foreach (PropertyInfo field in parkCarOwner.GetType().GetProperties())
                {
                    string name = field.Name;
                    string value = "";
                    if (parkCarOwner.GetType().GetProperty(field.Name).GetValue(parkCarOwner, null) != null)
                    {
                        value = parkCarOwner.GetType().GetProperty(field.Name).GetValue(parkCarOwner, null).ToString().Trim();
                    }

                    
                    if (name == "id")
                        continue;

                    fields += name + ",";
                    values += "'" + Escape(value) + "',";
                }

                // Removes the trailing comma from each list. If no property were added,
                // Substring(0, -1) would throw, and the catch below would turn that into false.
                fields = fields.Substring(0, fields.Length - 1);
                values = values.Substring(0, values.Length - 1);

                string sql = "insert into park_car_owner(" + fields + ") values(" + values + ")";
                log.Info("执行SQL: " + sql);
                int rows = helper.ExecuteNonQuery(sql);
                log.Info("修改的行数：" + rows.ToString());

                // A statement that affects no row counts as failure. Any exception is logged and
                // also returns false, so callers see only true or false.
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
        /// 删除 ParkCarOwner 信息
        /// </summary>
        /// <param name="id"></param>
        public void Delete(int id)
        {
            string sql = "delete from park_car_owner where id =" + id.ToString();
            log.Info("执行SQL: " + sql);
            helper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 更新 ParkCarOwner 信息
        /// </summary>
        /// <param name="parkCarOwner"></param>
        public bool Update(Model.ParkCarOwner parkCarOwner)
        {
            string fields = "";
            // Only non-null properties are added, each as name='value', and id is included. A
            // property left null therefore leaves its column unchanged.
            foreach (PropertyInfo field in parkCarOwner.GetType().GetProperties())
            {
                string name = field.Name;
                string value = "";
                if (parkCarOwner.GetType().GetProperty(field.Name).GetValue(parkCarOwner, null) != null)
                {
                    value = parkCarOwner.GetType().GetProperty(field.Name).GetValue(parkCarOwner, null).ToString().Trim();
                    fields += name + "='" + Escape(value) + "',";
                }



            }
            // This trim runs before the try block. If every property is null, Substring(0, -1)
            // throws and the exception reaches the caller instead of returning false.
            fields = fields.Substring(0, fields.Length - 1);

            try
            {
                string sql = "update park_car_owner set " + fields + " where id = " + parkCarOwner.id.ToString();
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


        /// <summary>
        /// 生成 where 条件
        /// </summary>
        /// <returns></returns>
        private string ParseCondition(Model.ParkCarOwner parkCarOwner)
        {
            // Starting with "1=1 " lets every later clause begin with " and". Null or
            // whitespace-only fields add nothing. name and car_no match any substring through like
            // '%…%', time_start and time_end bound a range, and the other fields must match
            // exactly. For example, name "Li" alone gives `1=1  and name like '%Li%'`.
            string pwhere = "1=1 ";
            if (parkCarOwner.time_start != null && parkCarOwner.time_start.Trim() != "")
            {
                pwhere += " and time_start>='" + Escape(parkCarOwner.time_start) + "'";
            }
            if (parkCarOwner.time_end != null && parkCarOwner.time_end.Trim() != "")
            {
                pwhere += " and time_end <='" + Escape(parkCarOwner.time_end) + "'";
            }
            if (parkCarOwner.type != null && parkCarOwner.type.Trim() != "")
            {
                pwhere += " and type='" + Escape(parkCarOwner.type) + "'";
            }

            if (parkCarOwner.name != null && parkCarOwner.name.Trim() != "")
            {
                pwhere += " and name like '%" + Escape(parkCarOwner.name) + "%'";
            }
            if (parkCarOwner.car_no != null && parkCarOwner.car_no.Trim() != "")
            {
                pwhere += " and car_no like '%" + Escape(parkCarOwner.car_no) + "%'";
            }

            if (parkCarOwner.tel != null && parkCarOwner.tel.Trim() != "")
            {
                pwhere += " and tel='" + Escape(parkCarOwner.tel) + "'";
            }

            if (parkCarOwner.park_num != null && parkCarOwner.park_num.Trim() != "")
            {
                pwhere += " and park_num='" + Escape(parkCarOwner.park_num) + "'";
            }

            if (parkCarOwner.state != null && parkCarOwner.state.Trim() != "")
            {
                pwhere += " and state='" + Escape(parkCarOwner.state) + "'";
            }

            return pwhere;
        }

        /// <summary>
        /// Uses the same condition as Page, so the count matches the rows that paging walks
        /// through. It also resets a non-positive pageNo to 1 on the caller's page object, although
        /// the count itself ignores paging. A null scalar gives 0; otherwise the value is parsed
        /// with int.Parse.
        /// </summary>
        public int Total(Model.ParkCarOwner parkCarOwner, Model.Page page)
        {
            string pwhere = ParseCondition(parkCarOwner);
            if (page.pageNo <= 0)
            {
                page.pageNo = 1;
            }

            string sql = "select count(*) from park_car_owner where " + pwhere;

            log.Info("SQL: " + sql);
            object data = helper.ExecuteScalar(sql);
            if (data == null)
            {
                return 0;
            }

            return int.Parse(data.ToString());
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <returns></returns>
        public List<Model.ParkCarOwner> Page(Model.ParkCarOwner parkCarOwner, Model.Page page)
        {
            try
            {
                string pwhere = ParseCondition(parkCarOwner);

                if (page.pageNo <= 0)
                {
                    page.pageNo = 1;
                }
                //根据查询条件进行拼装，然后 进行分页查询
                int rows = page.pageSize;
                // The offset skips the earlier pages. With pageSize 10 and pageNo 3, offset is 20,
                // and `limit 20,10` returns the 21st to 30th rows in descending id order. A pageNo
                // of 0 or less has already been set to 1 on the caller's object.
                int offset = rows * (page.pageNo - 1);

                string sql = "select * from park_car_owner where " + pwhere + " order by id desc " + " limit " + offset.ToString() + "," + rows.ToString();

                log.Info("SQL: " + sql);
                return helper.Select<Model.ParkCarOwner>(sql);


            }
            catch (Exception ex)
            {
                // On an exception this returns null rather than an empty list, so callers must
                // tell the two apart.
                log.Error("分页查询称重数据异常：" + ex.Message);
            }

            return null;
        }



    }
}
