/*
 * Builds a mailto link from an address and an optional subject. An empty address throws
 * ArgumentException, and the subject is placed in square brackets: "x" and "Hi" give
 * mailto:x?subject=[Hi].
 */
using System;
using System.Text;

namespace DalviVia.CE.Net
{
    public static class Email
    {
        public static string ComposeEmailLink(string email, string subject)
        {
            if(string.IsNullOrEmpty(email))
            {
                throw new ArgumentException("Email is not specified.");
            }

            var mail = new StringBuilder();
            mail.Append("mailto:");
            mail.Append(email);

            if(!string.IsNullOrEmpty(subject))
            {
                mail.AppendFormat("?subject=[{0}]", subject);
            }
            return mail.ToString();
        }
    }
}
