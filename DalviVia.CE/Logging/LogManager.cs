/*
 * Defines log levels and a logger interface, and creates one shared file logger on first use that
 * appends timestamped lines beside the executable. Logger builds the FileLogger the first time it
 * is read while Environment.GetExePath gives a path; while that gives null, Logger returns null,
 * so callers must check for it. Write and Dispose share one lock. After Dispose, writes are
 * dropped without error, and Logger keeps returning the disposed instance.
 */
using System;
using System.IO;

namespace DalviVia.CE.Logging
{
    public enum LogLevel
    {
        DEBUG,
        INFO,
        WARN,
        ERROR,
        FATAL
    }

    public interface INativeLogger : IDisposable
    {
        void Write(LogLevel level, string text, Exception exception);
    }

    /// <summary>
    /// Gives the program's logger: a file beside the executable, named after it, with the
    /// extension .log.
    /// </summary>
    public static class LogManager
    {
        private static INativeLogger _logger;

        public static INativeLogger Logger
        {
            get
            {
                if (_logger == null && Environment.GetExePath() != null)
                {
                    _logger = new FileLogger(Path.ChangeExtension(Environment.GetExePath(), ".log"));
                }
                return _logger;
            }
        }

        /// <summary>
        /// Appends one line a write: time, level, text, then the exception if any.
        /// </summary>
        private sealed class FileLogger : INativeLogger
        {
            private readonly object _sync = new object();
            private StreamWriter _writer;

            public FileLogger(string fileName)
            {
                // Append mode keeps the lines of earlier runs, and AutoFlush pushes each line to
                // the file as soon as it is written.
                _writer = new StreamWriter(fileName, true) { AutoFlush = true };
            }

            public void Write(LogLevel level, string text, Exception exception)
            {
                lock (_sync)
                {
                    if (_writer == null) return;
                    // The level prints as its enum name, such as WARN.
                    _writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1} {2}", DateTime.Now, level, text);
                    if (exception != null)
                    {
                        // The exception goes out through its ToString, so its type, message and
                        // stack trace follow on the next lines.
                        _writer.WriteLine(exception);
                    }
                }
            }

            public void Dispose()
            {
                lock (_sync)
                {
                    if (_writer == null) return;
                    _writer.Dispose();
                    // Clearing the writer turns every later Write and Dispose into a no-op.
                    _writer = null;
                }
            }
        }
    }
}
