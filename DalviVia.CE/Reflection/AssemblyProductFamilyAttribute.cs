/*
 * Assembly-level attribute holding a product family, which ProductInfo reads; a null argument is
 * stored as an empty string.
 */
using System;

namespace DalviVia.CE.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyProductFamilyAttribute : Attribute
    {
        public string Family { get; private set; }

        public AssemblyProductFamilyAttribute(string family)
        {
            Family = family ?? string.Empty;
        }
    }
}
