/*
 * Formats dates as two-digit month, two-digit day and four-digit year, separated by the current
 * culture's date separator.
 */
namespace DalviVia.CE.App.Core.Globalization
{
    using System;

    public class DefaultDateTimeFormatter : IDateTimeFormatter
    {
        public string Format(DateTime dateTime)
        {
            return dateTime.ToString("MM/dd/yyyy");
        }
    }
}
