/*
 * Dialog that matches its native title bar to the Windows app theme, both at startup and whenever
 * the theme changes, and closes when OK is pressed. OnSourceInitialized captures the window handle
 * and hooks WndProc, and the hook later reuses that handle to reapply the title bar colour through
 * ChangeColorMode.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace teltaRix
{
    /// <summary>
    /// NotDravaliaPCDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class NotDravaliaPCDlg : Window
    {
        private IntPtr hNotDravaliaPCDlgWnd = IntPtr.Zero;

        private enum ColorMode
        {
            Light = 0,
            Dark = 1,
        };

        public NotDravaliaPCDlg()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The HWND exists only from this point on, so the handle and the hook are set up here
        /// rather than in the constructor. Without a source the handle stays zero, and the title
        /// bar call then does nothing.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // ウィンドウハンドル取得＋ウィンドウプロシージャの登録
            var source = PresentationSource.FromVisual(this) as HwndSource;

            if (source != null)
            {
                // ウィンドウプロシージャの登録
                source.AddHook(WndProc);
                hNotDravaliaPCDlgWnd = source.Handle;
            }

            ChangeColorMode changeColorMode = new ChangeColorMode();
            changeColorMode.ChangeTitlebarColorMode(hNotDravaliaPCDlgWnd);
        }
        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // OSのカラーモード変更時はメッセージを受け取りタイトルバーの色を変える
            if (msg == Win32API.WM_SETTINGCHANGE)
            {
                // Windows sends this setting change with a zero wParam and the string
                // "ImmersiveColorSet" in lParam when the colour theme switches.
                if (wParam == IntPtr.Zero && Marshal.PtrToStringUni(lParam) == "ImmersiveColorSet")
                {
                    // タイトルバーの色を切り替える
                    ChangeColorMode changeColorMode = new ChangeColorMode();
                    changeColorMode.ChangeTitlebarColorMode(hNotDravaliaPCDlgWnd);
                }
            }

            // The handled flag stays false, so WPF still processes every message itself.
            return IntPtr.Zero;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // ダイアログを閉じる
            Close();
        }
    }
}
