/*
 * A plain data holder for one alert: an optional ID, a person's first and last name, a type and
 * free-text details.
 */
namespace DalviVia.CE.App.Core.Alerts
{
    using System;

    public sealed class Alert
    {
        /// <summary>
        /// Nullable, so an alert can exist with no ID set.
        /// </summary>
        public long? ID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public AlertType Type { get; set; }

        public string Details { get; set; }
    }
}
