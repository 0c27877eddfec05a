/*
 * Holds three settable counts, total, OK-age and fail-age, each set to zero when the object is
 * created.
 */
namespace DalviVia.CE.App.Core.Providers
{
    internal sealed class Statistics : IStatistics
    {
        public int TotalCounts
        {
            get; set;
        }

        public int OKAgeCounts
        {
            get; set;
        }

        public int FailAgeCounts
        {
            get; set;
        }

        public Statistics()
        {
            TotalCounts = 0;
            OKAgeCounts = 0;
            FailAgeCounts = 0;
        }
    }
}
