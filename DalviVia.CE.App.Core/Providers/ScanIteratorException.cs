/*
 * Exception for scan navigation errors, with the three usual constructors: no arguments, a
 * message, or a message plus an inner exception.
 */
namespace DalviVia.CE.App.Core.Providers
{
    using System;

    public class ScanIteratorException : Exception
    {
        public ScanIteratorException()
            : base()
        {

        }

        public ScanIteratorException(string message)
            : base(message)
        {

        }

        public ScanIteratorException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
