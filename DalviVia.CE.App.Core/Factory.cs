/*
 * Creates the core services behind their interfaces. Hardware creation is guarded. A scanner that
 * fails to start is replaced by a virtual scanner, so scanning can continue. A camera that fails
 * gives null, so callers must check for it. Both failures are logged.
 */
namespace DalviVia.CE.App.Core
{
    using System;
    using Alerts;
    using Camera;
    using Data;
    using Providers;
    using Scanner;

    public class Factory
    {
        public static IAlertListRepository CreateAlertListRepository()
        {
            return new AlertListRepository();
        }

        public static ICardRepository CreateCardRepository()
        {
            return new CardRepository();
        }

        public static IGroupRepository CreateGroupRepository()
        {
            return new GroupRepository();
        }

        /// <summary>
        /// Both logger factories return the same RawLogger type, each pointed at a different log
        /// path.
        /// </summary>
        public static IRawLogger CreateRawLogger()
        {
            return new RawLogger(Application.GetRawLogPath());
        }

        public static IUnrecognizedRawLogger CreateUnrecognizedRawLogger()
        {
            return new RawLogger(Application.GetUnrecognizedRawLogPath());
        }

        public static IScanProvider CreateScanProvider()
        {
            IScanner scanner;
            try
            {
                scanner = Data.Factory.CreateScanner();
            }
            catch (Exception ex)
            {
                // ScanProvider.IsVirtualMode reports this scanner's IsVirtual flag.
                scanner = new VirtualScanner();
                Log.Error("Error to initialize scan provider. Continue in virtual mode.", ex);
            }

            return new ScanProvider(scanner);
        }

        public static IInterestListRepository CreateInterestListRepository()
        {
            return new InterestListRepository();
        }

        public static ICamera CreateCamera()
        {
            try
            {
                return Data.Factory.CreateCamera(); 
            }
            catch (Exception ex)
            {
                Log.Error("Error to initialize camera service.", ex);
            }

            // Callers must treat null as no camera available.
            return null;
        }

    }
}
