/*
 * Turns on the alert list, scan comments, security and e-mail log features by overriding the
 * shared base configuration; each property returns true unconditionally.
 */
using DalviVia.CE.App.Configuration;

namespace VeriScanCE.App
{
    public sealed class Configuration : DalviVia.CE.App.Configuration.Configuration
    {
        public override bool UseAlertListFeature
        {
            get { return true; }
        }

        public override bool UseScanCommentsFeature
        {
            get { return true; }
        }

        public override bool UseSecurityFeature
        {
            get { return true; }
        }

        public override bool UseEMailLogFeature
        {
            get { return true; }
        }
    }
}
