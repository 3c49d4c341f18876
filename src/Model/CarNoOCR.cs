/*
 * Describes one plate-recognition device: its type, network address, login credentials, current
 * state, two on/off switches and the number of the ticket box it is linked to. Every setter stores
 * the value and then calls OnPropertyChanged with its property name, so each assignment produces
 * one notification by name. The switches are plain ints rather than bools, and the port is text,
 * so nothing here checks that values are in range or can be parsed.
 */
namespace ElraRex.Model
{
    public class CarNoOCR : BaseModel
    {
        private int _id = 0;
        /// <summary>
        /// 主键 --ID
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
        private string _type = null;
        /// <summary>
        /// 设备类型
        /// </summary>
        public string type
        {
            get { return _type; }
            set { _type = value; OnPropertyChanged("type"); }
        }
        private string _ip = null;
        /// <summary>
        /// IP地址
        /// </summary>
        public string ip
        {
            get { return _ip; }
            set { _ip = value; OnPropertyChanged("ip"); }
        }
        /// <summary>
        /// The port is kept as a string, so any conversion to a number must happen where it is
        /// used. A null or non-numeric value is not rejected here.
        /// </summary>
        private string _port = null;
        /// <summary>
        /// 端口
        /// </summary>
        public string port
        {
            get { return _port; }
            set { _port = value; OnPropertyChanged("port"); }
        }
        private string _username = null;
        /// <summary>
        /// 登录名
        /// </summary>
        public string username
        {
            get { return _username; }
            set { _username = value; OnPropertyChanged("username"); }
        }
        private string _password = null;
        /// <summary>
        /// 登录密码
        /// </summary>
        public string password
        {
            get { return _password; }
            set { _password = value; OnPropertyChanged("password"); }
        }
        private int _state = 0;
        /// <summary>
        /// 巡牌器状态
        /// </summary>
        public int state
        {
            get { return _state; }
            set { _state = value; OnPropertyChanged("state"); }
        }
        /// <summary>
        /// Starts at 0 (off) and accepts any integer, so values other than 1 and 0 pass through
        /// unchanged.
        /// </summary>
        private int _open_infrared = 0;
        /// <summary>
        /// 开启红外 1是开 0是关
        /// </summary>
        public int open_infrared
        {
            get { return _open_infrared; }
            set { _open_infrared = value; OnPropertyChanged("open_infrared"); }
        }
        private string _update_time = null;
        /// <summary>
        /// 状态更新时间
        /// </summary>
        public string update_time
        {
            get { return _update_time; }
            set { _update_time = value; OnPropertyChanged("update_time"); }
        }
        /// <summary>
        /// Follows the same 1/0 convention as open_infrared and starts at 0, which means preview is
        /// off.
        /// </summary>
        private int _is_preview = 0; 
        /// <summary>
        /// 预览画面 1-开启 0-关闭
        /// </summary>
        public int is_preview
        {
            get
            {
                return _is_preview;
            }
            set
            {
                _is_preview = value;
                OnPropertyChanged("is_preview"); 
            }
        }

        /// <summary>
        /// Has no initializer, so it holds 0 until a ticket box number is assigned.
        /// </summary>
        private int _wb_no;
        /// <summary>
        /// 关联票箱号
        /// </summary>
        public int wb_no
        {
            get
            {
                return _wb_no;
            }
            set
            {
                _wb_no = value;
                OnPropertyChanged("wb_no");
            }
        }

    }
}
