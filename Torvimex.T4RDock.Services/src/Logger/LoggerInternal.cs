/*
 * Appends entries as lines stamped with local time to milliseconds to one log file in the temp
 * folder, with writes from threads in this process taken one at a time under a lock.
 */
using System;
using System.IO;

namespace Torvimex.T4RDock.Services.Logger
{
    /// <summary>
    /// Appends time-stamped entries to the dock's log file in the temp folder.
    /// </summary>
    public static class LoggerInternal
    {
        private static readonly string _logFilePath = Path.Combine(Path.GetTempPath(), "Torvimex.T4RDock.log");
        private static readonly object _lock = new object();

        public static void WriteLine(string text)
        {
            lock (_lock)
            {
                File.AppendAllText(_logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
            }
        }

        public static void WriteLine(string text, Exception exception)
        {
            // The exception's text starts on its own line, so a stack trace spans several lines
            // under one time stamp.
            WriteLine(text + Environment.NewLine + exception);
        }
    }
}
