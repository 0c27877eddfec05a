/*
 * Mutable implementation of IConfiguration, with four feature flags as settable virtual
 * auto-properties. Each reads false until assigned, and subclasses may override it.
 */
namespace DalviVia.CE.App.Configuration
{
    public class Configuration : IConfiguration
    {
        public virtual bool UseAlertListFeature
        {
            get;
            set;
        }

        public virtual bool UseScanCommentsFeature
        {
            get;
            set;
        }

        public virtual bool UseSecurityFeature
        {
            get;
            set;
        }

        public virtual bool UseEMailLogFeature
        {
            get;
            set;
        }
    }
}
