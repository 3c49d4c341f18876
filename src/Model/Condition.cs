/*
 * Carries the filter values for a record search: a time type, a start and end time, a vehicle
 * state, a plate number, an owner name and remarks, all as strings. The constructor seeds a
 * one-year window and sets time_type and state to "全部". The three text filters stay null.
 */
using System;

namespace ElraRex.Model
{
    /// <summary>
    /// Marks the class for runtime serialization of its fields.
    /// </summary>
    [Serializable]
    public class Condition : BaseModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Condition()
        {
            time_type = "全部";
            // The defaults go through the property setters, so each one also triggers
            // OnPropertyChanged. The start is 365 days before now, cut to yyyy-MM-dd and padded
            // with " 00:00:00". The end is today padded with " 23:59:59", so both boundary days
            // are covered in full. DateTime.Now is read separately for each line, so a call that
            // straddles midnight can shift one end by a day.
            time_start = DateTime.Now.AddDays(-365).ToString("yyyy-MM-dd")+" 00:00:00";
            time_end = DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59";
            state = "全部";
        }
        private string _time_type;
        /// <summary>
        /// 时间类型
        /// </summary>
        public string time_type
        {
            get { return _time_type; }
            set { _time_type = value; OnPropertyChanged("time_type"); }
        }
        private string _time_start;
        /// <summary>
        /// 开始时间
        /// </summary>
        public string time_start
        {
            get { return _time_start; }
            set { _time_start = value; OnPropertyChanged("time_start"); }
        }
        private string _time_end;
        /// <summary>
        /// 结束时间
        /// </summary>
        public string time_end
        {
            get { return _time_end; }
            set { _time_end = value; OnPropertyChanged("time_end"); }
        }
        private string _state;
        /// <summary>
        /// 车辆状态
        /// </summary>
        public string state
        {
            get { return _state; }
            set { _state = value; OnPropertyChanged("state"); }
        }
        private string _car_no;
        /// <summary>
        /// 车牌号
        /// </summary>
        public string car_no
        {
            get { return _car_no; }
            set { _car_no = value; OnPropertyChanged("car_no"); }
        }
        private string _car_owner;
        /// <summary>
        /// 车主姓名
        /// </summary>
        public string car_owner
        {
            get { return _car_owner; }
            set { _car_owner = value; OnPropertyChanged("car_owner"); }
        }
        private string _remarks;
        /// <summary>
        /// 备注信息
        /// </summary>
        public string remarks
        {
            get { return _remarks; }
            set { _remarks = value; OnPropertyChanged("remarks"); }
        }
    }
}
