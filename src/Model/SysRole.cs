/*
 * Describes one role: an id, a role name, a creation time and a long list of int members named
 * after features such as user management, orders, database tasks, devices and printing. Only id
 * goes through OnPropertyChanged. Every other member is an auto-property, so changing it raises no
 * notification even though the class derives from BaseModel.
 */
namespace ElraRex.Model
{
    public class SysRole : BaseModel
    {
        private int _id = 0;
        public int id
        {
            get { return _id; }
            // Setting id sends a notification with the name "id" every time, even when the value
            // is unchanged.
            set { _id = value;OnPropertyChanged("id"); }
        }

        /// <summary>
        /// role_name and time are stored as plain text, and nothing here announces later changes to
        /// them.
        /// </summary>
        public string role_name
        {
            get; set;
        }
        /// <summary>
        /// Each of these ints starts at 0. The class does not restrict them to 0 or 1, so any
        /// integer stored is kept as given.
        /// </summary>
        public int user_manage
        {
            get; set;
        }
        public int sys_set
        {
            get;set;
        }
        public int weight_set
        {
            get; set;
        }
        public int pre_set
        {
            get; set;
        }
        public int carno_set
        {
            get; set;
        }
        public int kou_manage
        {
            get;set;
        }
        public int kou_select
        {
            get;set;
        }
        public int log_select
        {
            get;set;
        }
        public int data_select
        {
            get;set;
        }
        public int order_write
        {
            get;set;
        }
        public int order_del
        {
            get;set;
        }
        public int order_update
        {
            get;set;
        }
        public int order_cancel
        {
            get;set;
        }
        public int db_conn
        {
            get;set;
        }
        public int db_backup
        {
            get;set;
        }
        public int db_clear
        {
            get;set;
        }
        public int db_export
        {
            get;set;
        }
        public int device_set
        {
            get;set;
        }
        /// <summary>
        /// 视频设置
        /// </summary>
        public int video_set
        {
            get; set;
        }
        /// <summary>
        /// 语音设置
        /// </summary>
        public int voice_set
        {
            get;set;
        }
        /// <summary>
        /// 其他设备设置
        /// </summary>
        public int other_device
        {
            get;set;
        }
        /// <summary>
        /// 读头设置
        /// </summary>
        public int read_device_set
        {
            get;set;
        }
        /// <summary>
        /// 控制器设置
        /// </summary>
        public int control_device_set
        {
            get;set;
        }
        /// <summary>
        /// 显示屏设置
        /// </summary>
        public int big_screen_set
        {
            get;set;
        }
        public int print_bangdan
        {
            get;set;
        } 
        public int update_bangdan
        {
            get;set;
        }
        public int print_report
        {
            get;set;
        }   
        public string time
        {
            get;set;
        }
    }
}
