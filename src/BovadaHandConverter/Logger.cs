using System;
using System.IO;

namespace BovadaHandConverter
{
    /// <summary>
    /// Appends time-stamped lines to the program's log file, beside its settings.
    /// </summary>
    public static class Logger
    {
        internal static string LogFile
        {
            get { return Path.Combine(Settings.Folder, "log.txt"); }
        }

        public static void Log(string message)
        {
            Directory.CreateDirectory(Settings.Folder);
            File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }
    }
}
