using System;
using System.IO;

namespace BriveNex
{
    /// <summary>
    /// Appends time-stamped lines to DebugLog.log in the program's data folder. It never throws.
    /// </summary>
    static class DebugLog
    {
        private static readonly object _lock = new object();

        public static void Write(string text)
        {
            try
            {
                lock (_lock)
                {
                    File.AppendAllText(Path.Combine(Program.APP_WORKING_PATH, "DebugLog.log"),
                                       DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "  " + text + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
    }
}
