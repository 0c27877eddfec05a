/*
 * Steps back and forth through recent scans and exposes the current one.
 */
namespace DalviVia.CE.App.Core
{
    public interface IScanIterator
    {
        bool IsFirst { get; }

        bool IsLast { get; }

        IScan Current { get; }

        bool MovePrev();

        bool MoveNext();

        void Reset();
    }
}
