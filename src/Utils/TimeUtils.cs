/*
 * Formats the current local time as text and renders the difference between two such texts.
 */
using System;

namespace ElraRex.Utils
{
    public class TimeUtils
    {
        /// <summary>
        /// 当前时间，格式 yyyy-MM-dd HH:mm:ss（记录和查询都按此文本比较）
        /// </summary>
        public static string getCurrentTime()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 两个时间之差，如：4小时6分
        /// </summary>
        public static string countDiff(string start, string end)
        {
            TimeSpan span = DateTime.Parse(end) - DateTime.Parse(start);
            // Hours are the truncated total, so spans longer than a day stay in hours: 26.5 hours
            // gives 26小时30分.
            return (int)span.TotalHours + "小时" + span.Minutes + "分";
        }
    }
}
