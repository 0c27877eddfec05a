/*
 * Accepts an age only when it is at least the valid age held in the shared settings instance.
 */
namespace DalviVia.CE.App.Core
{
    using DalviVia.CE.App.Data;

    public static class AgeValidator
    {
        public const int AdultAge = 21;

        public static bool IsAgeOK(int age)
        {
            return age >= Settings.Instance.ValidAge;
        }
    }
}
