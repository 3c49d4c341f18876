/*
 * Describes one user account: an id, username, password, role id, role name and creation time. All
 * members are auto-properties, so none raises change notifications despite deriving from
 * BaseModel. role_name is stored independently of role_id.
 */
namespace ElraRex.Model
{
    public class SysUserinfo : BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id
        {
            get;set;
        }
        /// <summary>
        /// 用户名
        /// </summary>
        public string username
        {
            get;set;
        }
        /// <summary>
        /// 密码
        /// </summary>
        public string password
        {
            get;set;
        }
        /// <summary>
        /// 角色外键
        /// </summary>
        public int role_id
        {
            get;set;
        }
        public string role_name
        {
            get;set;
        }
        public string time
        {
            get;set;
        }
    }
}
