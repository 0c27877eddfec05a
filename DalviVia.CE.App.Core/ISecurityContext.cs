/*
 * Flags that Card reads to mask names and addresses or to encrypt the license ID.
 */
namespace DalviVia.CE.App.Core
{
    public interface ISecurityContext
    {
        bool EncryptLicenseId { get; }
        bool DisableFirstName { get; }
        bool DisableMiddleName { get; }
        bool DisableLastName { get; }
        bool DisableAddressName { get; }
    }
}
