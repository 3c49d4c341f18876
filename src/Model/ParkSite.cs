/*
 * Describes one parking site: its name, address, person in charge, phone, space count, free
 * minutes, creation time and a state code. Each setter writes its field and then passes the
 * property name to OnPropertyChanged. Every assignment therefore produces a notification, even one
 * that repeats the current value.
 */
namespace ElraRex.Model
{
    public class ParkSite : BaseModel
    {
        private int _id = 0;
        /// <summary>
        /// 主键 --ID
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value;OnPropertyChanged("id"); }
        }
        private string _name = null;
        /// <summary>
        /// 停车场名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("name"); }
        }
        private string _address = null;
        /// <summary>
        /// 车场地址
        /// </summary>
        public string address
        {
            get { return _address; }
            set { _address = value; OnPropertyChanged("address"); }
        }
        private string _head = null;
        /// <summary>
        /// 负责人
        /// </summary>
        public string head
        {
            get { return _head; }
            set { _head = value; OnPropertyChanged("head"); }
        }
        private string _tel = null;
        /// <summary>
        /// 联系电话
        /// </summary>
        public string tel
        {
            get { return _tel; }
            set { _tel = value; OnPropertyChanged("tel"); }
        }
        /// <summary>
        /// The space count is a string rather than a number, so any arithmetic needs parsing where
        /// the value is used. Non-numeric text is not rejected here.
        /// </summary>
        private string _space_num = null;
        /// <summary>
        /// 车位数量
        /// </summary>
        public string space_num
        {
            get { return _space_num; }
            set { _space_num = value; OnPropertyChanged("space_num"); }
        }
        /// <summary>
        /// Also held as text, and a null or empty value is stored as given.
        /// </summary>
        private string _free_minute = null;
        /// <summary>
        /// 免费分钟数
        /// </summary>
        public string free_minute
        {
            get { return _free_minute; }
            set { _free_minute = value; OnPropertyChanged("free_minute"); }
        }
        /// <summary>
        /// The creation time is plain text, so its format is whatever the caller writes.
        /// </summary>
        private string _time = null;
        /// <summary>
        /// 创建时间
        /// </summary>
        public string time
        {
            get { return _time; }
            set { _time = value; OnPropertyChanged("time"); }
        }
        /// <summary>
        /// Starts at 0 and takes any integer; no range is enforced here.
        /// </summary>
        private int _state = 0;
        /// <summary>
        /// 状态
        /// </summary>
        public int state
        {
            get { return _state; }
            set { _state = value; OnPropertyChanged("state"); }
        }


    }
}
