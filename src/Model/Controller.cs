/*
 * Describes one controller device and how to reach it: the linked ticket box number, device type,
 * link type, serial port, baud rate, IP address, TCP port and an infrared switch. Each property's
 * setter writes its backing field, which is declared just below the property, and then calls
 * OnPropertyChanged with the property name.
 */
namespace ElraRex.Model
{
    public class Controller : BaseModel
    {
        public int wb_no
        {
            get { return _wb_no; }
            set { _wb_no = value; OnPropertyChanged("wb_no"); }
        }
        private int _wb_no;
        /// <summary>
        /// 设备类型
        /// </summary>
        public string type
        {
            get { return _type; }
            set { _type = value; OnPropertyChanged("type"); }
        }
        private string _type;
        /// <summary>
        /// 联机类型
        /// </summary>
        public string link_type
        {
            get { return _link_type; }
            set { _link_type = value; OnPropertyChanged("link_type"); }
        }
        private string _link_type;
        /// <summary>
        /// 串口号
        /// </summary>
        public string com
        {
            get { return _com; }
            set { _com = value; OnPropertyChanged("com"); }
        }
        private string _com;
        /// <summary>
        /// 波特率
        /// </summary>
        public string baud
        {
            get { return _baud; }
            // The baud rate and port are strings, so converting them to numbers is left to the
            // caller. Null or malformed text is accepted here.
            set { _baud = value; OnPropertyChanged("baud"); }
        }
        private string _baud;
        /// <summary>
        /// 地址 IP地址
        /// </summary>
        public string ip
        {
            get { return _ip; }
            set { _ip = value; OnPropertyChanged("ip"); }
        }
        private string _ip;
        /// <summary>
        /// TCP端口
        /// </summary>
        public string port_str
        {
            get { return _port_str; }
            set { _port_str = value; OnPropertyChanged("port_str"); }
        }
        private string _port_str;
        /// <summary>
        /// 红外状态 1-开  0-关
        /// </summary>
        public int open_infrared
        {
            get { return _open_infrared; }
            set { _open_infrared = value; OnPropertyChanged("open_infrared"); }
        }
        /// <summary>
        /// Starts at 0 (off). wb_no likewise defaults to 0, and the string settings default to
        /// null.
        /// </summary>
        private int _open_infrared = 0;
    }


}
