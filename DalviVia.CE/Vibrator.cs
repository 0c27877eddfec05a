using System.Threading;
using DalviVia.CE.Win32.Interop;

namespace DalviVia.CE
{
    /// <summary>
    /// The device's vibrator, which the system drives as notification LED 1.
    /// </summary>
    public static class Vibrator
    {
        private const int NLED_SETTINGS_INFO_ID = 2;
        private const uint VibratorLed = 1;

        private static Timer _timer;

        /// <summary>
        /// Starts vibrating and stops after the given time, without blocking.
        /// </summary>
        public static void Vibrate(int milliseconds)
        {
            Set(1);
            _timer = new Timer(state => Set(0), null, milliseconds, Timeout.Infinite);
        }

        private static void Set(uint offOnBlink)
        {
            var info = new NLED_SETTINGS_INFO { LedNum = VibratorLed, OffOnBlink = offOnBlink };
            CoreDllWrapper.NLedSetDevice(NLED_SETTINGS_INFO_ID, ref info);
        }
    }
}
