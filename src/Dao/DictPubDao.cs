/*
 * The same key–value store pattern, but on the dict table of the shared MySQL database through
 * MysqlDao's static helper, with MySQL escaping. put goes through InsertOrUpdate, a lookup
 * followed by an insert or an update. get returns the stored value, or null when the key is
 * missing. Unlike the SQLite version, the lookup is also logged.
 */
using ElraRex.Model;
using ElraRex.Utils;
using MySql.Data.MySqlClient;
using System.Collections.Generic;
using System.Linq;

namespace ElraRex.Dao
{
    /// <summary>
    /// MySQL字典表操作
    /// </summary>
    public class DictPubDao : MysqlDao
    {
        /// <summary>
        /// Escapes with MySqlHelper.EscapeString. Null concatenates as empty text, so a null key or
        /// value becomes ''.
        /// </summary>
        private static string EscapeValue(object value)
        {
            return value == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value.ToString());
        }

        public Dict SelectByKey(string key_str)
        {
            string sql = "select * from dict where key_str ='" + EscapeValue(key_str) + "'";
            log.Info(sql);
            // The first matching row is used, and no match gives null, which InsertOrUpdate treats
            // as "insert".
            List<Dict> list = helper.Select<Dict>(sql);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        //插入
        public void Insert(Dict dict)
        {
            string sql = "insert into dict(key_str, value_str) values('" + EscapeValue(dict.key_str) + "', '" + EscapeValue(dict.value_str) + "')";
            log.Info(sql);
            helper.ExecuteNonQuery(sql);
        }

        public void Update(Dict dict)
        {
            // Setting key_str to its own value leaves the key unchanged. Only value_str changes,
            // on every row with that key.
            string sql = "update dict set key_str ='" + EscapeValue(dict.key_str) + "', value_str ='" + EscapeValue(dict.value_str) + "' where key_str = '" + EscapeValue(dict.key_str) + "'";
            log.Info(sql);
            helper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 插入或修改
        /// </summary>
        /// <param name="dict"></param>
        public void InsertOrUpdate(Dict dict)
        {
            // The read and the write are separate statements, so existence is checked before the
            // write happens.
            if (SelectByKey(dict.key_str) == null)
            {
                Insert(dict);
            }
            else
            {
                Update(dict);
            }
        }


        public void put(string key_str, string value_str)
        {
            Dict dict = new Dict();
            dict.key_str = key_str;
            dict.value_str = value_str;
            InsertOrUpdate(dict);
        }

        public string get(string key_str)
        {
            Dict dict = SelectByKey(key_str);
            // Null means the key has no row.
            if (dict == null)
            {
                return null;
            }
            return dict.value_str;
        }

    }
}
