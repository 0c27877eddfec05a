/*
 * Adds scanner reading, statistics, hiding of the current scan and closing to scan navigation.
 */
namespace DalviVia.CE.App.Core.Providers
{
    public interface IScanProvider : IScanIterator
    {
        bool IsVirtualMode { get; }

        IStatistics Statistics { get; }

        bool Read();

        void Close();

        void HideScan();
    }
}
