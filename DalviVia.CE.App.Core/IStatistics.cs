namespace DalviVia.CE.App.Core
{
    /// <summary>
    /// The statistics interface.
    /// </summary>
    public interface IStatistics
    {
        /// <summary>
        /// Counts reads that had input. The age counts cover only valid scans checked while age
        /// checking was enabled.
        /// </summary>
        int TotalCounts { get; }

        int OKAgeCounts { get; }

        int FailAgeCounts { get; }
    }
}
