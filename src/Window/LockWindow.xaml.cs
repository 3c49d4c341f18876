/*
 * Keeps the screen locked until the typed password matches that of the user logged in to the
 * shared MainVM. Window_Closing cancels every close attempt until the unlock handler sets
 * unlocked.
 */
using ElraRex.Utils;
using ElraRex.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using System.ComponentModel;
using System.Windows;

namespace ElraRex.Window
{
    /// <summary>
    /// LockWindow.xaml 的交互逻辑：锁定界面，输入当前登录用户的密码才能关闭
    /// </summary>
    public partial class LockWindow : System.Windows.Window
    {
        private MainVM mainVM = App._host.Services.GetService<MainVM>();
        private bool unlocked = false;

        public LockWindow(System.Windows.Window owner)
        {
            InitializeComponent();
            Owner = owner;
            log.Info("系统锁定");
        }

        private void Button_Click_Unlock(object sender, RoutedEventArgs e)
        {
            // With no logged-in user the password stays null and no input unlocks. A user whose
            // password is null is matched by an empty box.
            string password = mainVM.userinfo == null ? null : (mainVM.userinfo.password ?? "");
            if (password != null && (passwordBox.Password ?? "") == password)
            {
                // unlocked must be set before Close, otherwise Window_Closing would cancel this
                // close too.
                unlocked = true;
                log.Info("系统解锁");
                Close();
                return;
            }
            // The box is cleared after each wrong try.
            passwordBox.Password = null;
            HandyControl.Controls.MessageBox.Warning("密码错误");
        }

        // 未解锁时不允许关闭
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!unlocked)
            {
                e.Cancel = true;
            }
        }
    }
}
