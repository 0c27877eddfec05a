/*
 * Lets callers choose how a date or time becomes display text.
 */
using System;

namespace DalviVia.CE.App.Core.Globalization
{
    public interface IDateTimeFormatter
    {
        string Format(DateTime dateTime);
    }
}
