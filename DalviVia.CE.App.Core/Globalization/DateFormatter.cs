/*
 * Formats a date as month, day and a four-digit year.
 */
namespace DalviVia.CE.App.Core.Globalization
{
    using System;

    public class DateFormatter : IDateTimeFormatter
    {
        public string Format(DateTime dateTime)
        {
            // In a .NET custom format the slash stands for the current culture's date separator,
            // so that separator is what gets written.
            return dateTime.ToString("MM/dd/yyyy");
        }
    }
}
