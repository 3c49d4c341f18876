/*
 * Edits the cloud sync settings kept in the dictionary table: the cloud account name and password,
 * the must-be-pre-reported flag and the auto-sync flag. On opening, the window loads them into
 * SynDataVM and the password box. Save writes all four back through DictDao.put. The window's code
 * reads and writes the password only through passwordBox, never through the view model's
 * password_online.
 */
using ElraRex.Dao;
using System.Windows;
using ElraRex.Model;
using System.Windows.Controls;
using HandyControl.Controls;
using System;
using ElraRex.Utils;
using NLog;
using NewLife;
using Microsoft.Extensions.DependencyInjection;
using ElraRex.ViewModel;

namespace ElraRex.Window
{
    /// <summary>
    /// SynDataWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SynDataWindow : System.Windows.Window
    {

        /// <summary>
        /// Both services are taken with GetRequiredService, so an unregistered service fails here,
        /// while the window is being built.
        /// </summary>
        private MainVM mainVM = App._host.Services.GetRequiredService<MainVM>();
        public static bool is_syn = false;
        private SynDataVM synDataVM = new SynDataVM();
        private DictDao dictDao = App._host.Services.GetRequiredService<DictDao>();

        public SynDataWindow()
        {
            InitializeComponent();
            this.DataContext = synDataVM;

            // 初始化
            Page_Load();
        }
      
        private void Page_Load()
        {
            synDataVM.username_online = dictDao.get("username_online");
            // The flags are stored as text and converted to int for the bound controls.
            synDataVM.is_must_pre = dictDao.get("is_must_pre").ToInt();
            synDataVM.auto_syn = dictDao.get("auto_syn").ToInt();
            // The password is set on the control directly because the window does not route it
            // through SynDataVM.
            passwordBox.Password = dictDao.get("password_online");
        }

        private void Button_Click_Save(object sender, RoutedEventArgs e)
        {
            // Account and password are required only when auto-sync is on (auto_syn == 1). With it
            // off, blank values are saved as they are. Trim makes a whitespace-only entry count as
            // blank.
            if(synDataVM.auto_syn == 1)
            {
                if (synDataVM.username_online == null || synDataVM.username_online.Trim() == "")
                {
                    HandyControl.Controls.MessageBox.Warning("请输入云端账号");
                    return;
                }
                if (passwordBox.Password == null || passwordBox.Password.Trim() == "")
                {
                    HandyControl.Controls.MessageBox.Warning("请输入云端密码");
                    return;
                }
            }
            
            // All four values are written only after validation passes. The flags go back as text,
            // so 1 is stored as "1". The window stays open after saving.
            dictDao.put("username_online", synDataVM.username_online);
            dictDao.put("password_online", passwordBox.Password);
            dictDao.put("is_must_pre", synDataVM.is_must_pre + "");
            dictDao.put("auto_syn", synDataVM.auto_syn + "");
            HandyControl.Controls.MessageBox.Success("保存成功");
        }

        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>
    /// Holds the settings bound to SynDataWindow, and each setter raises PropertyChanged with the
    /// property's name. auto_syn_erp and is_open_predata are neither loaded nor saved by the
    /// window's code.
    /// </summary>
    public class SynDataVM: BaseModel
    {

        private string _username_online;
        public string username_online
        {
            get { return _username_online; }
            set { _username_online = value; OnPropertyChanged("username_online"); }
        }

        private string _password_online;
        public string password_online
        {
            get { return _password_online; }
            set { _password_online = value; OnPropertyChanged("password_online"); }
        }

        private int _auto_syn;
        public int auto_syn
        {
            get { return _auto_syn; }
            set { _auto_syn = value; OnPropertyChanged("auto_syn"); }
        }

        private int _auto_syn_erp;
        public int auto_syn_erp
        {
            get { return _auto_syn_erp; }
            set { _auto_syn_erp = value; OnPropertyChanged("auto_syn_erp"); }
        }

        private int _is_open_predata;
        public int is_open_predata
        {
            get { return _is_open_predata; }
            set { _is_open_predata = value; OnPropertyChanged("is_open_predata"); }
        }

        private int _is_must_pre; // 无预报禁止入场
        public int is_must_pre
        {
            get { return _is_must_pre; }
            set { _is_must_pre = value; OnPropertyChanged("is_must_pre"); }
        }

    }
}
