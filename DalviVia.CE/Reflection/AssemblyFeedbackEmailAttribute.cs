/*
 * Assembly-level attribute holding a feedback email, which ProductInfo reads; a null argument is
 * stored as an empty string.
 */
using System;

namespace DalviVia.CE.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyFeedbackEmailAttribute : Attribute
    {
        public string Email { get; private set; }

        public AssemblyFeedbackEmailAttribute(string email)
        {
            Email = email ?? string.Empty;
        }
    }
}
