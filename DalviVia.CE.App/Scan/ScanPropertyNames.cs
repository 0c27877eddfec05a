/*
 * Constant key strings for scan property entries, usable with the ScanExtension getter and setter.
 */
namespace DalviVia.CE.App.Scan
{
    static class ScanPropertyNames
    {
        public const string LastScanTime = "LastScanTime";
		public const string TotalVisitsCount = "TotalVisitsCount";

	}
}
