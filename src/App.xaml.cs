/*
 * Builds the generic host once, in the constructor, registering each view model, DAO, service,
 * request handler and controller as a singleton. The host is kept in the static _host field, from
 * which the windows fetch their dependencies with GetService. Because _host is only assigned here,
 * any window that reads it in a field initializer must be created after App exists. On exit the
 * process is killed straight after logging.
 */
using ElraRex.Dao;
using ElraRex.Service;
using ElraRex.ViewModel;
using ElraRex.WebServer.Controller;
using ElraRex.WebServer.Request;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System.Diagnostics;
using System.Text;
using ElraRex.Utils;
using System.Windows;

namespace ElraRex
{
    /// <summary>
    /// 程序入口：建立服务容器，打开登录界面
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Used by every window as a service locator; it is null until the App constructor has run.
        /// </summary>
        public static IHost _host;

        public App()
        {
            // 海康相机的车牌按GBK解码
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // This constructor builds the host but does not start it, so only the container is
            // used. Each singleton is created on its first GetService call and then shared by all
            // callers.
            _host = Host.CreateDefaultBuilder().ConfigureServices(services =>
            {
                services.AddSingleton<MainVM>();
                services.AddSingleton<LoginVM>();
                services.AddSingleton<DictDao>();
                services.AddSingleton<ParkSiteDao>();
                services.AddSingleton<ParkChannelDao>();
                services.AddSingleton<ParkRecordDao>();
                services.AddSingleton<ParkCarOwnerDao>();
                services.AddSingleton<BlackListDao>();
                services.AddSingleton<ControllerDao>();
                services.AddSingleton<AuthorService>();
                services.AddSingleton<BlackListService>();
                services.AddSingleton<CarNoService>();
                services.AddSingleton<PreDataService>();
                services.AddSingleton<ParkRecordService>();
                services.AddSingleton<LedScreenService>();
                services.AddSingleton<ParkCarOwnerService>();
                services.AddSingleton<FileService>();
                services.AddSingleton<WeightRequest>();
                services.AddSingleton<ParkRecordController>();
            }).Build();
        }

        /// <summary>
        /// 称重接口的监听线程不会自行结束，最后一个窗口关闭后结束进程
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            log.Info("===========退出系统");
            // Kill ends the process at once, so no shutdown work after this line runs.
            Process.GetCurrentProcess().Kill();
        }
    }
}
