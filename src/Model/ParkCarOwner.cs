/*
 * Holds one registered vehicle owner as a bindable record. Each property setter stores the value
 * and then raises OnPropertyChanged with that property's own name, so views bound through
 * BaseModel refresh. ParkCarOwnerService reads type and state from these records to decide whether
 * a plate counts as VIP or staff.
 */
using System;

namespace ElraRex.Model
{
    public class ParkCarOwner : BaseModel
    {
        private int _id;
        private String _type; // String 类型，如 月租车、VIP车、免费车、小黑名单车、员工车
        private String _name; // String 车主名
        private String _car_no; // String 车牌号
        private String _tel; // String 车主电话
        private String _time_start; // String 月租起始时间
        private String _time_end; // String 月租截至时间
        private String _park_num; // String 停车场划位置号
        private String _remark; // String 备注
        private String _time; // String 登记时间
        private String _state; // String 状态

        /// <summary>
        /// Every assignment raises the change notification, even when the new value equals the old
        /// one.
        /// </summary>
        public int id { get => _id; set { _id = value; OnPropertyChanged("id"); } }
        public String type { get => _type; set { _type = value; OnPropertyChanged("type"); } }
        public String name { get => _name; set { _name = value; OnPropertyChanged("name"); } }
        public String car_no { get => _car_no; set { _car_no = value; OnPropertyChanged("car_no"); } }
        public String tel { get => _tel; set { _tel = value; OnPropertyChanged("tel"); } }
        /// <summary>
        /// Rental start and end are kept as text, and nothing here parses them or checks that
        /// time_end comes after time_start.
        /// </summary>
        public String time_start { get => _time_start; set { _time_start = value; OnPropertyChanged("time_start"); } }
        public String time_end { get => _time_end; set { _time_end = value; OnPropertyChanged("time_end"); } }
        public String park_num { get => _park_num; set { _park_num = value; OnPropertyChanged("park_num"); } }
        public String remark { get => _remark; set { _remark = value; OnPropertyChanged("remark"); } }
        public String time { get => _time; set { _time = value; OnPropertyChanged("time"); } }
        public String state { get => _state; set { _state = value; OnPropertyChanged("state"); } }
    }
}
