// Stand-in for the Huaxia (华夏) plate-recognition camera class. The vendor SDK and its native
// libraries are not available here, so no device can be reached: every member only logs what it
// was asked to do. Written from the callers (IOCR, MainWindow.InitCarNoOCR).
using ElraRex.Devic.OCR;
using static ElraRex.Devic.OCR.zhenshi.ZhenshiOCR;

namespace QQWeightAuto.Devic.OCR.huaxia
{
    public class HuaxiaOCR : IOCR
    {
        public int index { get; set; }
        public int id { get; set; }
        public string ip { get; set; }

        private int channelNo;

        public HuaxiaOCR(int id, int index, string ip, int channelNo)
        {
            this.id = id;
            this.index = index;
            this.ip = ip;
            this.channelNo = channelNo;
        }

        private void Log(string what)
        {
            ElraRex.Utils.log.Info("华夏相机(stand-in) " + ip + " 通道" + channelNo + "：" + what);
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
