/*
 * Holds a key/value pair of strings. Each setter stores its value and then reports the property
 * name through OnPropertyChanged.
 */
namespace ElraRex.Model
{
    public class Dict : BaseModel
    {
        private  string _key_str;
        public string key_str 
        {
            get { return _key_str; }
            set { _key_str = value; OnPropertyChanged("key_str"); }
        }
        private  string _value_str;
        public string value_str
        {
            get { return _value_str; }
            set { _value_str = value; OnPropertyChanged("value_str"); }
        }
    }
}
