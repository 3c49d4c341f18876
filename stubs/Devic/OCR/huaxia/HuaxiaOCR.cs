// Stand-in for the Huaxia (华夏) plate-recognition camera class. The vendor SDK and its native
// libraries are not available here, so no device can be reached: every member only logs what it
// was asked to do (StandInOCR). Written from the callers (IOCR, MainWindow.InitCarNoOCR).
using ElraRex.Devic.OCR;

namespace QQWeightAuto.Devic.OCR.huaxia
{
    public class HuaxiaOCR : StandInOCR
    {
        public HuaxiaOCR(int id, int index, string ip, int channelNo)
            : base(id, index, ip, "华夏相机(stand-in) " + ip + " 通道" + channelNo)
        {
        }
    }
}
