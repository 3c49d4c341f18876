/*
 * Key–value settings store over the local SQLite dict table, using the helper shared by LocalDao
 * subclasses. put writes through InsertOrUpdate, which looks the key up first and then inserts or
 * updates. get returns the stored value, or null when the key has no row.
 */
using ElraRex.Model;
using ElraRex.Utils;
using System.Collections.Generic;
using System.Linq;

namespace ElraRex.Dao
{
    /// <summary>
    /// SQLite字典表操作
    /// </summary>
    public class DictDao : LocalDao
    {
        /// <summary>
        /// Doubles single quotes for SQLite literals. Null concatenates as empty text, so a null
        /// key or value is stored and matched as ''.
        /// </summary>
        private static string EscapeValue(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        public Dict SelectByKey(string key_str)
        {
            // Exact key match with no logging. When several rows share a key the first one
            // returned is used, and no row gives null.
            string sql = "select * from dict where key_str ='" + EscapeValue(key_str) + "'";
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
            // key_str is reassigned to its own value, so only value_str really changes, and it
            // changes on every row holding that key.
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
            // Whether to insert or update is decided by a separate read made before the write.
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
            // Null here means no row exists for the key.
            if (dict == null) {
                return null;
            }
            return dict.value_str;
        }

    }
}
