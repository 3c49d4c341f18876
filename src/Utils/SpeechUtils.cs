/*
 * Speaks text through one shared SpeechSynthesizer without waiting: SpeakAsync queues the text and
 * returns. Any exception raised while queueing is logged instead of thrown.
 */
using System;
using System.Speech.Synthesis;

namespace ElraRex.Utils
{
    /// <summary>
    /// 语音播报
    /// </summary>
    public class SpeechUtils
    {
        private static readonly SpeechSynthesizer synthesizer = new SpeechSynthesizer();

        public static void SpeakAsync(string text)
        {
            try
            {
                synthesizer.SpeakAsync(text);
            }
            catch (Exception e)
            {
                log.Error("语音播报异常：" + e.Message);
            }
        }
    }
}
