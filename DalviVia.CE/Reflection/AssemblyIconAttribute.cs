/*
 * Assembly-level attribute naming an icon resource in the assembly; a null argument is stored as
 * an empty string.
 */
using System;

namespace DalviVia.CE.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyIconAttribute : Attribute
    {
        public string ResourceName { get; private set; }

        public AssemblyIconAttribute(string resourceName)
        {
            ResourceName = resourceName ?? string.Empty;
        }
    }
}
