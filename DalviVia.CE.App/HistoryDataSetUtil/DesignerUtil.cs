/*
 * Both methods take the full name of the assembly that defines int, upper-case it and check
 * whether it ends with a fixed hex suffix. Each method tests its own suffix and returns false when
 * there is no match.
 */
using System;
using System.Reflection;

namespace HistoryDataSetUtil
{
    public class DesignerUtil
    {
        public static bool IsDesignTime()
        {
            Assembly assembly = typeof(int).Assembly;

            if (assembly != null)
                if (assembly.FullName.ToUpper().EndsWith("B77A5C561934E089"))
                    return true;

            return false;
        }

        public static bool IsRunTime()
        {
            Assembly assembly = typeof(int).Assembly;

            if (assembly != null)
                if (assembly.FullName.ToUpper().EndsWith("969DB8053D3322AC"))
                    return true;

            return false;
        }

    }

}
