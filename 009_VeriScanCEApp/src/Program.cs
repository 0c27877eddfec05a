using System;
using DalviVia.CE.App;

namespace VeriScanCE.App
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            // MTA thread; the shared application class runs everything.
            var application = new DalviVia.CE.App.Application();
            application.Run();
        }
    }
}
