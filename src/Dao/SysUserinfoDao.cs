/*
 * Reads and writes the sys_userinfo table through the inherited helper and log, with text values
 * passed through Escape. Lookups are by username or role, and one of them excludes a given id.
 * Insert and Update write username, password, role_id and a time stamp taken from the local clock.
 * Every statement that carries a password is logged with ****** in place of the password value.
 */
using System.Collections.Generic;
using System;
using ElraRex.Utils;

namespace ElraRex.Dao
{
    public class SysUserinfoDao : MysqlDao
    {
        /// <summary>
        /// 转义 SQL 字符串中的特殊字符
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        public void UpdatePassword(string username, string password)
        {
            // The real password goes only into the executed statement. The logged copy is rebuilt
            // separately with ****** in its place.
            string sql = "update sys_userinfo set password='" + Escape(password) + "' where username='" + Escape(username) + "'"; ;
            log.Info("update sys_userinfo set password='******' where username='" + Escape(username) + "'");
            helper.ExecuteNonQuery(sql);
        }


        public List<Model.SysUserinfo> Select()
        {
            string sql = "select * from sys_userinfo";
            log.Info(sql);
            return helper.Select<Model.SysUserinfo>(sql);

        }


        public List<Model.SysUserinfo> SelectByRoleId(int id)
        {
            string sql = "select * from sys_userinfo where role_id=" + id.ToString();
            log.Info(sql);
            return helper.Select<Model.SysUserinfo>(sql);
        }

        public Model.SysUserinfo SelectOne(string username)
        {
            string sql = "select * from sys_userinfo where username='" + Escape(username) + "'";
            log.Info(sql);
            List<Model.SysUserinfo> list = helper.Select<Model.SysUserinfo>(sql);

            // Returns the first matching row, or null when the list is empty.
            if (list.Count > 0)
            {
                return list[0];
            }

            return null;


        }


        public Model.SysUserinfo SelectOneNoMe(string username, int userId)
        {
            // Excludes the row whose id equals userId, so a non-null result means some other row
            // already uses this username.
            string sql = "select * from sys_userinfo where username='" + Escape(username) + "' and id !=" + userId.ToString();
            log.Info(sql);
            List<Model.SysUserinfo> list = helper.Select<Model.SysUserinfo>(sql);

            if (list.Count > 0)
            {
                return list[0];
            }

            return null;


        }



        public void Insert(Model.SysUserinfo userinfo)
        {
            // Lists the columns explicitly, so id is not written. time is the current local time
            // formatted as yyyy-MM-dd HH:mm:ss, and role_id is written as an unquoted number.
            string fields = "username, password, role_id, time";
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string values =  "'" + Escape(userinfo.username) + "', '" + Escape(userinfo.password) + "'," + userinfo.role_id.ToString() + ", '" + time + "'";

            string sql = "insert into sys_userinfo(" + fields + ") values(" + values + ")";
            log.Info("insert into sys_userinfo(" + fields + ") values('" + Escape(userinfo.username) + "', '******'," + userinfo.role_id.ToString() + ", '" + time + "')");
            helper.ExecuteNonQuery(sql);
        }

        public void Update(Model.SysUserinfo userinfo)
        {
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Overwrites all four columns every time: password is written even when unchanged, and
            // time is reset to now.
            string fields = "username = '" + Escape(userinfo.username) + "', password = '" + Escape(userinfo.password)  + "', role_id = " + userinfo.role_id.ToString() + ", time = '" + time +"'";

            string sql = "update sys_userinfo set " + fields + " where id = " + userinfo.id.ToString();
            log.Info("update sys_userinfo set username = '" + Escape(userinfo.username) + "', password = '******', role_id = " + userinfo.role_id.ToString() + ", time = '" + time + "' where id = " + userinfo.id.ToString());
            helper.ExecuteNonQuery(sql);
        }

        public void Delete(int userinfoId)
        {
            string sql = "delete from sys_userinfo where id = " + userinfoId.ToString();
            log.Info(sql);
            helper.ExecuteNonQuery(sql);
        }



    }
}
