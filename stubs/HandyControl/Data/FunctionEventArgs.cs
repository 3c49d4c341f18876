// Stand-in for HandyControl's FunctionEventArgs: a routed event's arguments carrying one value.
using System.Windows;

namespace HandyControl.Data
{
    public class FunctionEventArgs<T> : RoutedEventArgs
    {
        public FunctionEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        public T Info { get; set; }
    }
}
