/*
 * Shows and toggles whether the program starts with Windows. It does this through a value named
 * "weight-plus" under the current user's Run registry key, which holds the executable path. The
 * constructor sets auto_start to 1 only when that value equals the current process path. Each
 * click on the auto-start check box flips the registry entry. SetStartup and RemoveStartup set and
 * delete the same value one way.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using NLog;
using ElraRex.Dao;
using ElraRex.Model;
using ElraRex.Utils;
using System;
using System.IO.Packaging;
using System.Windows;

namespace ElraRex.Window
{
    /// <summary>
    /// SysSet1Window.xaml 的交互逻辑
    /// </summary>
    public partial class SysSet1Window : System.Windows.Window
    {

        private SysSet1VM sysSet1VM;

        public SysSet1Window()
        {
            InitializeComponent();

            sysSet1VM = new SysSet1VM();
            sysSet1VM.auto_start = 0;
            String exePath = Environment.ProcessPath;
            using RegistryKey runKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            string value = (string)runKey.GetValue("weight-plus");
            // A value pointing to a copy of the program in another folder counts as off and is
            // shown as 0.
            if (value == exePath)
            {
                sysSet1VM.auto_start = 1;
            }
            this.DataContext = sysSet1VM;
        }

        private void SetStartup()
        {
            String exePath = Environment.ProcessPath;
            Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true).SetValue("weight-plus", exePath);
        }

        private void RemoveStartup()
        {
            Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true).DeleteValue("weight-plus", false);
        }

        /// <summary>
        /// The decision comes from the registry at click time, not from the check box. A matching
        /// path is deleted; anything else, including no value, is replaced with the current path.
        /// </summary>
        private void ToggleStartup()
        {
            String exePath = Environment.ProcessPath;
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

    }

    /// <summary>
    /// Holds the single auto_start flag bound to the window, and raises PropertyChanged when it is
    /// set.
    /// </summary>
    public class SysSet1VM : BaseModel
    {

        private int _auto_start;
        public int auto_start
        {
            get { return _auto_start; }
            set { _auto_start = value; OnPropertyChanged("auto_start"); }
        }

    }

}
