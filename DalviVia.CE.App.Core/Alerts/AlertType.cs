/*
 * The two alert kinds; a stored type name other than VIP loads as Banned.
 */
namespace DalviVia.CE.App.Core.Alerts
{
    public enum AlertType
    {
        VIP,
        Banned
    }
}
