/*
 * Gives models and view models a PropertyChanged event. Setters call OnPropertyChanged, which
 * fills in the calling property's name when none is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ElraRex.Model
{
    /// <summary>
    /// 模型和视图模型的基类：属性变化时通知界面
    /// </summary>
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
