/*
 * Read-only view of the four feature flags: consumers can read each flag but cannot change it
 * through this interface.
 */
namespace DalviVia.CE.App.Configuration
{
    public interface IConfiguration
    {
        bool UseAlertListFeature
        {
            get;
        }

        bool UseScanCommentsFeature
        {
            get;
        }

        bool UseSecurityFeature
        {
            get;
        }

        bool UseEMailLogFeature
        {
            get;
        }
    }
}
