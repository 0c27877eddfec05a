namespace DalviVia.CE.Scanner
{
    /// <summary>
    /// Reading contract: callers check BytesToRead, then take the buffered text with ReadExisting;
    /// Close ends the connection for external devices.
    /// </summary>
    public interface IScanner
    {
        /// <summary>
        /// IF underlying actual scanner device IS virtual
        /// </summary>
        bool IsVirtual { get; }

        /// <summary>
        /// Expose number of bytes read
        /// </summary>
        int BytesToRead { get; }

        /// <summary>
        /// reads existing buffer into string
        /// </summary>
        string ReadExisting();

        /// <summary>
        /// closes current scanner connection - used with external scanners
        /// </summary>
        void Close();
    }
}
