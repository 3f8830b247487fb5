/*
 * A single shared logger: each level method funnels into Write, which appends one timestamped
 * line, plus the exception text when one is given, to the current day's file under Folder. Folder
 * can be changed at any time and is created on demand before each write.
 */
using System;
using System.IO;

namespace GalriTra.Util.Common
{
    /// <summary>
    /// Writes dated lines to Logs\yyyyMMdd.log beside the program.
    /// </summary>
    public class Logger
    {
        public static Logger Instance { get; } = new Logger();

        /// <summary>
        /// Serialises appends from threads within this process, so each line is written whole.
        /// </summary>
        private readonly object sync = new object();

        public string Folder { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");

        public void Debug(string message) => Write("DEBUG", message);

        public void Info(string message, Exception ex = null) => Write("INFO", message, ex);

        public void Warning(string message, Exception ex = null) => Write("WARN", message, ex);

        public void Error(string message, Exception ex = null) => Write("ERROR", message, ex);

        /// <summary>
        /// A call such as Error("text", ex) binds to the Exception overload above, not to this
        /// format overload.
        /// </summary>
        public void Error(string format, params object[] args) => Write("ERROR", string.Format(format, args));

        private void Write(string level, string message, Exception ex = null)
        {
            // Only IOException is swallowed, so a failed write loses the line silently; any other
            // exception, such as a bad format string, reaches the caller.
            try
            {
                lock (sync)
                {
                    Directory.CreateDirectory(Folder);
                    File.AppendAllText(Path.Combine(Folder, $"{DateTime.Now:yyyyMMdd}.log"),
                        $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{(ex == null ? "" : Environment.NewLine + ex)}{Environment.NewLine}");
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
