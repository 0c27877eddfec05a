/*
 * A separate logger contract, so unrecognized raw text can go to its own path.
 */
namespace DalviVia.CE.App.Core
{
    public interface IUnrecognizedRawLogger
    {
        void Write(string text);
    }
}
