/*
 * Formats only the time of day as 24-hour hours, minutes and seconds, using the culture's time
 * separator.
 */
namespace DalviVia.CE.App.Core.Globalization
{
    using System;

    public class TimeFormatter : IDateTimeFormatter
    {
        public string Format(DateTime dateTime)
        {
            return dateTime.ToString("HH:mm:ss");
        }
    }
}
