/*
 * Hosts one Click handler shared by the screen's buttons. The handler maps the clicked button's
 * Name to an accessibility item and asks the shared main-window view model singleton to open that
 * settings page. On load, it writes the version text and a fixed line width into the shared
 * landscape view model, which the bound view presumably reads.
 */
using System.Windows;
using System.Windows.Controls;
using teltaRix.ViewModel;
using System;

namespace teltaRix
{
    
    public partial class LandscapeScreen : UserControl
    {
        public LandscapeScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Dispatch relies on the button Name strings set in markup. A sender that isn't a Button,
        /// or a name not listed here, does nothing, so renaming a button in markup silently
        /// disables it.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn)
            {
                switch (btn.Name)
                {
                    case "TextSizeButton":
                        MianWindowViewModel.Instance.LaunchSettingsPage(MianWindowViewModel.AccessibilityItems.TextSize);
                        break;
                    case "MouseAndTouchButton":
                        MianWindowViewModel.Instance.LaunchSettingsPage(MianWindowViewModel.AccessibilityItems.MousePointerAndTouch);
                        break;
                    case "TextCursorButton":
                        MianWindowViewModel.Instance.LaunchSettingsPage(MianWindowViewModel.AccessibilityItems.TextCursor);
                        break;
                    case "MagnifierButton":
                        MianWindowViewModel.Instance.LaunchSettingsPage(MianWindowViewModel.AccessibilityItems.Magnifier);
                        break;
                    case "ColorFiltersButton":
                        MianWindowViewModel.Instance.LaunchSettingsPage(MianWindowViewModel.AccessibilityItems.ColorFilter);
                        break;
                    case "ContrastThemesButton":
                        MianWindowViewModel.Instance.LaunchSettingsPage(MianWindowViewModel.AccessibilityItems.ContrastTheme);
                        break;
                    case "NarratorButton":
                        MianWindowViewModel.Instance.LaunchSettingsPage(MianWindowViewModel.AccessibilityItems.Narrator);
                        break;
                    case "AudioButton":
                        MianWindowViewModel.Instance.LaunchSettingsPage(MianWindowViewModel.AccessibilityItems.Audio);
                        break;
                    case "SubtitleButton":
                        MianWindowViewModel.Instance.LaunchSettingsPage(MianWindowViewModel.AccessibilityItems.Subtitle);
                        break;
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The version text is "V" followed by whatever GetAppConfig returns; for example,
            // "1.2.0" becomes "V1.2.0".
            LandScapeViewModel.Instance.Version = "V" + LandScapeViewModel.Instance.GetAppConfig();
            // The line width is a fixed 1280 rather than a measured value, unlike the portrait
            // screen, which uses its rendered width.
            LandScapeViewModel.Instance.LineWidth = 1280;
        }


    }
}
