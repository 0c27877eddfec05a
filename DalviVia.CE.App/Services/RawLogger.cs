/*
 * Wraps the raw logger built once by Factory.CreateRawLogger at construction and passes each Write
 * call straight to it.
 */
using DalviVia.CE.App.Core;

namespace DalviVia.CE.App.Services
{
    internal class RawLogger : IRawLogger
    {
        private readonly IRawLogger logger;

        public RawLogger()
        {
            this.logger = Factory.CreateRawLogger();
        }

        public void Write(string text)
        {
            this.logger.Write(text);
        }
    }
}
