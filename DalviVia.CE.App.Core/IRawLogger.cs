/*
 * Sink for raw scanned text; Factory backs it with a RawLogger at the raw log path.
 */
namespace DalviVia.CE.App.Core
{
    public interface IRawLogger
    {
        void Write(string text);
    }
}
