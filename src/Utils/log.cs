/*
 * Forwards Info, Warn and Error messages to a single NLog logger named ElraRex, whose output the
 * NLog configuration routes by that name.
 */
using NLog;

namespace ElraRex.Utils
{
    /// <summary>
    /// 日志，写入 nlog.config 配置的日志文件
    /// </summary>
    public static class log
    {
        private static readonly Logger logger = LogManager.GetLogger("ElraRex");

        public static void Info(string msg)
        {
            logger.Info(msg);
        }

        public static void Warn(string msg)
        {
            logger.Warn(msg);
        }

        public static void Error(string msg)
        {
            logger.Error(msg);
        }
    }
}
