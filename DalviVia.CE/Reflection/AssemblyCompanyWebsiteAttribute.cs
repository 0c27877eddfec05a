/*
 * Assembly-level attribute holding a company website, which ProductInfo reads; a null argument is
 * stored as an empty string.
 */
using System;

namespace DalviVia.CE.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyCompanyWebsiteAttribute : Attribute
    {
        public string Website { get; private set; }

        public AssemblyCompanyWebsiteAttribute(string website)
        {
            Website = website ?? string.Empty;
        }
    }
}
