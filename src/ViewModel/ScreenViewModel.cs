using System.Configuration;
using System.Windows.Controls;

namespace teltaRix.ViewModel
{
    /// <summary>
    /// What the landscape and portrait screens share: the version text, the length of the line
    /// under it, and the screen itself, made once with this view model as its DataContext.
    /// </summary>
    public class ScreenViewModel<TScreen> : ViewModelBase where TScreen : UserControl, new()
    {
        private string _version = string.Empty;
        private double _lineWidth = 0;
        private TScreen _tabContent = null;

        public string Version
        {
            get { return _version; }
            set { SetProperty(ref _version, value); }
        }

        public double LineWidth
        {
            get { return _lineWidth; }
            set { SetProperty(ref _lineWidth, value); }
        }

        public TScreen TabContent
        {
            get
            {
                if (_tabContent == null)
                {
                    _tabContent = new TScreen { DataContext = this };
                }
                return _tabContent;
            }
        }

        /// <summary>
        /// The version kept in App.config's appSettings, or an empty string where it is missing.
        /// </summary>
        public string GetAppConfig()
        {
            return ConfigurationManager.AppSettings["Version"] ?? string.Empty;
        }
    }
}
