using System;
using System.Diagnostics;

namespace ElraRex.Utils
{
    public class RtspUtils
    {
        /// <summary>
        /// Runs the bundled ffmpeg to save one frame from the RTSP stream to outPath. Returns
        /// outPath once ffmpeg exits, even if it wrote nothing; null only when starting the process
        /// throws. watermarkText is not used.
        /// </summary>
        public static string capture(string rtspUrl,string outPath,string watermarkText=null)
        {
            string exePath = SystemUtil.BaseDir();
            log.Info("当前根目录：" + exePath);
            // Plain concatenation, so BaseDir must end with a path separator.
            string ffmpegPath = exePath + "Tools\\ffmpeg.exe";
            //进行抓图
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = ffmpegPath,
                    Arguments = $"-timeout 1000000 -rtsp_transport tcp -i \"{rtspUrl}\" -vframes 1 -y \"{outPath}\"",
                    CreateNoWindow = true,
                    UseShellExecute = false
                };
                using (Process process = new Process())
                {
                    process.StartInfo = startInfo;
                    process.Start();
                    // Waits with no limit; ffmpeg's -timeout (microseconds, so one second) is the
                    // only bound on a stalled stream.
                    process.WaitForExit();
                }
                log.Info("抓图已保存到: " + outPath);
                return outPath;
            }
            catch (System.Exception ex)
            {
                log.Error("抓图过程中出现错误: " + ex.Message);
                return null;
            }
        }
    }

   
}
