using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace teltaRix
{
    /// <summary>
    /// Appends one time-stamped line a call to teltaRix.log in the user's local application data
    /// folder. Callers log from their catch blocks, so a failure to write is swallowed.
    /// </summary>
    static class LogHelper
    {
        private static readonly object logLock = new object();

        public static void WriteWithMethod(string message, [CallerMemberName] string methodName = "")
        {
            Write(methodName, message);
        }

        public static void WriteException(Exception ex, [CallerMemberName] string methodName = "")
        {
            Write(methodName, ex);
        }

        private static void Write(string methodName, object message)
        {
            try
            {
                string logDir = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "teltaRix");
                lock (logLock)
                {
                    Directory.CreateDirectory(logDir);
                    File.AppendAllText(Path.Combine(logDir, "teltaRix.log"), string.Format(
                        "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, methodName, message, Environment.NewLine));
                }
            }
            catch
            {
            }
        }
    }
}
