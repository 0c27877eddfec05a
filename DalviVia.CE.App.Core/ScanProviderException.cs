/*
 * Sealed exception type that carries a message along with the underlying exception that caused it.
 */
using System;

namespace DalviVia.CE.App.Core
{
    public sealed class ScanProviderException : Exception
    {
        public ScanProviderException(string message, Exception exception) : base(message, exception)
        {

        }
    }
}
