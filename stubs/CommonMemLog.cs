// Stand-in for the maker's Ac.Logging library, which can't be had: only the member the dock
// calls, written from its callers.
using System;
using System.Collections.Generic;

namespace Ac.Logging
{
    /// <summary>
    /// Keeps log lines in memory, each with its time stamp.
    /// </summary>
    public static class CommonMemLog
    {
        private static readonly List<string> _lines = new List<string>();

        public static void WriteLine(string text)
        {
            lock (_lines)
            {
                _lines.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text);
            }
        }
    }
}
