/*
 * Extension methods read and write typed entries in a scan's Properties dictionary, keyed by
 * property name. Reads return default(T) when the scan, the name, the dictionary or the key is
 * missing, or the stored value has another type. Writes first add a missing key. They then replace
 * the value only when the stored one is null or type-compatible, and otherwise silently do
 * nothing.
 */
using DalviVia.CE.App.Core;
using System;

namespace DalviVia.CE.App.Scan
{
    static class ScanExtension
    {
        public static T GetPropertyValue<T>(this IScan scan, string propertyName)
        {
            if (scan == null || propertyName == null)
                return default(T);

            var properties = scan.Properties;
            if (properties == null || !properties.ContainsKey(propertyName))
                return default(T);

            var value = properties[propertyName];
            // A stored null fails this is-check, so it also yields default(T).
            if (!(value is T))
                return default(T);

            return (T)value;
        }

        public static void SetPropertyValue<T>(this IScan scan, string propertyName, T value)
        {
            if (scan == null)
                return;

            var properties = scan.Properties;
            if (properties == null)
                return;

            // Seeding a new key with default(T) lets the compatibility check below pass for it.
            if (!properties.ContainsKey(propertyName))
                properties.Add(propertyName, default(T));

            // A stored null counts as compatible, whatever T is.
            var isCompatible = properties[propertyName] == null || properties[propertyName] is T;
            // A boxed Nullable holds its underlying type, so a stored int counts as compatible
            // with int?.
            if (!isCompatible &&
                typeof(T).IsGenericType &&
                typeof(T).GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                var existedValue = properties[propertyName];
                isCompatible = existedValue == null ||
                    Nullable.GetUnderlyingType(typeof(T)).Equals(existedValue.GetType());
            }

            if (!isCompatible)
                return;

            properties[propertyName] = value;
        }
    }
}
