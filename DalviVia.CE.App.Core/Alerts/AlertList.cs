/*
 * Holds alert entries and the matching mode, which is read from settings when the list is built
 * and falls back to AnyCombination when the stored text does not parse.
 */
namespace DalviVia.CE.App.Core.Alerts
{
    using System;
    using System.Collections.Generic;
    using DalviVia.CE.App.Data;

    public sealed class AlertList
    {
        public AlertCriteria Criteria { get; set; }
        public List<Alert> Alerts { get; set; }

        public AlertList( )
        {
            try
            {
                // Enum.Parse with ignoreCase false is case-sensitive, so stored text in another
                // casing also lands in the catch.
                this.Criteria = (AlertCriteria)Enum.Parse(typeof(AlertCriteria), Settings.Instance.AlertCriteria, false);
            }
            catch
            {
                this.Criteria = AlertCriteria.AnyCombination;
            }

            this.Alerts = new List<Alert>();
        }
    }
}
