/*
 * Sends text to the LED screens of the recognition devices in MainVM.ocrList, and falls back to
 * the stored welcome text when the screens go stale. SendToOCR2_4 records the last content and its
 * send time. WatchContent runs a background loop that reads those two fields every two seconds and
 * calls SendWelcome once three minutes have passed. parseText turns a comma-separated string into
 * the four line slots that each device call takes.
 */
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Dao;
using ElraRex.Devic.OCR;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using static ElraRex.Devic.OCR.zhenshi.ZhenshiOCR;

namespace ElraRex.Service
{
    public class LedScreenService
    {

        private DictDao dictDao = App._host.Services.GetService<DictDao>();
        private MainVM mainVM = App._host.Services.GetService<MainVM>();
        private MainVM MainVM;
        /// <summary>
        /// content and send_time are written by SendToOCR2_4 and read by the WatchContent task;
        /// SendToOCRTemp2_4 and SendToOCRInit leave them untouched, so their output does not delay
        /// the welcome fallback.
        /// </summary>
        private string content;
        //发送时间
        private DateTime send_time;

        public LedScreenService()
        {
        }
        public void Send(string content, IOCR ocr)
        {
            SendToOCR2_4(content, ocr);
        }

        public void SendWelcome()
        {
            // The welcome goes through SendToOCR2_4 with no device, so it reaches every device in
            // the list and restarts the three-minute timer.
            string content = dictDao.SelectByKey("welcome").value_str;
            SendToOCR2_4(content, null);
        }


        public void WatchContent()
        {
            Task task = new Task(() =>
            {
                // The welcome text is read once when the loop starts, and the comparison below
                // uses that value for the task's whole lifetime.
                string content_welcome = dictDao.SelectByKey("welcome").value_str;
                while (true)
                {
                    try
                    {
                        Thread.Sleep(2000);
                    }
                    catch (Exception e)
                    {
                    }
                    //3分钟后还没有更新，就发送欢迎语
                    if (DateTime.Now.Subtract(send_time).TotalSeconds >= 3 * 60)
                    {
                        if (content != content_welcome)
                        {
                            SendWelcome();
                        }
                    }
                }
            });
            task.Start();
        }

        /// <summary>
        /// 发送文字到识别器的屏幕
        /// </summary>
        /// <param name="text"></param>
        public void SendToOCR2_4(string text, IOCR ocr)
        {
            log.Info("发送车牌识别一体机文字：" + text);
            // Empty text returns before content and send_time change, so it neither reaches the
            // screens nor restarts the timer.
            if (text == null || text == "")
            {
                return;
            }
            content = text;
            send_time = DateTime.Now;
            TEXT_CONTEXT[] textContexts = parseText(text);
            List<IOCR> list = mainVM.ocrList;
            // A given device receives the text alone; with null, the text goes to every device in
            // the list, in order.
            if (ocr != null)
            {
                ocr.LED_MuiltLineDisAndPlayVoice(ref textContexts, text, 0, 60);
                return;
            }
            if (list == null)
            {
                return;
            }
            for (int i=0; i < list.Count; i++)
            {
                IOCR device = list[i];
                device.LED_MuiltLineDisAndPlayVoice(ref textContexts, text, 0, 60);
            }

        }

        public void SendToOCRTemp2_4(string text)
        {
            if (text == null || text == "")
            {
                return;
            }
            TEXT_CONTEXT[] textContexts = parseText(text);
            List<IOCR> list = mainVM.ocrList;
            if (list == null || list.Count == 0)
            {
                return;
            }
            foreach (IOCR device in list)
            {
                device.LED_MuiltLineDisAndPlayVoice(ref textContexts, "", 0, 60);
            }
        }

        public void SendToOCRInit()
        {
            TEXT_CONTEXT[] textContexts = parseText("初始化,5秒");
            List<IOCR> list = mainVM.ocrList;
            if (list == null || list.Count == 0)
            {
                return;
            }
            foreach (IOCR device in list)
            {
                // Passes 5 where the other senders pass 60, and an empty second argument, like
                // SendToOCRTemp2_4.
                device.LED_MuiltLineDisAndPlayVoice(ref textContexts, "", 0, 5);
            }
        }

        /// <summary>
        /// 解析屏幕输出文本内容为识别器的对象
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private TEXT_CONTEXT[] parseText(string text)
        {
            // Each comma starts a new screen line and only the first four pieces are used: "A,B"
            // fills slots 0 and 1 with text and slots 2 and 3 with a single space and DisMode 0,
            // while "A,B,C,D,E" drops E. Devices therefore always get exactly four slots.
            string[] texts = text.Split(',');
            var len = Math.Min(texts.Length, 4);
            //识别器字节结构体
            TEXT_CONTEXT[] textContexts = new TEXT_CONTEXT[4];

            //需要显示的文字数量
            for (int i = 0; i < len; i++)
            {
                textContexts[i].LID = (byte)i;
                textContexts[i].DisMode = 1;
                textContexts[i].DelayTime = 255;
                textContexts[i].DisTimes = 255;
                textContexts[i].TextColor = 255;
                textContexts[i].Text = texts[i];
            }
            if (len < 4)
            {
                for (int i = 0; i < 4 - len; i++)
                {
                    textContexts[i + len].LID = (byte)(i + len);
                    textContexts[i + len].DisMode = 0;
                    textContexts[i + len].DelayTime = 255;
                    textContexts[i + len].DisTimes = 255;
                    textContexts[i + len].TextColor = 255;
                    textContexts[i + len].Text = " ";
                }
            }
            return textContexts;
        }
    }
}
