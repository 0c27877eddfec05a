/*
 * Exception for scanner read and close failures, with the three usual constructors: no arguments,
 * a message, or a message plus an inner exception.
 */
namespace DalviVia.CE.App.Core.Providers
{
    using System;

    public class ScanProviderException : Exception
    {
        public ScanProviderException()
            : base()
        {

        }

        public ScanProviderException(string message)
            : base(message)
        {

        }

        public ScanProviderException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
