/*
 * Edits general system settings: auto start, start delay, serial port name and main title. Delay,
 * port and title are loaded from and saved to the dictionary table through DictDao. The auto-start
 * flag shown comes from the "weight-plus" value under the current user's Run registry key.
 * Clicking the check box changes the registry at once. The other fields persist only when Save is
 * pressed, which also closes the window.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using NewLife;
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Utils;
using System.Windows;

namespace ElraRex.Window
{
    /// <summary>
    /// SysSetWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SysSetWindow : System.Windows.Window
    {

        private ElraRex.ViewModel.MainVM mainVM = App._host.Services.GetService<ElraRex.ViewModel.MainVM>();
        SysSetVM vm = new SysSetVM();
        private DictDao dictDao = App._host.Services.GetService<DictDao>();


        public SysSetWindow()
        {
            InitializeComponent();
            this.DataContext = vm;

            // The registry check below overwrites this dictionary value, so the window shows the
            // registry state.
            vm.auto_start = dictDao.get("auto_start").ToInt();

            vm.delay_time = dictDao.get("delay_time").ToInt();

            vm.com_name = dictDao.get("com_name");

            vm.main_title = dictDao.get("main_title");

            // The flag is reset to 0, then set to 1 only when the Run value equals this process's
            // path exactly.
            vm.auto_start = 0;
            System.String exePath = System.Environment.ProcessPath;
            using RegistryKey runKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            string value = (string)runKey.GetValue("weight-plus");
            if (value == exePath)
            {
                vm.auto_start = 1;
            }

        }


        private void SetStartup()
        {
            string exePath = System.Environment.ProcessPath;
            Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true).SetValue("weight-plus", exePath);
        }

        private void RemoveStartup()
        {
            Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true).DeleteValue("weight-plus", false);
        }

        /// <summary>
        /// Reads the registry at click time and flips it. A matching path is deleted. Anything
        /// else, including no value, is replaced with the current path.
        /// </summary>
        private void ToggleStartup()
        {
            System.String exePath = System.Environment.ProcessPath;
            using RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            string value = (string)key.GetValue("weight-plus");
            if (value == exePath)
            {
                key.DeleteValue("weight-plus", false);
            }
            else
            {
                key.SetValue("weight-plus", exePath);
            }
        }

        private void CheckBox_Click_AutoStart(object sender, RoutedEventArgs e)
        {
            ToggleStartup();
        }

        private void Button_Click_Save(object sender, RoutedEventArgs e)
        {
            // auto_start is saved as text, such as "1", next to the registry entry that the check
            // box already changed. com_name and main_title are stored as they are, even when null.
            dictDao.put("auto_start", vm.auto_start.ToString());
            dictDao.put("delay_time", vm.delay_time.ToString());
            dictDao.put("com_name", vm.com_name);
            dictDao.put("main_title", vm.main_title);

            // The success message appears before the window closes, and Cancel closes it without
            // writing anything.
            HandyControl.Controls.MessageBox.Success("保存成功！");
            this.Close();
        }

        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>
    /// Holds the four settings bound to the window, and each setter raises PropertyChanged with the
    /// property's name.
    /// </summary>
    public class SysSetVM : BaseModel
    {

        // 启动时自动开启软件标识
        private int _auto_start;
        public int auto_start
        {
            get { return _auto_start; }
            set { _auto_start = value; OnPropertyChanged("auto_start"); }
        }

        // 延迟启动时长
        private int _delay_time;
        public int delay_time
        {
            get { return _delay_time; }
            set { _delay_time = value; OnPropertyChanged("delay_time"); }
        }

        // 串口名称
        private string _com_name;
        public string com_name
        {
            get { return _com_name; }
            set { _com_name = value; OnPropertyChanged("com_name"); }
        }

        // 标题名称
        private string _main_title;
        public string main_title
        {
            get { return _main_title; }
            set { _main_title = value; OnPropertyChanged("main_title"); }
        }

    }

}
