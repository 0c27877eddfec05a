/*
 * Contract for loading and saving the interest list as one unit.
 */
namespace DalviVia.CE.App.Core.Alerts
{
    public interface IInterestListRepository
    {
        InterestList Load();

        void Save(InterestList interests);
    }
}
