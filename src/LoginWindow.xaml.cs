/*
 * Runs the login window: it checks the licence state, optionally logs in automatically after a
 * countdown, and opens MainWindow when a login succeeds. The constructor binds LoginVM, loads
 * users and the title, hooks Closing, runs Check and InitIsLockApp, starts an author sync in the
 * background and then PageLoad. Button_Click checks credentials through SysUserinfoDao, writes a
 * LogLogin record, gives the user and the log to MainVM and saves auto-login settings to DictDao.
 * The flag field links these paths: it must be set before any intended Close, or Window_Closing
 * asks for confirmation and then kills the process.
 */
using HandyControl.Controls;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using NewLife;
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Service;
using ElraRex.Utils;
using ElraRex.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ElraRex
{
    /// <summary>
    /// 登录界面
    /// </summary>
    public partial class LoginWindow : System.Windows.Window
    {
        private LoginVM loginVM = new LoginVM();
        /// <summary>
        /// GetRequiredService throws if MainVM is not registered, so the window fails to construct;
        /// GetService below returns null instead.
        /// </summary>
        private MainVM mainVM = App._host.Services.GetRequiredService<MainVM>();
        SysUserinfoDao sysUserinfoDao = new SysUserinfoDao();
        LogLoginDao logLoginDao = new LogLoginDao();

        private DictDao dictDao = App._host.Services.GetService<DictDao>();
        AuthorService authorService = App._host.Services.GetService<AuthorService>();
        MainWindow mainWindow;
        public static string KeyPath;
        /// <summary>
        /// Becomes true after a successful login or after the user agrees to reactivate.
        /// Window_Closing then closes normally instead of killing the process, and PageLoad skips
        /// its automatic click.
        /// </summary>
        bool flag = false;
        /// <summary>
        /// Saved auto-login password. Button_Click uses it only when the password box is empty,
        /// then clears it so it is used once.
        /// </summary>
        private string pwdTmp = "";
        public LoginWindow()
        {
            InitializeComponent();
            this.DataContext = loginVM;



            SystemUtil.BaseDir();

            loginVM.bgImg = SystemUtil.BaseDir() + "imgs\\login_bg.jpg";

            loginVM.list = sysUserinfoDao.Select();

           

            loginVM.loginTitle = "门禁/停车场系统";
            if (ConfigUtils.GetVaule("2c_version").ToBoolean())
            {
                loginVM.loginTitle = "威加称重管理系统";
            }

            this.Closing += Window_Closing;
            this.Check();
            InitIsLockApp();

            // Runs on a thread-pool thread that the constructor does not wait for, so Check above
            // has already used whatever licence data existed before this sync.
            Task.Run(()=> {
                authorService.synAuthor();
            });

            PageLoad();
        }

        /// <summary>
        /// Async void, so the constructor continues at once. The awaits resume on the UI context,
        /// which keeps the window usable during the countdown.
        /// </summary>
        private async void PageLoad()
        {
            loginVM.auto_login = dictDao.get("auto_login").ToInt();
            loginVM.auto_login_delay_time = dictDao.get("auto_login_delay_time").ToInt();
            if (loginVM.open_login_page)
            {
                return;
            }
            if (loginVM.auto_login == 1)
            {
                tb_Username.Text = dictDao.get("auto_login_username");
                this.pwdTmp = dictDao.get("auto_login_password");

                // For example, a delay of 5 gives five one-second awaits, about 5 s, before the
                // automatic login.
                int i = loginVM.auto_login_delay_time;
                while (i > 0)
                {
                    await Task.Delay(1000);

                    i--;
                }

                // The window stays usable during the delay; a login made by hand meanwhile is not
                // repeated.
                if (!flag)
                {
                    // Passing null is fine because Button_Click reads neither argument.
                    Button_Click(null, null);
                }
                

            }

        }

        /// <summary>
        /// Starts an endless background loop that calls Tick once an hour, then checks the stored
        /// app_state. The first Tick runs alongside this check, so the check sees a value stored by
        /// an earlier run.
        /// </summary>
        private void InitIsLockApp()
        {
            Task.Run(() =>
            {
                while (true)
                {
                    Tick();
                    Thread.Sleep(1000 * 60 * 60);
                }

            });

            if (dictDao.get("app_state") == "1")
            {
                HandyControl.Controls.MessageBox.Error("应用不能正常使用，请联系经销商");
                // Kill ends the process at once, without running the Closing handler.
                Process.GetCurrentProcess().Kill();
            }
        }

        
        /// <summary>
        /// Only the activation-code version is examined further. If check_dateEnd returns 2, login
        /// proceeds; if it returns 1, the user is asked. Any other result or version falls through
        /// and login proceeds.
        /// </summary>
        private void Check()
        {

            SystemUtil systemUtil = new SystemUtil();
            systemUtil.checkVersionName();

            var version_name = this.mainVM.version_name;
            if (version_name == "免费版")
            {
                return;
            }

            if (version_name == "VIP（激活码）" && this.authorService.check_dateEnd()==2)
            {
                return;
            }

            if (version_name == "VIP（激活码）" && this.authorService.check_dateEnd() == 1)
            {
                if (HandyControl.Controls.MessageBox.Show("激活码过期，请重新激活", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // Setting flag first lets Window_Closing close without the kill. Answering No
                    // ends the process instead.
                    flag = true;
                    this.Close();
                }
                else
                {
                    Process.GetCurrentProcess().Kill();
                }
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var username = tb_Username.Text;







            var password = tb_Password.Password;
            // An empty box falls back to the saved auto-login password. It is cleared so a later
            // manual attempt with an empty box does not reuse it.
            if (string.IsNullOrEmpty(tb_Password.Password))
            {
                password = this.pwdTmp;
                this.pwdTmp = "";
            }
            SysUserinfo userinfo = sysUserinfoDao.SelectOne(username);
            if (userinfo == null)
            {
                System.Windows.MessageBox.Show("账号不存在！");
                return;
            }
            // An exact, case-sensitive string comparison with the stored value.
            if (userinfo.password != password)
            {
                System.Windows.MessageBox.Show("密码不正确！");
                return;
            }


            LogLogin logLogin = new LogLogin();
            logLogin.username = username;
            logLogin.device = "";
            // If the host name lookup fails, device stays empty and the login still continues.
            try
            {
                logLogin.device = Dns.GetHostName();
            }
            catch (Exception)
            {
            }
           
            logLogin.time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            logLoginDao.Insert(logLogin);
            
            mainVM.logLogin = logLogin;
            mainVM.userinfo = userinfo;
            mainWindow = new MainWindow();
            mainVM.userinfo = userinfo;
            mainWindow.Show();

            
            // auto_login is always saved, but credentials and delay only when it is 1. Turning
            // auto-login off therefore leaves the earlier saved values in place.
            dictDao.put("auto_login", loginVM.auto_login.ToString());
            if (loginVM.auto_login == 1)
            {
                dictDao.put("auto_login_username", username);
                dictDao.put("auto_login_password", password);
                dictDao.put("auto_login_delay_time", loginVM.auto_login_delay_time.ToString());
            }
            // Set before Close so Window_Closing lets the window go without killing the process
            // now that MainWindow is open.
            flag = true;
            this.Close();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {

            // Without a completed login, closing ends the whole application. Answering No cancels
            // the close; Yes, or an exception from the message box, logs and kills the process.
            if (!flag)
            {
                try
                {
                    
                    MessageBoxResult s = HandyControl.Controls.MessageBox.Show("确定关闭嘛?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);

                    if (s == MessageBoxResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                catch (Exception)
                {
                }

                log.Info("===========关闭登陆窗口");
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Reports this installation to the licence server and stores the returned state. An appId
        /// that is missing or contains "weight-plus" skips the request. An appId without "_" gets a
        /// random suffix from 1000 to 9998, written back first, e.g. "abc" becomes "abc_4821". A
        /// data value of 1 or 0 is stored as app_state. A value of 2 is also stored and sets appId
        /// to "weight-plus", which stops later requests. Any other data leaves app_state unchanged.
        /// </summary>
        private void Tick()
        {
            log.Info("==================into start appstate");

            string appId = ConfigUtils.GetVaule("appId");
            if (appId == null || appId.Contains("weight-plus"))
            {
                return;
            }

            if (!appId.Contains("_"))
            {
                int val = new Random().Next(1000, 9999);
                ConfigUtils.SetVaule("appId", appId + "_" + val);
            }

            JObject jobject = null;

            try
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add("appId", ConfigUtils.GetVaule("appId"));
                // A network or JSON parse failure is logged and Tick returns, keeping the previous
                // app_state.
                jobject = JObject.Parse(HttpUtils.HttpFormPost("http://license-server.example/open/appstate", dictionary));
            }
            catch (Exception ex)
            {
                log.Error("同步应用状态失败：" + ex.Message);
                return;
            }
            if (jobject == null)
            {
                return;
            }
            if (jobject["data"] == null || jobject["data"].ToString() == "")
            {
                return;
            }
            if (jobject.GetValue("data").ToString() == "1")
            {
                dictDao.put("app_state", "1");
                return;
            }
            if (jobject.GetValue("data").ToString() == "0")
            {
                dictDao.put("app_state", "0");
                return;
            }
            if (jobject.GetValue("data").ToString() == "2")
            {
                dictDao.put("app_state", "2");
                ConfigUtils.SetVaule("appId", "weight-plus");
                return;
            }
        }
    }
}
