/*
 * Holds one operation-log record: an order number, the operator, a time, an operation type, and
 * the data before and after the change. All of these are strings except the integer id. Each
 * setter stores the value and then passes the property's own name to the inherited
 * OnPropertyChanged, so every assignment produces one notification by name.
 */
namespace ElraRex.Model
{
    public class BlackBox : BaseModel
    {
        private int _id = 0;
        /// <summary>
        /// 主键 --ID
        /// </summary>
        public int id
        {
            get { return _id; }
            // The setter notifies even when the new value equals the old one. The name literal is
            // not compiler-checked, so renaming the property means editing this string too.
            set { _id = value; OnPropertyChanged("id"); }
        }
        private string _no = null;
        /// <summary>
        /// 操作订单号
        /// </summary>
        public string no
        {
            get { return _no; }
            set { _no = value; OnPropertyChanged("no"); }
        }
        private string _operater = null;
        /// <summary>
        /// 操作人
        /// </summary>
        public string operater
        {
            get { return _operater; }
            set { _operater = value; OnPropertyChanged("operater"); }
        }
        private string _time = null;
        /// <summary>
        /// 操作时间
        /// </summary>
        public string time
        {
            get { return _time; }
            // The time is plain text, so no date format is enforced here.
            set { _time = value; OnPropertyChanged("time"); }
        }
        private string _active = null;
        /// <summary>
        /// 操作类型
        /// </summary>
        public string active
        {
            get { return _active; }
            set { _active = value; OnPropertyChanged("active"); }
        }
        private string _do_pre = null;
        /// <summary>
        /// 更改数据
        /// </summary>
        public string do_pre
        {
            get { return _do_pre; }
            set { _do_pre = value; OnPropertyChanged("do_pre"); }
        }
        private string _do_after = null;
        /// <summary>
        /// 更改后数据
        /// </summary>
        public string do_after
        {
            get { return _do_after; }
            set { _do_after = value; OnPropertyChanged("do_after"); }
        }


    }
}
