/*
 * The window hooks its own Win32 message stream once the native handle exists, adds a licence item
 * to the system menu, follows the system colour scheme, and sizes itself to the screen.
 * OnSourceInitialized installs WndProc, stores the handle, applies the colour mode and inserts the
 * menu item. WndProc then reacts to setting changes, display changes and the menu command, which
 * opens LICENSE.pdf. screenOrientation picks a fixed landscape or portrait size and swaps the page
 * content in the shared view model. InitPos must run after it, because it centres or stretches
 * that size against the working area.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Interop;
using System.Security.Principal;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using teltaRix.ViewModel; 
using teltaRix.Properties;
using Microsoft.Win32;
using System.IO;

namespace teltaRix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private const string sDravaliaVendor = @"Dravalia Inc.";
        private const string sSOLVIMEXVendor = @"SOLVIMEX";
        /// <summary>
        /// Set to true once the licence item has been inserted, which first happens in
        /// OnSourceInitialized.
        /// </summary>
        private Boolean IsAddMenu = false;
        /// <summary>
        /// Command id passed to InsertMenu; WM_SYSCOMMAND compares wParam with it to decide whether
        /// to open the PDF.
        /// </summary>
        private const uint MenuID = 1000;
        private const int WH_MOUSE_LL = 14;
        private const int WM_MOUSE = 512;
        private const int WM_SYSMENU = 787;



        /// <summary>
        /// Filled in OnSourceInitialized; UpdateAppColorMode passes it on for the title bar colour,
        /// so it is still Zero if colours are applied before the handle exists.
        /// </summary>
        IntPtr hMainWnd = IntPtr.Zero;
        IntPtr hookId = IntPtr.Zero;

        public MainWindow()
        {
            InitializeComponent();
            // The same singleton is written by screenOrientation and CheckContentOverflow, so the
            // bindings see those changes.
            this.DataContext = MianWindowViewModel.Instance;
        }
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // An HwndSource exists only after the native window has been created, which is why the
            // hook and handle are taken here rather than in the constructor.
            if (PresentationSource.FromVisual(this) is HwndSource source)
            {
                source.AddHook(WndProc);
                hMainWnd = source.Handle;
            }
            Focus();
            // Called before UpdateAppColorMode so the preference is in place when the colours are
            // first applied.
            Win32API.SetPreferredAppMode(Win32API.PreferredAppMode.AllowDark);
            UpdateAppColorMode();
           ShowCustomContextMenu();
            IsAddMenu = true;
        }



        /// <summary>
        /// Returns Zero and never sets handled, so every message still reaches default processing
        /// after these reactions.
        /// </summary>
        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            //检测是否是ImmersiveColorSet的消息且wParam参数为0，收到此消息代表此应用可以更新自己的颜色
            switch (msg)
            {
                case Win32API.WM_SETTINGCHANGE://0x001A:
                    //更新位置大小
                    InitPos();
                    // For this message lParam points to a Unicode string naming the changed
                    // setting; colours are refreshed only for "ImmersiveColorSet" with wParam
                    // zero.
                    if (wParam == IntPtr.Zero && Marshal.PtrToStringUni(lParam) == "ImmersiveColorSet")
                    {
                        UpdateAppColorMode();
                    }
                    break;
                // Orientation comes first because it resets Width and Height, which InitPos then
                // measures against the working area.
                case Win32API.WM_DISPLAYCHANGE:
                    //先更新屏幕方向
                    screenOrientation();
                    //更新位置大小
                    InitPos();
                break;
                case Win32API.WM_NCRBUTTONDOWN:
                    // HTCAPTION means the right-click landed on the title bar. IsAddMenu stops the
                    // licence entry from being inserted a second time.
                    if ((wParam.ToInt32() == Win32API.HTCAPTION) && (IsAddMenu == false))
                    {
                        ShowCustomContextMenu();
                        IsAddMenu = true;
                    }
                    break;
                case Win32API.WM_SYSCOMMAND:
                    if (wParam.ToInt32() == MenuID)
                    {
                        LoadPdf();
                    }
                    break;
            }


            return IntPtr.Zero;
        }

        private void UpdateItemTitleBrush()
        {
            // Copies the current system window-text brush into the window's resources, so anything
            // using ItemTitleBrush follows it.
            this.Resources["ItemTitleBrush"] = this.FindResource(SystemColors.WindowTextBrushKey) as SolidColorBrush;
        }
         
        private void ShowCustomContextMenu()
        {
            IntPtr SystemMenuHandle = Win32API.GetSystemMenu(new WindowInteropHelper(this).Handle, false);//获得默认系统菜单句柄
            uint MenuIndex = 0;
            // MF_BYPOSITION makes MenuIndex a position, so the item goes at the top of the menu;
            // its text is the LICENSE application resource.
            Win32API.InsertMenu(SystemMenuHandle, MenuIndex, Win32API.MF_BYPOSITION, MenuID, (string)System.Windows.Application.Current.TryFindResource("LICENSE"));//添加菜单选项 

        }

        private void UpdateAppColorMode()
        {
            // Failures in the colour change are logged rather than rethrown, so the Leave line is
            // written either way.
            LogHelper.WriteWithMethod("Enter UpdateAppColorMode()");
            try
            {
                //常用用法：修改窗口的背景色、前景色、边框颜色等等
                //1、获取当前系统配色方案模式
                ChangeColorMode changeColorMode = new ChangeColorMode();
                //2、调整应用配色方案,切换样式
                changeColorMode.ChangeAppColorMode(this);
                //3、调整窗口标题颜色
                changeColorMode.ChangeTitlebarColorMode(hMainWnd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
            LogHelper.WriteWithMethod("Leave UpdateAppColorMode()");
        }

        #region 添加自定义菜单指定处理程序
        private void Window_Closed(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 加载PDF文件
        /// </summary>
        private void LoadPdf()
        {
            // The PDF is looked up beside the application, under the base directory of the current
            // AppDomain.
            string filePath = AppDomain.CurrentDomain.BaseDirectory + @"LICENSE.pdf";//文件路径
            if (System.IO.File.Exists(filePath))//判断文件是否存在
            {
                System.Diagnostics.Process.Start(filePath);//加载PDF文件
            }
            else
            {
                System.Windows.MessageBox.Show(@"PDF 文件不存在！");
            }
        }
        #endregion



        /// <summary>
        /// 检查内容是否溢出
        /// </summary>
        private void CheckContentOverflow()
        {
            // Fixed landscape size compared with the primary screen; for example, a 1366×768
            // screen gives 1280 ≤ 1366, so VScrollBarVisibility is Disabled, and 800 > 768, so
            // HScrollBarVisibility is Visible.
            double contentWidth = 1280;//设定内容的预期宽度
            double contentHeight = 800;//设定内容的预期高度

            double windowWidth = SystemParameters.PrimaryScreenWidth; // 获取主屏幕宽度
            double windowHeight = SystemParameters.PrimaryScreenHeight; // 获取主屏幕高度
            if (contentWidth > windowWidth)
            {
                MianWindowViewModel.Instance.VScrollBarVisibility = ScrollBarVisibility.Visible;
            }
            else
            {
                MianWindowViewModel.Instance.VScrollBarVisibility = ScrollBarVisibility.Disabled;
            }

            if (contentHeight > windowHeight)
            {
                MianWindowViewModel.Instance.HScrollBarVisibility = ScrollBarVisibility.Visible;
            }
            else
            {
                MianWindowViewModel.Instance.HScrollBarVisibility = ScrollBarVisibility.Hidden;
            }
        }



        /// <summary>
        /// 横向和纵向：主程序界面的初始化位置
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //更新屏幕方向
            screenOrientation();
            //自适应
            InitPos();
        }

        /// <summary>
        /// 窗口大小自适应
        /// </summary>
        public void InitPos()
        {
            // Uses the working area of the monitor holding the process's main window; its pixel
            // values are divided by Win32API.DPI so they compare with WPF sizes.
            System.Drawing.Rectangle workingArea = Screen.FromHandle(Process.GetCurrentProcess().MainWindowHandle).WorkingArea;
            // Example with DPI 1.0, a 1920×1040 working area and a 1280×800 window: both flags are
            // true, so Top = (1040−800)/2 = 120 and Left = (1920−1280)/2 = 320.
            bool heightSmall = this.Height < workingArea.Height / Win32API.DPI;
            bool widthSmall = this.Width < workingArea.Width / Win32API.DPI;

            //竖屏模式下，当窗口高度小于工作区域高度时，即显示域不适应时
            if (heightSmall)
            {
                //此时，垂直定位到中心
                this.Top = workingArea.Y / Win32API.DPI + (workingArea.Height / Win32API.DPI - this.Height) / 2;
            }
            //竖屏模式下，当窗口高度大于或者等于工作区域高度时，即显示域适应时
            //并且当前工作区的屏幕最大高度要大于窗口的最小高度限制，如若不大于，则需要滑动条进行滚动视图
            else if ((!heightSmall) && ((workingArea.Height / Win32API.DPI) >= this.MinHeight))
            {
                // The window is at least as tall as the area, and the area still meets MinHeight,
                // so the window is shrunk to fit and moved 4 pixels below the area's top. If the
                // area is below MinHeight, neither branch runs and the window is left unchanged.
                this.Height = workingArea.Height / Win32API.DPI;
                this.Top = (workingArea.Y + 4.0) / Win32API.DPI;
            }

            //横屏模式下，当窗口宽度小于工作区域宽度时，即显示域不适应时
            if (widthSmall)
            {
                //此时，水平定位到中心
                this.Left = workingArea.X / Win32API.DPI + (workingArea.Width / Win32API.DPI - this.Width) / 2;
            }
            //横屏模式下，当窗口宽度大于或者等于工作区域宽度时，，即显示域适应时
            //并且当前工作区的屏幕最大宽度要大于窗口的最小宽度限制，如若不大于，则需要滑动条进行滚动视图
            else if ((!widthSmall) && ((workingArea.Width / Win32API.DPI) >= this.MinWidth))
            {
                // Same rule for width: the window takes the full area width and starts at its left
                // edge, unless the area is narrower than MinWidth.
                this.Width = workingArea.Width / Win32API.DPI;
                this.Left = workingArea.X / Win32API.DPI;
            }
        }

        /// <summary>
        /// 判断当前屏幕方向
        /// </summary>
        public void screenOrientation()
        {
            System.Drawing.Rectangle workingArea = Screen.FromHandle(Process.GetCurrentProcess().MainWindowHandle).WorkingArea;
            // A square working area is not wider than tall, so it takes the portrait branch.
            if (workingArea.Width > workingArea.Height)
            {
                Width = 1280;
                Height = 800;
                //切换页面内容
                MianWindowViewModel.Instance.PageContent = LandScapeViewModel.Instance.TabContent;
                //更新MianWindow
                UpdateLayout();
            }
            else
            {
                Width = 800;
                Height = 1280;
                //切换页面内容
                MianWindowViewModel.Instance.PageContent = PortraitScreenViewModel.Instance.TabContent;
                //更新MianWindow
                UpdateLayout();
            }
            //显示Windows
            Show();
        }

        public void test1(string a)
        {

        }
    }


}
