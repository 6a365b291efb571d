/*
 * Collects the P/Invoke declarations and Win32 constants the app calls, plus a cached screen scale
 * factor. The DwmSetWindowAttribute import and its attribute and error constants serve the title
 * bar colouring in ChangeColorMode. The WM_ constants let window hooks recognise messages. The DPI
 * property queries the desktop device context once and reuses the result.
 */
using System;
using System.Runtime.InteropServices;

namespace teltaRix
{
    class Win32API
    {
        [DllImport("Dwmapi.dll")]
        public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);
        /// <summary>
        /// Attribute index that DwmSetWindowAttribute treats as the dark caption switch;
        /// ChangeColorMode passes a 4-byte int along with it.
        /// </summary>
        public const int DWMWA_USE_IMMERSIVE_DARK_MODE = 20;
        public const int S_OK = 0;
        /// <summary>
        /// The HRESULT is a 32-bit value, so this constant holds the same bits as a signed int
        /// for the check in ChangeColorMode to match.
        /// </summary>
        public const int DWM_E_COMPOSITIONDISABLED = unchecked((int)0x80263001);

        /// <summary>
        /// Imported by ordinal rather than by name, so only the export number ties this declaration
        /// to the native function.
        /// </summary>
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "#135")]
        public static extern int SetPreferredAppMode(PreferredAppMode preferredAppMode);
        public enum PreferredAppMode
        {
            /// <summary>
            /// The implicit values run from 0 to 4 in declaration order, and the native call
            /// receives those numbers.
            /// </summary>
            Default, AllowDark, ForceDark, ForceLight, Max
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool AppendMenu(IntPtr hMenu, uint uFlags, uint uIDNewItem, string lpNewItem);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool InsertMenu(
            IntPtr hMenu, uint uPosition, uint uFlags, uint uIDNewItem, string lpNewItem);
        /// <summary>
        /// Makes InsertMenu treat uPosition as a zero-based index instead of a command ID.
        /// </summary>
        public const uint MF_BYPOSITION = 0x0400;
        [DllImport("user32.dll")]
        public static extern bool DrawMenuBar(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr DefWindowProc(
            IntPtr hWnd, Int32 uMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32")]
        public static extern int PostMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        public const int SW_SHOWNORMAL = 1;
        public const int SW_SHOWMAXIMIZED = 3;
        public const int SW_RESTORE = 9;

        public const int WM_SETTINGCHANGE = 0x001A;
        public const int WM_CONTEXTMENU = 0x007B;
        /// <summary>
        /// Written in decimal; it equals 0x7E.
        /// </summary>
        public const int WM_DISPLAYCHANGE = 126;
        public const int WM_SYSCOMMAND = 0x112;
        public const int WM_NCRBUTTONDOWN = 0x00A4;
        public const int HTCAPTION = 0x0002;
        public const int WM_USER = 0x0400;
        public const int WM_THEMECHANGED = 0x031A;
        /// <summary>
        /// Sits above WM_USER (0x0400), inside the range Windows leaves for application-defined messages.
        /// </summary>
        public const int WM_USER_WINDOWS_CHANGE = 0x0501;

        [DllImport("user32")]
        public static extern IntPtr GetDC(IntPtr hwnd);
        [DllImport("user32")]
        public static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);
        [DllImport("Gdi32")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        public const int LOGPIXELSX = 88;

        [DllImport("user32")]
        public static extern int SetProcessDPIAware();
        /// <summary>
        /// Zero marks the scale as not yet measured.
        /// </summary>
        private static double _DPI = 0;

        public static double DPI
        {
            get
            {
                // Measured once per process, so later resolution changes are not picked up. A zero
                // result from GetDeviceCaps causes a new measurement on the next read.
                if (_DPI == 0)
                {
                    IntPtr hdc = GetDC(IntPtr.Zero);
                    // Divides the horizontal logical pixels per inch by the 96 baseline, so 144
                    // gives a factor of 1.5 and 96 gives 1.0.
                    _DPI = GetDeviceCaps(hdc, LOGPIXELSX) / 96.0;
                    // Returns the screen DC as soon as the measurement is done, since GetDC hands
                    // out a shared resource.
                    ReleaseDC(IntPtr.Zero, hdc);
                }
                return _DPI;
            }
        }
    }
}
