/*
 * Drives lights and barriers through the recognition devices in MainVM.ocrList. Green and Red go
 * to every device, while gate calls pick one device by its 1-based position. A setting read at
 * construction turns it into a lights-only controller whose gate calls do nothing.
 */
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Dao;
using ElraRex.Devic.OCR;
using ElraRex.Utils;
using ElraRex.ViewModel;

namespace ElraRex.Service
{
    class SimpleControllerService : IControllerService
    {
        private DictDao dictDao = App._host.Services.GetRequiredService<DictDao>();
        public MainVM mainVM;
        //控制器是否红绿灯类型，是则不会开关闸门
        private static bool simpleController_redgreenlight = false;
        public SimpleControllerService(MainVM mainVM)
        {
            this.mainVM = mainVM;
            if (dictDao.get("simpleController_redgreenlight") == "1")
            {
                simpleController_redgreenlight = true;
            }
        }

        public void Connect()
        {
        }

        public void Green()
        {
            if (mainVM.ocrList == null)
            {
                return;
            }
            foreach (IOCR ocr in mainVM.ocrList)
            {
                ocr.led_out_green_light();
            }
        }

        public void Red()
        {
            if (mainVM.ocrList == null)
            {
                return;
            }
            foreach (IOCR ocr in mainVM.ocrList)
            {
                ocr.led_out_red_light();
            }
        }

        public void OpenGateway(int n)
        {
            if (simpleController_redgreenlight)
            {
                return;
            }
            if (mainVM.ocrList == null || mainVM.ocrList.Count == 0)
            {
                return;
            }
            for (int i=0; i < mainVM.ocrList.Count; i++)
            {
                IOCR ocr = mainVM.ocrList[i];
                // n is 1-based: n = 2 opens the second device, and 0, a negative value or a
                // position beyond the list does nothing.
                if (i + 1 == n)
                {
                    ocr.openGate();
                    return;
                }
            }
        }

        public void CloseGateway(int n)
        {
            // n is reduced modulo 10 first, so 12 acts on the second device through
            // openGate_AlarmOut; OpenGateway applies no such reduction.
            n = n % 10;
            if (simpleController_redgreenlight)
            {
                return;
            }
            if (mainVM.ocrList == null)
            {
                return;
            }
            for (int i = 0; i < mainVM.ocrList.Count; i++)
            {
                IOCR ocr = mainVM.ocrList[i];
                if (i + 1 == n)
                {
                    ocr.openGate_AlarmOut();
                    return;
                }
            }
        }

        /// <summary>
        /// ReadIn and ReadIn4 always report false, whatever the input.
        /// </summary>
        public bool ReadIn(int n)
        {
            return false;
        }

        public bool ReadIn4()
        {
            return false;
        }
    }
}
