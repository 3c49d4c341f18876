/*
 * Writes status messages in a colour per level to the MainVM rich text box and to the log. Each
 * call hands the UI update to the thread pool, which then queues it on a dispatcher, so callers on
 * any thread return at once. The box is captured once in a static field when the class first
 * loads, and all three methods skip the display if it was null then.
 */
using Microsoft.Extensions.DependencyInjection;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ElraRex.Service
{
    public class LogService
    {
        
        public LogService()
        {
        }
        private static MainVM mainVM = App._host.Services.GetRequiredService<MainVM>();
        /// <summary>
        /// rtb is read from MainVM at type initialization only, so a text box assigned to MainVM
        /// later is not picked up.
        /// </summary>
        private static RichTextBox rtb = mainVM.richTextBox;
        //行间距
        private static double lineHeight = 4;
        //日志框最大条数
        private static int maxCount = 100;

        public static void Error(String str)
        {
            // With no box, Error returns before its log.Error call, so the message is not written
            // to the log either.
            if (rtb == null)
                return;
            ThreadPool.QueueUserWorkItem(sender =>
            {
                rtb.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    //设置错误消息颜色
                    Run run = new Run("[错误] " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "-->" + str);
                    Paragraph paragraph = new Paragraph();
                    paragraph.Foreground = Brushes.Red;
                    paragraph.Inlines.Add(run);
                    paragraph.LineHeight = lineHeight;
                    rtb.Document.Blocks.Add(paragraph);
                    //设置滚动条
                    rtb.ScrollToEnd();
                    // Trimming runs after each add: once the count reaches 100 the oldest block is
                    // removed, so between calls the box settles at 99 entries.
                    if (rtb.Document.Blocks.Count >= maxCount)
                        rtb.Document.Blocks.Remove(rtb.Document.Blocks.FirstBlock);

                }));
            });
            log.Error("LogService.Error异常："+ str);
            log.Info("LogService.Error异常：" + str);
        }

        public static void Warning(String str)
        {
            if (rtb == null)
            {
                log.Info("运行日志打印机框对象为null");
                return;
            }
            ThreadPool.QueueUserWorkItem(sender =>
            {
                rtb.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    //设置消息
                    Run run = new Run("[警告] " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "-->" + str);
                    Paragraph paragraph = new Paragraph();
                    paragraph.Inlines.Add(run);
                    paragraph.LineHeight = lineHeight;
                    paragraph.Foreground = Brushes.Coral;
                    rtb.Document.Blocks.Add(paragraph);
                    //设置滚动条
                    rtb.ScrollToEnd();
                    if (rtb.Document.Blocks.Count >= maxCount)
                        rtb.Document.Blocks.Remove(rtb.Document.Blocks.FirstBlock);
                }));
            });
            log.Warn(str);
            log.Info(str);
        }

        public static void Info(String str)
        {
            if (rtb == null)
            {
                log.Info("运行日志打印机框对象为null");
                return;
            }
            ThreadPool.QueueUserWorkItem(sender =>
            {
                // Info marshals through Application.Current.Dispatcher, whereas Error and Warning
                // use the box's own Dispatcher, and it writes its log line from the pool thread
                // after queueing the UI work.
                Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    //设置消息
                    Run run = new Run("[消息] " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "-->" + str);
                    Paragraph paragraph = new Paragraph();
                    paragraph.Inlines.Add(run);
                    paragraph.LineHeight = lineHeight;
                    paragraph.Foreground = Brushes.Green;
                    rtb.Document.Blocks.Add(paragraph);
                    //设置滚动条
                    rtb.ScrollToEnd();
                    //最大存储行数
                    if (rtb.Document.Blocks.Count >= maxCount)
                        rtb.Document.Blocks.Remove(rtb.Document.Blocks.FirstBlock);
                });
                log.Info(str);
            });

        }


    }
}
