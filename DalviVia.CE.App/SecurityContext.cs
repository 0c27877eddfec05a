using DalviVia.CE.App.Core;
using DalviVia.CE.App.Data;

namespace DalviVia.CE.App
{
    /// <summary>
    /// What the settings allow to be shown and kept of a card: the names only when not limited to
    /// demographic information, the address when it may be displayed, the licence ID in plain
    /// text when it may be displayed and saved.
    /// </summary>
    public sealed class SecurityContext : ISecurityContext
    {
        public bool EncryptLicenseId
        {
            get { return !Settings.Instance.DisplayAndSaveLicenseId; }
        }

        public bool DisableFirstName
        {
            get { return Settings.Instance.DemographicInfoOnly; }
        }

        public bool DisableMiddleName
        {
            get { return Settings.Instance.DemographicInfoOnly; }
        }

        public bool DisableLastName
        {
            get { return Settings.Instance.DemographicInfoOnly; }
        }

        public bool DisableAddressName
        {
            get { return !Settings.Instance.DisplayAddress; }
        }
    }
}
