/*
 * Formats a scan's timestamp with the given formatter, and returns an empty string when the scan
 * is null.
 */
namespace DalviVia.CE.App.Core
{
    using System;
    using DalviVia.CE.App.Core.Globalization;

    public static class ScanExtension
    {
        public static string GetScanTime(this IScan scan, IDateTimeFormatter formatter)
        {
            if (scan == null)
            {
                return String.Empty;
            }

            return formatter.Format(scan.TimeStamp);
        }
    }
}
