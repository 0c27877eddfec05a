/*
 * Formats a DateTime as two-digit month, day and year with 24-hour time to the second, through one
 * shared formatter instance.
 */
namespace DalviVia.CE.App.Core.Globalization
{
    using System;

    public class StandardDateTimeFormatter : IDateTimeFormatter
    {
        public string Format(DateTime dateTime)
        {
            return dateTime.ToString("MM/dd/yy HH:mm:ss");
        }
    }

    public static class DateTimeFormatters
    {
        public static readonly IDateTimeFormatter Standard = new StandardDateTimeFormatter();
    }
}
