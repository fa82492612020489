// Stand-in for Lorvolin.LoggerIF, the maker's logging library (outside code, not to be had):
// DebugLog and ErrorLog write one line each to a log file.
using System;
using System.IO;
using System.Reflection;

namespace Lorvolin.LoggerIF.Verbose
{
    /// <summary>
    /// The log file, OutlookIntegration.log in the temporary folder unless OUTLOOKINTEGRATION_LOG names another.
    /// </summary>
    public static class LogFile
    {
        private static readonly object writeLock = new object();
        private static StreamWriter writer;

        public static void Write(string level, MethodBase method, string message, Exception exception)
        {
            lock (writeLock)
            {
                if (writer == null)
                {
                    string path = Environment.GetEnvironmentVariable("OUTLOOKINTEGRATION_LOG") ??
                                  Path.Combine(Path.GetTempPath(), "OutlookIntegration.log");
                    writer = new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
                }
                string name = method == null ? string.Empty : method.DeclaringType + "." + method.Name;
                writer.WriteLine("{0:O} {1} {2} {3} {4}", DateTime.Now, level, name, message, exception);
            }
        }
    }
}

namespace Lorvolin.LoggerIF
{
    using Lorvolin.LoggerIF.Verbose;

    public class DebugLog
    {
        private static readonly DebugLog instance = new DebugLog();

        public static DebugLog Instance
        {
            get { return instance; }
        }

        public void Enter(MethodBase method)
        {
            LogFile.Write("ENTER", method, null, null);
        }

        public void Exit(MethodBase method)
        {
            LogFile.Write("EXIT", method, null, null);
        }

        public void Error(MethodBase method, string message, Exception exception)
        {
            LogFile.Write("DEBUG-ERROR", method, message, exception);
        }
    }

    public class ErrorLog
    {
        private static readonly ErrorLog instance = new ErrorLog();

        public static ErrorLog Instance
        {
            get { return instance; }
        }

        public void Error(MethodBase method, string message)
        {
            LogFile.Write("ERROR", method, message, null);
        }

        public void Error(MethodBase method, string message, Exception exception)
        {
            LogFile.Write("ERROR", method, message, exception);
        }
    }
}
