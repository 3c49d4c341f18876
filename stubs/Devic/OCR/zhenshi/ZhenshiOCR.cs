// Stand-in for the Zhenshi (臻识) plate-recognition camera class. The vendor SDK and its native
// libraries are not available here, so no device can be reached: every member only logs what it
// was asked to do (StandInOCR). Written from the callers (IOCR, LedScreenService, MainWindow.InitCarNoOCR).
namespace ElraRex.Devic.OCR.zhenshi
{
    public class ZhenshiOCR : StandInOCR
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

        /// <summary>
        /// The password is not kept: nothing here logs in.
        /// </summary>
        public ZhenshiOCR(int id, int index, string ip, string port, string username, string password, int channelNo)
            : base(id, index, ip, "臻识相机(stand-in) " + ip + ":" + port + " 用户" + username + " 通道" + channelNo)
        {
        }
    }
}
