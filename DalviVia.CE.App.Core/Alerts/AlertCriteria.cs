/*
 * Name-matching modes; each selects a different alert check query.
 */
namespace DalviVia.CE.App.Core.Alerts
{
    public enum AlertCriteria
    {
        AnyCombination,
        LastName,
        FirstName,
        Strict
    }
}
