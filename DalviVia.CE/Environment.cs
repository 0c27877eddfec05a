/*
 * Caches the executable's path and its directory in static fields on first request. If the lookup
 * gives null, nothing is cached and later calls try again. NewLine passes the system value
 * through.
 */
using System.IO;
using DalviVia.CE.Reflection;
using DalviVia.CE.Win32.Interop;

namespace DalviVia.CE
{
    public static class Environment
    {
        private static string _exePath;
        private static string _startupPath;

        public static string GetExePath()
        {
            return _exePath ?? (_exePath = Reflection.Assembly.GetEntryAssemblyFile());
        }

        public static string GetStartupPath()
        {
            if(_startupPath == null)
            {
                var path = GetExePath();
                _startupPath = Path.GetDirectoryName(path);
            }
            return _startupPath;
        }

        public static string NewLine
        {
            get { return System.Environment.NewLine; }
        }
    }
}
