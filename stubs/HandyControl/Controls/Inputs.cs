// Stand-ins for HandyControl's input controls: WPF's own controls under HandyControl's names.
using System.Windows;

namespace HandyControl.Controls
{
    public class ComboBox : System.Windows.Controls.ComboBox
    {
    }

    /// <summary>
    /// A text box holding the date as the records store it: "yyyy-MM-dd".
    /// </summary>
    public class DatePicker : System.Windows.Controls.TextBox
    {
    }

    /// <summary>
    /// A text box holding the time as the records store it: "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public class DateTimePicker : System.Windows.Controls.TextBox
    {
    }

    /// <summary>
    /// WPF's PasswordBox inside; Password is empty while nothing has been typed.
    /// </summary>
    public class PasswordBox : System.Windows.Controls.ContentControl
    {
        private readonly System.Windows.Controls.PasswordBox box = new System.Windows.Controls.PasswordBox();

        public PasswordBox()
        {
            Content = box;
        }

        public string Password
        {
            get { return box.Password; }
            set { box.Password = value ?? ""; }
        }
    }

    public static class InfoElement
    {
        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.RegisterAttached(
            "Placeholder", typeof(string), typeof(InfoElement), new PropertyMetadata(null, (d, e) =>
            {
                if (d is FrameworkElement element)
                {
                    element.ToolTip = e.NewValue;
                }
            }));

        public static void SetPlaceholder(DependencyObject element, string value)
        {
            element.SetValue(PlaceholderProperty, value);
        }

        public static string GetPlaceholder(DependencyObject element)
        {
            return (string)element.GetValue(PlaceholderProperty);
        }
    }
}
