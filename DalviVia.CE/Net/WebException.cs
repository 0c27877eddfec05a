/*
 * Exception thrown by HttpClient; the wrapping constructor keeps the cause as InnerException with
 * an empty message.
 */
using System;

namespace DalviVia.CE.Net
{
    public class WebException : Exception
    {
        public WebException()
        {
        }

        public WebException(string message) : base(message)
        {
        }

        public WebException(Exception innerException) : base(string.Empty, innerException)
        {
        }
    }
}
