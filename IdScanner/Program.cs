using System;
using DalviVia.CE.App;

namespace VeriScanCE.App
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            // MTA thread; the shared application class runs everything, with this product's features.
            var application = new DalviVia.CE.App.Application();
            application.Run(new Configuration());
        }
    }
}
