/*
 * Locates the running executable through native module calls and reads attributes and embedded
 * resources from it. GetEntryAssemblyFile supplies the path, and GetEntryAssembly loads that file
 * with LoadFrom on every call. The attribute and resource helpers accept a null assembly and
 * return null, so a failure at any step reaches callers as null rather than an exception.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using DalviVia.CE.Win32.Interop;

namespace DalviVia.CE.Reflection
{
    public static class Assembly
    {
        public static string GetEntryAssemblyFile()
        {
            StringBuilder retVal = null;
            // With a zero module name, the Win32 GetModuleHandle convention gives the handle of
            // the process's own executable.
            IntPtr moduleHandle = CoreDllWrapper.GetModuleHandle(IntPtr.Zero);
            if (IntPtr.Zero != moduleHandle)
            {
                // The path is read into a 255-character buffer, and a zero return count means
                // failure, which gives null.
                retVal = new StringBuilder(255);
                if (CoreDllWrapper.GetModuleFileName(moduleHandle, retVal, retVal.Capacity) == 0)
                {
                    retVal = null;
                }
            }
            return retVal == null ? null : retVal.ToString();
        }

        public static System.Reflection.Assembly GetEntryAssembly()
        {
            var path = GetEntryAssemblyFile();

            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            return System.Reflection.Assembly.LoadFrom(path);
        }

        public static T GetAssemblyAttribute<T>(System.Reflection.Assembly assembly) where T : Attribute
        {
            if(assembly == null)
            {
                return default(T);
            }

            // Only attributes declared directly are searched, because inherit is false; if several
            // match, the first is returned.
            var attributes = assembly.GetCustomAttributes(typeof(T),false);

            if(attributes.Length <= 0)
            {
                return default(T);
            }

             return (T)attributes[0];
        }

        public static Stream GetAssemblyResourceStream(System.Reflection.Assembly assembly, string resourceName)
        {
            if (assembly == null)
            {
                return null;
            }

            return assembly.GetManifestResourceStream(resourceName);
        }

        public static T GetEntryAssemblyAttribute<T>() where T :  Attribute
        {
            return GetAssemblyAttribute<T>(GetEntryAssembly());
        }

        public static Stream GetEntryAssemblyResourceStream(string resourceName)
        {
            return GetAssemblyResourceStream(GetEntryAssembly(), resourceName);
        }
    }
}
