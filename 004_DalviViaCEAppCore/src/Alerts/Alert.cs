namespace DalviVia.CE.App.Core.Alerts
{
    using System;

    public sealed class Alert
    {
        public long? ID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public AlertType Type { get; set; }
    }
}
