/*
 * Holds system-wide settings: a module name and mode, picture storage paths, weighing parameters,
 * site and print titles, a countdown, and a group of auto-mode timings with print and keyboard
 * options. The weighing parameters are unit, stable time, minimum read time, decimal point, a
 * valid weight and a difference weight. Each property setter writes its backing field and then
 * calls OnPropertyChanged with the property name, so every assignment is announced by name.
 */
namespace ElraRex.Model
{
    public class SysSet : BaseModel
    {
        /// <summary>
        /// The constructor sets nothing, so every setting keeps its type default. Code that reads
        /// settings before they are loaded gets 0 or null.
        /// </summary>
        public SysSet()
        {
        }

        private string _name;
        /// <summary>
        ///模块名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value;OnPropertyChanged("name"); }
        }

        private string _model;
        /// <summary>
        /// 模式
        /// </summary>
        public string model
        {
            get { return _model; }
            set { _model = value;OnPropertyChanged("model"); }
        }

        private string _pic_store_site;
        /// <summary>
        /// 图片存储地址
        /// </summary>
        public string pic_store_site
        {
            get { return _pic_store_site; }
            set { _pic_store_site =value;OnPropertyChanged("pic_store_site"); }
        }

        private string _pic_path;
        /// <summary>
        /// 临时图片存放地址
        /// </summary>
        public string pic_path
        {
            get { return _pic_path; }
            set { _pic_path = value;OnPropertyChanged("pic_path"); }
        }
        private string _weight_unit;
        /// <summary>
        /// 重量单位
        /// </summary>
        public string weight_unit
        {
            get { return _weight_unit; }
            set { _weight_unit = value;OnPropertyChanged("weight_unit"); }
        }

        /// <summary>
        /// No unit is given here for this int or for weight_read_min_time, and both start at 0.
        /// </summary>
        private int _weight_stable_time;
        /// <summary>
        /// 重量稳定时间
        /// </summary>
        public int weight_stable_time
        {
            get { return _weight_stable_time; }
            set { _weight_stable_time =value;OnPropertyChanged("weight_stable_time"); }
        }

        private int _weight_read_min_time;
        /// <summary>
        /// 读磅最小时间
        /// </summary>
        public int weight_read_min_time
        {
            get { return _weight_read_min_time; }
            set { _weight_read_min_time = value;OnPropertyChanged("weight_read_min_time"); }
        }

        /// <summary>
        /// The decimal-point setting is kept as a string, so any digit count must be parsed where
        /// it is used.
        /// </summary>
        private string _weight_xiaoshudian;
        /// <summary>
        /// 小数点
        /// </summary>
        public string weight_xiaoshudian
        {
            get { return _weight_xiaoshudian; }
            set { _weight_xiaoshudian = value;OnPropertyChanged("weight_xiaoshudian"); }
        }

        /// <summary>
        /// weight_valid and cha use decimal, which avoids binary rounding on weight values. Both
        /// start at 0.
        /// </summary>
        private decimal _weight_valid;
        /// <summary>
        /// 重量有效值
        /// </summary>
        public decimal weight_valid
        {
            get { return _weight_valid; }
            set { _weight_valid = value;OnPropertyChanged("weight_valid"); }
        }

        private decimal _cha;
        /// <summary>
        /// 数制差重量
        /// </summary>
        public decimal cha
        {
            get { return _cha; }
            set { _cha = value;OnPropertyChanged("cha"); }
        }

        /// <summary>
        /// no_pre and auto_model carry no description. Like the other strings, they start as null.
        /// </summary>
        private string _no_pre;
        public string no_pre
        {
            get { return _no_pre; }
            set { _no_pre = value;OnPropertyChanged("no_pre"); }
        }
        private string _com_name;
        /// <summary>
        /// 当前车场名称
        /// </summary>
        public string com_name
        {
            get { return _com_name; }
            set { _com_name = value;OnPropertyChanged("com_name"); }
        }
        private string _main_title;
        /// <summary>
        /// 打印的标题
        /// </summary>
        public string main_title
        {
            get { return _main_title; }
            set { _main_title = value; OnPropertyChanged("main_title"); }
        }
        /// <summary>
        /// The countdown is an int starting at 0, and no unit or lower bound is enforced.
        /// </summary>
        private int _daojishi;
        /// <summary>
        /// 倒计时
        /// </summary>
        public int daojishi
        {
            get { return _daojishi; }
            set { _daojishi = value; OnPropertyChanged("daojishi"); }
        }
        private string _auto_model;
        public string auto_model
        {
            get { return _auto_model; }
            set { _auto_model = value; OnPropertyChanged("auto_model"); }
        }
        /// <summary>
        /// 自动模式自动开启业务等待时间[单位秒] 插入预约单需要的时间
        /// </summary>
        private int _auto_start_timeout;
        /// <summary>
        /// The summary for this property sits on the backing field above it. The value is a wait in
        /// seconds and defaults to 0.
        /// </summary>
        public int auto_start_timeout
        {
            get { return _auto_start_timeout; }
            set { _auto_start_timeout = value; OnPropertyChanged("auto_start_timeout"); }
        }
        /// <summary>
        /// 自动模式下，司机再次过磅的时间范围[单位秒]
        /// </summary>
        private int _auto_reweight_time;
        /// <summary>
        /// Like the other auto-mode timings it is in seconds per its summary, but nothing here
        /// checks that it is positive.
        /// </summary>
        public int auto_reweight_time
        {
            get { return _auto_reweight_time; }
            set { _auto_reweight_time =value; OnPropertyChanged("auto_reweight_time"); }
        }

        /// <summary>
        /// 未知车辆超过X分钟后,自动判断为二次过磅
        /// </summary>
        private int _auto_secondweight_time;
        /// <summary>
        /// Its summary gives minutes, unlike the seconds used by the two timings above, so it must
        /// be converted before it is compared with them.
        /// </summary>
        public int auto_secondweight_time
        {
            get { return _auto_secondweight_time; }
            set { _auto_secondweight_time = value; OnPropertyChanged("auto_secondweight_time"); }
        }
        /// <summary>
        /// 延迟几秒清空业务,比如司机取小票等操作
        /// </summary>
        public int auto_delay_init_time
        {
            // Here the backing field sits below the property, as it does for auto_print_type and
            // keyboard_show. The placement does not change behaviour.
            get { return _auto_delay_init_time; }
            set { _auto_delay_init_time = value; OnPropertyChanged("auto_delay_init_time"); }
        }
        private int _auto_delay_init_time;
        /// <summary>
        /// 打印方式
        /// </summary>
        public string auto_print_type
        {
            // The print method is free text, and no set of allowed values is defined here.
            get { return _auto_print_type; }
            set { _auto_print_type = value;OnPropertyChanged("auto_print_type"); }
        }
        private string _auto_print_type;
        /// <summary>
        /// 键盘显示设置
        /// </summary>
        public int keyboard_show
        {
            get
            {
                return _keyboard_show;
            }
            set
            {
                // keyboard_show is an int starting at 0; any integer is stored and announced as
                // given.
                _keyboard_show = value;
                OnPropertyChanged("keyboard_show");
            }
        }
        private int _keyboard_show;
    }
}
