/*
 * Reads the current user's Windows app theme from the registry and applies it to WPF resources and
 * to native title bars. GetSystemAppColorMode is the one source for both public methods, and they
 * re-read the registry on each call rather than caching, so calling them again after a theme
 * change picks up the new setting. ChangeAppColorMode swaps colour dictionaries in both a window's
 * resources and the application's resources. ChangeTitlebarColorMode asks DWM to draw a dark or
 * light caption for a given handle. Every method logs and swallows exceptions, so a failure leaves
 * the previous look in place.
 */
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Windows;


namespace teltaRix
{
    class ChangeColorMode
    {
        private const string sColorModeRegPath = @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";
        private const string sColorModeRegValue = "AppsUseLightTheme";

        /// <summary>
        /// The registry value counts the other way round, so GetSystemAppColorMode maps it with a
        /// comparison rather than a cast.
        /// </summary>
        private enum ColorMode
        {
            Light = 0,
            Dark = 1,
        };

        /// <summary>
        /// アプリの表示モードを切り替える関数
        /// </summary>
        /// <param name="window">Eventを発生させたウィンドウ</param>
        public void ChangeAppColorMode(Window window)
        {
            try
            {
                ColorMode colorMode = GetSystemAppColorMode();
                LogHelper.WriteWithMethod("SysColorMode = " + colorMode.ToString());
                // Holds the path of the dictionary being replaced, which is always the opposite of
                // the one being loaded.
                string remove = string.Empty;

                ResourceDictionary resourceDictionary = new ResourceDictionary();
                if (colorMode == ColorMode.Dark)
                {
                    resourceDictionary.Source = new Uri(
                            "pack://application:,,,/" +
                            "teltaRix;component/" +
                            "Resources/DarkModeColor.xaml");

                    remove = @"Resources/LightModeColor.xaml";
                    // Expects the window's first merged dictionary to nest at least one dictionary
                    // of its own; if it does not, the indexer throws and the catch below logs it
                    // before any application dictionary is swapped.
                    window.Resources.MergedDictionaries[0].MergedDictionaries[0].Source =
                        new Uri("DarkModeColor.xaml", UriKind.Relative);
                }
                else
                {
                    resourceDictionary.Source = new Uri(
                        "pack://application:,,,/" +
                            "teltaRix;component/" +
                            "Resources/LightModeColor.xaml");

                    remove = @"Resources/DarkModeColor.xaml";
                    window.Resources.MergedDictionaries[0].MergedDictionaries[0].Source =
                        new Uri("LightModeColor.xaml", UriKind.Relative);
                }

                // Replaces only the first application dictionary whose source contains the
                // outgoing path. If none matches, the application resources stay as they were,
                // while the window's resources have already changed.
                for (int i = 0; i < Application.Current.Resources.MergedDictionaries.Count; i++)
                {
                    if (Application.Current.Resources.MergedDictionaries[i].Source.OriginalString.Contains(remove))
                    {
                        Application.Current.Resources.MergedDictionaries[i] = resourceDictionary;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                LogHelper.WriteException(exc);
            }
        }
        public void ChangeTitlebarColorMode(IntPtr hWnd)
        {
            try
            {
                ColorMode colorMode = GetSystemAppColorMode();
                LogHelper.WriteWithMethod("SysColorMode = " + colorMode.ToString());
                if (hWnd != IntPtr.Zero)
                {
                    // DWM reads this attribute as a 4-byte BOOL, so 1 turns dark captions on and 0
                    // turns them off. Marshal.SizeOf on the int gives that size, 4.
                    int value = colorMode == ColorMode.Dark ? 1 : 0;
                    int lRes = Win32API.DwmSetWindowAttribute(
                        hWnd, Win32API.DWMWA_USE_IMMERSIVE_DARK_MODE, ref value, Marshal.SizeOf(value));
                    LogHelper.WriteWithMethod(string.Format("lRes = 0x{0:X8}", lRes));
                    // Only this failure gets its own message; any other non-zero result shows up
                    // only in the hex log line above.
                    if (lRes == Win32API.DWM_E_COMPOSITIONDISABLED)
                    {
                        LogHelper.WriteWithMethod("Main windows titlebar: Desktop Composition has been disabled, then this function returns DWM_E_COMPOSITIONDISABLED");
                    }
                }
            }
            catch (Exception exc)
            {
                LogHelper.WriteException(exc);
            }
        }
        private ColorMode GetSystemAppColorMode()
        {
            LogHelper.WriteWithMethod("Enter GetSystemAppColorMode()");
            // Light is the fallback whenever the key or the value can't be read.
            ColorMode colorMode = ColorMode.Light;
            try
            {
                RegistryKey rKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(sColorModeRegPath);
                if (rKey != null)
                {
                    try
                    {
                        // A value of 0 means apps should not use the light theme. If the value is
                        // absent, unboxing null to int throws. The finally block still closes the
                        // key, then the outer catch logs the error and Light is returned.
                        if ((int)rKey.GetValue(sColorModeRegValue) == 0)
                        {
                            colorMode = ColorMode.Dark;
                        }
                    }
                    finally
                    {
                        rKey.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                LogHelper.WriteException(exc);
            }

            LogHelper.WriteWithMethod("Leave GetSystemAppColorMode()");
            return colorMode;
        }
    }
}
