/*
 * Contract for loading, saving and checking names against the alert list.
 */
namespace DalviVia.CE.App.Core.Alerts
{
    public interface IAlertListRepository
    {
        AlertList Load();

        void Save(AlertList alerts);

        string Check(string firstName, string lastName);
    }
}
