/*
 * Records one login: an id, username, role name, device and time as text. Its plain
 * auto-properties raise no change notifications.
 */
namespace ElraRex.Model
{
    public class LogLogin
    {
        public int id
        {
            get;set;
        }

        public string username
        {
            get; set;
        }
        public string role_name
        {
            get; set;
        }
        public string device
        {
            get;set;
        }
        public string time
        {
            get;set;
        }
    }
}
