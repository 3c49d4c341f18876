/*
 * Describes one blacklist entry keyed by a long id, with a plate number, an optional linked card
 * number and a creation time stored as text. Each setter stores its value and reports the property
 * name through OnPropertyChanged.
 */
namespace ElraRex.Model
{
    public class BlackList : BaseModel
    {
        private long _id = 0;
        /// <summary>
        /// 主键 --ID
        /// </summary>
        public long id
        {
            get { return _id; }
            // Unlike the int ids in the other models, this id is a long.
            set { _id = value; OnPropertyChanged("id"); }
        }
        private string _car_no = null;
        /// <summary>
        /// 车牌号
        /// </summary>
        public string car_no
        {
            get { return _car_no; }
            set { _car_no = value; OnPropertyChanged("car_no"); }
        }
        private string _card_no = null;
        /// <summary>
        /// 关联卡片号（暂保留）
        /// </summary>
        public string card_no
        {
            get { return _card_no; }
            set { _card_no = value; OnPropertyChanged("card_no"); }
        }
        private string _time = null;
        /// <summary>
        /// 创建时间
        /// </summary>
        public string time
        {
            get { return _time; }
            set { _time = value; OnPropertyChanged("time"); }
        }


    }
}
