/*
 * Plain holder for a first time, a last time and a count. Its auto-properties raise no change
 * notifications.
 */
namespace ElraRex.Model
{
    public class Date
    {
        public string first_time
        {
            get;set;
        }
        public string last_time
        {
            get;set;
        }

        public int times
        {
            get;set;
        }

    }
}
