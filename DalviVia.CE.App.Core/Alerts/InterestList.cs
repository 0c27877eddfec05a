/*
 * Wraps a list of interests that starts empty, so callers can add to it without a null check.
 */
namespace DalviVia.CE.App.Core.Alerts
{
    using System.Collections.Generic;

    public sealed class InterestList
    {
        public List<Interest> Interests { get; set; }

        public InterestList()
        {
            this.Interests = new List<Interest>();
        }
    }
}
