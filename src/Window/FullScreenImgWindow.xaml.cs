/*
 * The Image passed in becomes the window's whole Content, replacing what the XAML defined. A WPF
 * element can have only one logical parent, so the caller must pass an Image that is not already
 * placed in another element.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ElraRex.Window
{
    /// <summary>
    /// FullScreenImgWindow.xaml 的交互逻辑：全屏显示照片，点击或按 Esc 关闭
    /// </summary>
    public partial class FullScreenImgWindow : System.Windows.Window
    {
        public FullScreenImgWindow(Image image)
        {
            InitializeComponent();
            Content = image;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse button closes the window, not only the left one.
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
    }
}
