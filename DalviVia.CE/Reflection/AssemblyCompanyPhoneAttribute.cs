/*
 * Assembly-level attribute holding a company phone number, which ProductInfo reads; a null
 * argument is stored as an empty string.
 */
using System;

namespace DalviVia.CE.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyCompanyPhoneAttribute : Attribute
    {
        public string Phone { get; private set; }

        public AssemblyCompanyPhoneAttribute(string phone)
        {
            Phone = phone ?? string.Empty;
        }
    }
}
