// Stand-in for the Zhenshi (臻识) plate-recognition camera class. The vendor SDK and its native
// libraries are not available here, so no device can be reached: every member only logs what it
// was asked to do. Written from the callers (IOCR, LedScreenService, MainWindow.InitCarNoOCR).
namespace ElraRex.Devic.OCR.zhenshi
{
    public class ZhenshiOCR : IOCR
    {
        /// <summary>
        /// One line of text for the camera's LED board, as LedScreenService.parseText fills it.
        /// </summary>
        public struct TEXT_CONTEXT
        {
            public byte LID;
            public byte DisMode;
            public byte DelayTime;
            public byte DisTimes;
            public uint TextColor;
            public string Text;
        }

        public int index { get; set; }
        public int id { get; set; }
        public string ip { get; set; }

        private string port;
        private string username;
        private int channelNo;

        /// <summary>
        /// The password is not kept: nothing here logs in.
        /// </summary>
        public ZhenshiOCR(int id, int index, string ip, string port, string username, string password, int channelNo)
        {
            this.id = id;
            this.index = index;
            this.ip = ip;
            this.port = port;
            this.username = username;
            this.channelNo = channelNo;
        }

        private void Log(string what)
        {
            ElraRex.Utils.log.Info("臻识相机(stand-in) " + ip + ":" + port + " 通道" + channelNo + "：" + what);
        }

        public void preview() => Log("preview");
        public void closePreview() => Log("closePreview");
        public void loginAndPreview() => Log("loginAndPreview, user " + username);
        public void loginAndWatch() => Log("loginAndWatch, user " + username);
        public void loginAndPreviewAndWatch() => Log("loginAndPreviewAndWatch, user " + username);
        public void openGate() => Log("openGate");
        public void openGate_AlarmOut() => Log("openGate_AlarmOut");
        public void close() => Log("close");

        public void LED_MuiltLineDisAndPlayVoice(ref TEXT_CONTEXT[] TextContext, string VoiceText, byte SaveFlag, byte showTime)
        {
            int lines = TextContext == null ? 0 : TextContext.Length;
            Log("LED_MuiltLineDisAndPlayVoice, " + lines + " lines, voice \"" + VoiceText + "\", save " + SaveFlag + ", show " + showTime + "s");
        }

        public void LED_PlayVoice(string VoiceText) => Log("LED_PlayVoice \"" + VoiceText + "\"");
        public void led_out_green_light() => Log("led_out_green_light");
        public void led_out_red_light() => Log("led_out_red_light");
        public void manualTrigger() => Log("manualTrigger");

        /// <summary>
        /// No camera, so no picture: always null.
        /// </summary>
        public string capture()
        {
            Log("capture (no picture)");
            return null;
        }
    }
}
