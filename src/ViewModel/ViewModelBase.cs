using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace teltaRix.ViewModel
{
    /// <summary>
    /// Raises PropertyChanged, since the views' bindings are made before the values are set.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
