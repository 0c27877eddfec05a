/*
 * Wraps another exception with a message, passing both to the base Exception.
 */
using System;

namespace DalviVia.CE.Scanner
{
    public class ScannerException : Exception
    {
        public ScannerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
