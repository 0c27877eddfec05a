/*
 * Routes application messages at five severity levels to one shared native logger, fetched once
 * from LogManager when the class is first used. Every public method funnels into Write or
 * Terminate, and both do nothing when no logger was available.
 */
using System;
using DalviVia.CE.Logging;

namespace DalviVia.CE.App.Data
{
    public static class Log
    {
        private static readonly INativeLogger logger;

        static Log()
        {
            // Read only once, so a logger that LogManager exposes later is never picked up here.
            logger = LogManager.Logger;
        }

        public static void Debug(string text)
        {
            Write(LogLevel.DEBUG, text);
        }

        public static void Info(string text)
        {
            Write(LogLevel.INFO, text);
        }

        public static void Warn(string text)
        {
            Write(LogLevel.WARN, text);
        }

        public static void Error(string text)
        {
            Write(LogLevel.ERROR, text);
        }

        public static void Error(string text, Exception exception)
        {
            Write(LogLevel.ERROR, text, exception);
        }

        public static void Fatal(string text)
        {
            Write(LogLevel.FATAL, text);
        }

        public static void Fatal(string text, Exception exception)
        {
            Write(LogLevel.FATAL, text, exception);
        }

        /// <summary>
        /// Exception defaults to null so the plain-text overloads share this path with the
        /// exception-bearing ones.
        /// </summary>
        private static void Write(LogLevel level, string text, Exception exception = null)
        {
            if (logger == null) return;
            logger.Write(level, text, exception);
        }

        /// <summary>
        /// Disposes the shared logger, but the field keeps its reference, so later writes still go
        /// to the disposed instance.
        /// </summary>
        public static void Terminate()
        {
            if (logger == null) return;
            logger.Dispose();
        }
    }
}
