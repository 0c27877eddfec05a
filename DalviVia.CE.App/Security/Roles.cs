/*
 * Defines the Administrator role name as a compile-time constant string.
 */
namespace DalviVia.CE.App.Security
{
    public static class Roles
    {
        public const string Administrator = "Administrator";
    }
}
