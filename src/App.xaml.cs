/*
 * Guards application startup. A named mutex detects a second instance; that instance brings the
 * earlier instance's window to the front and then kills its own process. Otherwise, the language
 * and logo resource dictionaries are merged into the application resources. A WMI query then reads
 * the machine's vendor, and if it matches neither accepted string, a dialog is shown and the
 * process ends. The order matters: the mutex check runs first, and resources load before the
 * hardware check.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Management;

namespace teltaRix
{
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// System-wide mutex name that every instance opens, so two instances only detect each
        /// other when they use this exact string.
        /// </summary>
        private const string appMutexName = "_dASL_Mutex_AEE6A615-1888-4447-A72A-5BBAE8D6B9DF";
        /// <summary>
        /// Compared by exact, case-sensitive string equality against the WMI Vendor value; a match
        /// on either constant counts as a target machine.
        /// </summary>
        private const string sDravaliaVendor = "Dravalia Inc.";
        private const string sSOLVIMEXVendor = "SOLVIMEX";
        /// <summary>
        /// Kept in a field so the initially owned mutex stays referenced while the application
        /// runs.
        /// </summary>
        private Mutex gAppMutex = null;

        protected override void OnStartup(StartupEventArgs e)
        {
            // When another instance exists, its window is restored (SW_RESTORE undoes a minimise)
            // and activated, then this process is killed before any resources load.
            if (IsAppAlreadyRunning() == true)
            {
                Process prevInstance = GetAlreadyRunningProcessInstance();
                // Null when no other process with this name is found, for example if the earlier
                // instance exited after the mutex check; this process still terminates.
                if (prevInstance != null)
                {
                    Win32API.ShowWindow(prevInstance.MainWindowHandle, Win32API.SW_RESTORE);
                    Win32API.SetForegroundWindow(prevInstance.MainWindowHandle);
                }

                Process.GetCurrentProcess().Kill();
            }

            // The strings are loaded before the hardware check, so the dialog has them too.
            LoadLanguage();

            bool bTargetPC = IsTargetPC();
            LogHelper.WriteWithMethod("bTargetPC = " + bTargetPC.ToString());

            // The check returns false whenever the WMI query throws, so a query failure ends in
            // the dialog and termination just like an unsupported machine.
            if (false == bTargetPC)
            {
                NotDravaliaPCDlg dlg = new NotDravaliaPCDlg();
                dlg.ShowDialog();
                Process.GetCurrentProcess().Kill();
            }
        }

        private Boolean IsAppAlreadyRunning()
        {
            Boolean bAppAlreadyRunning = false;

            try
            {
                Boolean bCreatedNew = false;
                // With initiallyOwned true, bCreatedNew comes back false when the name already
                // exists, meaning another instance holds it. If the constructor throws, the
                // exception is logged and false is returned, so startup continues as the first
                // instance.
                this.gAppMutex = new Mutex(true, appMutexName, out bCreatedNew);
                if (false == bCreatedNew)
                {
                    bAppAlreadyRunning = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }

            return bAppAlreadyRunning;
        }

        private Boolean IsTargetPC()
        {
            LogHelper.WriteWithMethod("Enter IsTargetPC()");

            // DravaliaPC判定用
            Boolean bDravaliaPC = false;
            string vendor = string.Empty;
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_ComputerSystemProduct");
                // Null Vendor values are skipped, and the loop stops at the first matching
                // product.
                foreach (ManagementObject manageObj in searcher.Get())
                {
                    if (manageObj["Vendor"] != null)
                    {
                        vendor = (string)manageObj["Vendor"];
                        if (vendor == sDravaliaVendor || vendor == sSOLVIMEXVendor)
                        {
                            // Dravalia 判定
                            bDravaliaPC = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }

            LogHelper.WriteWithMethod("Leave IsTargetPC()");

            return bDravaliaPC;
        }

        private Process GetAlreadyRunningProcessInstance()
        {
            Process ret = null;

            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                // Matches on process name only, so any process with the same executable name
                // qualifies; the first one whose Id differs from this process is returned.
                Process[] processes = Process.GetProcessesByName(currentProcess.ProcessName);
                if (processes.Length > 0)
                {
                    foreach (Process prevInstance in processes)
                    {
                        if (prevInstance.Id != currentProcess.Id)
                        {
                            ret = prevInstance;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }

            return ret;
        }

        private void LoadLanguage()
        {
            try
            {
                // Loads the Japanese strings, clears any merged dictionaries so repeated calls
                // don't stack copies, then adds the logo dictionary. Exceptions are swallowed; if
                // only the logo load fails, the language dictionary is already merged.
                ResourceDictionary res = System.Windows.Application.LoadComponent(new Uri(@"Lang\ja-JP.xaml", UriKind.Relative)) as System.Windows.ResourceDictionary;

                if (Resources.MergedDictionaries.Count > 0)
                {
                    Resources.MergedDictionaries.Clear();
                }
                Resources.MergedDictionaries.Add(res);

                Resources.MergedDictionaries.Add(System.Windows.Application.LoadComponent(new Uri(@"Resources\DravaliaLogo.xaml", UriKind.Relative)) as System.Windows.ResourceDictionary);

            }
            catch
            {

            }
        }
    }
}
