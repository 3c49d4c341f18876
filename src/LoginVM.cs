/*
 * Holds the bindable state of the login window: the background image path, the user list, the
 * title, the entered credentials and the auto-login settings. Each setter stores the value and
 * then calls OnPropertyChanged with the property's own name, so bound controls refresh. That
 * string must match the property name exactly, or the binding will not update.
 */
using System.Collections.Generic;

namespace ElraRex
{
    public class LoginVM:Model.BaseModel
    {
        private string _bgImg;
        private List<Model.SysUserinfo> _list;
        private string _loginTitle;

        public string bgImg
        {
            get { return _bgImg; }
            set
            {
                _bgImg = value;
                OnPropertyChanged("bgImg");
            }
        }

        /// <summary>
        /// A change is raised only when a new list is assigned. Adding to or removing from the
        /// existing List raises nothing.
        /// </summary>
        public List<Model.SysUserinfo> list
        {
            get { return _list; }
            set
            {
                _list = value;
                OnPropertyChanged("list");
            }
        }

        public string loginTitle
        {
            get { return _loginTitle; }
            set
            {
                _loginTitle = value;
                OnPropertyChanged("loginTitle");
            }
        }

        private string _username;

        public string username
        {
            get { return _username; }
            set { _username = value; OnPropertyChanged("username"); }
        }

        private string _password;

        public string password
        {
            get { return _password; }
            set { _password = value; OnPropertyChanged("password"); }
        }

        private int _auto_start;

        public int auto_start
        {
            get { return _auto_start; }
            set { _auto_start = value; OnPropertyChanged("auto_start"); }
        }

        private int _auto_login;

        /// <summary>
        /// LoginWindow treats this as a flag. Only the value 1 enables the timed auto-login and
        /// makes it save the username, password and delay; any other value leaves it off.
        /// </summary>
        public int auto_login
        {
            get { return _auto_login; }
            set { _auto_login = value; OnPropertyChanged("auto_login"); }
        }

        private int _auto_login_delay_time;

        /// <summary>
        /// Seconds to wait before the automatic login. LoginWindow counts it down one second per
        /// loop, so 0 or a negative value logs in at once.
        /// </summary>
        public int auto_login_delay_time
        {
            get { return _auto_login_delay_time; }
            set { _auto_login_delay_time = value; OnPropertyChanged("auto_login_delay_time"); }
        }

        private string _delay_time_msg;

        public string delay_time_msg
        {
            get { return _delay_time_msg; }
            set { _delay_time_msg = value; OnPropertyChanged("delay_time_msg"); }
        }

        private bool _open_login_page;

        /// <summary>
        /// When true, PageLoad returns before reading any auto-login credentials, so no automatic
        /// login happens.
        /// </summary>
        public bool open_login_page
        {
            get { return _open_login_page; }
            set { _open_login_page = value; OnPropertyChanged("open_login_page"); }
        }


    }
}
