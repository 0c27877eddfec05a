/*
 * Returns an enum's values by reading each public static field of the enum type into a typed array
 * of the same length. A type that is not an enum throws ArgumentException.
 */
using System;
using System.Reflection;

namespace DalviVia.CE
{
    public static class EnumExtension
    {
        public static Array GetValues(Type enumType)
        {
            if (!enumType.IsEnum)
            {
                throw new ArgumentException("Type is not Enum");
            }

            // The default instance is only passed as the target; GetValue ignores the target for
            // static fields.
            object obj = Activator.CreateInstance(enumType);

            FieldInfo[] fields = enumType.GetFields(BindingFlags.Public |
                                                    BindingFlags.Static);

            Array values = Array.CreateInstance(enumType, fields.Length);
            for (int i = 0; i < values.Length; i++)
            {
                values.SetValue(fields[i].GetValue(obj), i);
            }
            return values;
        }
    }
}
