/*
 * Binds to the singleton MainVM from the host rather than to a copy, so it shows whatever the main
 * window has loaded. The button simply closes the window.
 */
using ElraRex.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using System.Windows;

namespace ElraRex.Window
{
    /// <summary>
    /// AboutWindow.xaml 的交互逻辑：显示标题、版本和到期日期
    /// </summary>
    public partial class AboutWindow : System.Windows.Window
    {
        private MainVM mainVM = App._host.Services.GetService<MainVM>();

        public AboutWindow()
        {
            InitializeComponent();
            DataContext = mainVM;
        }

        private void Button_Click_Close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
