/*
 * Assembly-level attribute holding a product short name, which ProductInfo reads; a null argument
 * is stored as an empty string.
 */
using System;

namespace DalviVia.CE.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyProductShortNameAttribute : Attribute
    {
        public string Name { get; private set; }

        public AssemblyProductShortNameAttribute(string name)
        {
            Name = name ?? string.Empty;
        }
    }
}
