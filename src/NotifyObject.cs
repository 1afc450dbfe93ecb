using System.ComponentModel;

namespace ValvaTo
{
    /// <summary>
    /// Base of the bindable models and view models.
    /// </summary>
    public class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 多语言文本
        /// </summary>
        public string LT(string key)
        {
            return LanguageT.Instance.GetString(key);
        }
    }
}
