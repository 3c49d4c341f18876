/*
 * Records one parking visit as a bindable record: entry lane, time and picture, exit lane, time
 * and picture, owner classification and the charge. Every setter stores its value and raises
 * OnPropertyChanged under the property's own name. Times, durations and amounts are all strings,
 * so any arithmetic on them happens elsewhere after parsing.
 */
using System;

namespace ElraRex.Model
{
    public class ParkRecord : BaseModel
    {
        private int _id;
        private int _park_id; // int 场库ID，取自Park类的id
        private String _park_name; // String 场库名，取自Park类的name
        private String _car_no; // String 车牌号
        private String _car_no_color; // String 车牌号颜色
        private String _channel_in; // String 入口通道，取自ParkChannel类的name
        private String _time_in; // String 入时间
        private String _pic_in; // String 入图片
        private String _channel_out; // String 出口通道，取自ParkChannel类的name
        private String _time_out; // String 出时间
        private String _pic_out; // String 出图片
        private String _car_type; // String 车辆类型，VIP车/普通车/免费车
        private String _car_owner; // String 车主
        private String _car_owner_type; // String 车主类型，员工车/VIP车/普通车/免费车/小黑名单车
        private String _time_park; // String 停车时长，如4小时6分
        private String _money; // String 计费金额，元
        private String _money_real; // String 实收金额，元
        private String _pay_type; // String 支付类型，现金/微信/支付宝
        private String _is_pay; // String 是否缴费，是/否
        private String _time; // String 登记时间
        private String _remarks; // String 备注
        private String _state; // String 逻辑状态

        /// <summary>
        /// PreDataService.getPreData writes into a ParkRecord by reflection, using underscore names
        /// converted from the cloud reply, so renaming any of these properties changes which reply
        /// fields land here.
        /// </summary>
        public int id { get => _id; set { _id = value; OnPropertyChanged("id"); } }
        public int park_id { get => _park_id; set { _park_id = value; OnPropertyChanged("park_id"); } }
        public String park_name { get => _park_name; set { _park_name = value; OnPropertyChanged("park_name"); } }
        public String car_no { get => _car_no; set { _car_no = value; OnPropertyChanged("car_no"); } }
        public String car_no_color { get => _car_no_color; set { _car_no_color = value; OnPropertyChanged("car_no_color"); } }
        public String channel_in { get => _channel_in; set { _channel_in = value; OnPropertyChanged("channel_in"); } }
        /// <summary>
        /// ParkRecordService.isLastSaveCar feeds time_in and time_out to DateTimeOffset.Parse, so a
        /// non-empty value must be parseable date-time text; an empty value is treated as missing
        /// there.
        /// </summary>
        public String time_in { get => _time_in; set { _time_in = value; OnPropertyChanged("time_in"); } }
        public String pic_in { get => _pic_in; set { _pic_in = value; OnPropertyChanged("pic_in"); } }
        public String channel_out { get => _channel_out; set { _channel_out = value; OnPropertyChanged("channel_out"); } }
        public String time_out { get => _time_out; set { _time_out = value; OnPropertyChanged("time_out"); } }
        public String pic_out { get => _pic_out; set { _pic_out = value; OnPropertyChanged("pic_out"); } }
        public String car_type { get => _car_type; set { _car_type = value; OnPropertyChanged("car_type"); } }
        public String car_owner { get => _car_owner; set { _car_owner = value; OnPropertyChanged("car_owner"); } }
        public String car_owner_type { get => _car_owner_type; set { _car_owner_type = value; OnPropertyChanged("car_owner_type"); } }
        public String time_park { get => _time_park; set { _time_park = value; OnPropertyChanged("time_park"); } }
        /// <summary>
        /// Both amounts are text, so comparing or summing charged and collected money needs parsing
        /// first.
        /// </summary>
        public String money { get => _money; set { _money = value; OnPropertyChanged("money"); } }
        public String money_real { get => _money_real; set { _money_real = value; OnPropertyChanged("money_real"); } }
        public String pay_type { get => _pay_type; set { _pay_type = value; OnPropertyChanged("pay_type"); } }
        /// <summary>
        /// Payment status is stored as a word rather than a bool, so filters and bindings must
        /// compare against the exact stored text.
        /// </summary>
        public String is_pay { get => _is_pay; set { _is_pay = value; OnPropertyChanged("is_pay"); } }
        public String time { get => _time; set { _time = value; OnPropertyChanged("time"); } }
        public String remarks { get => _remarks; set { _remarks = value; OnPropertyChanged("remarks"); } }
        public String state { get => _state; set { _state = value; OnPropertyChanged("state"); } }
    }
}
