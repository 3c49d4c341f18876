// Stand-in for HandyControl's MessageBox: the same calls, shown with WPF's own message box.
using System.Windows;

namespace HandyControl.Controls
{
    public static class MessageBox
    {
        /// <summary>
        /// Success shows WPF's Information icon here; HandyControl draws its own success icon.
        /// </summary>
        public static MessageBoxResult Info(string messageBoxText, string caption = null)
        {
            return Show(messageBoxText, caption ?? "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult Success(string messageBoxText, string caption = null)
        {
            return Show(messageBoxText, caption ?? "成功", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult Warning(string messageBoxText, string caption = null)
        {
            return Show(messageBoxText, caption ?? "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult Error(string messageBoxText, string caption = null)
        {
            return Show(messageBoxText, caption ?? "错误", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption, button, icon);
        }
    }
}
