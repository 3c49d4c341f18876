// Shared body of the camera stand-ins (ZhenshiOCR, HuaxiaOCR): their vendor SDKs and native
// libraries are not available here, so no device can be reached and every IOCR member only logs
// what it was asked to do.
using static ElraRex.Devic.OCR.zhenshi.ZhenshiOCR;

namespace ElraRex.Devic.OCR
{
    public abstract class StandInOCR : IOCR
    {
        public int index { get; set; }
        public int id { get; set; }
        public string ip { get; set; }

        /// <summary>
        /// Names the camera in the log, e.g. "华夏相机(stand-in) 127.0.0.1 通道0".
        /// </summary>
        private readonly string name;

        protected StandInOCR(int id, int index, string ip, string name)
        {
            this.id = id;
            this.index = index;
            this.ip = ip;
            this.name = name;
        }

        private void Log(string what)
        {
            ElraRex.Utils.log.Info(name + "：" + what);
        }

        public void preview() => Log("preview");
        public void closePreview() => Log("closePreview");
        public void loginAndPreview() => Log("loginAndPreview");
        public void loginAndWatch() => Log("loginAndWatch");
        public void loginAndPreviewAndWatch() => Log("loginAndPreviewAndWatch");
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
