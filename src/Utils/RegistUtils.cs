/*
 * Counts program launches in a per-user registry value and ends the application once the count has
 * reached 100.
 */
using Microsoft.Win32;
using System.Windows.Forms;

namespace ElraRex.Utils
{
    public class RegistUtils
    {
        public static int UseTimes()
        {
            string keyName = "HKEY_CURRENT_USER\\SOFTWARE\\LanraTro";
            //获取使用次数，如果没有则先初始化
            int OldValue;
            try
            {
                 // Registry.GetValue yields null when the key is missing, and casting that to int
                 // throws. The first run therefore lands in the catch, stores 0 and returns 0.
                 OldValue = (int)Registry.GetValue(keyName, "UseTimes", 0);
            }
            catch
            {
                Registry.SetValue(keyName, "UseTimes", 0, RegistryValueKind.DWord);
                log.Info("欢迎新用户使用本软件,免费试用100次");
                return 0;
            }
          
            int NewValue = OldValue + 1;

            //如果使用次数低于100,+1
            if (OldValue < 100)
            {
                Registry.SetValue(keyName, "UseTimes", NewValue);
            }
            //否则提示
            else
            {
                MessageBox.Show("对不起，您的免费试用次数已达上限,请购买加密狗！", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Application.Exit();
                // On any later call the stored 100 stays unchanged: a warning is shown,
                // Application.Exit is requested and -2 is returned.
                return -2;
            }
            return NewValue;
        }
    }
}
