using static ElraRex.Devic.OCR.zhenshi.ZhenshiOCR;

namespace ElraRex.Devic.OCR
{
    // 车牌识别相机接口
    public interface IOCR
    {

        int index { get; set; }


        /// <summary>
        /// Both index and id are read-write, so implementations must let callers reassign them
        /// after construction.
        /// </summary>
        int id
        {
            get;
            set;
        }


        string ip
        {
            get;
            set;
        }


        /// <summary>
        /// 预览
        /// </summary>
        void preview();

        /// <summary>
        /// 关闭预览
        /// </summary>
        void closePreview();

        /// <summary>
        /// 登录设备并预览
        /// </summary>
        void loginAndPreview();

        /// <summary>
        /// 登录设备并实时布控
        /// </summary>
        void loginAndWatch();

        /// <summary>
        /// 登录设备、预览并布控
        /// </summary>
        void loginAndPreviewAndWatch();


        /// <summary>
        /// 开闸
        /// </summary>
        void openGate();

        /// <summary>
        /// 报警开启
        /// </summary>
        void openGate_AlarmOut();

        /// <summary>
        /// 关闭设备
        /// </summary>
        void close();

        /// <summary>
        /// LED显示车牌并播放语音。
        /// </summary>
        /// <param name="TextContext"></param>
        /// <param name="VoiceText"></param>
        /// <param name="SaveFlag"></param>
        /// <param name="showTime"></param>
        void LED_MuiltLineDisAndPlayVoice(ref TEXT_CONTEXT[] TextContext, string VoiceText, byte SaveFlag, byte showTime);

        /// <summary>
        /// 语音播放
        /// </summary>
        /// <param name="VoiceText"></param>
        void LED_PlayVoice(string VoiceText);

        /// <summary>
        /// 绿灯
        /// </summary>
        void led_out_green_light();

        /// <summary>
        /// 红灯
        /// </summary>
        void led_out_red_light();

        /// <summary>
        /// 手动触发抓拍
        /// </summary>
        void manualTrigger();

        /// <summary>
        /// 抓拍并返回文件存放路径
        /// </summary>
        /// <returns></returns>
        string capture();
    }



}
