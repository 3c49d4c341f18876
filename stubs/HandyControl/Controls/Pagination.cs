// Stand-in for HandyControl's Pagination: previous and next buttons around "page / pages";
// PageUpdated is raised when the user moves to another page.
using HandyControl.Data;
using System;
using System.Windows;
using System.Windows.Controls;

namespace HandyControl.Controls
{
    public class Pagination : ContentControl
    {
        public static readonly DependencyProperty MaxPageCountProperty = DependencyProperty.Register(
            "MaxPageCount", typeof(int), typeof(Pagination), new PropertyMetadata(1, (d, e) => ((Pagination)d).Refresh()));

        /// <summary>
        /// Unlike HandyControl, which coerces PageIndex into the range 1 to MaxPageCount, this stub
        /// takes any value set from code or a binding; only MoveTo, behind the buttons, keeps to
        /// that range.
        /// </summary>
        public static readonly DependencyProperty PageIndexProperty = DependencyProperty.Register(
            "PageIndex", typeof(int), typeof(Pagination),
            new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((Pagination)d).Refresh()));

        public static readonly RoutedEvent PageUpdatedEvent = EventManager.RegisterRoutedEvent(
            "PageUpdated", RoutingStrategy.Bubble, typeof(EventHandler<FunctionEventArgs<int>>), typeof(Pagination));

        private readonly TextBlock text = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0, 8, 0) };

        public Pagination()
        {
            var previous = new Button { Content = "上一页" };
            var next = new Button { Content = "下一页" };
            previous.Click += (s, e) => MoveTo(PageIndex - 1);
            next.Click += (s, e) => MoveTo(PageIndex + 1);
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(previous);
            panel.Children.Add(text);
            panel.Children.Add(next);
            Content = panel;
            Refresh();
        }

        public int MaxPageCount
        {
            get { return (int)GetValue(MaxPageCountProperty); }
            set { SetValue(MaxPageCountProperty, value); }
        }

        public int PageIndex
        {
            get { return (int)GetValue(PageIndexProperty); }
            set { SetValue(PageIndexProperty, value); }
        }

        public event EventHandler<FunctionEventArgs<int>> PageUpdated
        {
            add { AddHandler(PageUpdatedEvent, value); }
            remove { RemoveHandler(PageUpdatedEvent, value); }
        }

        private void MoveTo(int index)
        {
            if (index < 1 || index > MaxPageCount || index == PageIndex)
            {
                return;
            }
            PageIndex = index;
            RaiseEvent(new FunctionEventArgs<int>(PageUpdatedEvent, this) { Info = index });
        }

        private void Refresh()
        {
            text.Text = PageIndex + " / " + MaxPageCount;
        }
    }
}
