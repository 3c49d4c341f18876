/*
 * Describes one grid column: its field, display name, sort key and visibility. The integer
 * visibility drives the WPF Visibility value held in visibility2.
 */
using System.Windows;

namespace ElraRex.Model
{
    /// <summary>
    /// DataGrid所有字段显示
    /// </summary>
    public class FieldDisplayDataGrid : BaseModel
    {
        private string _field;
        /// <summary>
        /// 字段名称
        /// </summary>
        public string field
        {
            get { return _field; }
            set { _field = value; OnPropertyChanged("field"); }
        }

        private string _field_name;
        public string field_name
        {
            get { return _field_name; }
            set { _field_name = value; OnPropertyChanged("field_name"); }
        }

        /// <summary>
        /// Until visibility is assigned, this holds the enum default Visible, even though
        /// visibility starts at 0. Setting it directly does not update visibility.
        /// </summary>
        private Visibility _visibility2;
        public Visibility visibility2
        {
            get { return _visibility2; }
            set
            {
                _visibility2 = value; OnPropertyChanged("visibility2");
            }
        }

        private int _visibility = 0;
        public int visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                OnPropertyChanged("visibility");
                // 0 maps to Collapsed, and any other number, negatives included, maps to Visible;
                // for example, 2 gives Visible. The "visibility" notification fires before
                // visibility2 is updated, so a listener that reads visibility2 at that moment sees
                // the old value.
                if (_visibility==0)
                {
                    visibility2 = Visibility.Collapsed;
                }
                else
                {
                    visibility2 = Visibility.Visible;
                }
            }
        }

        private int _order_key;
        /// <summary>
        /// 排序key
        /// </summary>
        public int order_key
        {
            get { return _order_key; }
            set { _order_key = value; OnPropertyChanged("order_key"); }
        }
    }
}
