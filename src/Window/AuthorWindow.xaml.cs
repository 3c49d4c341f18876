/*
 * Writes the entered activation code to the dictionary under author_code and only then asks
 * AuthorService to check it. On success it reports the version name and end date read from the
 * shared MainVM. On failure it only shows an error, and the written code is not removed.
 */
using ElraRex.Dao;
using ElraRex.Service;
using ElraRex.Utils;
using ElraRex.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using System.Windows;

namespace ElraRex.Window
{
    /// <summary>
    /// AuthorWindow.xaml 的交互逻辑：显示本机机器码，保存激活码并检查是否有效
    /// </summary>
    public partial class AuthorWindow : System.Windows.Window
    {
        private MainVM mainVM = App._host.Services.GetService<MainVM>();
        private DictDao dictDao = App._host.Services.GetService<DictDao>();
        private AuthorService authorService = App._host.Services.GetService<AuthorService>();

        public AuthorWindow()
        {
            InitializeComponent();
            // getUUID supplies the machine code shown to the user.
            uuid.Text = SystemUtil.getUUID();
        }

        private void Button_Click_Active(object sender, RoutedEventArgs e)
        {
            // Null text and whitespace-only input both become empty and are rejected before
            // anything is written.
            string code = author_code.Text == null ? "" : author_code.Text.Trim();
            if (code == "")
            {
                HandyControl.Controls.MessageBox.Warning("请输入激活码");
                return;
            }
            // The write happens before the check, so a code that fails the check still stays
            // stored under author_code.
            dictDao.put("author_code", code);
            if (authorService.check_versionName_from_cloud_active())
            {
                log.Info("软件激活成功，版本：" + mainVM.version_name + "，到期日期：" + mainVM.date_end);
                HandyControl.Controls.MessageBox.Success("激活成功，版本：" + mainVM.version_name + "，到期日期：" + mainVM.date_end);
                Close();
                return;
            }
            log.Info("软件激活失败");
            HandyControl.Controls.MessageBox.Error("激活码无效或已过期");
        }

        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
