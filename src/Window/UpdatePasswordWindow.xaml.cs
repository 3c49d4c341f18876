/*
 * Changes the password of a given user. It checks the three text fields, looks the user up again
 * by username, and compares the old password with the stored one before writing the new one. On
 * success, the passed-in SysUserinfo object's password is also updated, so the caller holding that
 * object sees the new value.
 */
using NLog;
using ElraRex.Dao;
using ElraRex.Model;
using System.Windows;

namespace ElraRex.Window
{
    /// <summary>
    /// UpdatePasswordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UpdatePasswordWindow : System.Windows.Window
    {
        SysUserinfoDao sysUserinfoDao = new SysUserinfoDao();
        private SysUserinfo userinfo;

        public UpdatePasswordWindow(SysUserinfo userinfo)
        {
            InitializeComponent();
            this.userinfo = userinfo;
            usernameLabel.Content = userinfo.username;
        }

        private void Button_Click_Confirm(object sender, RoutedEventArgs e)
        {
            // 检验
            if (passwordOld.Text == null || "".Equals(passwordOld.Text))
            {
                HandyControl.Controls.MessageBox.Warning("原密码不能为空");
                return;
            }
            if (passwordNew.Text == null || "".Equals(passwordNew.Text))
            {
                HandyControl.Controls.MessageBox.Warning("新密码不能为空");
                return;
            }
            if (passwordRepeat.Text == null || "".Equals(passwordRepeat.Text))
            {
                HandyControl.Controls.MessageBox.Warning("重复新密码不能为空");
                return;
            }
            // The comparison is exact and case-sensitive.
            if (passwordNew.Text != passwordRepeat.Text)
            {
                HandyControl.Controls.MessageBox.Warning("新密码和重复新密码不一致！");
                return;
            }

            // The user is re-read rather than relying on userinfo.password, so the old password is
            // checked against the stored value.
            var entity = sysUserinfoDao.SelectOne(userinfo.username);
            if (entity == null)
            {
                HandyControl.Controls.MessageBox.Warning("用户不存在");
                return;
            }
            if (!passwordOld.Text.Equals(entity.password))
            {
                HandyControl.Controls.MessageBox.Warning("原密码不正确");
                return;
            }

            // The database is updated first. The in-memory object changes only after that call
            // returns.
            sysUserinfoDao.UpdatePassword(userinfo.username, passwordNew.Text);

            userinfo.password = passwordNew.Text;

            Close();
            HandyControl.Controls.MessageBox.Success("修改成功");
        }

        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
