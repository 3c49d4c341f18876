/*
 * Describes one entry or exit lane as a bindable record, and each setter stores its value and then
 * raises OnPropertyChanged with the matching name. park_id ties the lane to its site, and
 * ParkSiteAndChannel groups these lanes under that site.
 */
using System;

namespace ElraRex.Model
{
    public class ParkChannel : BaseModel
    {

        private int _id;
        private int _park_id; // int 场库ID，取自Park类的ids
        private String _park; // String 所属停车场
        private String _name; // String 通道名称，全场唯一
        private String _in_out; // String 场库类型，入口/出口枚举
        private String _ocr_type; // String OCR类型，含锡城/扬州/卓目/艾睿
        private String _ocr_ip; // String OCR设备地址
        private String _time; // String 登记时间
        private String _car_no; // String 最近识别车牌
        private String _car_no_color; // String 最近识别车牌号颜色
        private String _img_path; // String 图片路径
        private String _state_curr; // String 状态流
        private int _state; // int 状态标识

        public int id { get => _id; set { _id = value; OnPropertyChanged("id"); } }
        public int park_id { get => _park_id; set { _park_id = value; OnPropertyChanged("park_id"); } }
        public String park { get => _park; set { _park = value; OnPropertyChanged("park"); } }
        /// <summary>
        /// The string passed to OnPropertyChanged must stay identical to the property name, because
        /// WPF bindings match on that text and a mismatch leaves bound views showing the old value.
        /// </summary>
        public String name { get => _name; set { _name = value; OnPropertyChanged("name"); } }
        public String in_out { get => _in_out; set { _in_out = value; OnPropertyChanged("in_out"); } }
        public String ocr_type { get => _ocr_type; set { _ocr_type = value; OnPropertyChanged("ocr_type"); } }
        public String ocr_ip { get => _ocr_ip; set { _ocr_ip = value; OnPropertyChanged("ocr_ip"); } }
        public String time { get => _time; set { _time = value; OnPropertyChanged("time"); } }
        public String car_no { get => _car_no; set { _car_no = value; OnPropertyChanged("car_no"); } }
        public String car_no_color { get => _car_no_color; set { _car_no_color = value; OnPropertyChanged("car_no_color"); } }

        public String img_path { get => _img_path; set { _img_path = value; OnPropertyChanged("img_path"); } }
        public String state_curr { get => _state_curr; set { _state_curr = value; OnPropertyChanged("state_curr"); } }
        /// <summary>
        /// state is an int while state_curr is text; they are set separately, and nothing in this
        /// class keeps the two in step.
        /// </summary>
        public int state { get => _state; set { _state = value; OnPropertyChanged("state"); } }
    }
}
